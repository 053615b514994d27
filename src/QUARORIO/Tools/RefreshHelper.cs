/*
 * Walks from the given control up to its top-most parent and repaints that whole tree. Null input
 * does nothing, and any exception is swallowed.
 */
using System;
using System.Windows.Forms;

namespace QUARORIO.Tools
{
    public class RefreshHelper
    {
        public static void RefreshParent(Control ctrl)
        {
            try
            {
                if (ctrl != null)
                {
                    while (ctrl.Parent != null)
                    {
                        ctrl = ctrl.Parent;
                    }

                    ctrl.Refresh();
                }
            }
            catch (Exception)
            {
                
            }
        }
    }
}
