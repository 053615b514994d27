/*
 * Exposes settable forward and backward tab buttons and an EnableAll method taking one enable
 * flag.
 */
using System.Runtime.InteropServices;
using QUARORIO.Controls;

namespace QUARORIO.CP.GUIElements
{
    [ComVisible(false)]
    public interface INavigateButtonAccess
    {
        QUARORIOTabButton ForwardButton
        {
            get;
            set;
        }

        QUARORIOTabButton BackwardButton
        {
            get;
            set;
        }

        void EnableAll(bool enable);
    }
}
