using System;

namespace ObveTix
{
    // Provides notification of capture event (video start/stop or picture taken)
    public class VideoRecordingStatusArgs : EventArgs
    {
        /// <summary>
        /// One value per capture notification: video start, video stop, or still picture taken.
        /// </summary>
        public enum captureEventType { VideoStarted, VideoStopped, PictureCaptured };

        public VideoRecordingStatusArgs(captureEventType VideoEvent)
        {
            this.CapEventType = VideoEvent;
        }

        public captureEventType CapEventType
        {
             get;
             set;
        }
    }
}
