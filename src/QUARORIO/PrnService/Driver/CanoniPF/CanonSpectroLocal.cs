/*
 * Overrides the offline spectro placeholder so that the spectro reports itself available and
 * remembers the mode set through ChangeSpectroMode; measurement data, data size and IsAvailable
 * still come from the offline base.
 */
using System.Runtime.ExceptionServices;
using QUARORIO.PrnService.Driver.Common;
using QUARORIO.PrnShared.Api;

namespace QUARORIO.PrnService.Driver.CanoniPF
{
    /**
     * \class   CanonSpectroLocal
     *
     * \brief   Canon media integration online.
     */
    internal class CanonSpectroLocal : CanonSpectroOffline
    {
        /// <summary>
        /// Starts off, so GetSpectroMode reports off until a mode is set.
        /// </summary>
        private SpectroMode _spectroMode = SpectroMode.SPECTRO_OFF;

        public override SpectroState GetSpectroState()
        {
            return SpectroState.Available;
        }

        public override SpectroMode GetSpectroMode()
        {
            return _spectroMode;
        }

        public override int ChangeSpectroMode(SpectroMode mode)
        {
            _spectroMode = mode;
            return 1;
        }
    }
}
