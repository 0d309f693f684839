/*
 * Detects a second running instance through a named system mutex, which the first instance keeps
 * until disposal.
 */
using System;
using System.Threading;

namespace Screenomatik
{

    class SingleInstanceApp : IDisposable
    {
        private Mutex _mutex;
        private bool _ownsMutex;

        public SingleInstanceApp(String name)
        {
            _mutex = new Mutex(false, name);
            _ownsMutex = false;
        }

        public Boolean IsRunning()
        {     
            // A zero timeout tests without waiting; true means this process now owns the mutex.
            _ownsMutex = _mutex.WaitOne(0, true);
            return !_ownsMutex;
        }

        public void Dispose()
        {
            if(_ownsMutex == true)
                _mutex.ReleaseMutex();
        }

    }
}
