using System;
using System.Runtime.InteropServices;

namespace QUARORIO.Db
{
    /// <summary>
    /// This COM interface derives from IUnknown only, so append members and keep the GUID and
    /// existing order unchanged.
    /// </summary>
    [GuidAttribute("01DF142F-6E33-4E4E-B8EA-E97D53BAB348")]
    [ComVisibleAttribute(true)]
    [InterfaceTypeAttribute(ComInterfaceType.InterfaceIsIUnknown)]
    public interface IDbForWorkflow
    {
        bool GetUnits(ref string unitsXML);

        bool GetPatterns(ref string patternsXML);

        bool GetHotfolder(Guid hotfolderID, ref string hotfolderXML);

        bool ReadDbInfo(string id, string key, out string value);

        /// <summary>
        /// Both XML arguments are ref, so the caller must initialize them, and either may be
        /// replaced.
        /// </summary>
        bool GetWorkflowRefreshProperties(Guid id, ref string workflowPropertiesXML, ref string hotfolderXML);

        /// <summary>
        /// This method returns workflows that need refresh and also returns 
        /// part of the xml of every workflow to provide a context to notify
        /// the results of the refresh attempt later.
        /// </summary>
        /// <param name="workflowIDsXML"> 
        /// XML that has the  ids of the workflows that need refresh
        /// </param>
        bool GetWorkflowIDsForRefresh(ref string workflowSnapshot, ref string workflowIDsXML);

        /// <summary>
        /// The status is a plain int with an accompanying message.
        /// </summary>
        bool SetHotfolderStatus(Guid hotfolderID, int hotfolderStatus, string stateMessage);

        /// <summary>
        /// This clears only the message, while SetHotfolderStatus changes the status as well.
        /// </summary>
        bool ResetHotfolderMessage(Guid hotfolderID);
    }
}
