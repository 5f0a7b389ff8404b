using System;

namespace ObveTix
{
    public class VideoRecordingStatusArgs : EventArgs
    {
        /// <summary>
        /// Tells handlers which capture action raised the event: recording started, recording
        /// stopped or a picture taken.
        /// </summary>
        public enum captureEventType
        {
            VideoStarted,
            VideoStopped,
            PictureCaptured
        }

        /// <summary>
        /// Type of event that was fired when raising the event
        /// </summary>
        public captureEventType CapEventType
        {
            get;
            set;
        }

        /// <summary>
        /// VideoRecordingStatusArgs constructor
        /// </summary>
        /// <param name="VideoEvent"></param>
        public VideoRecordingStatusArgs(captureEventType VideoEvent)
        {
            CapEventType = VideoEvent;
        }
    }

    public class TimerErrorArgs : EventArgs
    {
        /// <summary>
        /// The timer state reported to handlers through TimerErrorArgs.
        /// </summary>
        public enum errorStatusType
        {
            Ok,
            Loading,
            Error
        }


        /// <summary>
        /// Timer status
        /// </summary>
        public errorStatusType ErrorStatus
        {
            get;
            set;
        }

        /// <summary>
        /// TimerErrorArgs constructor
        /// </summary>
        /// <param name="ErrorStat"></param>
        public TimerErrorArgs(errorStatusType ErrorStat)
        {
            ErrorStatus = ErrorStat;
        }
    }
}
