using System;

namespace QUARORIO.CPTypes.ProductInfo
{
    /// <summary>
    /// Marks code that may update the product information from a thread other than the known
    /// GUI, update and backup threads: while an instance is alive (using block), IsGranted is true
    /// on the thread that created it. Scopes may nest.
    /// </summary>
    public sealed class PrinterCookieManagementPermission : IDisposable
    {
        [ThreadStatic]
        private static int _depth;
        private bool _disposed;

        public PrinterCookieManagementPermission()
        {
            _depth++;
        }

        public static bool IsGranted => _depth > 0;

        public void Dispose()
        {
            if (_disposed) return;
            _disposed = true;
            _depth--;
        }
    }
}
