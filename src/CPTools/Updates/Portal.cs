/*
 * Holds one shared IPortal, created as a Frontend on first access; every access takes the lock, so
 * concurrent first calls create only one instance.
 */
namespace CPTools.Updates
{
    public static class Portal
    {
        private static readonly object s_lock = new object();
        private static IPortal s_instance = null;

        public static IPortal Instance
        {
            get
            {
                lock (s_lock)
                {
                    if (null == s_instance)
                    {
                        s_instance = new Frontend();
                    }
                    return s_instance;
                }
            }
        }
    }
}
