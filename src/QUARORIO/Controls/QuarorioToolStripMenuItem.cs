using System.Windows.Forms;

namespace QUARORIO.Controls
{
    /// <summary>
    /// Menu item of the context and drop down menus of the program.
    /// </summary>
    public class QuarorioToolStripMenuItem : ToolStripMenuItem
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="QuarorioToolStripMenuItem"/> class.
        /// </summary>
        public QuarorioToolStripMenuItem()
        {
        }
    }
}
