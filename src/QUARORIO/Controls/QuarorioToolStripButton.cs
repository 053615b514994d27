using System.ComponentModel;
using System.Windows.Forms;

namespace QUARORIO.Controls
{
    /// <summary>
    /// Tool strip button of the dialog tool bars (save, cancel, help …). It registers itself with
    /// the container of the form that hosts it, so it is disposed together with the form.
    /// </summary>
    public class QuarorioToolStripButton : ToolStripButton
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="QuarorioToolStripButton"/> class.
        /// </summary>
        public QuarorioToolStripButton()
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="QuarorioToolStripButton"/> class and adds it
        /// to the given container.
        /// </summary>
        /// <param name="container">The components container of the hosting form.</param>
        public QuarorioToolStripButton(IContainer container)
            : this()
        {
            if (container != null)
                container.Add(this);
        }
    }
}
