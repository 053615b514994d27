using System.ComponentModel;
using System.Windows.Forms;

namespace QUARORIO.Controls
{
    /// <summary>
    /// Drop down button of the dialog tool bars. It registers itself with the container of the
    /// form that hosts it.
    /// </summary>
    public class QuarorioToolStripDropDownButton : ToolStripDropDownButton
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="QuarorioToolStripDropDownButton"/> class.
        /// </summary>
        public QuarorioToolStripDropDownButton()
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="QuarorioToolStripDropDownButton"/> class
        /// and adds it to the given container.
        /// </summary>
        /// <param name="container">The components container of the hosting form.</param>
        public QuarorioToolStripDropDownButton(IContainer container)
            : this()
        {
            if (container != null)
                container.Add(this);
        }
    }
}
