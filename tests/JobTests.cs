using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text.RegularExpressions;
using System.Windows.Forms;
using ObveTix.Properties;
using static ObveTix.Tests.Ui;

namespace ObveTix.Tests
{
    /// <summary>One test for each job of the program, through its main window.</summary>
    static class JobTests
    {
        static readonly string[] CaptureControls = { "bCapture", "rbPicture", "rbVideo", "bRefCapture", "bRefOpen" };
        static readonly string[] RecordingLocks = { "rbPicture", "rbVideo", "bSettings", "bSetFileLoc" };

        [Test]
        public static void Start_ShowsLivePictureTitleClockStudyNameAndFilesNewestFirst()
        {
            Settings.Default.StudyName = "Knee";
            foreach (string name in new[] { "20240101100000000_Knee.bmp", "20240101101000000_Knee.BMP", "2024010110050005000_Knee.avi", "20240101103000000_notes.txt" })
            {
                File.WriteAllText(Folder + name, "");
            }
            Directory.CreateDirectory(Folder + "ReferenceImages");
            File.WriteAllText(Folder + "ReferenceImages" + Path.DirectorySeparatorChar + "20240101104000000_Knee_Ref.bmp", "");

            frmMain form = Start();

            Equal(Title, form.Text, "the title");
            DateTime clock = DateTime.Parse(Find<Label>(form, "labClock").Text);
            Check(Math.Abs((DateTime.Now - clock).TotalSeconds) < 5, "the clock to show the time");
            Equal("Knee", Find<TextBox>(form, "tbStudyName").Text, "the study name");
            Equal(Folder, Find<TextBox>(form, "tbFileLoc").Text, "the study folder");
            Equal("20240101101000000_Knee.BMP|2024010110050005000_Knee.avi|20240101100000000_Knee.bmp", string.Join("|", Listed(form)), "the files list");
            Check(CaptureControls.All(c => Find<Control>(form, c).Enabled), "the capture controls on");
            Equal("", string.Join("|", Messages), "no message");

            long first = Digest(Player(form).GetCurrentVideoFrame());
            WaitFor(() => Digest(Player(form).GetCurrentVideoFrame()) != first, "the picture to move");

            // the controller's copy of each frame is released when the next one comes
            object controller = typeof(frmMain).GetField("_scopeViewControl", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(form);
            FieldInfo copy = typeof(ScopeViewController).GetField("_currentBitmap", BindingFlags.Instance | BindingFlags.NonPublic);
            Bitmap earlier = (Bitmap)copy.GetValue(controller);
            WaitFor(() => copy.GetValue(controller) != earlier, "a newer frame");
            Check(Throws<ArgumentException>(() => earlier.GetPixel(0, 0)), "the earlier frame's copy released");
        }

        [Test]
        public static void Start_MakesTheDefaultStudyFolderWhenNoneIsSet()
        {
            Settings.Default.FileLoc = "";
            string expected = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.Personal), DefaultFolderName) + Path.DirectorySeparatorChar;
            if (Directory.Exists(expected))
            {
                Directory.Delete(expected, true);
            }

            frmMain form = Start();

            Equal(expected, Find<TextBox>(form, "tbFileLoc").Text, "the default study folder");
            Check(Directory.Exists(expected), "the default study folder to be made");
        }

        [Test]
        public static void Start_WithNoCameraTurnsTheCaptureControlsOff()
        {
            Environment.SetEnvironmentVariable("STANDIN_CAMERAS", ";");

            frmMain form = Start();

            Check(CaptureControls.All(c => !Find<Control>(form, c).Enabled), "the capture and reference controls off");
            Check(Find<Button>(form, "bSettings").Enabled, "Settings on");
        }

        [Test]
        public static void Picture_FromTheCaptureButtonAndTheSpaceBar()
        {
            frmMain form = Start();

            Click(form, "bCapture");
            WaitFor(() => Files("*.bmp").Length == 1, "a picture");
            string picture = Files("*.bmp")[0];
            Check(Regex.IsMatch(picture, @"^\d{14,17}_Study\.bmp$"), "<time>_<study>.bmp, not " + picture);
            Label status = Find<Label>(form, "labStatus");
            WaitFor(() => status.Visible && status.Text == "Picture Captured", "Picture Captured");
            WaitFor(() => Listed(form).Contains(picture), "the picture listed");
            using (Image saved = Image.FromFile(Folder + picture))
            {
                Equal(new Size(320, 240), saved.Size, "the picture's size");
            }

            Raise(form, "OnKeyPress", new KeyPressEventArgs(' '));
            WaitFor(() => Listed(form).Length == 2, "a picture from the space bar");
        }

        [Test]
        public static void Video_StartsLocksTheControlsStopsAndIsListed()
        {
            frmMain form = Start();
            Click(form, "rbVideo");

            Click(form, "bCapture");
            Button capture = Find<Button>(form, "bCapture");
            WaitFor(() => capture.Text == "Stop Video", "Stop Video");
            Equal("", string.Join("|", Messages), "no message");
            Check(RecordingLocks.All(c => !Find<Control>(form, c).Enabled), "mode, settings and folder locked");
            Equal("Recording...", Find<Label>(form, "labStatus").Text, "the status");
            Equal(1, Files("*.avi").Length, "a recording");
            Pump(1000);

            Click(form, "bCapture");
            WaitFor(() => capture.Text == "Capture", "Capture again");
            Check(RecordingLocks.All(c => Find<Control>(form, c).Enabled), "mode, settings and folder unlocked");
            string video = Files("*.avi")[0];
            Check(Regex.IsMatch(video, @"^\d{16,19}_Study\.avi$"), "<time>_<study>.avi, not " + video);
            WaitFor(() => Listed(form).Contains(video), "the recording listed");
            byte[] head = File.ReadAllBytes(Folder + video).Take(4).ToArray();
            Equal("RIFF", System.Text.Encoding.ASCII.GetString(head), "an AVI file");
        }

        [Test]
        public static void Video_ThatCannotBeOpenedSaysSo()
        {
            frmMain form = Start();
            Directory.Delete(Folder, true);
            Click(form, "rbVideo");

            Click(form, "bCapture");

            Check(Messages.Contains("Could not start capture"), "Could not start capture");
            Equal("Capture", Find<Button>(form, "bCapture").Text, "the capture button");
        }

        [Test]
        public static void RemoteCapture_TakesPicturesAndStartsAndStopsRecordings()
        {
            Settings.Default.CamMonikerExclusions = "";

            frmMain form = Start();

            PressScopeButton();
            WaitFor(() => Files("*.bmp").Length == 1, "a picture from the scope's button");
            Pump(1000);

            Click(form, "rbVideo");
            PressScopeButton();
            Button capture = Find<Button>(form, "bCapture");
            WaitFor(() => capture.Text == "Stop Video", "a recording from the scope's button");
            Pump(1000);
            PressScopeButton();
            WaitFor(() => capture.Text == "Capture", "the recording stopped by the scope's button");
            Equal(1, Files("*.avi").Length, "one recording");
            Equal(1, Files("*.bmp").Length, "no other picture");
        }

        [Test]
        public static void Stall_ShowsProcessingThenDeviceLostAndHidesWhenFramesReturn()
        {
            Settings.Default.CamMonikerExclusions = "";
            frmMain form = Start();
            Panel loading = Find<Panel>(form, "panelLoading");
            Label status = Find<Label>(form, "labVidStatus");

            // the camera stops sending: remote capture arms a picture, which then waits for frames
            File.WriteAllText(StallFile, "");
            WaitFor(() => loading.Visible && status.Text == "Processing Please Wait...", "Processing Please Wait...", 3000);
            WaitFor(() => status.Text == "Video Device Lost", "Video Device Lost", 10000);
            Check(loading.Visible, "the status shown");

            File.Delete(StallFile);
            WaitFor(() => !loading.Visible, "the status hidden once frames return");
            WaitFor(() => Files("*.bmp").Length == 1, "the waiting picture taken");
        }

        [Test]
        public static void Recovery_RestartsTheLostCameraUntilFramesReturn()
        {
            frmMain form = Start();
            AForge.Controls.VideoSourcePlayer player = Player(form);

            File.WriteAllText(LostFile, "");
            WaitFor(() => !player.IsRunning, "the camera lost");
            long lost = Digest(player.GetCurrentVideoFrame());
            Pump(1500);
            Equal(lost, Digest(player.GetCurrentVideoFrame()), "no frames while the camera is lost");

            File.Delete(LostFile);
            WaitFor(() => Digest(player.GetCurrentVideoFrame()) != lost, "frames again", 3000);
            Click(form, "bCapture");
            WaitFor(() => Files("*.bmp").Length == 1, "a picture after recovery");
        }

        [Test]
        public static void Reference_CaptureSavesAndShowsOpenLoadsAndRefusesNonImages()
        {
            frmMain form = Start();
            PictureBox reference = Find<PictureBox>(form, "pbReferanceImage");

            Click(form, "bRefCapture");
            string[] saved = Directory.GetFiles(Folder + "ReferenceImages");
            Equal(1, saved.Length, "a reference image saved");
            Check(saved[0].EndsWith("_Study_Ref.bmp"), "<time>_<study>_Ref.bmp, not " + saved[0]);
            Check(reference.Image != null && reference.Image.Size == new Size(320, 240), "the reference image shown");

            using (Bitmap chosen = new Bitmap(33, 22))
            {
                chosen.Save(Folder + "chosen.bmp", ImageFormat.Bmp);
            }
            OpenReference(form, Folder + "chosen.bmp");
            Equal(new Size(33, 22), reference.Image.Size, "the opened image shown");

            File.WriteAllText(Folder + "notes.bmp", "not a picture");
            OpenReference(form, Folder + "notes.bmp");
            Check(Messages.Contains("Could not load reference image"), "Could not load reference image");
        }

        static void OpenReference(frmMain form, string path)
        {
            AnswerDialog("Open", d =>
            {
                d.Controls.OfType<ComboBox>().First(c => c.DropDownStyle == ComboBoxStyle.DropDown).Text = path;
                ClickButton(d, "Open");
            });
            Click(form, "bRefOpen");
        }

        [Test]
        public static void StudyName_OkSetsAndSavesItCancelKeepsIt()
        {
            frmMain form = Start();
            TextBox studyName = Find<TextBox>(form, "tbStudyName");

            SetStudyName(form, "Hip", "bOk");
            Equal("Hip", studyName.Text, "the study name");
            Settings.Default.Reload();
            Equal("Hip", Settings.Default.StudyName, "the saved study name");
            Click(form, "bCapture");
            WaitFor(() => Files("*_Hip.bmp").Length == 1, "a picture named for the study");

            SetStudyName(form, "Other", "bCancel");
            Equal("Hip", studyName.Text, "the study name after Cancel");
            Settings.Default.Reload();
            Equal("Hip", Settings.Default.StudyName, "the saved study name after Cancel");
        }

        static void SetStudyName(frmMain form, string name, string button)
        {
            Answer<SetStudyName>(d =>
            {
                Find<TextBox>(d, "tbStudyName").Text = name;
                Click(d, button);
            });
            Click(form, "bSetStudyName");
        }

        [Test]
        public static void StudyFolder_ChosenFolderIsUsedListedAndSaved()
        {
            string chosen = Path.Combine(Path.GetDirectoryName(Folder.TrimEnd(Path.DirectorySeparatorChar)), "chosen");
            Directory.CreateDirectory(chosen);
            File.WriteAllText(Path.Combine(chosen, "20200101000000000_old.bmp"), "");
            frmMain form = Start();

            ((FolderBrowserDialog)typeof(frmMain).GetField("fbdSetFileLoc", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic).GetValue(form)).SelectedPath = chosen;
            AnswerDialog("Browse For Folder", d => ClickButton(d, "OK"));
            Click(form, "bSetFileLoc");

            Folder = chosen + Path.DirectorySeparatorChar;
            Equal(Folder, Find<TextBox>(form, "tbFileLoc").Text, "the chosen folder shown");
            Equal("20200101000000000_old.bmp", string.Join("|", Listed(form)), "the chosen folder listed");
            Settings.Default.Reload();
            Equal(Folder, Settings.Default.FileLoc, "the saved folder");

            Click(form, "bRefCapture");
            Click(form, "bCapture");
            WaitFor(() => Files("*.bmp").Length == 2, "a picture in the chosen folder");
            Click(form, "rbVideo");
            Click(form, "bCapture");
            Pump(500);
            Click(form, "bCapture");
            WaitFor(() => Listed(form).Length == 3, "the picture and the recording listed");
            Equal(1, Files("*.avi").Length, "a recording in the chosen folder");
            Equal(1, Directory.GetFiles(Folder + "ReferenceImages").Length, "a reference image in the chosen folder's ReferenceImages");
            Check(!Listed(form).Any(f => f.Contains("_Ref")), "no reference image listed");
        }

        [Test]
        public static void OpenFile_HandsTheListedFileAndTheFolderToTheOpenerAndSaysWhenOneIsGone()
        {
            string opened = Path.Combine(Path.GetTempPath(), "obvetix-tests", "opened-" + Guid.NewGuid().ToString("N"));
            string bin = Path.GetDirectoryName(opened) + Path.DirectorySeparatorChar + "bin";
            Directory.CreateDirectory(bin);
            File.WriteAllText(Path.Combine(bin, "xdg-open"), "#!/bin/sh\necho \"$1\" >> \"" + opened + "\"\n");
            System.Diagnostics.Process.Start("chmod", "+x " + Path.Combine(bin, "xdg-open")).WaitForExit();
            string path = Environment.GetEnvironmentVariable("PATH");
            Environment.SetEnvironmentVariable("PATH", bin + Path.PathSeparator + path);
            File.WriteAllText(Folder + "20240101000000000_Study.bmp", "");
            try
            {
                frmMain form = Start();
                ListBox files = Find<ListBox>(form, "lbFiles");

                files.SelectedIndex = 0;
                Raise(files, "OnDoubleClick");
                WaitFor(() => File.Exists(opened) && File.ReadAllText(opened) == Folder + "20240101000000000_Study.bmp\n", "the file handed to the opener");
                Raise(Find<TextBox>(form, "tbFileLoc"), "OnDoubleClick");
                WaitFor(() => File.ReadAllText(opened).EndsWith("\n" + Folder + "\n"), "the folder handed to the opener");

                File.Delete(Folder + "20240101000000000_Study.bmp");
                Raise(files, "OnDoubleClick");
                Check(Messages.Contains("Could not find selected file"), "Could not find selected file");
            }
            finally
            {
                Environment.SetEnvironmentVariable("PATH", path);
            }
        }

        [Test]
        public static void Settings_ChosenCameraAndResolutionAreSavedAndUsed()
        {
            frmMain form = Start();

            Answer<frmSettings>(d =>
            {
                Find<ListBox>(d, "lbVideoDeviecs").SelectedIndex = 1;
                Find<ListBox>(d, "lbResolution").SelectedIndex = 1;
                Click(d, "bOk");
            });
            Click(form, "bSettings");

            Settings.Default.Reload();
            Equal("Webcam", Settings.Default.VideoDeviceName, "the saved camera");
            Equal(240, Settings.Default.VideoWidth, "the saved width");
            Equal(135, Settings.Default.VideoHeight, "the saved height");
            WaitFor(() => { Bitmap f = Player(form).GetCurrentVideoFrame(); return f != null && f.Size == new Size(240, 135); }, "frames from the chosen camera");
        }

        [Test]
        public static void Settings_WithNoCameraOrNoResolutionSaysSoAndKeepsOkOff()
        {
            Environment.SetEnvironmentVariable("STANDIN_CAMERAS", ";");
            frmMain form = Start();
            string shown = null;
            bool okEnabled = true;

            Answer<frmSettings>(d =>
            {
                shown = string.Join("|", Find<ListBox>(d, "lbVideoDeviecs").Items.Cast<object>());
                okEnabled = Find<Button>(d, "bOk").Enabled;
                Click(d, "bCancel");
            });
            Click(form, "bSettings");

            Equal("No video devices found", shown, "the device list");
            Check(!okEnabled, "OK off");

            Environment.SetEnvironmentVariable("STANDIN_CAMERAS", "Scope=320x240;Bare=");
            Answer<frmSettings>(d =>
            {
                Find<ListBox>(d, "lbVideoDeviecs").SelectedIndex = 1;
                shown = string.Join("|", Find<ListBox>(d, "lbResolution").Items.Cast<object>());
                okEnabled = Find<Button>(d, "bOk").Enabled;
                Click(d, "bCancel");
            });
            Click(form, "bSettings");

            Equal("Not supported", shown, "the resolutions of a camera that lists none");
            Check(!okEnabled, "OK off for a camera that lists no resolution");
        }

        [Test]
        public static void Exclusions_ChosenCameraIsSavedAndTakesNoRemoteCapture()
        {
            Settings.Default.CamMonikerExclusions = "";
            frmMain form = Start();
            string listed = null;

            ChooseExclusions(form, x =>
            {
                CheckedListBox cameras = Find<CheckedListBox>(x, "clbCameras");
                listed = string.Join("|", cameras.Items.Cast<object>());
                cameras.SetItemChecked(0, true);
                Click(x, "bOk");
            });

            Equal("Scope|Webcam", listed, "the cameras listed");
            Settings.Default.Reload();
            Equal(Monikers()[0] + ",", Settings.Default.CamMonikerExclusions, "the saved exclusions");
            PressScopeButton();
            Pump(1500);
            Equal(0, Files("*.bmp").Length, "no picture from an excluded camera");

            bool[] chosen = null;
            ChooseExclusions(form, x =>
            {
                CheckedListBox cameras = Find<CheckedListBox>(x, "clbCameras");
                chosen = new[] { cameras.GetItemChecked(0), cameras.GetItemChecked(1) };
                Click(x, "bCancel");
            });
            Check(chosen[0] && !chosen[1], "the excluded camera shown chosen");
        }

        static void ChooseExclusions(frmMain form, Action<frmExclusions> answer)
        {
            Answer<frmSettings>(d =>
            {
                Answer(answer);
                Click(d, "bAdvanced");
                Click(d, "bCancel");
            });
            Click(form, "bSettings");
        }

        [Test]
        public static void DebugLogging_WritesTheLogToTheTempFolder()
        {
            foreach (string old in Directory.GetFiles(Path.GetTempPath(), "*" + LogName + "*"))
            {
                File.Delete(old);
            }
            Settings.Default["DebugLogging"] = true;

            frmMain form = Start();

            WaitFor(() => Directory.GetFiles(Path.GetTempPath(), "*" + LogName + "*.txt").Any(f => File.ReadAllText(f).Contains("Initializing Scope View Controller")), "the log written", 2500);

            // a write that finds the log file locked keeps its messages for the next one
            string log = Directory.GetFiles(Path.GetTempPath(), "*" + LogName + "*.txt").Single();
            using (new FileStream(log, FileMode.Open, FileAccess.Read, FileShare.None))
            {
                Click(form, "bCapture");
                Pump(1500);
            }
            WaitFor(() => File.ReadAllText(log).Contains("Capture Started OK = True"), "the message logged once the file is free", 2500);
        }

        [Test]
        public static void Resize_KeepsThePicturesProportions()
        {
            frmMain form = Start();
            AForge.Controls.VideoSourcePlayer player = Player(form);

            form.Size = new Size(1200, 800);
            Pump(200);
            Check(player.Width == 1200 - 384 && Math.Abs(player.Height - player.Width * 0.75) <= 1, "a 4:3 picture as wide as the window allows, not " + player.Size);

            form.Size = new Size(1200, 500);
            Pump(200);
            Check(player.Height == 500 - 150 && Math.Abs(player.Height - player.Width * 0.75) <= 1, "a 4:3 picture as high as the window allows, not " + player.Size);
        }

#if PART002
        [Test]
        public static void Lanvetia_BrandingAtStartAndAboutBoxFromTheLogo()
        {
            frmMain form = Start();

            Equal(Color.White.ToArgb(), form.BackColor.ToArgb(), "the Lanvetia background");
            Equal("lanveTia_logo.png", Find<PictureBox>(form, "pbLogo").ImageLocation, "the Lanvetia logo");
            Check(!Messages.Contains("Cannot display Lanvetia branding"), "no branding message");

            string about = null;
            Answer<AboutBox>(d =>
            {
                about = Find<Label>(d, "labProduct").Text + " " + Find<Label>(d, "labVersion").Text;
                Click(d, "bOk");
            });
            Click(form, "pbLogo");
            Equal("JalroZo Version 0.0.9", about, "the About box");
        }
#endif
    }
}
