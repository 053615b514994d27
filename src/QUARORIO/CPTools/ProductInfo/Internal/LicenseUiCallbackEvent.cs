/*
 * Carries one flag telling the license UI callback whether the license management interface should
 * be shown.
 */
using System;

namespace QUARORIO.CPTools.ProductInfo.Internal
{
    internal class LicenseUiCallbackEvent : EventArgs
    {
        public LicenseUiCallbackEvent(bool showUi)
        {
            ShouldShowUi = showUi;
        }

        #region Properties

        public bool ShouldShowUi { get; private set; }
        #endregion
    }
}
