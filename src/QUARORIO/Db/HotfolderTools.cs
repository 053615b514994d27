using System;

namespace QUARORIO.Db
{
    /// <summary>
    /// Writes the state of a hotfolder (Hotfolder.Status, kept by its HotFolderState name as
    /// enums are stored, and Hotfolder.Message) inside the caller's transaction; the caller
    /// commits.
    /// </summary>
    internal static class HotfolderTools
    {
        /// <summary>
        /// True when the hotfolder row was updated; negative states are refused.
        /// </summary>
        public static bool SetHotfolderStatus(IDbModify accessor, Guid hotfolderID, int hotfolderStatus, string stateMessage)
        {
            if (hotfolderStatus < 0)
                return false;

            var table = new QUARORIOTable("Hotfolder");
            table.AddStringColumn("Status", ((QUARORIO.Types.HotFolderState)hotfolderStatus).ToString());
            table.AddStringColumn("Message", stateMessage ?? string.Empty);
            table.AddGuidCondition("ID", hotfolderID);
            return accessor.Update(table) > 0;
        }

        /// <summary>
        /// Clears the message of the hotfolder and leaves its status as it is.
        /// </summary>
        public static bool ResetHotfolderMessage(IDbModify accessor, Guid hotfolderID)
        {
            var table = new QUARORIOTable("Hotfolder");
            table.AddStringColumn("Message", string.Empty);
            table.AddGuidCondition("ID", hotfolderID);
            return accessor.Update(table) >= 0;
        }
    }
}
