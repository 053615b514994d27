/*
 * Message filter that swallows left mouse button down, up and double-click messages (0x0201 to
 * 0x0203) before they reach any control.
 */
using System.Windows.Forms;

namespace QUARORIO.CP.Tools
{
    public class LeftMouseMessageFilter : IMessageFilter
    {
        public bool PreFilterMessage(ref Message m)
        {
            if (m.Msg >= 0x0201 && m.Msg <= 0x0203)
            {
                return true;
            }
            return false;
        }
    }
}
