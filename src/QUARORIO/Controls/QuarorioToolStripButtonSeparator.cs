using System.ComponentModel;
using System.Windows.Forms;

namespace QUARORIO.Controls
{
    /// <summary>
    /// Separator between groups of <see cref="QuarorioToolStripButton"/>s on the dialog tool bars.
    /// It registers itself with the container of the form that hosts it.
    /// </summary>
    public class QuarorioToolStripButtonSeparator : ToolStripSeparator
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="QuarorioToolStripButtonSeparator"/> class.
        /// </summary>
        public QuarorioToolStripButtonSeparator()
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="QuarorioToolStripButtonSeparator"/> class
        /// and adds it to the given container.
        /// </summary>
        /// <param name="container">The components container of the hosting form.</param>
        public QuarorioToolStripButtonSeparator(IContainer container)
            : this()
        {
            if (container != null)
                container.Add(this);
        }
    }
}
