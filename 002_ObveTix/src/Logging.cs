using System;
using System.Collections.Generic;
using System.IO;
using System.Threading;

namespace ObveTix
{
    public class Logging
    {
        #region fields

        private string _logPath;
        private Timer logTimer = null;
        private static object _locker = new Object();
        public List<String> _logList = new List<String>();
        private Int32 _logCount = 0;
        private Int32 _maxLogCount = 10000;
        private Int32 _writeInterval = 1000; //log to file every second
        private String _logName = "Selnoren_Medical_ScopeView";

        #endregion

        #region constructor and destructor methods

        public Logging(String LogName)
        {
            _logName = LogName;
            createNewFile();

            // The first write happens one interval after construction, then once every interval.
            logTimer = new Timer(loggingCallback, null, _writeInterval, _writeInterval);
        }

        #endregion

        #region private methods

        //Callback for timer event
        private void loggingCallback(Object state)
        {
            logData();
        }

        //Creates a new file
        private void createNewFile()
        {
            // Only the path changes here. The file itself is created by the next timer write.
            _logCount = 0;
            _logPath = Path.GetTempPath() + "\\" + _logName + System.DateTime.Now.ToString("yyyyddMMddhhmmssFFF") + ".txt";
        }
      
        /// <summary>
        /// LogData function used to write the queued messages to the log file using a StreamWriter.
        /// </summary>
        private void logData()
        {
            // Stopping the timer while writing keeps callbacks from overlapping when a write takes
            // longer than the interval. It is restarted at the end.
            logTimer.Change(Timeout.Infinite, Timeout.Infinite);

            if (_logPath.Length < 0) return;
           
            // This is the same lock as addLog, so messages added during a write wait here and are
            // not dropped by the Clear below.
            lock (_locker)
            {               
                try
                {
                    using (StreamWriter sw = new StreamWriter(_logPath, true))
                    {
                        foreach (String log in _logList)
                        {
                            sw.WriteLine(log);
                            // Counts lines in the current file. A file is only replaced after a
                            // whole batch, so it can pass _maxLogCount by up to one batch.
                            _logCount++;
                        }
                    }

                    _logList.Clear();
                }
                catch (IOException)
                {
                    // The file is locked or the disk failed: the messages wait for the next write.
                }
            }       

            //If file too big then create a new file
            if (_logCount > _maxLogCount) createNewFile();

            logTimer.Change(_writeInterval, _writeInterval);
        }

        #endregion

        #region public methods

        /// <summary>
        /// Adds a timestamped message to the list of messages waiting to be written
        /// </summary>
        /// <param name="message"></param>
        public void addLog(String message)
        {
            lock (_locker)
            {
                _logList.Add("[" + DateTime.Now.ToString() + "] " + message);
            }
        }

        #endregion
    }
}
