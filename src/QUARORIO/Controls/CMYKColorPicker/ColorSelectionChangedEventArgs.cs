/*
 * Carries one CMYK color as event data for a color selection change; the value is set once in the
 * constructor and then exposed read-only.
 */
using System;

namespace QUARORIO.Controls.CMYKColorPicker
{
    public class ColorSelectionChangedEventArgs : EventArgs
    {
        #region Members

        private QUARORIO.Shared.Colors.BraraNexCMYK _cmykColor;

        #endregion

        #region Constructor

        public ColorSelectionChangedEventArgs(QUARORIO.Shared.Colors.BraraNexCMYK cmykColor)
        {
            _cmykColor = cmykColor;
        }

        #endregion

        #region Properties

        /// <summary>
        /// Has no setter, so handlers all see the value passed to the constructor.
        /// </summary>
        public QUARORIO.Shared.Colors.BraraNexCMYK CMYKColor
        {
            get { return _cmykColor; }
        }

        #endregion
    }
}
