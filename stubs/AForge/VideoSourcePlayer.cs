// Stand-in for AForge.NET (AForge.Controls): a control that shows its source's newest frame.
using System;
using System.Drawing;
using System.Windows.Forms;
using AForge.Video;
using AForge.Video.DirectShow;

namespace AForge.Controls
{
    public class VideoSourcePlayer : Control
    {
        private VideoCaptureDevice _source;
        private Bitmap _frame;
        private readonly object _frameLock = new object();

        public VideoSourcePlayer()
        {
            SetStyle(ControlStyles.AllPaintingInWmPaint | ControlStyles.UserPaint | ControlStyles.OptimizedDoubleBuffer | ControlStyles.ResizeRedraw, true);
            BackColor = Color.Black;
        }

        /// <summary>
        /// Takes only a VideoCaptureDevice, where AForge's player takes any IVideoSource.
        /// </summary>
        public VideoCaptureDevice VideoSource
        {
            get { return _source; }
            set
            {
                if (_source != null)
                {
                    _source.NewFrame -= source_NewFrame;
                }
                _source = value;
                lock (_frameLock)
                {
                    if (_frame != null)
                    {
                        _frame.Dispose();
                        _frame = null;
                    }
                }
                if (_source != null)
                {
                    _source.NewFrame += source_NewFrame;
                }
                Invalidate();
            }
        }

        public bool IsRunning
        {
            get { return _source != null && _source.IsRunning; }
        }

        public void Start()
        {
            if (_source != null)
            {
                _source.Start();
            }
        }

        public void SignalToStop()
        {
            if (_source != null)
            {
                _source.SignalToStop();
            }
        }

        public void WaitForStop()
        {
            if (_source != null)
            {
                _source.WaitForStop();
            }
        }

        public void Stop()
        {
            SignalToStop();
            WaitForStop();
        }

        /// <summary>A copy of the newest frame, or null before the first one.</summary>
        public Bitmap GetCurrentVideoFrame()
        {
            lock (_frameLock)
            {
                return _frame == null ? null : (Bitmap)_frame.Clone();
            }
        }

        private void source_NewFrame(object sender, NewFrameEventArgs eventArgs)
        {
            lock (_frameLock)
            {
                if (_frame != null)
                {
                    _frame.Dispose();
                }
                _frame = (Bitmap)eventArgs.Frame.Clone();
            }
            try
            {
                if (IsHandleCreated)
                {
                    BeginInvoke(new MethodInvoker(Invalidate));
                }
            }
            catch (InvalidOperationException)
            {
                // the window was closed while the frame came in
            }
        }

        /// <summary>
        /// Paints only the stretched newest frame on black. AForge's player also draws a border and
        /// a not-connected message.
        /// </summary>
        protected override void OnPaint(PaintEventArgs e)
        {
            e.Graphics.Clear(BackColor);
            lock (_frameLock)
            {
                if (_frame != null)
                {
                    e.Graphics.DrawImage(_frame, ClientRectangle);
                }
            }
            base.OnPaint(e);
        }
    }
}
