// Stand-in for AForge.NET (AForge.Video): the event types of a video source.
using System;
using System.Drawing;

namespace AForge.Video
{
    public class NewFrameEventArgs : EventArgs
    {
        public NewFrameEventArgs(Bitmap frame)
        {
            Frame = frame;
        }

        /// <summary>The new frame. It belongs to the source and is disposed after the handlers return.</summary>
        public Bitmap Frame { get; private set; }
    }

    public delegate void NewFrameEventHandler(object sender, NewFrameEventArgs eventArgs);

    public class VideoSourceErrorEventArgs : EventArgs
    {
        public VideoSourceErrorEventArgs(string description)
        {
            Description = description;
        }

        public string Description { get; private set; }
    }

    public delegate void VideoSourceErrorEventHandler(object sender, VideoSourceErrorEventArgs eventArgs);

    public enum ReasonToFinishPlaying
    {
        StoppedByUser,
        DeviceLost
    }

    public delegate void PlayingFinishedEventHandler(object sender, ReasonToFinishPlaying reason);
}
