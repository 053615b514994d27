/*
 * Holds fixed pipe channel names as static read-only properties, so the code that connects and the
 * code that listens spell each name the same way.
 */
namespace QUARORIO.ServiceTools.Remoting.Connection
{
    public class PipeChannels
    {
        #region Channels Names

        public static string CPPreviewAppHelper
        {
            get { return ("CPPreviewAppHelper"); }
        }

        public static string GMGEXE
        {
            get { return ("GMGEXE"); }
        }

        public static string JobProgressTracker
        {
            get { return ("JobProgressTracker"); }
        }

        #endregion
    }

}
