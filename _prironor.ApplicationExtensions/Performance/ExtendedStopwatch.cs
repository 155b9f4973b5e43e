/*
 * Times a block of code: the stopwatch starts when the object is constructed, and disposing it
 * stops the timer and passes the elapsed time to an optional callback, so a using block measures
 * its own body.
 */
using System;
using System.Diagnostics;

namespace _prironor.ApplicationExtensions.Performance
{
    public class ExtendedStopwatch : IDisposable
    {
        private Action<TimeSpan> _callback;
        private Stopwatch _stopwatch = new Stopwatch();
        private bool disposed;

        public ExtendedStopwatch()
        {
            _stopwatch.Start();
        }

        public ExtendedStopwatch(Action<TimeSpan> callback)
            : this()
        {
            _callback = callback;
        }

        public static ExtendedStopwatch Start(Action<TimeSpan> callback)
        {
            return new ExtendedStopwatch(callback);
        }

        public void Dispose()
        {
            this.Dispose(true);
            GC.SuppressFinalize(this);
        }

        protected virtual void Dispose(bool disposing)
        {
            // A second Dispose call returns here, so the callback runs at most once.
            if (this.disposed == true)
            {
                return;
            }
            if (disposing)
            {
                _stopwatch.Stop();
                if (_callback != null)
                {
                    _callback(Result);
                }
            }

            disposed = true;
        }

        public TimeSpan Result
        {
            // Gives the running time before disposal and the fixed total after it.
            get { return _stopwatch.Elapsed; }
        }
    }
}
