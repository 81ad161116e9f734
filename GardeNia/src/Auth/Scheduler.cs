/*
 * Runs a callback once after a delay on a thread-pool thread and stores its return value, which
 * GetLastCallbackReturnValue returns as default(T) until the callback has run. Dispose only
 * prevents a callback whose delay has not yet ended.
 */
using System;
using System.Diagnostics;
using System.Threading;
using System.Threading.Tasks;

namespace GardeNia.Auth
{
    public class Scheduler<T> : IDisposable
    {
        private bool _disposed = false;

        private T _lastCallbackReturnValue;

        public Scheduler(int ms, Func<T> callback)
        {
            Task.Run(() =>
            {
                Thread.Sleep(ms);
                if (!_disposed)
                {
                    _lastCallbackReturnValue = callback();
                }
            }
            );
        }

        public T GetLastCallbackReturnValue()
        {
            return _lastCallbackReturnValue;
        }

        public void Dispose()
        {
            Trace.WriteLine("[ INFO ] Disposing of access_token...");
            _disposed = true;
            GC.SuppressFinalize(this);
        }
    }
}
