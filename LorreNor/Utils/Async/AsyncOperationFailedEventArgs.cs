/*
 * Event arguments that carry one exception, set once at construction and exposed read-only.
 */
using System;

namespace LorreNor.Utils.Async
{
    public class AsyncOperationFailedEventArgs : EventArgs
    {
        readonly Exception _exception;

        public AsyncOperationFailedEventArgs(Exception exception)
        {
            // Stored as given with no null check, so Exception can return null.
            _exception = exception;
        }

        public Exception Exception
        {
            get
            {
                return _exception;
            }
        }
    }
}
