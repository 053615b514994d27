using System.Windows.Forms;

using QUARORIO.Preview;

namespace QUARORIO.Preview
{
    /// <summary>
    /// Used only for generation of soft proof events
    /// </summary>
    public enum Keys
    {
        /// <summary>
        /// These values are Windows virtual-key codes: 17 is Ctrl, 18 is Alt, 32 is Space.
        /// </summary>
        CTRL = 17,
        ALT = 18,
        SPACE = 32
    }

    /// <summary>
    /// state of the current time
    /// </summary>
    public enum TimerCaller
    {
        /// <summary>
        /// Shows which action started the shared timer, so the tick handler can act on it.
        /// </summary>
        MOUSEDOWN = 1,
        HORIZONTALSCROLL = 2,
        VERTICALSCROLL = 3,
        FILTER = 4,
        MOUSEMOVE = 5
    }
}
