/*
 * Buffers timestamped messages in memory and appends them to a text file in the temp folder about
 * once a second from a timer thread. addLog adds to a shared list under a static lock. The timer
 * callback stops the timer, writes and clears the list under the same lock, and then re-arms the
 * timer. Once more than 10000 lines have gone to the current file, a new file name is chosen.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Threading;

namespace ObveTix
{
    public class Logging
    {
        /// <summary>
        /// Static, so every Logging instance shares this one lock, not only the object that owns
        /// the list.
        /// </summary>
        private static readonly object _locker = new object();
   
        private string _logPath;
        private Timer logTimer;
        private int _logCount;
        /// <summary>
        /// Read and written by addLog callers and by the timer thread, so every access goes through
        /// _locker.
        /// </summary>
        public List<string> _logList = new List<string>();
        private int _maxLogCount = 10000;
        private int _writeInterval = 1000; // 1000 ms
        private string _logName = "Selnoren_Medical_ScopeView";

        /// <summary>
        /// Constructor for Logging class
        /// </summary>
        /// <param name="LogName">Name of log file (date/time stamp appended to name)</param>
        public Logging(String LogName)
        {
            _logName = LogName;
            // The path must be set before the timer is created, because the first tick reads it.
            createNewFile();

            // setup time to call logData method 
            logTimer = new Timer(loggingCallback, null, _writeInterval, _writeInterval);
        }

        private void loggingCallback(Object state)
        {
            logData();
        }

        private void createNewFile()
        {
            _logCount = 0;
            // Each call makes a new name and resets the line count, so a rollover starts a fresh
            // file.
            _logPath = Path.GetTempPath() + "\\" + _logName + DateTime.Now.ToString("yyyyddMMddhhmmssFFF") + ".txt";
        }

        public void addLog(String message)
        {
            lock(_locker)
             {
                 _logList.Add("[" + DateTime.Now.ToString() + "] " + message);
             }
        }

        private void logData()
        {
            // shutdown timer
            logTimer.Change(Timeout.Infinite, Timeout.Infinite);
            
            if (_logPath.Length >= 0)
            {
                lock (_locker)
                {
                    try
                    {
                        // Opened for append, so successive flushes add to the same file until a
                        // rollover.
                        using (StreamWriter outfile = new StreamWriter(_logPath, true))
                        {
                            foreach (string log in _logList)
                            {
                                outfile.WriteLine(log);
                                _logCount++;
                            }
                        }
                        // Cleared only after a successful write, so on IOException the buffered
                        // lines stay for the next tick.
                        _logList.Clear();
                    }
                    catch (IOException)
                    {
                        // The file is locked or the disk failed: the messages wait for the next write.
                    }
                }
            }

            // Counts lines written to the current file; a flush that brings it from 9990 to 10005
            // triggers a new file.
            if (_logCount > _maxLogCount)
            {
                createNewFile();
            }

            //turn timer back on
            logTimer.Change(_writeInterval, _writeInterval);
        }
    }
}
