/*
 * Carries an error message and, optionally, the exception behind it; Exception is null when none
 * was given, and neither value changes after construction.
 */
using System;

namespace SafeMoveCommon.Events
{
    public class ErrorEventArgs : EventArgs
    {
        private Exception exception;
        private string message;

        public ErrorEventArgs(string message, Exception exception = null)
        {
            this.message = message;
            this.exception = exception;
        }

        public Exception Exception
        {
            get { return exception; }
        }

        public string Message
        {
            get { return message; }
        }
    }
}
