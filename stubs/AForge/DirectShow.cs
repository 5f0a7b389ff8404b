// Stand-in for AForge.NET (AForge.Video.DirectShow): stand-in cameras instead of DirectShow devices.
// STANDIN_CAMERAS lists them, e.g. "Scope=640x480,320x240;Webcam=1280x720" (unset: those two; empty: none;
// "Name=": a camera that lists no resolution).
// While standin-camera.stall exists in the temp folder a running camera sends no frames (the scope's
// button); while standin-camera.lost exists it acts as a camera pulled out.
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Diagnostics;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Threading;
using AForge.Video;

namespace AForge.Video.DirectShow
{
    public static class FilterCategory
    {
        public static readonly Guid VideoInputDevice = new Guid("5a1c9f3e-0b7d-4e61-9c2a-7f3d8e4b6a10");
    }

    public class FilterInfo
    {
        internal FilterInfo(string name, string monikerString, VideoCapabilities[] capabilities)
        {
            Name = name;
            MonikerString = monikerString;
            Capabilities = capabilities;
        }

        public string Name { get; private set; }
        public string MonikerString { get; private set; }
        internal VideoCapabilities[] Capabilities { get; private set; }
    }

    public class FilterInfoCollection : ReadOnlyCollection<FilterInfo>
    {
        public FilterInfoCollection(Guid category) : base(StandInCameras())
        {
        }

        internal static List<FilterInfo> StandInCameras()
        {
            string list = Environment.GetEnvironmentVariable("STANDIN_CAMERAS");
            if (list == null)
            {
                list = "Scope=640x480,320x240;Webcam=1280x720";
            }

            List<FilterInfo> cameras = new List<FilterInfo>();
            foreach (string camera in list.Split(new[] { ';' }, StringSplitOptions.RemoveEmptyEntries))
            {
                string[] nameAndSizes = camera.Split('=');
                List<VideoCapabilities> sizes = new List<VideoCapabilities>();
                foreach (string size in nameAndSizes[1].Split(new[] { ',' }, StringSplitOptions.RemoveEmptyEntries))
                {
                    string[] wh = size.Trim().Split('x');
                    sizes.Add(new VideoCapabilities(new Size(int.Parse(wh[0]), int.Parse(wh[1]))));
                }
                string name = nameAndSizes[0].Trim();
                // Monikers are built from the list position and the name, so the default list
                // gives @standin:0:Scope and @standin:1:Webcam. A VideoCaptureDevice finds its
                // camera again only by matching one of these.
                string moniker = "@standin:" + cameras.Count + ":" + name.Replace(",", "");
                cameras.Add(new FilterInfo(name, moniker, sizes.ToArray()));
            }
            return cameras;
        }
    }

    public class VideoCapabilities
    {
        internal VideoCapabilities(Size frameSize)
        {
            FrameSize = frameSize;
        }

        public Size FrameSize { get; private set; }
    }

    public class VideoCaptureDevice
    {
        private static readonly string StallFile = Path.Combine(Path.GetTempPath(), "standin-camera.stall");
        private static readonly string LostFile = Path.Combine(Path.GetTempPath(), "standin-camera.lost");

        private readonly string _name = "";
        private Thread _thread;
        private ManualResetEvent _stopEvent;
        private long _bytesReceived;

        public VideoCaptureDevice(string deviceMoniker)
        {
            VideoCapabilities = new VideoCapabilities[0];
            foreach (FilterInfo camera in FilterInfoCollection.StandInCameras())
            {
                if (camera.MonikerString == deviceMoniker)
                {
                    _name = camera.Name;
                    VideoCapabilities = camera.Capabilities;
                }
            }
        }

        public event NewFrameEventHandler NewFrame;
        public event VideoSourceErrorEventHandler VideoSourceError;
        public event PlayingFinishedEventHandler PlayingFinished;

        public VideoCapabilities[] VideoCapabilities { get; private set; }

        /// <summary>The stand-in camera takes no separate still pictures.</summary>
        public VideoCapabilities[] SnapshotCapabilities
        {
            get { return new VideoCapabilities[0]; }
        }

        public VideoCapabilities VideoResolution { get; set; }

        /// <summary>The bytes of the frames delivered since the last read; reading starts the count again.</summary>
        public long BytesReceived
        {
            get { return Interlocked.Exchange(ref _bytesReceived, 0); }
        }

        public bool IsRunning
        {
            get
            {
                Thread thread = _thread;
                return thread != null && thread.IsAlive;
            }
        }

        public void Start()
        {
            if (IsRunning)
            {
                return;
            }
            _stopEvent = new ManualResetEvent(false);
            _thread = new Thread(WorkerThread) { IsBackground = true, Name = "Stand-in camera " + _name };
            _thread.Start(_stopEvent);
        }

        public void SignalToStop()
        {
            if (_thread != null)
            {
                _stopEvent.Set();
            }
        }

        public void WaitForStop()
        {
            Thread thread = _thread;
            if (thread != null)
            {
                thread.Join();
                _thread = null;
            }
        }

        public void Stop()
        {
            SignalToStop();
            WaitForStop();
        }

        private void WorkerThread(object state)
        {
            ManualResetEvent stopEvent = (ManualResetEvent)state;
            VideoCapabilities resolution = VideoResolution;
            if (resolution == null && VideoCapabilities.Length > 0)
            {
                resolution = VideoCapabilities[0];
            }

            Stopwatch clock = Stopwatch.StartNew();
            long frameNumber = 0;
            while (true)
            {
                if (resolution == null || File.Exists(LostFile))
                {
                    if (VideoSourceError != null)
                    {
                        VideoSourceError(this, new VideoSourceErrorEventArgs("The stand-in camera " + _name + " was lost"));
                    }
                    if (PlayingFinished != null)
                    {
                        PlayingFinished(this, ReasonToFinishPlaying.DeviceLost);
                    }
                    return;
                }

                if (!File.Exists(StallFile))
                {
                    using (Bitmap frame = DrawFrame(resolution.FrameSize, frameNumber))
                    {
                        // Counted as 3 bytes a pixel of the drawn 24-bit frame, not as the bytes a
                        // device would send. For example, a 640x480 frame adds 921,600.
                        Interlocked.Add(ref _bytesReceived, (long)frame.Width * frame.Height * 3);
                        if (NewFrame != null)
                        {
                            NewFrame(this, new NewFrameEventArgs(frame));
                        }
                    }
                }

                // about 30 frames a second, kept to the clock
                frameNumber++;
                // Frames are paced by the stopwatch, not by a device. Frame 30 is due at 1000 ms,
                // so at 980 ms elapsed the wait is 20 ms, and a frame that is already late waits
                // 0.
                long wait = frameNumber * 1000 / 30 - clock.ElapsedMilliseconds;
                if (stopEvent.WaitOne((int)Math.Max(0, wait)))
                {
                    break;
                }
            }

            if (PlayingFinished != null)
            {
                PlayingFinished(this, ReasonToFinishPlaying.StoppedByUser);
            }
        }

        private Bitmap DrawFrame(Size size, long frameNumber)
        {
            Bitmap frame = new Bitmap(size.Width, size.Height, PixelFormat.Format24bppRgb);
            using (Graphics g = Graphics.FromImage(frame))
            {
                g.Clear(Color.FromArgb(60, 25, 30));
                int bar = Math.Max(8, size.Width / 10);
                int x = (int)(frameNumber * size.Width / 90 % (size.Width + bar)) - bar;
                g.FillRectangle(Brushes.IndianRed, x, 0, bar, size.Height);
                using (Font font = new Font(FontFamily.GenericSansSerif, Math.Max(8, size.Height / 20)))
                {
                    g.DrawString(_name + "  frame " + frameNumber, font, Brushes.White, 10, 10);
                }
            }
            return frame;
        }
    }
}
