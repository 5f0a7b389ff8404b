/*
 * Drives a scope viewer window. On load it applies branding and builds a ScopeViewController
 * around the designer's video player. It then feeds that controller the device, frame size, folder
 * and study name from application settings, and subscribes to the controller's two status events.
 * Buttons, the space bar and the mode radio buttons call into the controller to take pictures or
 * start and stop video, and the event handlers keep the form's controls in step with what the
 * controller reports. Saved .bmp and .avi files are listed from the controller's folder, newest
 * name first, and open with the desktop's default program. Nearly every handler dereferences
 * _scopeViewControl, so they rely on Initialize having built it; when that fails, the form closes
 * instead.
 */
using System;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using System.Diagnostics;
using AForge;
using AForge.Video;
using AForge.Video.DirectShow;
using System.IO;

namespace ObveTix
{
    public partial class frmMain : Form
    {
        #region Private Fields

        /// <summary>
        /// Stays null when its constructor throws in Initialize. The form then closes, which is why
        /// only FormClosing and resizeVideoPlayer test it for null.
        /// </summary>
        private ScopeViewController _scopeViewControl;
        /// <summary>
        /// Holds Selnoren, the enum's zero value, until it is assigned.
        /// </summary>
        private branding _brand;
        /// <summary>
        /// Becomes true only on the last line of Initialize, so SizeChanged does no resizing until
        /// the controller and settings are in place; an early return from Initialize leaves it
        /// false.
        /// </summary>
        private bool _formLoaded;
        /// <summary>
        /// Created only when the DebugLogging setting is on; otherwise it stays null and the
        /// controller is built through the overload that takes no logger.
        /// </summary>
        private Logging _debugLogging;
        /// <summary>
        /// Read from settings once in Initialize, so a changed setting takes effect at the next
        /// start.
        /// </summary>
        private bool _debugLoggingEnabled;
        /// <summary>
        /// Appended to the window title after the controller has been built.
        /// </summary>
        string version = "1.0.0";

        #endregion

        #region Constructor and Properties

        public frmMain()
        {
            // Only creates the controls; anything needing settings or the camera waits for
            // frmMain_Load.
            InitializeComponent();
        }

        #endregion

        /// <summary>
        /// Selnoren must stay first, because it is the zero value an unassigned _brand field takes.
        /// </summary>
        private enum branding
        {
            Selnoren,
            /// <summary>
            /// Choosing this value changes the title, logo, background, log name and default save
            /// folder.
            /// </summary>
            Lanvetia
        }

        private void frmMain_Load(object sender, EventArgs e)
        {
            // Branding must run first, because it may replace this.Text and Initialize then
            // appends the version to whatever title is present.
            setupBranding();
            Initialize();
        }

        private void setupBranding()
        {
            // The default brand changes nothing here and keeps the designer's title and logo.
            if (_brand == branding.Lanvetia)
            {
                try
                {
                    this.Text = "Lanvetia Scope Viewer";
                    // PictureBox.Load takes a path relative to the working directory. If the file
                    // is missing it throws into the catch, and by then the title has already
                    // changed while the logo stays the designer's.
                    pbLogo.Load("lanveTia_logo.png");
                    this.BackColor = Color.White;
                }
                catch
                {
                    MessageBox.Show("Cannot display Lanvetia branding");
                }
            }
        }

        /// <summary>
        /// Order matters here: the logger exists before the controller that may receive it, the
        /// controller exists before anything calls it, and FolderPath is set before updateFilesList
        /// reads it.
        /// </summary>
        private void Initialize()
        {
            // debug logging
            _debugLoggingEnabled = Properties.Settings.Default.DebugLogging;

            // camera exclusions
            string camExclusions = Properties.Settings.Default.CamMonikerExclusions;

            if (_debugLoggingEnabled)
            {
                // log file
                if (_brand == branding.Lanvetia)
                {
                    // The log name follows the brand, just as the default folder does further
                    // down.
                    _debugLogging = new Logging("LanvetiaLog");
                }
                else 
                {
                    _debugLogging = new Logging("SelnorenMed");
                }
            }

             // initialize controller
            try
            {
                if(_debugLoggingEnabled)
                {
                    // The two constructors differ only in whether the logger is passed.
                    _scopeViewControl = new ScopeViewController(vidPlayerMain, _debugLogging, camExclusions);
                }
                else
                {
                    _scopeViewControl = new ScopeViewController(vidPlayerMain, camExclusions);
                }
            }
            catch (Exception exControllerInit)
            {
                MessageBox.Show(exControllerInit.Message);
                // Nothing works without the controller, so the program ends here.
                this.Close();
                // The return is needed because every following step dereferences the controller,
                // which is null at this point.
                return;
            }

            this.Text = this.Text + " v" + version;

            // Shows the time at once instead of waiting for the first 500 ms clock tick.
            labClock.Text = DateTime.Now.ToString();

            // load settings to video device control
            string vDeviceNameFromSettings = "";
            // If reading settings throws, the device name stays empty and both sizes stay 0, and
            // those are the values loadVideoDeviceOnStartup receives.
            int frameWidthFromSettings = 0;
            int frameHeightFromSettings = 0;

            // The startup call below takes the height before the width, the reverse of how these
            // values are read.
            try
            {
                vDeviceNameFromSettings = Properties.Settings.Default.VideoDeviceName;
                frameWidthFromSettings = Properties.Settings.Default.VideoWidth;
                frameHeightFromSettings = Properties.Settings.Default.VideoHeight;
            }
            catch
            {
                MessageBox.Show("Could not load settings");
            }


            // Load video camera
            if(!_scopeViewControl.loadVideoDeviceOnStartup(vDeviceNameFromSettings, frameHeightFromSettings, frameWidthFromSettings))
            {
                // could not load settings or no video devices detected
                // disable UI buttons
                SetControlItems(false);
            }
            else
            {
                // enable UI buttons
                SetControlItems(true);
            }


            // set initial file location
            string fileLocFromSettings = Properties.Settings.Default.FileLoc;
            // An empty FileLoc falls back to a brand-named folder under the user's documents
            // folder, created if missing. The fallback is not written back to settings, so it is
            // worked out again at each start until a folder is chosen.
            if (fileLocFromSettings == string.Empty)
            {
                if (_brand == branding.Lanvetia)
                {
                    // The path ends with a separator, like every FolderPath this form sets,
                    // because file paths are later built by plain concatenation.
                    fileLocFromSettings = Environment.GetFolderPath(Environment.SpecialFolder.Personal) + Path.DirectorySeparatorChar + "Lanvetia" + Path.DirectorySeparatorChar;
                    // create default directory
                    if (!Directory.Exists(fileLocFromSettings))
                    {
                        Directory.CreateDirectory(fileLocFromSettings);
                    }
                }
                else
                {
                    fileLocFromSettings = Environment.GetFolderPath(Environment.SpecialFolder.Personal) + Path.DirectorySeparatorChar + "SelnorenMedical" + Path.DirectorySeparatorChar;
                    // create default directory
                    if (!Directory.Exists(fileLocFromSettings))
                    {
                        Directory.CreateDirectory(fileLocFromSettings);
                    }
                }
            }
            // The controller and the text box get the same string; other handlers read one or the
            // other.
            _scopeViewControl.FolderPath = fileLocFromSettings;
            tbFileLoc.Text = fileLocFromSettings;

            // Subscribed only after the controller exists. Both handlers check InvokeRequired
            // because the controller may raise these events off the UI thread.
            _scopeViewControl.VideoStatusChanged += new EventHandler<VideoRecordingStatusArgs>(_scopeViewControl_VideoStatusChanged);
            _scopeViewControl.TimerErrorChanged += new EventHandler<TimerErrorArgs>(_scopeViewControl_TimerErrorChanged);

            updateFilesList();

            // resize the video player
            resizeVideoPlayer();

            // set initial study name
            try
            {
                // Both the text box and the controller take the saved name, so captures made
                // before any edit still carry it.
                tbStudyName.Text = Properties.Settings.Default.StudyName;
                _scopeViewControl.StudyName = Properties.Settings.Default.StudyName;
            }
            catch
            {
                MessageBox.Show("Could not load settings file");
            }

            // Reached only when the controller was built.
            _formLoaded = true;
        }


        /// <summary>
        /// Switches the processing panel by status. Ok hides the panel and leaves its text and
        /// image alone; Loading and Error set both before showing it. Other values change nothing.
        /// </summary>
        public void _scopeViewControl_TimerErrorChanged(object sender, TimerErrorArgs e)
        {
            if (this.InvokeRequired)
            {
                // Invoke blocks the raising thread until the UI update ends; the re-entered call
                // finds InvokeRequired false and takes the else branch.
                this.Invoke((Action<object, TimerErrorArgs>)_scopeViewControl_TimerErrorChanged, new object[] { sender, e });
            }
            else
            {
                // Update message

                if(e.ErrorStatus == TimerErrorArgs.errorStatusType.Ok)
                {
                    // No error
                    panelLoading.Visible = false;
                }
                else if(e.ErrorStatus == TimerErrorArgs.errorStatusType.Loading)
                {
                    // no frames yet
                    labVidStatus.Text = "Processing Please Wait...";
                    pbLoading.Image = Properties.Resources.Loading;
                    // Invalidate makes the new image repaint at once.
                    pbLoading.Invalidate();
                    panelLoading.Visible = true;
                }
                else if (e.ErrorStatus == TimerErrorArgs.errorStatusType.Error)
                {
                    labVidStatus.Text = "Video Device Lost";
                    // This is the same panel used for loading, with different text and image.
                    pbLoading.Image = Properties.Resources._109_AllAnnotations_Error_256x256;
                    pbLoading.Invalidate();
                    panelLoading.Visible = true;
                }
            }
        }

        public void _scopeViewControl_VideoStatusChanged(object sender, VideoRecordingStatusArgs e)
        {
            if (this.InvokeRequired)
            {
                // BeginInvoke queues the update and returns at once, so the raiser does not wait
                // for the UI as it does for TimerErrorChanged.
                this.BeginInvoke((EventHandler<VideoRecordingStatusArgs>)_scopeViewControl_VideoStatusChanged, new object[] { sender, e });
            }
            else
            {
                // Mode, settings and folder controls lock while recording. bCapture stays enabled
                // because it is the way to stop.
                if(e.CapEventType == VideoRecordingStatusArgs.captureEventType.VideoStarted)
                {
                    // video started
                    enableDisableUiControls(false);
                    bCapture.Text = "Stop Video";

                    labStatus.Text = "Recording...";
                    bCapture.BackColor = Color.Red;

                    labStatus.Visible = true;
                }
                else if(e.CapEventType == VideoRecordingStatusArgs.captureEventType.VideoStopped) 
                {
                    // Undoes everything the VideoStarted branch changed.
                    enableDisableUiControls(true);
                    bCapture.Text = "Capture";
                    bCapture.BackColor = Control.DefaultBackColor;

                    // video stopped
                    labStatus.Visible = false;
                    // Starts the one-shot timer, which about 250 ms later refreshes the list so
                    // the new video appears.
                    timNotificationUpdate.Start();
                }
                else if(e.CapEventType == VideoRecordingStatusArgs.captureEventType.PictureCaptured)
                {
                    // Stays true until timNotificationUpdate_Tick clears it, one timer interval
                    // later.
                    _scopeViewControl.CaptureEventActive = true;

                    // picture captured, start timer
                    labStatus.Text = "Picture Captured";
                    labStatus.Visible = true;
                    timNotificationUpdate.Start();
                }
            }
        }


        // General

        private void timClock_Tick(object sender, EventArgs e)
        {
            labClock.Text = DateTime.Now.ToString();
        }

        /// <summary>
        /// Enables or disables the capture controls by whether a device loaded. Settings and folder
        /// are left alone so a different device can still be chosen.
        /// </summary>
        private void SetControlItems(bool controlEnabled)
        {
            bCapture.Enabled = controlEnabled;
            rbPicture.Enabled = controlEnabled;
            rbVideo.Enabled = controlEnabled;
            bRefCapture.Enabled = controlEnabled;
            bRefOpen.Enabled = controlEnabled;
        }

        /// <summary>
        /// Null when Initialize failed, since Close was called before any controller existed.
        /// </summary>
        private void frmMain_FormClosing(object sender, FormClosingEventArgs e)
        {
            if (_scopeViewControl != null)
            {
                _scopeViewControl.Close();
            }
        }

        private void rbPicture_CheckedChanged(object sender, EventArgs e)
        {
            // CheckedChanged fires on both radio buttons when one is picked; acting only on the
            // checked one sets the mode once.
            if (rbPicture.Checked)
            {
                _scopeViewControl.CaptureMode = ScopeViewController.CaptureModeType.Picture;
            }
        }

        private void rbVideo_CheckedChanged(object sender, EventArgs e)
        {
            if (rbVideo.Checked)
            {
                _scopeViewControl.CaptureMode = ScopeViewController.CaptureModeType.Video;
            }
        }

        private void bCapture_Click(object sender, EventArgs e)
        {
            // The Capture button and the space bar share this path.
            capture();
        }

        /// <summary>
        /// In Video mode each call toggles between start and stop by VideoRecordingNow; Picture
        /// mode just starts a capture. This method changes no controls itself, because the button
        /// and status label are updated by _scopeViewControl_VideoStatusChanged.
        /// </summary>
        private void capture()
        {
            bool vidCapturingNow = _scopeViewControl.VideoRecordingNow;
            ScopeViewController.CaptureModeType capMode = _scopeViewControl.CaptureMode;

            if (capMode == ScopeViewController.CaptureModeType.Video)
            {
                if (vidCapturingNow == false)
                {
                    // start video capture
                    if(!_scopeViewControl.startCapture())
                    {
                        MessageBox.Show("Could not start capture");
                        // Without a successful start no VideoStarted event arrives, so the UI
                        // stays as it was.
                        return;
                    }
                }
                else if (vidCapturingNow == true)
                {
                    // stop video capture
                    _scopeViewControl.stopCapture();
                }
            }
            else if (capMode == ScopeViewController.CaptureModeType.Picture)
            {
                // start picture capture
                _scopeViewControl.startCapture();
            }
        }

        private void enableDisableUiControls(bool enable)
        {
            rbPicture.Enabled = enable;
            rbVideo.Enabled = enable;
            bSettings.Enabled = enable;
            bSetFileLoc.Enabled = enable;
            // DoEvents lets the new enabled states paint before the caller continues.
            Application.DoEvents();
        }

        private void bSetFileLoc_Click(object sender, EventArgs e)
        {
            // select file location
            if (fbdSetFileLoc.ShowDialog() == DialogResult.OK)
            {
                // The trailing separator is required, because file paths are built by plain
                // concatenation of FolderPath and a file name.
                _scopeViewControl.FolderPath = fbdSetFileLoc.SelectedPath + Path.DirectorySeparatorChar;
                // The controller's value, with its trailing separator, is what the text box shows.
                tbFileLoc.Text = _scopeViewControl.FolderPath;
                // The list is rebuilt at once for the new folder.
                updateFilesList();

                //save setting
                Properties.Settings.Default.FileLoc = fbdSetFileLoc.SelectedPath + Path.DirectorySeparatorChar;
                // Saved in the same separator-ended form as the startup default.
                Properties.Settings.Default.Save();
            }
        }

        private void bRefOpen_Click(object sender, EventArgs e)
        {
            // The dialog opens in the current save folder, so reference images saved there are
            // close at hand.
            ofdReferenceImage.InitialDirectory = _scopeViewControl.FolderPath;

            if (ofdReferenceImage.ShowDialog() == DialogResult.OK)
            {
                try
                {
                    // GDI+ keeps the file open for as long as the bitmap is alive, so the one
                    // replaced is released.
                    Image oldImage = pbReferanceImage.Image;
                    // The old image is disposed only after the new one is set, so the box never
                    // draws a disposed bitmap; if loading throws, the old image stays.
                    pbReferanceImage.Image = new Bitmap(ofdReferenceImage.FileName);
                    if (oldImage != null)
                    {
                        oldImage.Dispose();
                    }
                }
                catch
                {
                    MessageBox.Show("Could not load reference image");
                }

            }
        }

        /// <summary>
        /// Shows the current frame as the reference and also saves it as a bitmap in a
        /// ReferenceImages subfolder of the shown file location.
        /// </summary>
        private void bRefCapture_Click(object sender, EventArgs e)
        {
            try
            {
                // get still fram from video source
                Bitmap b = vidPlayerMain.GetCurrentVideoFrame();

                // update image, releasing the one it replaces
                Image oldImage = pbReferanceImage.Image;
                pbReferanceImage.Image = b;
                if (oldImage != null)
                {
                    oldImage.Dispose();
                }

                // get directory to save reference image
                string fileName = DateTime.Now.ToString(@"yyyyMMddHHmmssmmFFF") +
                                            "_" + tbStudyName.Text +
                                            "_Ref" + ".bmp";

                // The subfolder sits under the folder shown in tbFileLoc.
                string directoryToSave = tbFileLoc.Text + Path.DirectorySeparatorChar + "ReferenceImages" + Path.DirectorySeparatorChar;

                // create reference image directory
                if (!Directory.Exists(directoryToSave))
                {
                    Directory.CreateDirectory(directoryToSave);
                }

                // b is the bitmap now shown in the picture box, so it must still be alive here.
                b.Save(directoryToSave + fileName);
            }
            catch
            {
                MessageBox.Show("Could not capture reference image");
            }
        }

        private void tbFileLoc_DoubleClick(object sender, EventArgs e)
        {
            try
            {
                // Opens the folder itself in the desktop's file browser.
                openWithDesktop(tbFileLoc.Text);
            }
            catch
            {
                MessageBox.Show("Could not open file location");
            }
        }

        private void bSettings_Click(object sender, EventArgs e)
        {
            // The settings dialog gets the controller so it can work with its video devices.
            frmSettings sForm = new frmSettings(_scopeViewControl);
            sForm.ShowDialog();

            if (sForm.FormAccepted)
            {
                try
                {
                    // save settings to file
                    Properties.Settings.Default.VideoDeviceName = sForm.SelectedVideoDeviceName;
                    // Height and width are stored separately and passed to changeVideoDevice with
                    // height first.
                    Properties.Settings.Default.VideoHeight = sForm.SelectedFrameHeight;
                    Properties.Settings.Default.VideoWidth = sForm.SelectedFrameWidth;
                    Properties.Settings.Default.Save();
                }
                catch
                {
                    MessageBox.Show("Could not save settings");
                }

                // load camera exclusions from settings
                string camExclusions = Properties.Settings.Default.CamMonikerExclusions;

                // change the video device
                if (!_scopeViewControl.changeVideoDevice(sForm.videoDevice,
                                                        sForm.SelectedVideoDeviceName,
                                                        sForm.SelectedFrameHeight,
                                                        sForm.SelectedFrameWidth,
                                                        camExclusions))
                {
                    // failed
                    MessageBox.Show("Could not change video device");
                    // Returning skips the resize, so the player keeps the size of the previous
                    // device.
                    return;
                }

                // resize the displayed frame
                resizeVideoPlayer();
            }
            else
            {
                // update the remote capture settings if the exclusions have changes
                if (sForm.RemCaptExclusionsSet)
                {
                    // load camera exclusions from settings
                    string camExclusions = Properties.Settings.Default.CamMonikerExclusions;
                    // A cancelled dialog may still have changed the camera exclusions, so those
                    // alone are applied.
                    _scopeViewControl.setRemoteCapture(camExclusions);
                }
            }
        }

        private void bSetStudyName_Click(object sender, EventArgs e)
        {
            // The dialog opens with the current name as its starting text.
            SetStudyName sForm = new SetStudyName();
            sForm.StudyNameText = tbStudyName.Text;
            sForm.ShowDialog();

            if (sForm.FormAccepted)
            {
                // Controller, text box and setting all take the accepted name.
                _scopeViewControl.StudyName = sForm.StudyNameText;
                tbStudyName.Text = sForm.StudyNameText;

                // save settings to file
                Properties.Settings.Default.StudyName = sForm.StudyNameText;
                Properties.Settings.Default.Save();
            }

            // always save study name even though it is not easy to tell
            // if they canceled out of accidental, for now the study name
            // is only lost after closing
            Properties.Settings.Default.StudyName = sForm.StudyNameText;
        }
        

        // File Path reltated

        public void updateFilesList()
        {
            try
            {
                lbFiles.Items.Clear();
                // Lists only the top level of the folder, so the ReferenceImages subfolder's files
                // are not shown.
                string[] fileNames = Directory.GetFiles(_scopeViewControl.FolderPath);
                // Names start with their time, so name order is time order.
                Array.Sort(fileNames, StringComparer.Ordinal);

                // populate in reverse so the most recent is on top
                for (int i = fileNames.Length - 1; i >= 0; i--)
                {
                    // check if vaild file
                    if (Path.GetExtension(fileNames[i]).ToUpper() == ".BMP" 
                        || Path.GetExtension(fileNames[i]).ToUpper() == ".AVI")
                    {
                        // Only the bare name is stored; lbFiles_DoubleClick prefixes FolderPath to
                        // rebuild the path.
                        lbFiles.Items.Add(Path.GetFileName(fileNames[i]));
                    }
                }
            }
            catch
            {
                MessageBox.Show("Could not update files list");
            }
        }

        /// <summary>
        /// Stopping first makes the timer fire once per Start. Both capture kinds then clear the
        /// status label and refresh the list here.
        /// </summary>
        private void timNotificationUpdate_Tick(object sender, EventArgs e)
        {
            // timer used to clear the status notification
            timNotificationUpdate.Stop();
            updateFilesList();
            labStatus.Visible = false;
            _scopeViewControl.CaptureEventActive = false;
        }

        private void frmMain_SizeChanged(object sender, EventArgs e)
        {
            if (_formLoaded)
            {
                // Both run only after Initialize, since the resize needs the controller's frame
                // ratio.
                resizeVideoPlayer();
                moveLoadingPanel();
                
            }
        }

        private void moveLoadingPanel()
        {
            // Centres the panel on the player. With the player at left 320 and width 640 and the
            // panel 273 wide, Left = 320 + 320 - 136 = 504.
            panelLoading.Top = vidPlayerMain.Top + vidPlayerMain.Height / 2 - panelLoading.Height / 2;
            panelLoading.Left = vidPlayerMain.Left + vidPlayerMain.Width / 2 - panelLoading.Width / 2;

        }

        /// <summary>
        /// Fits the player to the window while keeping the frame's ratio, with VidWidthFactor used
        /// as height per width. For a 1024x700 form and a factor of 0.75, the width is 640 and the
        /// height 480; 700 - 480 = 220 is at least 150, so that size holds, Left = (1024 - 290 -
        /// 640) / 2 + 270 = 317 and Top = (700 - 100 - 480) / 2 = 60.
        /// </summary>
        private void resizeVideoPlayer()
        {
            if (vidPlayerMain != null && _scopeViewControl != null)
            {
                // resize the video player
                if (this.Width > 384)
                {
                    vidPlayerMain.Width = this.Width - 384;
                }

                // Convert.ToInt32 rounds to the nearest integer, with halves going to the even
                // one.
                vidPlayerMain.Height = Convert.ToInt32(vidPlayerMain.Width * _scopeViewControl.VidWidthFactor);

                // if the Height of the video player falls to close to the lvl picture, set the height 150 less than the total height
                if (this.Height - vidPlayerMain.Height < 150)
                {
                    // Clamping the height and then deriving the width from it keeps the ratio when
                    // the window is short.
                    vidPlayerMain.Height = this.Height - 150;
                    vidPlayerMain.Width = Convert.ToInt32(vidPlayerMain.Height / _scopeViewControl.VidWidthFactor);
                }

                // set the new location of the player
                if (this.Width > 384)
                {
                    vidPlayerMain.Left = (this.Width - 290 - vidPlayerMain.Width) / 2 + 270;
                }

                if (this.Height > 150)
                {
                    vidPlayerMain.Top = (this.Height - 100 - vidPlayerMain.Height) / 2;
                }
            }
        }

        /// <summary>
        /// Hands a file or folder to the desktop's opener. Mono's shell execute does not
        /// reach xdg-open, so it is named there.
        /// </summary>
        private void openWithDesktop(string path)
        {
            if (Environment.OSVersion.Platform == PlatformID.Unix)
            {
                // The quotes keep a path with spaces as one argument.
                Process.Start("xdg-open", "\"" + path + "\"");
            }
            else
            {
                // On .NET Framework, Process.Start with a path opens it with its associated
                // program.
                Process.Start(path);
            }
        }

        private void lbFiles_DoubleClick(object sender, EventArgs e)
        {
            // launch default program and show selected file 
            try
            {
                // FolderPath ends with a separator, so plain concatenation gives a full path. With
                // nothing selected, SelectedItem is null and ToString throws into the catch.
                string filePathToOpen = _scopeViewControl.FolderPath + lbFiles.SelectedItem.ToString();

                if (File.Exists(filePathToOpen))
                {
                    openWithDesktop(filePathToOpen);
                }
                else
                {
                    MessageBox.Show("Could not find selected file");
                }
            }
            catch
            {
                MessageBox.Show("Could not open selected file");
            }
        }

        private void pbLogo_Click(object sender, EventArgs e)
        {

        }

        /// <summary>
        /// KeyPreview, set in the designer, lets the form see keys aimed at its child controls, so
        /// space captures from anywhere in the window.
        /// </summary>
        private void frmMain_KeyPress(object sender, KeyPressEventArgs e)
        {
            // space bar is same as capture
            if(e.KeyChar.ToString() == " ")
            {
                capture();
            }
        }

        /// <summary>
        /// KeyDown comes before KeyPress for the same key. This handler only moves focus; the
        /// capture happens in frmMain_KeyPress.
        /// </summary>
        private void frmMain_KeyDown(object sender, KeyEventArgs e)
        {
            // make sure space bar press does nothing else
            if (e.KeyCode == Keys.Space)
            {
                label3.Focus();
            }
        }
    }
}
