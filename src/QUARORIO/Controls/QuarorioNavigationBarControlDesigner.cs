/*
 * Lets only navigation toolbar controls be dropped into the navigation bar at design time.
 */
using System.ComponentModel.Design;

using System.Windows.Forms;
using System.Windows.Forms.Design;

namespace QUARORIO.Controls
{
    public class QuarorioNavigationBarControlDesigner :ParentControlDesigner
    {
        public override bool CanParent(Control control)
        {
            return control is QuarorioNavigationToolbarControl;
		
        }

    }

}
