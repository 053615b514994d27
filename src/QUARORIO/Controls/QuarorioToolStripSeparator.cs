using System.ComponentModel;
using System.Windows.Forms;

namespace QUARORIO.Controls
{
    /// <summary>
    /// Separator of the context and drop down menus of the program. It registers itself with the
    /// container of the form that hosts it.
    /// </summary>
    public class QuarorioToolStripSeparator : ToolStripSeparator
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="QuarorioToolStripSeparator"/> class.
        /// </summary>
        public QuarorioToolStripSeparator()
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="QuarorioToolStripSeparator"/> class and adds
        /// it to the given container.
        /// </summary>
        /// <param name="container">The components container of the hosting form.</param>
        public QuarorioToolStripSeparator(IContainer container)
            : this()
        {
            if (container != null)
                container.Add(this);
        }
    }
}
