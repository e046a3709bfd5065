using System;
using System.IO;

namespace HelperLibrary
{
    /// <summary>
    /// The singleton logger class.
    /// An event handler can be registered with the logEventHandler delgate 
    /// or a file an be writen with LogFileName
    /// </summary>
    public class Logger : Singleton<Logger>
    {
        public enum LogLevel
        {
            DEBUG,
            INFORMATION,
            WARNING,
            ERROR,
            CRITICAL_ERROR,
            EXCEPTION
        }

        public delegate void LogEventHandler(object sender, LoggerEventArgs e);
        public event LogEventHandler logEventHandler;

        /// <summary>
        /// Static so that the file writer and the event are guarded by one lock for the whole
        /// process.
        /// </summary>
        private static readonly object mLogLock = new object();
        private bool mLogFileEnable;
        private TextWriter mLogfile;
        private string mLogFileName;

        public bool LogEnable
        {
            get
            {
                return (mLogFileEnable);
            }
            set
            {
                // Logging to a file can only be switched on after LogFileName has opened a file.
                if (mLogfile != null)
                {
                    mLogFileEnable = value;
                }
            }
        }

        /// <summary>
        /// Gets the filename for the log file
        /// </summary>
        public string LogFileName
        {
            get { return mLogFileName; }
            
            /// <summary>
            /// Opens a log file with the specified name and attaches it
            /// to the logger.
            /// </summary>
            /// <param name="Filename">The name for the log file</param>
            set
            {
                // Each assignment closes the writer before and opens a new one on that path, and
                // file logging still stays off until LogEnable is set.
                lock (mLogLock)
                {
                    if (mLogfile != null)
                        mLogfile.Close();
                    mLogfile = new StreamWriter(value);
                    mLogFileName = value;
                }
            }
        }

        private Logger()
        {
        }
        /// <summary>
        /// Initializes the singleton. No file exists by default.
        /// </summary>
        protected override void Init()
        {
            mLogfile = null;
            mLogFileName = "";
        }

        /// <summary>
        /// Logs a message to the log-file and raises the logHandlerEvent
        /// if a Log-File is attached, the text is written in the format
        /// [TIME] [LOGLEVEL] TEXT
        /// where TIME is the current time in long format and LOGLEVEL the
        /// given log-level. The Event is always raised with the message 
        /// and the level as arguments.
        /// </summary>
        /// <param name="text">The text which should be logged to the file</param>
        /// <param name="logLevel">A LogLevel describing the level of information</param>
        public void Log(string text, LogLevel logLevel)
        {
            // make this message thread safe
            lock (mLogLock)
            {
                if (mLogFileEnable)
                {
                    String time = "[" + System.DateTime.Now.ToLongTimeString() + "] ";
                    String level = "[" + logLevel + "] ";
                    mLogfile.WriteLine(time + level + text);
                    mLogfile.Flush();
                }
                // Listeners are called while the lock is held, so a handler that logs from another
                // thread and waits for it would deadlock.
                if (logEventHandler != null)
                    logEventHandler(this, new LoggerEventArgs(text, logLevel.ToString()));
            }
        }
    }

    /// <summary>
    /// Ermöglicht die Übergabe eines LogTextes und einem LogLevel an einen Eventhandler
    /// </summary>
    public class LoggerEventArgs: System.EventArgs
    {
        private string mLogText = "";
        private string mLogLvl = "";

        public string LogText
        {
            get { return mLogText; }
            set { mLogText = value; }
        }
        public string LogLvl
        {
            get { return mLogLvl; }
            set { mLogLvl = value; }
        }

        public LoggerEventArgs(string logText, string logLvl)
        {
            mLogText = logText;
            mLogLvl = logLvl;
        }
    }
}
