namespace DbUpdatesLib
{
    /// <summary>
    /// Provides a factory for various types in the <see cref="DbUpdatesLib"/> assembly.
    /// </summary>
    public static class DbUpdateLibFactory
    {
        /// <summary>
        /// Only this singleton is created under a lock; the other two use an unlocked null check,
        /// so concurrent first calls can each build an instance.
        /// </summary>
        private static QUARORIO.JobCreator.Interfaces.IJCUpdatesCollector _jcUpdateCollector = null;
        private static readonly object _jcUpdateCollectorCreationLock = new object();

        private static QUARORIO.CPTypes.System.ICPUpdatesCollector _updateCollector = null;

        private static QUARORIO.CPTypes.System.IUpdatesCollector _prnServiceUpdateCollector = null;

        /// <summary>
        /// Creates the desired <see cref="QUARORIO.JobCreator.Interfaces.IJCUpdatesCollector"/> instance.
        /// 
        /// Note: This method returns only one instance which is by design.
        /// </summary>        
        public static QUARORIO.JobCreator.Interfaces.IJCUpdatesCollector CreateJCUpdatesCollector()
        {
            // Double-checked creation: the outer check skips the lock once the instance exists,
            // and the inner check stops a second thread that was waiting on the lock from creating
            // another.
            if (_jcUpdateCollector == null)
            {
                lock (_jcUpdateCollectorCreationLock)
                {
                    if (_jcUpdateCollector == null)
                    {
                        _jcUpdateCollector = new QUARORIO.JobCreator.Controllers.JCUpdatesCollector();
                    }
                }
            }
            return _jcUpdateCollector;
        }

        /// <summary>
        /// Creates the desired <see cref="QUARORIO.CPTypes.System.ICPUpdatesCollector"/> instance.
        /// 
        /// Note: This method returns only one instance which is by design.
        /// </summary>        
        public static QUARORIO.CPTypes.System.ICPUpdatesCollector CreateUpdateCollector()
        {
            if (_updateCollector == null)
            {
                _updateCollector = new QUARORIO.CPInterop.UpdatesCollector();
            }            
            return _updateCollector;
        }

        /// <summary>
        /// Creates the desired <see cref="QUARORIO.CPTypes.System.IUpdatesCollector"/> instance.
        /// 
        /// Note: This method returns only one instance which is by design.
        /// </summary>        
        public static QUARORIO.CPTypes.System.IUpdatesCollector CreatePrnServiceUpdateCollector()
        {
            if (_prnServiceUpdateCollector == null)
            {
                _prnServiceUpdateCollector = new QUARORIO.CPInterop.PrnServiceUpdatesCollector();
            }
            return _prnServiceUpdateCollector;
        }

        /*
         * Only for test purposes!  After calling release, the returned instances will be
         * set to null.  This gives instance with in the test environment the chance between
         * tests, to preform any distance work.
         */
        public static void ReleaseSingletonInstances_ForTest()
        {
            // Only the references are cleared; the old instances are not stopped or disposed.
            _prnServiceUpdateCollector = null;
            _updateCollector = null;
            _jcUpdateCollector = null;
        }
    }
}
