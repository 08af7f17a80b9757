using System;
using System.Collections.Generic;
using System.IO;

namespace TeldaVik.Utils.Logging
{
    /// <summary>
    /// Appends time-stamped lines to a log file in the program's data folder. One instance per
    /// name; writes from several threads are serialised.
    /// </summary>
    public class Logger
    {
        private static readonly Dictionary<string, Logger> _instances = new Dictionary<string, Logger>();
        private static readonly object _writeLock = new object();

        protected string _logFilePath;

        protected Logger(string logFilePath)
        {
            _logFilePath = logFilePath;
        }

        /// <summary>
        /// The first call for a name fixes its file; later calls with that name return the same
        /// instance. logFolder defaults to SpecialFolder.appDataFolder("net", "TeldaVik").
        /// </summary>
        public static Logger getInstance(string name, string logFile, string logFolder = null)
        {
            lock (_instances)
            {
                Logger logger;
                if (!_instances.TryGetValue(name, out logger))
                {
                    string folder = logFolder ?? SpecialFolder.appDataFolder("net", "TeldaVik");
                    logger = new Logger(Path.Combine(folder, logFile));
                    _instances.Add(name, logger);
                }
                return logger;
            }
        }

        public void Info(string message, Exception ex = null)
        {
            write("INFO", message, ex);
        }

        public void Warn(string message, Exception ex = null)
        {
            write("WARN", message, ex);
        }

        public void Critcal(string message, Exception ex = null)
        {
            write("CRITICAL", message, ex);
        }

        /// <summary>
        /// A failed write is dropped, so logging never breaks the caller.
        /// </summary>
        protected void write(string level, string message, Exception ex)
        {
            string line = DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss.fff") + " [" + level + "] " + message;
            if (ex != null)
            {
                line += " : " + ex.ToString();
            }

            lock (_writeLock)
            {
                try
                {
                    File.AppendAllText(_logFilePath, line + Environment.NewLine);
                }
                catch (Exception)
                {
                }
            }
        }
    }
}
