using System;
using System.Drawing;
using System.Windows.Forms;
using System.IO;

namespace ObveTix
{
    public partial class frmMain : Form
    {
        #region Private Variables
        private ScopeViewController _scopeViewControl;
        private Logging _debugLogging;
        private string version = "0.0.9";
        private branding _brand = branding.Lanvetia;
        private bool _formLoaded = false;
        private bool _debugLoggingEnabled = false;
        #endregion

        public frmMain()
        {
            InitializeComponent();
        }

        private void frmMain_Load(object sender, EventArgs e)
        {
            // Branding must run before Initialize, which appends the version to whatever title
            // branding has set.
            setupBranding();
            Initialize();
        }

        private void setupBranding()
        {
            // Selnoren keeps the designer's title, icon and logo as they are.
            if (_brand == branding.Selnoren)
            {

            }
            else if (_brand == branding.Lanvetia)
            {
                try
                {
                    this.Text = "JalroZo";
                    // Both files are read relative to the working directory. If either fails, the
                    // title change above has already been applied.
                    this.Icon = new Icon("LanvetiaIcon.ico");
                    this.pbLogo.Load("lanveTia_logo.png");
                    this.BackColor = Color.White;
                }
                catch
                {
                    MessageBox.Show("Cannot display Lanvetia branding");
                }
            }
        }

        private void Initialize()
        {

            //If the debug logging is active and the path is valid, run the logging program
            _debugLoggingEnabled = Properties.Settings.Default.DebugLogging;
            String camMonikerExclusions = Properties.Settings.Default.CamMonikerExclusions;
            // A logger exists only when debug logging is on, and the controller is built without
            // one otherwise.
            if (_debugLoggingEnabled)
            {
                if (_brand == branding.Lanvetia)
                    _debugLogging = new Logging("LanvetiaLog");
                else
                    _debugLogging = new Logging("SelnorenMed");
            }

            //Instantiate the scope viewf controller
            try
            {
                if (_debugLoggingEnabled)
                    _scopeViewControl = new ScopeViewController(this.vidPlayerMain, _debugLogging, camMonikerExclusions);
                else
                    _scopeViewControl = new ScopeViewController(this.vidPlayerMain, camMonikerExclusions);
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
                // Nothing works without the controller, so the program ends here.
                this.Close();
                return;
            }
            
            //Display version info: Append the version to the title of the form 
            this.Text = this.Text + (" v" + this.version);

            //Setup the clock
            labClock.Text = DateTime.Now.ToString();

            //Load the startup settings
            string videoDeviceName = "";
            int videoWidth = 0;
            int videoHeight = 0;

            //If Settings are wrong (evidently something got moved around, at lease try to not crash the program and continue with the defaults instead
            try
            {
                videoDeviceName = Properties.Settings.Default.VideoDeviceName;
                videoWidth = Properties.Settings.Default.VideoWidth;
                videoHeight = Properties.Settings.Default.VideoHeight;
            }
            catch
            {
                MessageBox.Show("Could not load settings");
            }

            //Set up the video feed
            bool deviceRunning = _scopeViewControl.loadVideoDeviceOnStartup(videoDeviceName, videoHeight, videoWidth);
            // Without a running device, the capture and reference buttons stay disabled.
            if(!deviceRunning)
                SetControlItems(false);
            else
                SetControlItems(true);

            //Set the file Location to default. and if not assigned in settings
            string defaultFoldPath = Properties.Settings.Default.FileLoc;
            // Only an empty setting falls back to the Documents subfolder. A stored folder that no
            // longer exists is not created here, and the files list then reports an error.
            if (defaultFoldPath == String.Empty)
            {
                if (_brand == branding.Lanvetia)
                {
                    defaultFoldPath = System.Environment.GetFolderPath(Environment.SpecialFolder.Personal) + Path.DirectorySeparatorChar + "Lanvetia" + Path.DirectorySeparatorChar;
                    if(!Directory.Exists(defaultFoldPath))
                    {
                        Directory.CreateDirectory(defaultFoldPath);
                    }
                }
                else
                {
                    defaultFoldPath = System.Environment.GetFolderPath(Environment.SpecialFolder.Personal) + Path.DirectorySeparatorChar + "SelnorenMedical" + Path.DirectorySeparatorChar;
                    if (!Directory.Exists(defaultFoldPath))
                    {
                        Directory.CreateDirectory(defaultFoldPath);
                    }
                }
            }
            _scopeViewControl.FolderPath = defaultFoldPath;
            this.tbFileLoc.Text = defaultFoldPath;

            //setup the delegate to update the UI when the capture is finished
            _scopeViewControl.VideoStatusChanged += new EventHandler<VideoRecordingStatusArgs>(_scopeViewControl_VideoStatusChanged);
            // Controller events raised before these subscriptions, including during device
            // startup, reach no handler here.
            _scopeViewControl.TimerErrorChanged += new EventHandler<TimerErrorArgs>(_scopeViewControl_TimerErrorChanged);

            //Update the files list
            updateFilesList();

            resizeVideoPlayer();

            //Set the file Name to default
            try
            {
                tbStudyName.Text = Properties.Settings.Default.StudyName;
                _scopeViewControl.StudyName = Properties.Settings.Default.StudyName;
            }
            catch
            {
                MessageBox.Show("Could not load settings file");
            }



            _formLoaded = true;
        }

        public void _scopeViewControl_TimerErrorChanged(object sender, TimerErrorArgs e)
        {
            if (InvokeRequired)
            {
                // This is a worker thread so delegate the task.

                this.Invoke(new Action<object, TimerErrorArgs>(_scopeViewControl_TimerErrorChanged), sender, e);
            }
            else
            {
                if (e.ErrorStatus == TimerErrorArgs.errorStatusType.Ok)
                {   
                    panelLoading.Visible = false;
                }
                else if (e.ErrorStatus == TimerErrorArgs.errorStatusType.Loading)
                {
                    labVidStatus.Text = "Processing Please Wait...";
                    pbLoading.Image = Properties.Resources.Loading;
                    pbLoading.Invalidate();
                    panelLoading.Visible = true; 
                }
                else if (e.ErrorStatus == TimerErrorArgs.errorStatusType.Error)
                {
                    labVidStatus.Text = "Video Device Lost";
                    pbLoading.Image = Properties.Resources._109_AllAnnotations_Error_256x256;
                    pbLoading.Invalidate(); 
                    panelLoading.Visible = true; 
                }
            }
        }

        public void _scopeViewControl_VideoStatusChanged(object sender, VideoRecordingStatusArgs e)
        {
            if(this.InvokeRequired)
            {
                // BeginInvoke queues the update and returns at once, so the capture thread does
                // not wait on the UI.
                this.BeginInvoke(new EventHandler<VideoRecordingStatusArgs>(_scopeViewControl_VideoStatusChanged), sender, e);
            }
            else
            {
                if(e.CapEventType == VideoRecordingStatusArgs.captureEventType.VideoStarted)
                {
                    enableDisableUiControls(false);
                    this.bCapture.Text = "Stop Video";
                    this.labStatus.Text = "Recording...";
                    this.bCapture.BackColor = System.Drawing.Color.Red;
                    this.labStatus.Visible = true;
                }
                else if (e.CapEventType == VideoRecordingStatusArgs.captureEventType.VideoStopped)
                {
                    enableDisableUiControls(true);
                    this.bCapture.Text = "Capture";
                    this.bCapture.BackColor = System.Windows.Forms.Control.DefaultBackColor;
                    this.labStatus.Visible = false;
                    // After 250 ms the tick refreshes the list, so the finished recording shows
                    // up.
                    this.timNotificationUpdate.Start();
                }
                else if (e.CapEventType == VideoRecordingStatusArgs.captureEventType.PictureCaptured)
                {
                    // Stays true until timNotificationUpdate ticks 250 ms later and clears it.
                    _scopeViewControl.CaptureEventActive = true;
                    labStatus.Text = "Picture Captured";
                    labStatus.Visible = true;
                    this.timNotificationUpdate.Start();
                }
            }
        }

        private void timClock_Tick(object sender, EventArgs e)
        {
            this.labClock.Text = DateTime.Now.ToString();
        }

        private void SetControlItems(bool controlEnabled)
        {
            this.bCapture.Enabled = controlEnabled;
            this.rbPicture.Enabled = controlEnabled;
            this.rbVideo.Enabled = controlEnabled;
            this.bRefCapture.Enabled = controlEnabled;
            this.bRefOpen.Enabled = controlEnabled;
        }

        private void frmMain_FormClosing(object sender, FormClosingEventArgs e)
        {
            // The controller is closed while the form and its player still exist.
            if (_scopeViewControl != null)
            {
                _scopeViewControl.Close();
            }
        }

        private void rbPicture_CheckedChanged(object sender, EventArgs e)
        {
            if (this.rbPicture.Checked)
            {
                _scopeViewControl.CaptureMode = ScopeViewController.CaptureModeType.Picture;
            }
        }

        private void rbVideo_CheckedChanged(object sender, EventArgs e)
        {
            if(this.rbVideo.Checked)
            {
                _scopeViewControl.CaptureMode = ScopeViewController.CaptureModeType.Video;
            }
        }

        private void bCapture_Click(object sender, EventArgs e)
        {
            capture();
        }

        private void capture()
        {
            // Recording state and mode are read once, so one press either starts or stops, never
            // both.
            bool videoNow = _scopeViewControl.VideoRecordingNow;
            ScopeViewController.CaptureModeType capType = _scopeViewControl.CaptureMode;

            if (capType == ScopeViewController.CaptureModeType.Video) //If this is video recording
            {
                if (!videoNow) //either start recording
                {
                    if (!_scopeViewControl.startCapture())
                        MessageBox.Show("Could not start capture");

                }
                else if (videoNow) //or stop recording
                {
                    _scopeViewControl.stopCapture();
                }
            }
            else if (capType == ScopeViewController.CaptureModeType.Picture) //If this is picture capturing
            {
                // Picture and video modes use the same call, and the controller acts on its
                // CaptureMode. In this mode a failed start shows no message.
                _scopeViewControl.startCapture(); //Just start the capture as normal
            }
        }

        //Disables controls that mess with the UI while video is being saved. So there will not
        //be any problems with the capture. Also just makes more sense.
        private void enableDisableUiControls(bool enable)
        {
            this.rbPicture.Enabled = enable;
            this.rbVideo.Enabled = enable;
            this.bSettings.Enabled = enable;
            this.bSetFileLoc.Enabled = enable;
            // Processes pending messages so the changed enabled state is painted before capture
            // continues.
            Application.DoEvents();
        }

        private void bSetFileLoc_Click(object sender, EventArgs e)
        {
            DialogResult result = this.fbdSetFileLoc.ShowDialog();

            if (result == DialogResult.OK)
            {
                // The trailing separator is needed because file paths are built by plain
                // concatenation onto FolderPath.
                _scopeViewControl.FolderPath = this.fbdSetFileLoc.SelectedPath + Path.DirectorySeparatorChar;
                this.tbFileLoc.Text = _scopeViewControl.FolderPath;
                updateFilesList();

                //Save to the settings file
                Properties.Settings.Default.FileLoc = this.fbdSetFileLoc.SelectedPath + Path.DirectorySeparatorChar;
                Properties.Settings.Default.Save();
            }
        }

        private void bRefOpen_Click(object sender, EventArgs e)
        {
            this.ofdReferenceImage.InitialDirectory = _scopeViewControl.FolderPath;
            DialogResult result = this.ofdReferenceImage.ShowDialog();

            if(result == DialogResult.OK)
            {
                try
                {
                    // Bitmap(string) keeps the file open for as long as the image is alive, so the
                    // one replaced is released.
                    Image oldImage = this.pbReferanceImage.Image;
                    this.pbReferanceImage.Image = new Bitmap(this.ofdReferenceImage.FileName);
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

        private void bRefCapture_Click(object sender, EventArgs e)
        {
            try
            {
                Bitmap refImage = this.vidPlayerMain.GetCurrentVideoFrame();
                // The frame is shown before it is saved, so a failed save still leaves it
                // displayed.
                Image oldImage = this.pbReferanceImage.Image;
                this.pbReferanceImage.Image = refImage;
                if (oldImage != null)
                {
                    oldImage.Dispose();
                }
                string filename = DateTime.Now.ToString("yyyyMMddHHmmssmmFFF") + "_" + tbStudyName.Text + "_Ref.bmp";

                // Reference images go in their own subfolder, outside the files list.
                String placePath = this.tbFileLoc.Text + Path.DirectorySeparatorChar + "ReferenceImages" + Path.DirectorySeparatorChar;

                if(!Directory.Exists(placePath))
                {
                    Directory.CreateDirectory(placePath);
                }

                refImage.Save(placePath + filename);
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
                // Starting a folder path opens it in the shell's file browser.
                openWithDesktop(tbFileLoc.Text);
            }
            catch
            {
                MessageBox.Show("Could not open file location");
            }
        }

        private void bSettings_Click(object sender, EventArgs e)
        {
            frmSettings settingsForm = new frmSettings(this._scopeViewControl);
            settingsForm.ShowDialog();

            // The device is changed even when saving the settings failed. The exclusions-only path
            // runs only when the dialog was not accepted.
            if (settingsForm.FormAccepted)
            {
                //Save to the settings file
                try
                {
                    Properties.Settings.Default.VideoDeviceName = settingsForm.SelectedVideoDeviceName;
                    Properties.Settings.Default.VideoHeight = settingsForm.SelectedFrameHeight;
                    Properties.Settings.Default.VideoWidth = settingsForm.SelectedFrameWidth;
                    Properties.Settings.Default.Save();
                }
                catch
                {
                    MessageBox.Show("Could not save settings");
                }


                // Re-read from settings after the dialog closes, so any exclusions it saved take
                // effect.
                string camMonikerExclusions = Properties.Settings.Default.CamMonikerExclusions;
                Boolean deviceChangeSuccess = this._scopeViewControl.changeVideoDevice(
                    settingsForm.videoDevice, settingsForm.SelectedVideoDeviceName,
                    settingsForm.SelectedFrameHeight, settingsForm.SelectedFrameWidth, camMonikerExclusions);

                if (!deviceChangeSuccess)
                {
                    MessageBox.Show("Could not change video device");
                }
                else
                {
                    resizeVideoPlayer();
                }

            }
            else if (settingsForm.RemCaptExclusionsSet)
            {
                string camMonikerExclusions = Properties.Settings.Default.CamMonikerExclusions;
                _scopeViewControl.setRemoteCapture(camMonikerExclusions);
            }
        }

        private void bSetStudyName_Click(object sender, EventArgs e)
        {
            SetStudyName studyNameForm = new SetStudyName();
            // The dialog opens pre-filled with the current study name.
            studyNameForm.StudyNameText = tbStudyName.Text;
            studyNameForm.ShowDialog();

            if (studyNameForm.FormAccepted)
            {
                _scopeViewControl.StudyName = studyNameForm.StudyNameText;
                this.tbStudyName.Text = studyNameForm.StudyNameText;

                //Save to the settings file
                Properties.Settings.Default.StudyName = studyNameForm.StudyNameText;
                Properties.Settings.Default.Save();
            }

            Properties.Settings.Default.StudyName = studyNameForm.StudyNameText;
        }

        /// <summary>
        /// Method used to update the list of files that are shown in the lbox.
        /// </summary>
        public void updateFilesList()
        {
            try
            {
                // The list is cleared before reading, so it stays empty if the folder cannot be
                // read.
                this.lbFiles.Items.Clear();
                string folderPath = _scopeViewControl.FolderPath;

                string[] files = System.IO.Directory.GetFiles(folderPath);
                // Names start with their time, so name order is time order.
                Array.Sort(files, StringComparer.Ordinal);

                //Iteretate through the files in reverse order so that the most recent ones will get put in the list first
                for (int i = files.Length - 1; i >= 0; i--)
                {
                    // The comparison ignores case. GetFiles reads only the top level, so images
                    // under ReferenceImages never appear here.
                    if (System.IO.Path.GetExtension(files[i]).ToUpper() == ".BMP" || System.IO.Path.GetExtension(files[i]).ToUpper() == ".AVI")
                    {
                        this.lbFiles.Items.Add(System.IO.Path.GetFileName(files[i]));
                    }
                }
            }
            catch
            {
                MessageBox.Show("Could not update files list");
            }
        }

        private void timNotificationUpdate_Tick(object sender, EventArgs e)
        {
            // Stopping first makes each Start produce exactly one refresh.
            this.timNotificationUpdate.Stop();

            updateFilesList();

            this.labStatus.Visible = false;

            //This indicates that the act of changing the capture mode should lead to the notification dispapearing.
            _scopeViewControl.CaptureEventActive = false;
        }

        private void frmMain_SizeChanged(object sender, EventArgs e)
        {
            // SizeChanged can fire before Initialize has run, so resizing waits for _formLoaded.
            // Initialize sizes the player itself once the controller exists.
            if(this._formLoaded)
            {
                resizeVideoPlayer();
                moveLoadingPanel();
            }  
        }

        private void moveLoadingPanel()
        {
            // Centres the loading panel on the player using integer halves. With the designer
            // layout (Top 12, height 581, panel height 69): 12 + 290 - 34 = 268.
            this.panelLoading.Top = vidPlayerMain.Top + ((vidPlayerMain.Height) / 2) - (this.panelLoading.Height / 2);
            this.panelLoading.Left = vidPlayerMain.Left + ((vidPlayerMain.Width) / 2) - (this.panelLoading.Width / 2);
        }

        private void resizeVideoPlayer()
        {
            //Set the size of the video window to fit the width of the parent screen
            if (this.vidPlayerMain != null && this._scopeViewControl != null)
            {
                // The player takes the form width less 384. Its height follows from VidWidthFactor
                // as height per unit of width. With Width 1024 the player is 640 wide, and with a
                // factor of 0.75 it is 480 high.
                if (this.Width > 384)
                    this.vidPlayerMain.Width = this.Width - 384;
                this.vidPlayerMain.Height = Convert.ToInt32(this.vidPlayerMain.Width * this._scopeViewControl.VidWidthFactor);

                //If the video is getting too cramped: shorten the height of the video so that the buttons do not overlap
                if ((this.Height - this.vidPlayerMain.Height) < 150)
                {
                    this.vidPlayerMain.Height = this.Height - 150;
                    this.vidPlayerMain.Width = Convert.ToInt32(this.vidPlayerMain.Height / this._scopeViewControl.VidWidthFactor);
                }

                //Centralize the position of the video window horizontally
                if (this.Width > 384)
                {
                    // Centres the player in the space right of the 270-pixel left column, less a
                    // 20-pixel right margin. With Width 1024 and player width 600: (1024 - 290 -
                    // 600) / 2 + 270 = 337.
                    this.vidPlayerMain.Left = (this.Width - 270 - 20 - this.vidPlayerMain.Width) / 2 + 270;
                }

                //Centrelize the position of the video window vertically
                if (this.Height > 150)
                {
                    // Centres vertically with 100 pixels held back. With Height 600 and a 450
                    // player, Top = (600 - 100 - 450) / 2 = 25.
                    this.vidPlayerMain.Top = (this.Height - 100 - this.vidPlayerMain.Height) / 2; 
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
                System.Diagnostics.Process.Start("xdg-open", "\"" + path + "\"");
            }
            else
            {
                System.Diagnostics.Process.Start(path);
            }
        }

        private void lbFiles_DoubleClick(object sender, EventArgs e)
        {
            //Open the file that was just double clicked in the listbox
            try
            {
                string folderPath = _scopeViewControl.FolderPath;
                // FolderPath is joined without a separator, so it must end in a separator. Every
                // assignment of FolderPath in this form adds one. With no selection, SelectedItem
                // is null and the catch shows the open error.
                string filePath = folderPath + this.lbFiles.SelectedItem.ToString();
                if (File.Exists(filePath))
                {
                    openWithDesktop(filePath);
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
            AboutBox aboutForm = new AboutBox();
            aboutForm.ShowDialog();
        }

        private void btest_Click(object sender, EventArgs e)
        {

        }

        private void frmMain_KeyPress(object sender, KeyPressEventArgs e)
        {
            if (e.KeyChar.ToString() == " ")
            {
                capture();
            }
            
        }

        private void frmMain_KeyDown(object sender, KeyEventArgs e)
        {
            
            // KeyPreview is on, so the form sees keys before the focused control. For one
            // keystroke, KeyDown runs before KeyPress, which starts the capture.
            if (e.KeyCode == Keys.Space) //Clear the focus off the video settings buttons
            {
                label3.Focus();
            }
        }


        private enum branding
        {
            Selnoren,
            Lanvetia
        }

        private void timCaptureWait_Tick(object sender, EventArgs e)
        {
            // Stopping in the tick makes the 5000 ms timer fire once per start.
            timCaptureWait.Stop();
        }
    }
}
