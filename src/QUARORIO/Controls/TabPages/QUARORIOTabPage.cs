using System.Windows.Forms;

namespace QUARORIO.Controls
{
    /// <summary>
    /// Base of the pages shown in the main window's tab control and in the paged dialogs: a user
    /// control that paints double-buffered, since the pages draw their own frames.
    /// (The file is in its own folder because QuarorioTabPage.cs differs from its name only in case.)
    /// </summary>
    public class QUARORIOTabPage : UserControl
    {
        public QUARORIOTabPage()
        {
            DoubleBuffered = true;
        }
    }
}
