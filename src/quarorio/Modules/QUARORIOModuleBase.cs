using System;
using System.Threading;

namespace quarorio.Modules
{
    /// <summary>
    /// A module the pool exe loads in the background: LoadAsync runs DoLoad on a pool thread. A
    /// failure of the load is kept in _Exception (the derived module may also set it itself) and
    /// is rethrown when IsLoaded is read.
    /// </summary>
    internal abstract class QUARORIOModuleBase : IGMGModule
    {
        protected Exception _Exception;

        private readonly string _serviceName;
        private ManualResetEvent _loaded;

        protected QUARORIOModuleBase(string serviceName)
        {
            _serviceName = serviceName;
        }

        protected abstract void DoLoad();

        public string ServiceName
        {
            get { return _serviceName; }
        }

        public bool IsLoading
        {
            get { return _loaded != null && !_loaded.WaitOne(0); }
        }

        public bool IsLoaded
        {
            get
            {
                if (_Exception != null) throw _Exception;
                return _loaded != null && _loaded.WaitOne(0);
            }
        }

        public Exception Exception
        {
            get { return _Exception; }
        }

        public void WaitUntilLoaded()
        {
            if (_loaded == null) throw new Exception("LoadAsync not called");

            _loaded.WaitOne();
        }

        public void LoadAsync()
        {
            var loaded = new ManualResetEvent(false);
            _Exception = null;
            _loaded = loaded;
            ThreadPool.QueueUserWorkItem(state =>
            {
                try
                {
                    DoLoad();
                }
                catch (Exception ex)
                {
                    _Exception = ex;
                }
                finally
                {
                    loaded.Set();
                }
            });
        }
    }
}
