/*
 * Download progress with a text message, both set once in the constructor. The percentage is
 * stored without a range check.
 */
using System;

namespace QUARORIO.CPTypes.Interfaces.EntityUpdateSystem
{
    public class DownloadProgressChangedWithMessageEventArgs : EventArgs
    {
        public readonly string Message;
        public readonly int ProgressPercent;

        public DownloadProgressChangedWithMessageEventArgs(int progressPercent, string message)
        {
            ProgressPercent = progressPercent;
            Message = message;
        }
    }
}
