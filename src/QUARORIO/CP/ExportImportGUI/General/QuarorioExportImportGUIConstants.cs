/*
 * Holds a shared light-yellow colour constant for the export/import GUI.
 */
using System.Drawing;

namespace QUARORIO.CP.ExportImportGUI.General
{
    public class QuarorioExportImportGUIConstants
    {
        #region CP MenuActions
        public static readonly Color HIGHLIGHT_COLOR = Color.LightYellow;

       
        #endregion //CP MenuActions

        #region UserRights

        #endregion //UserRights
    }
}
