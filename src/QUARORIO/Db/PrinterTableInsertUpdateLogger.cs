using System.Diagnostics;

namespace QUARORIO.Db
{
    /// <summary>
    /// Writes a database log entry, with the calling stack, each time the Printer table is about
    /// to be inserted into, updated or deleted from, so that every change of an installed printer
    /// can be traced back to its caller.
    /// </summary>
    public static class PrinterTableInsertUpdateLogger
    {
        public static void LogAccess()
        {
            global::BasicTools.Logging.Logging.LogDb("Printer table accessed from:" + System.Environment.NewLine + new StackTrace(1, false));
        }
    }
}
