using System;
using System.Linq;
using AForge.Video.DirectShow;
using AForge.Video;
using AForge.Video.FFMPEG;
using AForge.Controls;
using System.Windows.Forms;
using System.Diagnostics;
using System.Threading;
using System.Drawing;

namespace ObveTix
{
	/// <summary>
	/// Owns the camera source, the player and the file writer. Frames arrive on the source's thread
	/// and the two timers fire on thread-pool threads, so shared state is guarded by _threadLock
	/// and the per-flag locks.
	/// </summary>
	public class ScopeViewController
	{
		public event EventHandler<VideoRecordingStatusArgs> VideoStatusChanged;
		public void RaiseVideoStatusEvent(VideoRecordingStatusArgs.captureEventType VideoCaptureEventType)
		{
			// Copied first so a handler removed between the test and the call cannot cause a null
			// call. The sender is always null.
			var handler = VideoStatusChanged;
			if (handler != null)
			{
				handler(null, new VideoRecordingStatusArgs(VideoCaptureEventType));
			}
		}

		public event EventHandler<TimerErrorArgs> TimerErrorChanged;
		public void RaiseTimerErrorEvent(TimerErrorArgs.errorStatusType ErrorStatType)
		{
			var handler = TimerErrorChanged;
			if (handler != null)
			{
				handler(null, new TimerErrorArgs(ErrorStatType));
			}
		}


		private Logging _debugLogger;
		private bool _debugLoggingEnabled;
		//variables to store the connected devices
		private FilterInfoCollection VideoDevices;
		public VideoCaptureDevice VideoDevice;
		private VideoCapabilities[] _videoCapabilities;
		public string VidDeviceName = "";
		public string VideoDeviceName { get; set; }
		public int VideoDeviceHeight { get; set; }
		public int VideoDeviceWidth { get; set; }

		private VideoSourcePlayer _videoSourcePlayer;
		VideoFileWriter vFileWriter = new VideoFileWriter();
		private DateTime _videoCapStartTime;

		private string _folderPath = "";
		public string FolderPath
		{
			get
			{
				lock (_threadLock)
				{
					return _folderPath;
				}
			}
			set
			{
				lock (_threadLock)
				{
					_folderPath = value;
				}
			}
		}

		private string _strStudyName = "";
		public string StudyName
		{
			get
			{
				lock (_threadLock)
				{
					return _strStudyName;
				}
			}
			set
			{
				lock (_threadLock)
				{
					_strStudyName = value;
				}
			}
		}

		private int _numOfStartFrames = 4;//number of frames to discard at start of a capture capture

		private bool _captureArmed;
		public object _caputreArmedLock = new object();

		public double VidWidthFactor;
		public bool _videoRecording = false;
		private bool _pause = false;
		public object _pauseLock = new object();

		private bool _videoInitialized = false;
		public object _videoInitializedLock = new object();

		private CaptureModeType _captureMode;
		public enum CaptureModeType
		{
			Picture,
			Video
		}

		public CaptureModeType CaptureMode
		{
			get
			{
				lock (_threadLock)
				{
					return _captureMode;
				}
			}
			set
			{
				lock (_threadLock)
				{
					_captureMode = value;
				}
			}
		}

		private System.Threading.Timer _vidRecoveryTimer;
		bool recoveryStarted = false;
		private delegate void _vidPlayerDelegate();

		private System.Threading.Timer _checkForCaptureTimer;

		private Stopwatch _stopWatchError;
		private TimerErrorArgs.errorStatusType _errorStatus = TimerErrorArgs.errorStatusType.Ok;

		private long _lastBytesRead = 0;

		private int _currStartFrame = 0;

		private bool _remCaptAllowed;
		private object _remCaptAllowedLock = new object();

		private bool _capturingPicture;
		private object _capturingPictureLock = new object();

		private bool _captureEventActive;
		private object _captureEventActiveLock = new object();
		public bool CaptureEventActive
		{
			get
			{
				lock (_captureEventActiveLock)
				{
					return _captureEventActive;
				}
			}
			set
			{
				lock (_captureEventActiveLock)
				{
					_captureEventActive = value;
				}
			}
		}

		public bool VideoRecordingNow
		{
			get
			{
				lock (_threadLock)
				{
					return _videoRecording;
				}
			}
		}

		private Bitmap _currentBitmap;
		private Object _currBitmapLock = new Object();

		public Object _threadLock = new Object();

		public string _camMonikerStringExclusions = "";
		public string _currentCamMoniker = "";

		public ScopeViewController(VideoSourcePlayer VideoSourcePlayer, Logging DebugLogger, string camMonikerString)
		{
			_camMonikerStringExclusions = camMonikerString;

			_debugLogger = DebugLogger;
			_debugLoggingEnabled = true;
			initialize(VideoSourcePlayer);
		}


		public ScopeViewController(VideoSourcePlayer VideoSourcePlayer, string camMonikerString)
		{
			_camMonikerStringExclusions = camMonikerString;

			initialize(VideoSourcePlayer);
		}


		private void initialize(VideoSourcePlayer VideoSourcePlayer)
		{
			if (_debugLoggingEnabled)
			{
				_debugLogger.addLog("Initializing Scope View Controller");
			}

			Microsoft.Win32.SystemEvents.PowerModeChanged += SystemEvents_PowerModeChanged;

			_videoSourcePlayer = VideoSourcePlayer;

			// Created stopped. It runs only once a playing-finished or source-error event starts
			// recovery.
			_vidRecoveryTimer = new System.Threading.Timer(new System.Threading.TimerCallback(VidRecovCallback), null, Timeout.Infinite, Timeout.Infinite);
			// Polls at 100 ms at first; checkForCapture then re-arms it at 50 or 500 ms.
			_checkForCaptureTimer = new System.Threading.Timer(new System.Threading.TimerCallback(checkForCaptureCallback), null, 100, 100);

			_stopWatchError = new Stopwatch();//used to measure time between frames being recieved
		}


		private void SystemEvents_PowerModeChanged(object sender, Microsoft.Win32.PowerModeChangedEventArgs e)
		{
			if (e.Mode == Microsoft.Win32.PowerModes.Suspend)
			{
				if (_debugLoggingEnabled)
				{
					_debugLogger.addLog("Computer going into sleep mode...");
				}
				// Capture stops before the player so any video file is closed. stopCapture also
				// clears initialization, so the stop below starts no recovery.
				stopCapture();
				lock (_pauseLock)
				{
					_pause = true;
				}
				_videoSourcePlayer.Stop();
			}

			if (e.Mode == Microsoft.Win32.PowerModes.Resume)
			{
				if (_debugLoggingEnabled)
				{
					_debugLogger.addLog("Computer power mode resume...");
				}
				// The player restarts before the pause lifts. Remote capture then waits for the
				// first frame to re-initialize.
				_videoSourcePlayer.Start();

				lock (_pauseLock)
				{
					_pause = false;
				}

			}
		}

		//video recovery callback
		private void VidRecovCallback(Object state)
		{
			recoverVideo();
		}

		//capture check callback
		private void checkForCaptureCallback(Object state)
		{
			checkForCapture();
		}

		/// <summary>
		/// Used to check for changes in video capture streams
		/// </summary>
		private void checkForCapture()
		{
			// Halted while this runs so a slow pass cannot overlap the next tick. The end of the
			// method always re-arms it.
			_checkForCaptureTimer.Change(Timeout.Infinite, Timeout.Infinite);

			long currBytes = 1;//init to 1 to make sure we don't enter capture to soon (to allow video to catch up)
			bool startCaptureOccured = false;

			bool videoInit = false;
			lock (_videoInitializedLock)
			{
				videoInit = _videoInitialized;
			}

			bool isPaused = false;
			lock (_pauseLock)
			{
				isPaused = _pause;
			}

			bool isCaptureArmed;
			lock (_caputreArmedLock)
			{
				isCaptureArmed = _captureArmed;
			}

			bool isRemCaptAllowed;
			lock (_remCaptAllowedLock)
			{
				isRemCaptAllowed = _remCaptAllowed;
			}

			if (videoInit && !isPaused && isRemCaptAllowed)
			{

				lock (_threadLock)
				{
					currBytes = VideoDevice.BytesReceived;
				}

				// Average of this reading and the previous one. It is zero only when both are
				// zero; for example, previous 1200 and current 0 give 600, so a single empty poll
				// triggers nothing.
				long averageBytes = (currBytes + _lastBytesRead) / 2;//don't address start of capture immediately, give video a chance to catch up, remote capture only control, local capture is instantaneous
				_lastBytesRead = currBytes;//used to determine of new data is not being recieved

				// With remote capture allowed, a stall in data toggles capture. When nothing is
				// armed it starts a capture, or stops a running video. When a picture is armed it
				// times the stall instead.
				if (averageBytes == 0)
				{
					if (!isCaptureArmed)
					{
						if (!_videoRecording)
						{
							startCapture();
							startCaptureOccured = true;

							if (_debugLoggingEnabled)
							{
								_debugLogger.addLog("Bytes Read Zero - starting capture");
							}
						}
						else
						{
							if (_debugLoggingEnabled)
							{
								_debugLogger.addLog("Bytes Read Zero - stopping capture");
							}
							stopCapture();
						}
					}
					else//capture is armed or recording
					{
						//error management
						if (_stopWatchError.IsRunning)
						{
							//check for expired time since frames weren't recieved
							if (_stopWatchError.ElapsedMilliseconds > 500 && _stopWatchError.ElapsedMilliseconds < 8000 && _errorStatus != TimerErrorArgs.errorStatusType.Loading)
							{
								// A stall of 500 to 8000 ms reports Loading and one of 8000 ms or
								// more reports Error. Comparing with _errorStatus keeps each from
								// being raised twice in a row.
								_errorStatus = TimerErrorArgs.errorStatusType.Loading;
								RaiseTimerErrorEvent(TimerErrorArgs.errorStatusType.Loading);
							}
							else if(_stopWatchError.ElapsedMilliseconds >= 8000 && _errorStatus != TimerErrorArgs.errorStatusType.Error){
								_errorStatus = TimerErrorArgs.errorStatusType.Error;
								RaiseTimerErrorEvent(TimerErrorArgs.errorStatusType.Error);
							}

						}
						else//start watch looking for video down-time e.g. no frames
						{
							// The first stalled poll starts the watch. The next frame in
							// videoDevice_NewFrame stops it and reports Ok.
							_stopWatchError = Stopwatch.StartNew();
						}
					}
				}
			}

			//if start condition occured, slow down timer to give the capture time
			//else keep checking quickly
			if (startCaptureOccured)
			{
				// After a start, polling slows to 500 ms so the next zero reading, which would
				// stop a video just begun, comes later. Every other pass polls at 50 ms.
				_checkForCaptureTimer.Change(500, 500);
			}
			else
			{
				_checkForCaptureTimer.Change(50, 50);
			}
		}

		/// <summary>
		/// Used to recover video 
		/// </summary>
		private void recoverVideo()
		{

			bool isPaused = false;
			lock (_pauseLock)
			{
				isPaused = _pause;
			}
			// While paused no attempt is made, and the timer keeps its current period.
			if (!isPaused)
			{

				lock (_threadLock)
				{

					// Halted first so ticks don't pile up while the restart is queued on the UI
					// thread. It is re-armed below only while recovery is still pending.
					_vidRecoveryTimer.Change(Timeout.Infinite, Timeout.Infinite);

					//refresh the video source player

					_videoSourcePlayer.BeginInvoke(new Action(() =>//code for main thread only
					{

						// Runs on the player's UI thread. Both branches restart the device; only
						// the log differs.
						if (!_videoSourcePlayer.IsRunning)
						{
							if (_debugLoggingEnabled)
							{
								_debugLogger.addLog("Recover Attempt --> Video Sorce Not Running");
							}

							VideoDevice.Start();

						}
						else
						{

							if (_debugLoggingEnabled)
							{
								_debugLogger.addLog("Recover Attempt --> Video Source IS Running");
							}

							VideoDevice.Start();
						}


					}));

					// videoDevice_NewFrame clears recoveryStarted on the first frame, which ends
					// the retries.
					if (recoveryStarted)
					{
						_vidRecoveryTimer.Change(500, 500);
					}

				}
			}
		}


		/// <summary>
		/// Select different a video device by ID from the go down menu
		/// </summary>
		public bool changeVideoDevice(VideoCaptureDevice NewVideoDevice, string NewVideoDeviceName, int NewVideoDeviceHeight, int NewVideoDeviceWidth, string monikerRemoteExclusions)
		{
			_camMonikerStringExclusions = monikerRemoteExclusions;

			bool retVal = false;
			lock (_videoInitializedLock)
			{
				// Cleared first so polling and recovery ignore the old device until the new one
				// sends a frame.
				_videoInitialized = false;
			}

			lock (_threadLock)
			{
				VidDeviceName = NewVideoDeviceName;

				try
				{

					if (!_videoRecording)
					{
						lock (_pauseLock)
						{
							_pause = true;
						}

						// The lock is let go while Close waits for the camera thread, whose frame
						// handler may be waiting for it.
						Monitor.Exit(_threadLock);
						this.Close();//stop video
						Monitor.Enter(_threadLock);
						// Close also ends the power-mode handling, which the new device still needs.
						Microsoft.Win32.SystemEvents.PowerModeChanged += SystemEvents_PowerModeChanged;
						retVal = loadVideoDeviceOnStartup(NewVideoDeviceName, NewVideoDeviceHeight, NewVideoDeviceWidth);

						lock (_pauseLock)
						{
							_pause = false;
						}
					}
				}
				catch
				{
					retVal = false;
					lock (_pauseLock)
					{
						_pause = false;
					}
				}
			}

			return retVal;
		}



		private int _currentStudyCount = -1;
		private string _lastStudyName = "";

		/// <summary>
		/// Tries to start capturing the video. The capture is not immediate, as it first skips the first few frames to not snap the UnCaptureble effect seen when initially picking up a scope
		/// </summary>
		/// <returns>Returns true if capturing has been initiated and false if its not started</returns>
		public bool startCapture()
		{
			bool started = false;

			bool isPaused;
			lock (_pauseLock)
			{
				isPaused = _pause;
			}

			bool hasBeenArmed = true;
			lock (_caputreArmedLock)
			{
				hasBeenArmed = _captureArmed;
			}

			// Refused while paused or while a picture is still armed.
			if (!isPaused && !hasBeenArmed)
			{
				lock (_threadLock)
				{
					// Resetting the counter also holds back the first written video frames.
					_currStartFrame = 0;

					if (!_videoRecording)
					{
						// Picture mode only arms. The save happens in videoDevice_NewFrame once
						// the start frames are skipped.
						if (_captureMode == CaptureModeType.Picture)
						{
							try
							{
								lock (_caputreArmedLock)
								{
									_captureArmed = true;
								}
								started = true;


							}
							catch
							{
								started = false;
							}

						}
						else if (_captureMode == CaptureModeType.Video)
						{
							try
							{
								//init video file writer
								string filename = DateTime.Now.ToString("yyyyMMddHHmmssmmFFF") + "_" + _strStudyName + ".avi";
								// Folder and name are joined with no separator, so FolderPath must
								// end with one. Any failure opening the file returns false with
								// recording left off.
								vFileWriter.Open(_folderPath + filename, VideoDevice.VideoResolution.FrameSize.Width, VideoDevice.VideoResolution.FrameSize.Height, 30);

								_videoCapStartTime = DateTime.Now;//starting capwithout first frame extra time count
								_videoRecording = true;

								started = true;

								RaiseVideoStatusEvent(VideoRecordingStatusArgs.captureEventType.VideoStarted);

							}
							catch
							{
								started = false;

							}
						}
					}
					else
					{
						started = false;
					}
				}

			}

			if (_debugLoggingEnabled)
			{
				_debugLogger.addLog("Capture Started OK = " + started.ToString());
			}

			return started;
		}


		private void capturePicture(Bitmap picture)
		{
			if (_debugLoggingEnabled)
			{
				_debugLogger.addLog("Picture Capture Started");
			}

			//if no other picture is saving at the moment, go ahead and save, indicate that pic is being written
			bool capturePicState = false;
			lock (_capturingPictureLock)
			{
				capturePicState = _capturingPicture;
			}


			Bitmap cloneFrame = picture.Clone(new Rectangle(0, 0, picture.Width, picture.Height), picture.PixelFormat);//close so we can exit call back asap

			// Only one save runs at a time. A call made during a save is logged and its frame is
			// not saved.
			if (!capturePicState)
			{
				lock (_capturingPictureLock)
				{
					_capturingPicture = true;
				}

				try
				{
					//save as bitmap
					string filename = DateTime.Now.ToString("yyyyMMddHHmmssFFF") + "_" + _strStudyName + ".bmp";

					// Same path rule as video: _folderPath must end with a separator.
					if (_debugLoggingEnabled)
					{
						_debugLogger.addLog("Saving Picture --> " + filename);
					}

					//save to disk
					cloneFrame.Save(_folderPath + filename);

					if (_debugLoggingEnabled)
					{
						_debugLogger.addLog(filename + " picture save complete --> " + filename);
					}

					bool CapEventState = false;
					lock (_captureEventActiveLock)
					{
						CapEventState = _captureEventActive;
					}

					// PictureCaptured is not raised while CaptureEventActive is set.
					if (!CapEventState)
					{
						RaiseVideoStatusEvent(VideoRecordingStatusArgs.captureEventType.PictureCaptured);

					}
				}
				catch
				{
					if (_debugLoggingEnabled)
					{
						_debugLogger.addLog("Unable to save picture");
					}
				}

				lock (_capturingPictureLock)
				{
					_capturingPicture = false;
				}
			}
			else if (_debugLoggingEnabled)
			{
				_debugLogger.addLog("Unable to save picture, saving already active");
			}

			cloneFrame.Dispose();

		}

		/// <summary>
		/// Stops any current capture, either picture or video. 
		/// </summary>
		public void stopCapture()
		{

			// Clearing this halts remote-capture polling and recovery triggers until the next
			// frame arrives.
			lock (_videoInitializedLock)
			{
				_videoInitialized = false;
			}

			lock (_threadLock)
			{
				if (_videoRecording)//in video mode only as pitures are this short
				{
					_videoRecording = false;
					// Under _threadLock, so videoDevice_NewFrame cannot write while the writer
					// closes.
					vFileWriter.Close();
					RaiseVideoStatusEvent(VideoRecordingStatusArgs.captureEventType.VideoStopped);

					if (_debugLoggingEnabled)
					{
						_debugLogger.addLog("Stop Capture Successful");
					}
				}

			}

		}

		/// <summary>
		/// Loads a video device to the video source player and sets the default resolution
		/// </summary>
		public bool loadVideoDeviceOnStartup(string videoDeviceName, int lastHeight, int lastWidth)
		{
			bool retVal = false;

			string lastVideoDeviceName = "";
			string videoDeviceMonikerString = "";

			try
			{
				lastVideoDeviceName = Properties.Settings.Default.VideoDeviceName;//Load setting from Settings
			}
			catch
			{
				MessageBox.Show("Could not load last video device name");
			}


			refreshVideoDevices();

			// With no devices nothing is created and false is returned.
			if (VideoDevices.Count > 0)
			{
				bool devFound = false;
				foreach (FilterInfo deviceInfo in VideoDevices)
				{
					if (lastVideoDeviceName == deviceInfo.Name)
					{
						devFound = true;
						//create the video device instance
						videoDeviceMonikerString = deviceInfo.MonikerString;
						this.VideoDevice = new VideoCaptureDevice(deviceInfo.MonikerString);
						VideoDeviceName = deviceInfo.Name;
						break;
					}
				}

				// Falls back to the first device when the saved name is not present.
				if (!devFound)
				{
					if (_debugLoggingEnabled)
					{
						_debugLogger.addLog("Last Video Device Not found - using " + VideoDevices[0].Name);
					}

					//set default device as first one, since last used one wasn't found
					this.VideoDevice = new VideoCaptureDevice(VideoDevices[0].MonikerString);
					videoDeviceMonikerString = VideoDevices[0].MonikerString;
					VideoDeviceName = VideoDevices[0].Name;
				}


				retVal = true;

				_currentCamMoniker = videoDeviceMonikerString;
				// Remote capture permission is set for the chosen camera before the player starts.
				setRemoteCapture(_camMonikerStringExclusions);

				refreshVideoCapabilites(this.VideoDevice);

				// A camera that lists no resolution cannot be set up.
				if (_videoCapabilities.Length == 0)
				{
					return false;
				}


				int defaultCapIndex = 0;
				//go thru each video capability and find one that fits size setting

				bool defaultCapFound = false;
				// Looks for a capability matching both height and width. Otherwise the first
				// listed capability is used.
				for (int capLoop = 0; capLoop < _videoCapabilities.Length; capLoop++)
				{
					if (_videoCapabilities[capLoop].FrameSize.Height == lastHeight)
					{
						if (_videoCapabilities[capLoop].FrameSize.Width == lastWidth)
						{
							defaultCapFound = true;
							defaultCapIndex = capLoop;
							break;
						}
					}
				}

				if (defaultCapFound)
				{
					//set the default capability ID to the value in settings
					VideoDevice.VideoResolution = _videoCapabilities[defaultCapIndex];

					VideoDeviceWidth = VideoDevice.VideoResolution.FrameSize.Width;
					VideoDeviceHeight = VideoDevice.VideoResolution.FrameSize.Height;
				}
				else
				{
					//set the default capability ID to the first one (default) inthe list
					VideoDevice.VideoResolution = _videoCapabilities[0];

					VideoDeviceWidth = VideoDevice.VideoResolution.FrameSize.Width;
					VideoDeviceHeight = VideoDevice.VideoResolution.FrameSize.Height;
				}




				//used in panel controller to set radio button
				VidWidthFactor = (double)VideoDevice.VideoResolution.FrameSize.Height / VideoDevice.VideoResolution.FrameSize.Width;
				// VidWidthFactor above is height over width, for example 480 / 640 = 0.75.
				setupVideoDevice();

			}
			else
			{
				retVal = false;
			}

			return retVal;

		}

		public void setRemoteCapture( string monikerExclCsvString)
		{
			// Monikers are compared whole and exactly, so spaces around commas prevent a match. A
			// listed camera turns remote capture off.
			string[] captureExclDevs = monikerExclCsvString.Split(',');

			Boolean resIsAllowed = true;
			foreach (var item in captureExclDevs)
			{
				if (_currentCamMoniker == item)
				{
					resIsAllowed = false;
					break;
				}
			}



			if (resIsAllowed)
			{
				if (_debugLoggingEnabled)
				{
					_debugLogger.addLog("Remote capture is allowed for selected moniker " + _currentCamMoniker);
				}

				lock (_remCaptAllowedLock)
				{
					_remCaptAllowed = true;
				}

			}
			else
			{
				if (_debugLoggingEnabled)
				{
					_debugLogger.addLog("Remote capture NOT allowed for selected moniker " + _currentCamMoniker);
				}

				lock (_remCaptAllowedLock)
				{
					_remCaptAllowed = false;
				}
			}


		}


		//setup event for new frame source and error event, and start the player
		private void setupVideoDevice()
		{
			lock (_videoInitializedLock)
			{
				_videoInitialized = false;
			}

			// Handlers are added on every call and Close removes them, so each setup must be
			// paired with a Close to avoid duplicate handlers.
			lock (_threadLock)
			{
				//start events for new video frame
				VideoDevice.NewFrame += new AForge.Video.NewFrameEventHandler(videoDevice_NewFrame);
				VideoDevice.VideoSourceError += new AForge.Video.VideoSourceErrorEventHandler(videoDevice_videoSourceError);

				VideoDevice.PlayingFinished += VideoDevice_PlayingFinished;

				//start player
				_videoSourcePlayer.VideoSource = VideoDevice;
				_videoSourcePlayer.Start();
			}

		}

		/// <summary>
		/// EVENT - Play finished (start recovery)
		/// </summary>
		void VideoDevice_PlayingFinished(object sender, ReasonToFinishPlaying reason)
		{

			bool devInit;
			lock (_videoInitializedLock)
			{
				devInit = _videoInitialized;
			}

			bool isPaused;
			lock (_pauseLock)
			{
				isPaused = _pause;
			}

			lock (_threadLock)
			{
				// Recovery starts only once a frame has been seen since setup, outside a pause,
				// and once per outage. Stops after stopCapture, Close or sleep therefore don't
				// trigger it.
				if (devInit && !isPaused && !recoveryStarted)
				{
					_vidRecoveryTimer.Change(500, 500);//start timer for recovery attempts
					recoveryStarted = true;
				}
			}

			if (_debugLoggingEnabled)
			{
				_debugLogger.addLog("VideoDevice Finished Playing --> " + reason.ToString());
			}
		}

		/// <summary>
		/// EVENT - Video error
		/// </summary>
		void videoDevice_videoSourceError(object sender, AForge.Video.VideoSourceErrorEventArgs eventArgs)
		{

			bool devInit;
			lock (_videoInitializedLock)
			{
				devInit = _videoInitialized;
			}

			bool isPaused;
			lock (_pauseLock)
			{
				isPaused = _pause;
			}

			lock (_threadLock)
			{
				// Same rule as for playing-finished.
				if (devInit && !isPaused && !recoveryStarted)
				{
					_vidRecoveryTimer.Change(500, 500);//start timer for recovery attempts
					recoveryStarted = true;
				}
			}

			if (_debugLoggingEnabled)
			{
				_debugLogger.addLog("VideoSourceError --> " + eventArgs.Description);
			}
		}

		/// <summary>
		/// EVENT - New frame from video
		/// </summary>
		void videoDevice_NewFrame(object sender, NewFrameEventArgs eventArgs)
		{

			bool isPaused = false;
			lock (_pauseLock)
			{
				isPaused = _pause;
			}


			//capture most current bitmap for other threads
			lock (_currBitmapLock)
			{
				if (_currentBitmap != null)
				{
					_currentBitmap.Dispose();
				}
				_currentBitmap = (Bitmap)eventArgs.Frame.Clone();//close so we can exit call back asap
			}

			//stop errors
			if (_stopWatchError.IsRunning)
			{
				_stopWatchError.Stop();
				_errorStatus = TimerErrorArgs.errorStatusType.Ok;
				RaiseTimerErrorEvent(TimerErrorArgs.errorStatusType.Ok);
			}


			_stopWatchError.Stop();


			// Any frame marks the device initialized, which enables remote-capture polling and
			// recovery.
			lock (_videoInitializedLock)
			{
				if (!_videoInitialized)
				{
					_videoInitialized = true;
				}
			}

			// Held while writing. stopCapture takes the same lock, so the writer is never closed
			// mid-frame.
			lock (_threadLock)
			{

				//error recovery
				if (recoveryStarted)
				{
					recoveryStarted = false;
					_vidRecoveryTimer.Change(Timeout.Infinite, Timeout.Infinite);//end recovery attempts
					if (_debugLoggingEnabled)
					{
						_debugLogger.addLog("Recovery timer in NewFrame Event");
					}
				}

				bool isArmed = false;
				lock (_caputreArmedLock)
				{
					isArmed = _captureArmed;
				}

				// The first _numOfStartFrames frames after startCapture are only counted. With 4,
				// frames 1 to 4 raise the counter to 4, and frame 5 is the first saved or written.
				if (_currStartFrame >= _numOfStartFrames)
				{
					if (isArmed && !isPaused)//picture capture
					{
						capturePicture(eventArgs.Frame);
						// Disarmed only after the save returns, so startCapture refuses a new
						// picture until then.
						lock (_caputreArmedLock)
						{
							_captureArmed = false;
						}
					}


					if (_videoRecording)//video capture from this callback only
					{
						TimeSpan span = DateTime.Now-_videoCapStartTime;

						try
						{
							// Each frame is stamped with the time since the capture started. A
							// failed write is logged and recording goes on.
							vFileWriter.WriteVideoFrame(eventArgs.Frame, span);
						}
						catch (Exception er)
						{
							if (_debugLoggingEnabled)
							{
								_debugLogger.addLog(er.Message);
							}
						}
					}
				}
				else
				{
					_currStartFrame++;//increase counter untill equal enough to delete and start
				}
			}

		}//NewFrame Eventhandler




		/// <summary>
		/// Used to read the capabilities of a video device
		/// </summary>
		public void refreshVideoCapabilites(VideoCaptureDevice videoDevice)
		{
			_videoCapabilities = videoDevice.VideoCapabilities;

		}

		/// <summary>
		/// Used to scan for connected video devices
		/// </summary>
		public void refreshVideoDevices()
		{
			VideoDevices = new FilterInfoCollection(FilterCategory.VideoInputDevice);
		}


		/// <summary>
		/// Closes this video control
		/// </summary>
		public void Close()
		{
			if (_debugLoggingEnabled)
			{
				_debugLogger.addLog("Closing Scope View Controller");
			}

			Microsoft.Win32.SystemEvents.PowerModeChanged -= SystemEvents_PowerModeChanged;


			// Paused first so checks and callbacks still running skip their work.
			lock (_pauseLock)
			{
				_pause = true;
			}



			//close down player
			if (_videoSourcePlayer.VideoSource != null)
			{
				// Removing a new delegate works because delegates compare by target and method.
				// Handlers go before the stop so its final events trigger neither capture nor
				// recovery.
				VideoDevice.NewFrame -= new AForge.Video.NewFrameEventHandler(videoDevice_NewFrame);//stop new frame event first
				VideoDevice.VideoSourceError -= new AForge.Video.VideoSourceErrorEventHandler(videoDevice_videoSourceError);
				VideoDevice.PlayingFinished -= VideoDevice_PlayingFinished;


				_videoSourcePlayer.SignalToStop();
				// Blocks until the source thread has exited.
				_videoSourcePlayer.WaitForStop();
				_videoSourcePlayer.VideoSource = null;
			}

		}
	}
}
