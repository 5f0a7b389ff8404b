namespace ObveTix
{
    partial class frmMain
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(frmMain));
            this.pbReferanceImage = new System.Windows.Forms.PictureBox();
            this.vidPlayerMain = new AForge.Controls.VideoSourcePlayer();
            this.tbStudyName = new System.Windows.Forms.TextBox();
            this.rbPicture = new System.Windows.Forms.RadioButton();
            this.rbVideo = new System.Windows.Forms.RadioButton();
            this.bRefCapture = new System.Windows.Forms.Button();
            this.bRefOpen = new System.Windows.Forms.Button();
            this.label2 = new System.Windows.Forms.Label();
            this.bCapture = new System.Windows.Forms.Button();
            this.labClock = new System.Windows.Forms.Label();
            this.timClock = new System.Windows.Forms.Timer(this.components);
            this.labStatus = new System.Windows.Forms.Label();
            this.tbFileLoc = new System.Windows.Forms.TextBox();
            this.bSetFileLoc = new System.Windows.Forms.Button();
            this.label3 = new System.Windows.Forms.Label();
            this.fbdSetFileLoc = new System.Windows.Forms.FolderBrowserDialog();
            this.ofdReferenceImage = new System.Windows.Forms.OpenFileDialog();
            this.bSetStudyName = new System.Windows.Forms.Button();
            this.bSettings = new System.Windows.Forms.Button();
            this.label1 = new System.Windows.Forms.Label();
            this.lbFiles = new System.Windows.Forms.ListBox();
            this.timNotificationUpdate = new System.Windows.Forms.Timer(this.components);
            this.tbTest = new System.Windows.Forms.TextBox();
            this.panelLoading = new System.Windows.Forms.Panel();
            this.labVidStatus = new System.Windows.Forms.Label();
            this.pbLoading = new System.Windows.Forms.PictureBox();
            this.pbLogo = new System.Windows.Forms.PictureBox();
            ((System.ComponentModel.ISupportInitialize)(this.pbReferanceImage)).BeginInit();
            this.panelLoading.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pbLoading)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.pbLogo)).BeginInit();
            this.SuspendLayout();
            // 
            // pbReferanceImage
            // 
            this.pbReferanceImage.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.pbReferanceImage.Location = new System.Drawing.Point(22, 110);
            this.pbReferanceImage.Name = "pbReferanceImage";
            this.pbReferanceImage.Size = new System.Drawing.Size(251, 221);
            this.pbReferanceImage.SizeMode = System.Windows.Forms.PictureBoxSizeMode.Zoom;
            this.pbReferanceImage.TabIndex = 0;
            this.pbReferanceImage.TabStop = false;
            // 
            // vidPlayerMain
            // 
            this.vidPlayerMain.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
            | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
            this.vidPlayerMain.ForeColor = System.Drawing.SystemColors.Control;
            this.vidPlayerMain.Location = new System.Drawing.Point(320, 12);
            this.vidPlayerMain.Name = "vidPlayerMain";
            this.vidPlayerMain.Size = new System.Drawing.Size(640, 581);
            this.vidPlayerMain.TabIndex = 2;
            this.vidPlayerMain.Text = "videoSourcePlayer1";
            this.vidPlayerMain.VideoSource = null;
            // 
            // tbStudyName
            // 
            this.tbStudyName.Location = new System.Drawing.Point(19, 420);
            this.tbStudyName.Name = "tbStudyName";
            this.tbStudyName.ReadOnly = true;
            this.tbStudyName.Size = new System.Drawing.Size(254, 20);
            this.tbStudyName.TabIndex = 5;
            // 
            // rbPicture
            // 
            this.rbPicture.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.rbPicture.Appearance = System.Windows.Forms.Appearance.Button;
            this.rbPicture.Checked = true;
            this.rbPicture.Location = new System.Drawing.Point(509, 599);
            this.rbPicture.Name = "rbPicture";
            this.rbPicture.Size = new System.Drawing.Size(100, 25);
            this.rbPicture.TabIndex = 7;
            this.rbPicture.TabStop = true;
            this.rbPicture.Text = "Picture";
            this.rbPicture.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            this.rbPicture.UseVisualStyleBackColor = true;
            this.rbPicture.CheckedChanged += new System.EventHandler(this.rbPicture_CheckedChanged);
            // 
            // rbVideo
            // 
            this.rbVideo.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.rbVideo.Appearance = System.Windows.Forms.Appearance.Button;
            this.rbVideo.Location = new System.Drawing.Point(615, 599);
            this.rbVideo.Name = "rbVideo";
            this.rbVideo.Size = new System.Drawing.Size(100, 25);
            this.rbVideo.TabIndex = 8;
            this.rbVideo.Text = "Video";
            this.rbVideo.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            this.rbVideo.UseVisualStyleBackColor = true;
            this.rbVideo.CheckedChanged += new System.EventHandler(this.rbVideo_CheckedChanged);
            // 
            // bRefCapture
            // 
            this.bRefCapture.Location = new System.Drawing.Point(19, 337);
            this.bRefCapture.Name = "bRefCapture";
            this.bRefCapture.Size = new System.Drawing.Size(114, 43);
            this.bRefCapture.TabIndex = 10;
            this.bRefCapture.Text = "Capture Reference Image";
            this.bRefCapture.UseVisualStyleBackColor = true;
            this.bRefCapture.Click += new System.EventHandler(this.bRefCapture_Click);
            // 
            // bRefOpen
            // 
            this.bRefOpen.Location = new System.Drawing.Point(158, 337);
            this.bRefOpen.Name = "bRefOpen";
            this.bRefOpen.Size = new System.Drawing.Size(115, 43);
            this.bRefOpen.TabIndex = 11;
            this.bRefOpen.Text = "Open";
            this.bRefOpen.UseVisualStyleBackColor = true;
            this.bRefOpen.Click += new System.EventHandler(this.bRefOpen_Click);
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Location = new System.Drawing.Point(19, 91);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(92, 13);
            this.label2.TabIndex = 12;
            this.label2.Text = "Reference Image:";
            // 
            // bCapture
            // 
            this.bCapture.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.bCapture.Location = new System.Drawing.Point(822, 599);
            this.bCapture.Name = "bCapture";
            this.bCapture.Size = new System.Drawing.Size(174, 25);
            this.bCapture.TabIndex = 13;
            this.bCapture.Text = "Capture";
            this.bCapture.UseVisualStyleBackColor = true;
            this.bCapture.Click += new System.EventHandler(this.bCapture_Click);
            // 
            // labClock
            // 
            this.labClock.AutoSize = true;
            this.labClock.Location = new System.Drawing.Point(16, 71);
            this.labClock.Name = "labClock";
            this.labClock.Size = new System.Drawing.Size(16, 13);
            this.labClock.TabIndex = 15;
            this.labClock.Text = "...";
            // 
            // timClock
            // 
            this.timClock.Enabled = true;
            this.timClock.Interval = 500;
            this.timClock.Tick += new System.EventHandler(this.timClock_Tick);
            // 
            // labStatus
            // 
            this.labStatus.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.labStatus.AutoSize = true;
            this.labStatus.BackColor = System.Drawing.Color.Transparent;
            this.labStatus.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.labStatus.ForeColor = System.Drawing.Color.Red;
            this.labStatus.Location = new System.Drawing.Point(340, 631);
            this.labStatus.Name = "labStatus";
            this.labStatus.Size = new System.Drawing.Size(92, 16);
            this.labStatus.TabIndex = 16;
            this.labStatus.Text = "Recording...";
            this.labStatus.Visible = false;
            // 
            // tbFileLoc
            // 
            this.tbFileLoc.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.tbFileLoc.Location = new System.Drawing.Point(556, 632);
            this.tbFileLoc.Name = "tbFileLoc";
            this.tbFileLoc.ReadOnly = true;
            this.tbFileLoc.Size = new System.Drawing.Size(404, 20);
            this.tbFileLoc.TabIndex = 17;
            this.tbFileLoc.DoubleClick += new System.EventHandler(this.tbFileLoc_DoubleClick);
            // 
            // bSetFileLoc
            // 
            this.bSetFileLoc.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.bSetFileLoc.Location = new System.Drawing.Point(966, 630);
            this.bSetFileLoc.Name = "bSetFileLoc";
            this.bSetFileLoc.Size = new System.Drawing.Size(30, 23);
            this.bSetFileLoc.TabIndex = 18;
            this.bSetFileLoc.Text = "...";
            this.bSetFileLoc.UseVisualStyleBackColor = true;
            this.bSetFileLoc.Click += new System.EventHandler(this.bSetFileLoc_Click);
            // 
            // label3
            // 
            this.label3.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.label3.AutoSize = true;
            this.label3.Location = new System.Drawing.Point(506, 635);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(44, 13);
            this.label3.TabIndex = 19;
            this.label3.Text = "File Loc";
            // 
            // ofdReferenceImage
            // 
            this.ofdReferenceImage.Filter = "\"Bitmap Files (*.bmp)\"|*.bmp";
            // 
            // bSetStudyName
            // 
            this.bSetStudyName.Location = new System.Drawing.Point(19, 392);
            this.bSetStudyName.Name = "bSetStudyName";
            this.bSetStudyName.Size = new System.Drawing.Size(114, 23);
            this.bSetStudyName.TabIndex = 20;
            this.bSetStudyName.Text = "Set File Name";
            this.bSetStudyName.UseVisualStyleBackColor = true;
            this.bSetStudyName.Click += new System.EventHandler(this.bSetStudyName_Click);
            // 
            // bSettings
            // 
            this.bSettings.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.bSettings.Location = new System.Drawing.Point(19, 624);
            this.bSettings.Name = "bSettings";
            this.bSettings.Size = new System.Drawing.Size(114, 23);
            this.bSettings.TabIndex = 21;
            this.bSettings.Text = "Settings";
            this.bSettings.UseVisualStyleBackColor = true;
            this.bSettings.Click += new System.EventHandler(this.bSettings_Click);
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(19, 447);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(31, 13);
            this.label1.TabIndex = 23;
            this.label1.Text = "Files:";
            // 
            // lbFiles
            // 
            this.lbFiles.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left)));
            this.lbFiles.FormattingEnabled = true;
            this.lbFiles.Location = new System.Drawing.Point(19, 465);
            this.lbFiles.Name = "lbFiles";
            this.lbFiles.Size = new System.Drawing.Size(254, 147);
            this.lbFiles.TabIndex = 22;
            this.lbFiles.DoubleClick += new System.EventHandler(this.lbFiles_DoubleClick);
            // 
            // timNotificationUpdate
            // 
            this.timNotificationUpdate.Interval = 250;
            this.timNotificationUpdate.Tick += new System.EventHandler(this.timNotificationUpdate_Tick);
            // 
            // tbTest
            // 
            this.tbTest.Location = new System.Drawing.Point(975, 418);
            this.tbTest.Multiline = true;
            this.tbTest.Name = "tbTest";
            this.tbTest.Size = new System.Drawing.Size(21, 141);
            this.tbTest.TabIndex = 24;
            this.tbTest.Visible = false;
            // 
            // panelLoading
            // 
            this.panelLoading.Controls.Add(this.labVidStatus);
            this.panelLoading.Controls.Add(this.pbLoading);
            this.panelLoading.Location = new System.Drawing.Point(507, 262);
            this.panelLoading.Name = "panelLoading";
            this.panelLoading.Size = new System.Drawing.Size(273, 69);
            this.panelLoading.TabIndex = 26;
            this.panelLoading.Visible = false;
            // 
            // labVidStatus
            // 
            this.labVidStatus.AutoSize = true;
            this.labVidStatus.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.labVidStatus.Location = new System.Drawing.Point(81, 26);
            this.labVidStatus.Name = "labVidStatus";
            this.labVidStatus.Size = new System.Drawing.Size(161, 16);
            this.labVidStatus.TabIndex = 26;
            this.labVidStatus.Text = "Processing Please Wait...";
            // 
            // pbLoading
            // 
            this.pbLoading.Image = global::ObveTix.Properties.Resources._109_AllAnnotations_Error_64x64_72;
            this.pbLoading.Location = new System.Drawing.Point(0, 2);
            this.pbLoading.Name = "pbLoading";
            this.pbLoading.Size = new System.Drawing.Size(64, 65);
            this.pbLoading.SizeMode = System.Windows.Forms.PictureBoxSizeMode.Zoom;
            this.pbLoading.TabIndex = 25;
            this.pbLoading.TabStop = false;
            // 
            // pbLogo
            // 
            this.pbLogo.Image = global::ObveTix.Properties.Resources.SelnorenLogoBlue;
            this.pbLogo.Location = new System.Drawing.Point(12, 12);
            this.pbLogo.Name = "pbLogo";
            this.pbLogo.Size = new System.Drawing.Size(241, 50);
            this.pbLogo.SizeMode = System.Windows.Forms.PictureBoxSizeMode.Zoom;
            this.pbLogo.TabIndex = 6;
            this.pbLogo.TabStop = false;
            this.pbLogo.Click += new System.EventHandler(this.pbLogo_Click);
            // 
            // frmMain
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(1008, 661);
            this.Controls.Add(this.panelLoading);
            this.Controls.Add(this.tbTest);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.labStatus);
            this.Controls.Add(this.lbFiles);
            this.Controls.Add(this.rbPicture);
            this.Controls.Add(this.pbLogo);
            this.Controls.Add(this.bSettings);
            this.Controls.Add(this.vidPlayerMain);
            this.Controls.Add(this.pbReferanceImage);
            this.Controls.Add(this.rbVideo);
            this.Controls.Add(this.labClock);
            this.Controls.Add(this.label2);
            this.Controls.Add(this.label3);
            this.Controls.Add(this.bSetStudyName);
            this.Controls.Add(this.bSetFileLoc);
            this.Controls.Add(this.bRefCapture);
            this.Controls.Add(this.bCapture);
            this.Controls.Add(this.bRefOpen);
            this.Controls.Add(this.tbFileLoc);
            this.Controls.Add(this.tbStudyName);
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.KeyPreview = true;
            this.Name = "frmMain";
            this.ShowIcon = false;
            this.Text = "Selnoren Medical Scope Viewer";
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.frmMain_FormClosing);
            this.Load += new System.EventHandler(this.frmMain_Load);
            this.SizeChanged += new System.EventHandler(this.frmMain_SizeChanged);
            this.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.frmMain_KeyPress);
            this.KeyDown += new System.Windows.Forms.KeyEventHandler(this.frmMain_KeyDown);
            ((System.ComponentModel.ISupportInitialize)(this.pbReferanceImage)).EndInit();
            this.panelLoading.ResumeLayout(false);
            this.panelLoading.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pbLoading)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.pbLogo)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private System.Windows.Forms.PictureBox pbReferanceImage;
        private AForge.Controls.VideoSourcePlayer vidPlayerMain;
        private System.Windows.Forms.TextBox tbStudyName;
        private System.Windows.Forms.PictureBox pbLogo;
        private System.Windows.Forms.RadioButton rbPicture;
        private System.Windows.Forms.RadioButton rbVideo;
        private System.Windows.Forms.Button bRefCapture;
        private System.Windows.Forms.Button bRefOpen;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.Button bCapture;
        private System.Windows.Forms.Label labClock;
        private System.Windows.Forms.Timer timClock;
        private System.Windows.Forms.Label labStatus;
        private System.Windows.Forms.TextBox tbFileLoc;
        private System.Windows.Forms.Button bSetFileLoc;
        private System.Windows.Forms.Label label3;
        private System.Windows.Forms.FolderBrowserDialog fbdSetFileLoc;
        private System.Windows.Forms.OpenFileDialog ofdReferenceImage;
        private System.Windows.Forms.Button bSetStudyName;
        private System.Windows.Forms.Button bSettings;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.ListBox lbFiles;
        private System.Windows.Forms.Timer timNotificationUpdate;
        private System.Windows.Forms.TextBox tbTest;
        private System.Windows.Forms.PictureBox pbLoading;
        private System.Windows.Forms.Panel panelLoading;
        private System.Windows.Forms.Label labVidStatus;
    }
}
