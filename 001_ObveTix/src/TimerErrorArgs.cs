/*
 * Event data that carries one status, Ok, Loading or Error, which is given to the constructor and
 * can be changed later.
 */
using System;

namespace ObveTix
{
    public class TimerErrorArgs : EventArgs
    {
        public enum errorStatusType { Ok, Loading, Error  };

        public TimerErrorArgs(errorStatusType ErrorStat)
        {
            this.ErrorStatus = ErrorStat;
        }

        public errorStatusType ErrorStatus
        {
            get;
            set;
        }
    }
}
