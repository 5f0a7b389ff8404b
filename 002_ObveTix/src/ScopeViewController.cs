/*
 * Drives one DirectShow camera through AForge: it shows the stream in a VideoSourcePlayer and
 * saves still pictures (files named .bmp) or AVI recordings under FolderPath, with StudyName in
 * each file name. A thread-pool timer polls the device's byte count, and when the count drops to
 * zero it toggles capture: startCapture either arms a still or opens the video writer, and
 * stopCapture closes it. The camera's NewFrame handler does the real work after a few warm-up
 * frames, saving the armed still or appending the frame to the file, and it also ends stall timing
 * and any recovery in progress. Source errors and unexpected stops start a 500 ms recovery timer
 * that restarts the device from the UI thread until frames arrive again. Shared state sits behind
 * several small flag locks and one _threadLock, and a device must be loaded through
 * loadVideoDeviceOnStartup or changeVideoDevice before polling can do anything.
 */
using System;
using AForge;
using AForge.Video;
using AForge.Video.DirectShow;
using AForge.Controls;
using AForge.Video.FFMPEG;
using System.Drawing;
using System.Windows.Forms;
using System.Diagnostics;
using System.Threading;

namespace ObveTix
{
    /// <summary>
    /// Each instance subscribes to power events and creates two timers when constructed. Close
    /// pauses the controller rather than disposing its timers, so the poll timer keeps firing and
    /// does nothing while _pause is set.
    /// </summary>
    public class ScopeViewController
    {
        #region Fields

        //these are used to "pre-initialize" the webcam in time for recording the proper number
        //of frames in AVI 2.0 --> XVid codec seems to be fairly tolerant of fast frame rate change
        //but leave this in there as there seems to be issues with some computers and this could
        //just be something weird with the video / graphics set up on those computers.

        private Logging _debugLogger;
        /// <summary>
        /// Only the constructor that takes a Logging instance turns this on; with the other
        /// constructor _debugLogger stays null, which is why every log call is guarded by this
        /// flag.
        /// </summary>
        private Boolean _debugLoggingEnabled = false;

        /// <summary>
        /// Filled by refreshVideoDevices with the DirectShow video input devices present at that
        /// moment; loadVideoDeviceOnStartup reads it right after refreshing.
        /// </summary>
        private FilterInfoCollection VideoDevices;
        /// <summary>
        /// Created by loadVideoDeviceOnStartup and read under _threadLock by the poll, start and
        /// frame paths. It stays null until a device is loaded, and the poll only reaches it once
        /// _videoInitialized has been set by a first frame.
        /// </summary>
        public VideoCaptureDevice VideoDevice;
        /// <summary>
        /// Resolutions the current device reports; index 0 is the fallback when the requested size
        /// is not listed.
        /// </summary>
        private VideoCapabilities[] _videoCapabilities;

        /// <summary>
        /// These three are set from the chosen device and resolution each time a device is loaded,
        /// so callers can read what was actually selected.
        /// </summary>
        public string VideoDeviceName { get; set; }
        public Int32 VideoDeviceHeight { get; set; }
        public Int32 VideoDeviceWidth { get; set; }
        /// <summary>
        /// Holds the name passed to changeVideoDevice. It is set even when the change is refused
        /// because a recording is running, so it can differ from VideoDeviceName.
        /// </summary>
        public string VidDeviceName = "";
        /// <summary>
        /// Joined directly to the file name, so it must end with a path separator for files to land
        /// inside the folder.
        /// </summary>
        private string _folderPath = "";
        private string _strStudyName = "";

        /// <summary>
        /// True from the moment startCapture arms a still until NewFrame has taken it. While it is
        /// set, the poll does not toggle capture and instead times how long the bytes stay at zero.
        /// </summary>
        public Boolean _captureArmed = false;
        public Object _caputreArmedLock = new object();

        /// <summary>
        /// Guarded by _threadLock. It is set only after the AVI writer opened, and stopCapture
        /// clears it while closing the writer.
        /// </summary>
        public Boolean _videoRecording = false;

        private VideoSourcePlayer _videoSourcePlayer;

        /// <summary>
        /// Set on suspend, during a device change and by Close. While it is true, no capture
        /// starts, armed stills are not taken, the poll is idle and errors do not start recovery.
        /// </summary>
        public Boolean _pause = false;
        public object _pauseLock = new object();

        /// <summary>
        /// False until the first frame of the current device arrives. stopCapture and
        /// setupVideoDevice clear it, so the poll and the recovery triggers stay idle until frames
        /// flow again.
        /// </summary>
        public Boolean _videoInitialized = false;
        public object _videoInitializedLock = new object();

        private CaptureModeType _captureMode = CaptureModeType.Picture;

        /// <summary>
        /// Main lock for recording state, the writer, the device, the recovery flag and the capture
        /// settings. In this class the small flag locks are taken either alone or inside this one,
        /// never around it, which keeps the two levels from deadlocking; keep that order when
        /// adding code.
        /// </summary>
        public object _threadLock = new object();

        /// <summary>
        /// Time the AVI writer was opened. Each frame's timestamp is the wall-clock time elapsed
        /// since then, so frames that arrive late keep their real spacing in the file.
        /// </summary>
        private DateTime _videoCapStartTime;

        /// <summary>
        /// One writer is reused for every recording: it is opened in startCapture, written from
        /// NewFrame and closed in stopCapture, each under _threadLock.
        /// </summary>
        private VideoFileWriter vFileWriter = new VideoFileWriter();

        /// <summary>
        /// Guarded by _threadLock. It is set when an error or a stop starts the recovery timer,
        /// which keeps a second trigger from restarting it; the next frame clears it and cancels
        /// the timer.
        /// </summary>
        private Boolean recoveryStarted = false;

        /// <summary>
        /// Height divided by width of the chosen resolution, e.g. 480 / 640 = 0.75.
        /// </summary>
        public double VidWidthFactor;

        /// <summary>
        /// Created disabled; a source error or stop starts it at 500 ms, and the next frame cancels
        /// it.
        /// </summary>
        private System.Threading.Timer _vidRecoveryTimer;
        /// <summary>
        /// Poll timer, first fired 100 ms after construction. Each callback disables it and re-arms
        /// it at the end, so two polls never overlap.
        /// </summary>
        private System.Threading.Timer _checkForCaptureTimer;

        private delegate void _vidPlayerDelegate();

        /// <summary>
        /// Runs while an armed still waits on a silent device. Its elapsed time decides between
        /// Loading and Error, and NewFrame stops it.
        /// </summary>
        private Stopwatch _stopWatchError;

        /// <summary>
        /// Last status raised, so each Loading or Error transition is announced once rather than on
        /// every 50 ms poll.
        /// </summary>
        private TimerErrorArgs.errorStatusType _errorStatus = TimerErrorArgs.errorStatusType.Ok;

        /// <summary>
        /// Byte count from the previous poll, averaged with the new one.
        /// </summary>
        private long _lastBytesRead = 0;

        /// <summary>
        /// Frames discarded after each startCapture before a still is saved or a frame is written;
        /// with 4, the fifth frame is the first one used.
        /// </summary>
        private Int32 _numOfStartFrames = 4;
        private Int32 _currStartFrame = 0;

        /// <summary>
        /// Comma-separated device monikers for which the byte-count trigger is disabled;
        /// setRemoteCapture compares them token by token.
        /// </summary>
        public string _camMonikerStringExclusions = "";
        public string _currentCamMoniker = "";

        /// <summary>
        /// Result of setRemoteCapture for the current device; the poll does nothing while it is
        /// false.
        /// </summary>
        private Boolean _remCaptAllowed = false;
        private Object _remCaptAllowedLock = new object();

        /// <summary>
        /// Set while capturePicture is writing a file, so an overlapping call skips its save
        /// instead of writing twice.
        /// </summary>
        private Boolean _capturingPicture = false;
        private Object _capturingPictureLock = new Object();

        /// <summary>
        /// When true, capturePicture saves without raising PictureCaptured; callers set it through
        /// CaptureEventActive.
        /// </summary>
        private Boolean _captureEventActive = false;
        private Object _captureEventActiveLock = new Object();

        private Bitmap _currentBitmap;
        private object _currBitmapLock = new object();
        #endregion


        #region Events
        public event EventHandler<VideoRecordingStatusArgs> VideoStatusChanged;

        /// <summary>
        /// Handlers run on whichever thread raised the status. That may be the poll timer's thread
        /// or the camera's frame thread, so UI subscribers must marshal to their own thread. The
        /// handler list is copied first, so an unsubscribe between the null check and the call
        /// cannot cause a null call. The sender is always null.
        /// </summary>
        public void RaiseVideoStatusEvent(VideoRecordingStatusArgs.captureEventType VideoCaptureEventType)
        {
            EventHandler<VideoRecordingStatusArgs> eventHandler = VideoStatusChanged;
            if (null != eventHandler) { eventHandler(null,
                new VideoRecordingStatusArgs(VideoCaptureEventType)); }
        }

        public event EventHandler<TimerErrorArgs> TimerErrorChanged;

        /// <summary>
        /// Follows the same pattern as RaiseVideoStatusEvent. Loading and Error come from the poll
        /// thread, and Ok comes from the frame thread.
        /// </summary>
        public void RaiseTimerErrorEvent(TimerErrorArgs.errorStatusType ErrorStatType)
        {
            EventHandler<TimerErrorArgs> eventHandler = TimerErrorChanged;
            if (null != eventHandler)
            {
                eventHandler(null,
                new TimerErrorArgs(ErrorStatType));
            }
        }

        #endregion

        #region Properties

        /// <summary>
        /// startCapture reads the mode under the same lock, so a change takes effect at the next
        /// start and does not alter a recording already running.
        /// </summary>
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

        /// <summary>
        /// A snapshot only. It can change as soon as the lock is released, because the poll may
        /// start or stop capture at any time.
        /// </summary>
        public Boolean VideoRecordingNow
        {
            get
            {
                lock (_threadLock)
                {
                    return _videoRecording;
                }
            }
        }

        public String FolderPath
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

        /// <summary>
        /// Appears after the timestamp and an underscore in every picture and video file name.
        /// </summary>
        public String StudyName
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

        public Boolean CaptureEventActive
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

        #endregion Properties

        /// <summary>
        /// Enables logging through the given logger. camMonikerString is the comma-separated
        /// exclusion list used by setRemoteCapture.
        /// </summary>
        public ScopeViewController(VideoSourcePlayer VideoSourcePlayer, Logging DebugLogger,
            string camMonikerString)
        {
            _camMonikerStringExclusions = camMonikerString;
            _debugLogger = DebugLogger;
            _debugLoggingEnabled = true;

            initialize(VideoSourcePlayer);
        }

        /// <summary>
        /// Same as the other constructor, but with logging off.
        /// </summary>
        public ScopeViewController(VideoSourcePlayer VideoSourcePlayer,
            string camMonikerString)
        {
            _camMonikerStringExclusions = camMonikerString;
            initialize(VideoSourcePlayer);
        }

        /// <summary>
        /// Subscribes to power events and creates both timers. The poll starts after a 100 ms
        /// delay, before any device is loaded, and relies on _videoInitialized being false so that
        /// it does nothing until then.
        /// </summary>
        private void initialize(VideoSourcePlayer VideoSourcePlayer)
        {
            if (_debugLoggingEnabled)
            {
                _debugLogger.addLog("Initializing Scope View Controller");
            }

            Microsoft.Win32.SystemEvents.PowerModeChanged += SystemEvents_PowerModeChanged;
            
            _videoSourcePlayer = VideoSourcePlayer;
            _vidRecoveryTimer = new System.Threading.Timer(VidRecovCallback, null, Timeout.Infinite, Timeout.Infinite);
            _checkForCaptureTimer = new System.Threading.Timer(checkForCaptureCallback, null, 100, 100);
            _stopWatchError = new Stopwatch();
        }

        /// <summary>
        /// On suspend, any recording is closed and the pause is set before the player stops, so the
        /// PlayingFinished that follows does not start recovery. On resume, the player restarts
        /// first and the pause is cleared after.
        /// </summary>
        private void SystemEvents_PowerModeChanged(object sender, Microsoft.Win32.PowerModeChangedEventArgs e)
        {
            if (e.Mode == Microsoft.Win32.PowerModes.Suspend)
            { 
                // suspending
                if (_debugLoggingEnabled)
                {
                    _debugLogger.addLog("Computer going into sleep mode...");
                }

                stopCapture();
                lock (_pauseLock)
                {
                    _pause = true;
                }

                _videoSourcePlayer.Stop();
            }

            if (e.Mode == Microsoft.Win32.PowerModes.Resume)
            { 
                //resuming
                if (_debugLoggingEnabled)
                {
                    _debugLogger.addLog("Computer power mode resume...");
                }
                // The player is started before the pause is cleared, so an armed still is not
                // taken until the pause has ended.
                _videoSourcePlayer.Start();
                lock (_pauseLock)
                {
                    _pause = false;
                }
            }
        }

        private void VidRecovCallback(Object state)
        {
            recoverVideo();
        }

        private void checkForCaptureCallback(Object state)
        {
            checkForCapture();
        }

        /// <summary>
        /// Polls the device's byte count to detect the remote trigger. Each flag is first copied
        /// under its own lock. Nothing else happens unless frames have arrived, the controller is
        /// not paused and the current device allows remote capture.
        /// </summary>
        private void checkForCapture()
        {
            // Stops the timer for the duration of this call so a slow poll is not re-entered; the
            // end of the method re-arms it.
            _checkForCaptureTimer.Change(Timeout.Infinite, Timeout.Infinite);

            long newBytesRead = 0;

            Boolean captureStarted = false;

            Boolean videoInitialized = false;
            lock (_videoInitializedLock)
            {
                videoInitialized = _videoInitialized;
            }

            Boolean pause = false;
            lock (_pauseLock)
            {
                pause = _pause;
            }

            Boolean captureArmed = false;
            lock (_caputreArmedLock)
            {
                captureArmed = _captureArmed;
            }

            Boolean remCaptAllowed = false;
            lock (_remCaptAllowedLock)
            {
                remCaptAllowed = _remCaptAllowed;
            }

            if (videoInitialized && !pause && remCaptAllowed)
            {
                //Step 1 - find the number of bytes received since last check
                lock (_threadLock)
                {
                    newBytesRead = VideoDevice.BytesReceived;
                }

                //Step 2 - average thie new bytes received with "0" to minimize timing errors
                long averageNumBytes = (newBytesRead + _lastBytesRead) / 2;

                //Step 3 - save the new bytes read --> used to bring "averageNumBytes" closer to 0
                _lastBytesRead = newBytesRead;

                //Step 4 - if user remote response capture met, start or stop video capture
                if (averageNumBytes == 0)
                {
                    //Stop / start the video capture
                    if (!captureArmed)
                    {
                        if (!_videoRecording)
                        {
                            startCapture();
                            captureStarted = true;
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
                    else
                    {
                        // While a still is armed and the device is silent, the stopwatch measures
                        // how long the stall lasts. Above 500 ms and under 8 s, Loading is raised
                        // once; at 8 s or more, Error is raised once. The first silent poll only
                        // starts the stopwatch.
                        if (_stopWatchError.IsRunning)
                        {
                            if ((_stopWatchError.ElapsedMilliseconds > 500) &&
                                (_stopWatchError.ElapsedMilliseconds < 8000) &&
                                (_errorStatus != TimerErrorArgs.errorStatusType.Loading))
                            {
                                _errorStatus = TimerErrorArgs.errorStatusType.Loading;
                                RaiseTimerErrorEvent(TimerErrorArgs.errorStatusType.Loading);
                            }
                            else if ((_stopWatchError.ElapsedMilliseconds >= 8000) &&
                                (_errorStatus != TimerErrorArgs.errorStatusType.Error))
                            {
                                _errorStatus = TimerErrorArgs.errorStatusType.Error;
                                RaiseTimerErrorEvent(TimerErrorArgs.errorStatusType.Error);
                            }
                        }
                        else
                        {
                            // StartNew replaces the stopped stopwatch. NewFrame stops it, so each
                            // stall is timed from its own first silent poll.
                            _stopWatchError = Stopwatch.StartNew();
                        }
                    }
                }
            }

            // After a start, the next poll waits 500 ms so the new capture has time to get frames
            // flowing; otherwise polling continues every 50 ms.
            if (captureStarted)
            {
                _checkForCaptureTimer.Change(500, 500);
            }
            else
            {
                _checkForCaptureTimer.Change(50, 50);
            }
        }

        /// <summary>
        /// Retries the camera while recovery is active. The timer is stopped first. The restart is
        /// then queued onto the player's UI thread with BeginInvoke. The timer is re-armed at 500
        /// ms only if no frame has cleared recoveryStarted in the meantime. Both branches call
        /// VideoDevice.Start and differ only in what they log.
        /// </summary>
        private void recoverVideo()
        {
            Boolean pause = false;

            lock (_pauseLock)
            {
                pause = _pause;
            }

            // While paused, the call changes nothing, and the periodic timer keeps firing until a
            // frame cancels it or the pause ends.
            if (!pause)
            {
                lock (_threadLock) 
                {
                    _vidRecoveryTimer.Change(Timeout.Infinite, Timeout.Infinite);

                    //Step 1 - check the video source player state, if its not running, start it
                    _videoSourcePlayer.BeginInvoke(new Action(() =>
                    {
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

                    // retry this in 500 ms if we didn't stop
                    if (recoveryStarted) _vidRecoveryTimer.Change(500, 500);
                }
            }
        }

        /// <summary>
        /// Switches to another camera unless a video is being recorded. When refused, it only
        /// updates the exclusion list and VidDeviceName, clears _videoInitialized and returns
        /// false. Otherwise the old device is closed and loadVideoDeviceOnStartup picks and starts
        /// the new one. The pause flag brackets the change, so frames and errors from the closing
        /// device neither take a still nor trigger recovery.
        /// </summary>
        public Boolean changeVideoDevice(VideoCaptureDevice NewVideoDevice,
            string NewVideoDeviceName, Int32 NewVideoDeviceHeight, Int32 NewVideoDeviceWidth,
            string monikerRemoteExclusions)
        {
            _camMonikerStringExclusions = monikerRemoteExclusions;

            Boolean ret = false;
            lock (_videoInitializedLock)
            {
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
                        Close();
                        Monitor.Enter(_threadLock);
                        // Close also ends the power-mode handling, which the new device still needs.
                        Microsoft.Win32.SystemEvents.PowerModeChanged += SystemEvents_PowerModeChanged;
                        // Picks the device by the stored setting name and the given height and
                        // width; it returns false if there is no device or no resolution.
                        ret = loadVideoDeviceOnStartup(NewVideoDeviceName, NewVideoDeviceHeight, NewVideoDeviceWidth);
                        lock (_pauseLock)
                        {
                            _pause = false;
                        }
                    }
                }
                catch
                {
                    ret = false;
                    lock (_pauseLock)
                    {
                        _pause = false;
                    }
                }
            }
            return ret;
        }

        /// <summary>
        /// Begins a capture in the current mode and returns whether it did. It refuses when paused
        /// or when a still is already armed; otherwise it resets the warm-up counter. Picture mode
        /// only arms _captureArmed, and NewFrame saves the still later. Video mode opens the AVI
        /// writer and raises VideoStarted. A second start while recording returns false.
        /// </summary>
        public Boolean startCapture()
        {
            Boolean pause = false;

            lock (_pauseLock)
            {
                pause = _pause;
            }

            Boolean captureArmed = true;
            lock (_caputreArmedLock)
            {
                captureArmed = _captureArmed;
            }

            Boolean ret = false;
            if (!pause && !captureArmed) //capture armed between requests
            {
                lock (_threadLock) 
                {
                    _currStartFrame = 0; //reset to initialize counter

                    if (!_videoRecording)
                    {
                        if (_captureMode == CaptureModeType.Picture)
                        {
                            try
                            {
                                lock (_caputreArmedLock)
                                {
                                    _captureArmed = true;
                                }
                                ret = true;
                            }
                            catch
                            {
                                ret = false;
                            }

                        }
                        else if (_captureMode == CaptureModeType.Video)
                        {
                            try
                            {
                                // Add a file writer to record the video
                                String fileName = DateTime.Now.ToString("yyyyMMddHHmmssmmFFF") +
                                    "_" + _strStudyName + ".avi";

                                //also open up the filewriter in AVI
                                vFileWriter.Open(_folderPath + fileName,
                                    VideoDevice.VideoResolution.FrameSize.Width,
                                    VideoDevice.VideoResolution.FrameSize.Height, 30);

                                //start the file write timer
                                _videoCapStartTime = DateTime.Now;

                                _videoRecording = true;
                                ret = true;
                                RaiseVideoStatusEvent(VideoRecordingStatusArgs.captureEventType.VideoStarted);
                            }
                            catch
                            {
                                ret = false;
                            }

                        }
                    }
                    else
                    {
                        ret = false; //can not start - already recording
                    }
                }
            }

            if (_debugLoggingEnabled)
            {
                _debugLogger.addLog("Capture Started OK = " + ret.ToString());
            }

            return ret;
        }

        /// <summary>
        /// Saves one frame as a timestamped file in FolderPath. NewFrame calls it on the camera
        /// thread while holding _threadLock, so the disk write delays frame handling and blocks
        /// other users of that lock until it ends. The frame is cloned with its own size and pixel
        /// format, and the clone is disposed at the end. A call made while another save runs logs
        /// and skips, and a failed save only logs.
        /// </summary>
        private void capturePicture(Bitmap picture)
        {
            if (_debugLoggingEnabled)
            {
                _debugLogger.addLog("Picture Capture Started");
            }

            Boolean capturingPicture = false;
            lock (_capturingPictureLock)
            {
                capturingPicture = _capturingPicture;
            }

            Bitmap newPic = picture.Clone(new Rectangle(0, 0, picture.Width, picture.Height), picture.PixelFormat);

            if (!capturingPicture)
            {
                lock (_capturingPictureLock)
                {
                    _capturingPicture = true;
                }

                try
                {
                    // FFF adds fractional seconds, so two stills taken within the same second
                    // usually get different names.
                    String fileName = DateTime.Now.ToString("yyyyMMddHHmmssFFF") + "_" + _strStudyName + ".bmp";
                    if (_debugLoggingEnabled)
                    {
                        _debugLogger.addLog("Saving Picture --> " + fileName);
                    }
                    
                    newPic.Save(_folderPath + fileName);
                    if (_debugLoggingEnabled)
                    {
                        _debugLogger.addLog(fileName + " picture save complete --> " + fileName);
                    }

                    Boolean captureEventActive = false;
                    lock (_captureEventActiveLock)
                    {
                        captureEventActive = _captureEventActive;
                    }
                    // PictureCaptured is held back while CaptureEventActive is true.
                    if (!captureEventActive)
                        RaiseVideoStatusEvent(VideoRecordingStatusArgs.captureEventType.PictureCaptured);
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
            else
            {
                if (_debugLoggingEnabled)
                {
                    _debugLogger.addLog("Unable to save picture, saving already active");
                }
            }

            newPic.Dispose();
        }

        /// <summary>
        /// Ends a video recording if one is running: the flag is cleared and the writer is closed
        /// under _threadLock, which NewFrame also holds while writing. It always clears
        /// _videoInitialized, so the poll stays idle until the next frame. In Picture mode nothing
        /// else changes, and an armed still stays armed.
        /// </summary>
        public void stopCapture()
        {
            lock (_videoInitializedLock)
            {
                _videoInitialized = false;
            }

            lock (_threadLock) 
            {
                if (_videoRecording)
                {
                    _videoRecording = false;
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
        /// Chooses and starts a camera: the first device whose name equals the saved
        /// VideoDeviceName setting, or else the first device listed. It then applies the
        /// remote-capture exclusions and picks the resolution that exactly matches the given height
        /// and width, or else the first one listed. Finally it records the chosen size and starts
        /// streaming through setupVideoDevice. It returns false with VideoDevice untouched when no
        /// device exists, and false after replacing VideoDevice when the device lists no
        /// resolutions.
        /// </summary>
        public Boolean loadVideoDeviceOnStartup(string videoDeviceName,
            Int32 lastHeight, Int32 lastWidth)
        {
            Boolean ret = false;
            string VideoDeviceNameGrabbed = "";
            string selVideoDeviceMoniker = "";
            try
            {
                // A failure to read the setting shows a message box, and the search continues.
                VideoDeviceNameGrabbed = Properties.Settings.Default.VideoDeviceName;
            }
            catch
            {
                MessageBox.Show("Could not load last video device name");
            }

            refreshVideoDevices();

            if (VideoDevices.Count > 0)
            {
                //see if we can find the last used camera attached
                Boolean foundLastVideo = false;
                // The comparison is exact and case-sensitive; with two cameras of the same name,
                // the first one listed wins.
                foreach (FilterInfo curVideo in VideoDevices)
                {
                    if (VideoDeviceNameGrabbed == curVideo.Name)
                    {
                        foundLastVideo = true;
                        selVideoDeviceMoniker = curVideo.MonikerString;
                        VideoDevice = new VideoCaptureDevice(curVideo.MonikerString);
                        this.VideoDeviceName = curVideo.Name;
                        break;
                    }
                }
                if (!foundLastVideo)
                {
                    if (_debugLoggingEnabled)
                    {
                        _debugLogger.addLog("Last Video Device Not found - using " + VideoDevices[0].Name); 
                    }
                    //could not find last camera used - default to first camera found
                    VideoDevice = new VideoCaptureDevice(VideoDevices[0].MonikerString);
                    selVideoDeviceMoniker = VideoDevices[0].MonikerString;
                    this.VideoDeviceName = VideoDevices[0].Name;
                }
                ret = true;

                //check to see if current moniker is allowed to be controlled remotely
                _currentCamMoniker = selVideoDeviceMoniker;
                setRemoteCapture(_camMonikerStringExclusions);

                Int32 selectedPresetIndex = 0;
                Boolean presetIndexFound = false;

                //get the video resolutions and set it for the current cam
                refreshVideoCapabilites(VideoDevice);
                // A camera that lists no resolution cannot be set up.
                if (_videoCapabilities.Length == 0)
                {
                    return false;
                }
                // Height and width must both match. A requested 640 x 480 matches only a
                // capability of that exact size; a 1280 x 720 that is not listed falls back to
                // index 0.
                for (Int32 count = 0; count < _videoCapabilities.Length; count++)
                {
                    if ((_videoCapabilities[count].FrameSize.Height == lastHeight)
                        && (_videoCapabilities[count].FrameSize.Width == lastWidth))
                    {
                        presetIndexFound = true;
                        selectedPresetIndex = count;
                        break;
                    }
                }

                if (presetIndexFound)
                {
                    VideoDevice.VideoResolution = _videoCapabilities[selectedPresetIndex];
                    this.VideoDeviceWidth = VideoDevice.VideoResolution.FrameSize.Width;
                    this.VideoDeviceHeight = VideoDevice.VideoResolution.FrameSize.Height;
                }
                else
                {
                    VideoDevice.VideoResolution = _videoCapabilities[0];
                    this.VideoDeviceWidth = VideoDevice.VideoResolution.FrameSize.Width;
                    this.VideoDeviceHeight = VideoDevice.VideoResolution.FrameSize.Height;
                }

                // Cast to double before dividing; integer division would give 0 for any landscape
                // size.
                VidWidthFactor = (double)VideoDevice.VideoResolution.FrameSize.Height / VideoDevice.VideoResolution.FrameSize.Width;

                // setup the new video device
                setupVideoDevice();
            }
            else
            {
                ret = false;
            }
            return ret;
        }

        /// <summary>
        /// Sets _remCaptAllowed for the current moniker from a comma-separated list: remote capture
        /// is allowed unless some token equals the moniker exactly. Tokens are not trimmed, so in
        /// "a, b" the second token is " b" and does not exclude a moniker "b". It can be called at
        /// any time to apply a new list to the current device.
        /// </summary>
        public void setRemoteCapture(string monikerExclCsvString)
        {
            string[] tokenList = monikerExclCsvString.Split(new char[] { ',' });

            //initialize remote capture to allowed
            Boolean remoteCaptAllowed = true;

            //look for a match
            foreach (String token in tokenList)
            {
                if (_currentCamMoniker == token)
                {
                    //match is found - do not allow for remote capture
                    remoteCaptAllowed = false;
                    break;
                }
            }

            //log status
            if (remoteCaptAllowed)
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

        /// <summary>
        /// Hooks the three device events and starts the player. _videoInitialized is cleared first,
        /// so polling and recovery stay idle until the new device's first frame. Each call adds the
        /// handlers again, so running it twice on the same device object without Close in between
        /// would deliver every event twice.
        /// </summary>
        private void setupVideoDevice()
        {
            lock (_videoInitializedLock)
            {
                _videoInitialized = false;
            }

            lock (_threadLock) 
            {
                VideoDevice.NewFrame += new NewFrameEventHandler(videoDevice_NewFrame);
                VideoDevice.VideoSourceError += new VideoSourceErrorEventHandler(videoDevice_videoSourceError);
                VideoDevice.PlayingFinished += VideoDevice_PlayingFinished;

                _videoSourcePlayer.VideoSource = VideoDevice;
                _videoSourcePlayer.Start();
            }
        }

        /// <summary>
        /// The device stopped on its own. If frames had been flowing and the controller is not
        /// paused, the 500 ms recovery timer is started once. Suspend sets the pause before
        /// stopping the player, so its stop does not trigger recovery.
        /// </summary>
        private void VideoDevice_PlayingFinished(object sender, ReasonToFinishPlaying reason)
        {
            Boolean videoInitialized = false;
            lock (_videoInitializedLock)
            {
                videoInitialized = _videoInitialized;
            }

            Boolean pause = false;
            lock (_pauseLock)
            {
                pause = _pause;
            }

            lock (_threadLock)
            {
                if (videoInitialized && !pause)
                {
                    if (!recoveryStarted)
                    {
                        _vidRecoveryTimer.Change(500, 500);
                        recoveryStarted = true;
                    }
                }
            }
            if (_debugLoggingEnabled)
            {
                _debugLogger.addLog("VideoDevice Finished Playing --> " + reason.ToString());
            }
        }

        /// <summary>
        /// Same trigger as VideoDevice_PlayingFinished, for errors reported by the source; the
        /// description is only logged.
        /// </summary>
        private void videoDevice_videoSourceError(object sender, VideoSourceErrorEventArgs eventArgs)
        {
            Boolean videoInitialized = false;
            lock (_videoInitializedLock)
            {
                videoInitialized = _videoInitialized;
            }

            Boolean pause = false;
            lock (_pauseLock)
            {
                pause = _pause;
            }

            lock (_threadLock)
            {
                if (videoInitialized && !pause)
                {
                    if (!recoveryStarted)
                    {
                        _vidRecoveryTimer.Change(500, 500);
                        recoveryStarted = true;
                    }
                }
            }
            if (_debugLoggingEnabled)
            {
                _debugLogger.addLog("VideoSourceError --> " + eventArgs.Description);
            }
        }

        /// <summary>
        /// Runs on the camera's frame thread for every frame. It copies the frame into
        /// _currentBitmap, ends any stall timing with an Ok status, marks the device initialized
        /// and cancels recovery. It then counts the warm-up frames after a start. Once past them,
        /// it saves an armed still and disarms it, and appends the frame to an open recording.
        /// </summary>
        private void videoDevice_NewFrame(
                    object sender,
                    NewFrameEventArgs eventArgs)
        {
            Boolean pause = false;
            lock (_pauseLock)
            {
                pause = _pause;
            }

            lock (_currBitmapLock)
            {
                // A copy is kept as the current bitmap, so later readers do not share the event's
                // frame object. The copy it replaces is released.
                if (_currentBitmap != null)
                {
                    _currentBitmap.Dispose();
                }
                _currentBitmap = (Bitmap)eventArgs.Frame.Clone();
            }

            // Ok is raised only when a stall was being timed, that is, when a still was armed on a
            // silent device.
            if (_stopWatchError.IsRunning)
            {
                _stopWatchError.Stop();
                _errorStatus = TimerErrorArgs.errorStatusType.Ok;
                RaiseTimerErrorEvent(TimerErrorArgs.errorStatusType.Ok);
            }

            _stopWatchError.Stop();

            lock (_videoInitializedLock)
            {
                if (!_videoInitialized)
                    _videoInitialized = true;
            }

            lock (_threadLock) {
                if (recoveryStarted)
                {
                    recoveryStarted = false;
                    _vidRecoveryTimer.Change(Timeout.Infinite, Timeout.Infinite);
                    if (_debugLoggingEnabled)
                    {
                        _debugLogger.addLog("Recovery timer in NewFrame Event");
                    }
                }

                Boolean captureArmed = false;
                lock (_caputreArmedLock)
                {
                    captureArmed = _captureArmed;
                }

                // The counter starts at 0 after startCapture, and frames one to four raise it to
                // 4. The fifth frame is the first to reach this branch.
                if (_currStartFrame >= _numOfStartFrames)
                {
                    // The still is taken from eventArgs.Frame, not from the cached copy. Disarming
                    // after the call means the armed still is used up even when capturePicture
                    // skipped it because another save was running.
                    if (captureArmed && !pause)
                    {
                        capturePicture(eventArgs.Frame);
                        lock (_caputreArmedLock)
                        {
                            _captureArmed = false;
                        }
                    }

                    if (_videoRecording)
                    {
                        // get the elapsed time as the difference between the first frame and the current one
                        TimeSpan vFrameTime = DateTime.Now - _videoCapStartTime;
                        // write the new video frame to the file
                        try
                        {
                            // A failed write is logged and that frame is dropped; recording
                            // continues with the next frame.
                            vFileWriter.WriteVideoFrame(eventArgs.Frame, vFrameTime);
                        }
                        catch(Exception ex)
                        {
                            if (_debugLoggingEnabled)
                            {
                                _debugLogger.addLog(ex.Message);
                            }
                        }
                    }
                } 
                else
                {
                    _currStartFrame++;
                }
            }
        }

        /// <summary>
        /// Caches the capability list used by loadVideoDeviceOnStartup's resolution search; it must
        /// run before that search.
        /// </summary>
        public void refreshVideoCapabilites(VideoCaptureDevice videoDevice)
        {
            _videoCapabilities = videoDevice.VideoCapabilities;
        }

        /// <summary>
        /// Each call builds a fresh list, so devices connected since the last call are found.
        /// </summary>
        public void refreshVideoDevices()
        {
            // enumerate video devices
            VideoDevices = new FilterInfoCollection(FilterCategory.VideoInputDevice);
        }

        /// <summary>
        /// Detaches from power events and from the current device, then stops the player and waits
        /// for its thread to end. It leaves _pause set, so a controller that is not reloaded
        /// through changeVideoDevice stays paused and the poll does nothing. Handlers are removed
        /// from VideoDevice only when the player has a source, which is the case after
        /// setupVideoDevice.
        /// </summary>
        public void Close()
        {
            if (_debugLoggingEnabled)
            {
                _debugLogger.addLog("Closing Scope View Controller");
            }

            Microsoft.Win32.SystemEvents.PowerModeChanged -= SystemEvents_PowerModeChanged;

            lock (_pauseLock)
            {
                _pause = true;
            }
            if (_videoSourcePlayer.VideoSource != null)
            {
                VideoDevice.NewFrame -= new NewFrameEventHandler(videoDevice_NewFrame);
                VideoDevice.VideoSourceError -= new VideoSourceErrorEventHandler(videoDevice_videoSourceError);
                VideoDevice.PlayingFinished -= VideoDevice_PlayingFinished;

                // WaitForStop blocks the caller until the frame thread has ended.
                _videoSourcePlayer.SignalToStop();
                _videoSourcePlayer.WaitForStop();
                // Clearing the source makes a later Close skip this section.
                _videoSourcePlayer.VideoSource = null;
            }
        }

        /// <summary>
        /// Set through CaptureMode and read at each startCapture: Picture arms one still, and Video
        /// opens an AVI recording.
        /// </summary>
        public enum CaptureModeType : int
        {
            Picture = 0,
            Video = 1
        }
    }
}
