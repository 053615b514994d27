using System.Reflection;

namespace QUARORIO.GUITools.ListView
{
    /// <summary>
    /// Helpers for the program's list views.
    /// </summary>
    public static class ListViewHelper
    {
        /// <summary>
        /// Switches on double buffering, so a list view that is refreshed often does not flicker.
        /// The property is protected on the control, so it is set through reflection.
        /// </summary>
        public static void EnableDoubleBuffer(System.Windows.Forms.ListView listView)
        {
            PropertyInfo doubleBuffered = typeof(System.Windows.Forms.Control).GetProperty("DoubleBuffered",
                BindingFlags.Instance | BindingFlags.NonPublic);
            doubleBuffered.SetValue(listView, true, null);
        }
    }
}
