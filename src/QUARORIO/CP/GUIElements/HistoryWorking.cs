/*
 * Job list view built with true as the second base constructor argument; it takes over F1 to open
 * context help for itself and leaves every other key to the inherited handling.
 */
using System.Windows.Forms;
using BasicTools.Help;
using QUARORIO.Tools.Attributes;

namespace QUARORIO.CP.GUIElements
{
    [QUARORIOContextHelp("2")]
    public class HistoryWorking : JobListWorking
    {
        public HistoryWorking(CPTypes.System.ICPSystem cpSystem)
            : base (cpSystem, true)
        {}

        protected override bool ProcessCmdKey(ref Message msg, Keys keyData)
        {
            bool result = true;
            
            
            switch (keyData)
            {
                // Result stays true, so F1 counts as handled and never reaches the base handler.
                case Keys.F1:
                    QuarorioRipHelp.Instance.ShowContextHelp(null, this);

                    break;
                default:
                    // Whatever the base returns decides whether the key counts as handled.
                    result = base.ProcessCmdKey(ref msg, keyData);
                    break;
            }
            return result;
        }
    }
}
