/*
 * Declares two internal exception types, one for export failures and one for a wrong owner id,
 * each passing only its message to the Exception base.
 */
using System;
using System.Windows.Forms;
using QUARORIO.CPInterop;

namespace QUARORIO.CP.Updates.Upload
{
    internal class ExportException:Exception
    {
        internal ExportException(string message) : base(message)
        { }
    }
    internal class OwnerIdWrongException : Exception
    {
        internal OwnerIdWrongException(string message)
            : base(message)
        { }
    }
}
