using System;
using System.Diagnostics;
using System.IO;
using System.Reflection;
using System.Threading;
using AForge.Controls;
using ObveTix.Properties;
using static ObveTix.Tests.Ui;

namespace ObveTix.Tests
{
    /// <summary>The rules of ScopeViewController that the jobs rest on.</summary>
    static class RuleTests
    {
        [Test]
        public static void SetRemoteCapture_MatchesWholeMonikersExactly()
        {
            ScopeViewController controller = new ScopeViewController(new VideoSourcePlayer(), "");
            FieldInfo allowed = typeof(ScopeViewController).GetField("_remCaptAllowed", BindingFlags.Instance | BindingFlags.NonPublic);
            controller._currentCamMoniker = "@cam:1";

            foreach (string excluded in new[] { "@cam:1,", "@cam:0,@cam:1", "@cam:1" })
            {
                controller.setRemoteCapture(excluded);
                Equal(false, (bool)allowed.GetValue(controller), "remote capture with exclusions '" + excluded + "'");
            }
            foreach (string notExcluded in new[] { "", "@cam:0, @cam:1", "@cam:10,", "@CAM:1," })
            {
                controller.setRemoteCapture(notExcluded);
                Equal(true, (bool)allowed.GetValue(controller), "remote capture with exclusions '" + notExcluded + "'");
            }
            controller.Close();
        }

        [Test]
        public static void LoadVideoDevice_FallsBackToTheFirstCameraAndSize()
        {
            ScopeViewController controller = new ScopeViewController(new VideoSourcePlayer(), "");
            string[] monikers = Monikers();

            Settings.Default.VideoDeviceName = "Webcam";
            Check(controller.loadVideoDeviceOnStartup("Webcam", 135, 240), "a camera loaded");
            Equal("Webcam 240x135", controller.VideoDeviceName + " " + controller.VideoDeviceWidth + "x" + controller.VideoDeviceHeight, "the saved camera and size");
            Equal(monikers[1], controller._currentCamMoniker, "the saved camera's moniker");
            controller.Close();

            Settings.Default.VideoDeviceName = "Unplugged";
            Check(controller.loadVideoDeviceOnStartup("Unplugged", 135, 320), "a camera loaded");
            Equal("Scope 320x240", controller.VideoDeviceName + " " + controller.VideoDeviceWidth + "x" + controller.VideoDeviceHeight, "the first camera and its first size");
            Equal(monikers[0], controller._currentCamMoniker, "the first camera's moniker");
            Equal(0.75, controller.VidWidthFactor, "the height per width");
            controller.Close();

            Environment.SetEnvironmentVariable("STANDIN_CAMERAS", ";");
            Check(!controller.loadVideoDeviceOnStartup("Unplugged", 0, 0), "no camera loaded when there is none");
            Environment.SetEnvironmentVariable("STANDIN_CAMERAS", "Bare=");
            Check(!controller.loadVideoDeviceOnStartup("Bare", 0, 0), "no camera loaded when it lists no resolution");
        }

        [Test]
        public static void ChangeVideoDevice_SaysSoWhenTheCameraIsNotChanged()
        {
            ScopeViewController controller = LoadedController();
            Settings.Default.VideoDeviceName = "Webcam";
            controller.CaptureMode = ScopeViewController.CaptureModeType.Video;
            Check(controller.startCapture(), "a recording started");

            Check(!controller.changeVideoDevice(null, "Webcam", 135, 240, ""), "no change while recording");
            Equal("Scope", controller.VideoDeviceName, "the camera while recording");
            controller.stopCapture();

            Environment.SetEnvironmentVariable("STANDIN_CAMERAS", ";");
            Check(!controller.changeVideoDevice(null, "Webcam", 135, 240, ""), "no change when there is no camera");
            Environment.SetEnvironmentVariable("STANDIN_CAMERAS", Cameras);
            Check(controller.changeVideoDevice(null, "Webcam", 135, 240, ""), "a change to the Webcam");
            // a change that comes while a frame is being handled: the frame is held at its first
            // lock until the change has begun
            object frameLock = typeof(ScopeViewController).GetField("_currBitmapLock", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(controller);
            new Thread(() => { lock (frameLock) { Thread.Sleep(400); } }) { IsBackground = true }.Start();
            Pump(100);
            Settings.Default.VideoDeviceName = "Scope";
            Check(controller.changeVideoDevice(null, "Scope", 240, 320, ""), "a change back to the Scope while a frame is handled");
            Equal("Scope", controller.VideoDeviceName, "the camera after the changes");
            WaitFor(() => controller.startCapture(), "a recording from the Scope");
            controller.stopCapture();
            controller.Close();
        }

        [Test]
        public static void StartCapture_IsRefusedWhileAPictureIsArmedOrARecordingRuns()
        {
            ScopeViewController controller = LoadedController();
            File.WriteAllText(StallFile, "");

            Check(controller.startCapture(), "a picture armed");
            Check(!controller.startCapture(), "a second picture refused while one is armed");
            File.Delete(StallFile);
            WaitFor(() => Files("*.bmp").Length == 1, "the armed picture taken");
            WaitFor(() => controller.startCapture(), "a new picture once the last is taken");
            WaitFor(() => Files("*.bmp").Length == 2, "the second picture taken");

            controller.CaptureMode = ScopeViewController.CaptureModeType.Video;
            Check(controller.startCapture(), "a recording started");
            Check(!controller.startCapture(), "a second start refused while recording");
            controller.stopCapture();
            Check(!controller.VideoRecordingNow, "the recording stopped");
            controller.Close();
        }

        [Test]
        public static void StartCapture_SkipsTheStartFramesBeforeThePicture()
        {
            ScopeViewController controller = LoadedController();
            int frames = 0;
            int framesBeforePicture = -1;
            controller.VideoDevice.NewFrame += (s, e) => frames++;
            controller.VideoStatusChanged += (s, e) => framesBeforePicture = frames;

            StopFrames(() => frames);
            controller.startCapture();
            frames = 0;
            File.Delete(StallFile);

            WaitFor(() => framesBeforePicture >= 0, "the picture taken");
            Equal(4, framesBeforePicture, "frames passed over before the picture");
            controller.Close();
        }

        [Test]
        public static void StartCapture_SkipsTheStartFramesBeforeTheVideo()
        {
            ScopeViewController controller = LoadedController();
            controller.CaptureMode = ScopeViewController.CaptureModeType.Video;
            int frames = 0;
            controller.VideoDevice.NewFrame += (s, e) => frames++;

            StopFrames(() => frames);
            controller.startCapture();
            frames = 0;
            File.Delete(StallFile);
            WaitFor(() => frames >= 2, "two frames");
            StopFrames(() => frames);
            Check(frames <= 4, "no more than the 4 start frames, not " + frames);
            controller.stopCapture();

            Process probe = Process.Start(new ProcessStartInfo("ffprobe", "-v error -count_frames -select_streams v:0 -show_entries stream=nb_read_frames -of csv=p=0 \"" + Folder + Files("*.avi")[0] + "\"")
            {
                UseShellExecute = false,
                RedirectStandardOutput = true
            });
            string written = probe.StandardOutput.ReadToEnd().Trim();
            probe.WaitForExit();
            int count;
            Check(!int.TryParse(written, out count) || count == 0, "no start frame in the video, not " + written);
            controller.Close();
        }

        /// <summary>Holds the stand-in camera's frames back and waits until they stop coming.</summary>
        static void StopFrames(Func<int> frames)
        {
            File.WriteAllText(StallFile, "");
            int seen;
            do
            {
                seen = frames();
                Pump(200);
            }
            while (frames() != seen);
        }

        [Test]
        public static void Logging_StartsANewFilePast10000Lines()
        {
            string name = "ObveTixRollover" + Guid.NewGuid().ToString("N");
            Func<string[]> files = () => Directory.GetFiles(Path.GetTempPath(), "*" + name + "*.txt");
            Logging log = new Logging(name);

            for (int line = 0; line <= 10000; line++)
            {
                log.addLog("line " + line);
            }
            WaitFor(() => files().Length == 1 && File.ReadAllLines(files()[0]).Length == 10001, "10001 lines in the first file", 3000);
            log.addLog("the next line");
            WaitFor(() => files().Length == 2, "a second file", 3000);
            foreach (string file in files())
            {
                File.Delete(file);
            }
        }

        /// <summary>A controller running the first stand-in camera, with remote capture off.</summary>
        static ScopeViewController LoadedController()
        {
            ScopeViewController controller = new ScopeViewController(new VideoSourcePlayer(), Settings.Default.CamMonikerExclusions);
            Check(controller.loadVideoDeviceOnStartup("", 0, 0), "a camera loaded");
            controller.FolderPath = Folder;
            controller.StudyName = "Rule";
            WaitFor(() => controller.VideoDevice.IsRunning, "the camera running");
            return controller;
        }
    }
}
