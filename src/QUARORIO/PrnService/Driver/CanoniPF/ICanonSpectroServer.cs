using System;
using System.Runtime.InteropServices;

namespace QUARORIO.PrnService.Driver.CanoniPF
{
    // ========================================================================
    // INTEROFACE ICanonSpectroServer
    // ========================================================================

    public interface ICanonSpectroServer
    {
        SpectroState GetSpectroState();

        SpectroMode GetSpectroMode();

        /// <summary>
        /// Returns the printer's result code: 1 normal completion, 3 IOS error, 17 in use.
        /// </summary>
        int ChangeSpectroMode(SpectroMode mode);

        int GetMeasurementDataSize();

        int GetMeasurementData(IntPtr dataBuffer, int dataSize);

        [return: MarshalAs(UnmanagedType.U1)]
        bool IsAvailable();
    }
}
