// Stand-in for AForge.NET (AForge.Video.FFMPEG): writes an AVI file by handing the frames to
// Debian's ffmpeg program.
using System;
using System.Diagnostics;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Runtime.InteropServices;

namespace AForge.Video.FFMPEG
{
    public class VideoFileWriter
    {
        private Process _ffmpeg;
        private Stream _input;
        private int _width;
        private int _height;
        private int _frameRate;
        private long _framesWritten;
        private byte[] _pixels;

        public void Open(string fileName, int width, int height, int frameRate)
        {
            Close();
            // fails, as the real writer does, when the file can't be made
            File.Create(fileName).Dispose();

            ProcessStartInfo start = new ProcessStartInfo("ffmpeg",
                string.Format("-y -loglevel error -f rawvideo -pix_fmt bgr24 -s {0}x{1} -r {2} -i - -c:v mpeg4 -q:v 4 -f avi \"{3}\"",
                    width, height, frameRate, fileName.Replace("\\", "\\\\").Replace("\"", "\\\"")));
            start.UseShellExecute = false;
            start.RedirectStandardInput = true;
            _ffmpeg = Process.Start(start);
            _input = _ffmpeg.StandardInput.BaseStream;
            _width = width;
            _height = height;
            _frameRate = frameRate;
            _framesWritten = 0;
            _pixels = new byte[width * 3 * height];
        }

        /// <summary>
        /// Writes the frame at the place its timestamp gives: the last frame is repeated over a gap,
        /// and a frame that comes before the next free place is dropped.
        /// </summary>
        public void WriteVideoFrame(Bitmap frame, TimeSpan timestamp)
        {
            if (_ffmpeg == null)
            {
                throw new IOException("The video file is not open.");
            }
            if (frame.Width != _width || frame.Height != _height)
            {
                throw new ArgumentException("The frame's size differs from the video's.");
            }

            long place = (long)Math.Round(timestamp.TotalSeconds * _frameRate);
            if (place < _framesWritten)
            {
                return;
            }

            BitmapData data = frame.LockBits(new Rectangle(0, 0, _width, _height), ImageLockMode.ReadOnly, PixelFormat.Format24bppRgb);
            try
            {
                for (int row = 0; row < _height; row++)
                {
                    Marshal.Copy(data.Scan0 + row * data.Stride, _pixels, row * _width * 3, _width * 3);
                }
            }
            finally
            {
                frame.UnlockBits(data);
            }

            for (; _framesWritten <= place; _framesWritten++)
            {
                _input.Write(_pixels, 0, _pixels.Length);
            }
        }

        public void Close()
        {
            if (_ffmpeg == null)
            {
                return;
            }
            _input.Close();
            _ffmpeg.WaitForExit();
            _ffmpeg.Dispose();
            _ffmpeg = null;
        }
    }
}
