using System;

namespace HelperLibrary
{
    /// <summary>
    /// Diese Klasse loggt zusätzlich Exceptions ins Log
    /// </summary>
    public class LoggedException : Exception
    {
        /// <summary>
        /// Loggt den String mit level EXCEPTION
        /// </summary>
        /// <param name="Message">Exception Nachricht</param>
        public LoggedException(string Message)
            : base(Message)
        {
            // The message is logged when the exception is constructed, whether or not it is ever
            // thrown or caught.
            Singleton<Logger>.Instance.Log(Message, Logger.LogLevel.EXCEPTION);
        }
    }
}
