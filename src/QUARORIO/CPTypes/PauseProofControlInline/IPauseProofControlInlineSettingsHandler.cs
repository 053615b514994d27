/*
 * Keeps strip changes keyed by workflow ID and strip ID, with save, load, delete-all and an
 * any-change check. GetChange may return null.
 */
using System;
namespace QUARORIO.CPTypes.PauseProofControlInline
{
    public interface IPauseProofControlInlineSettingsHandler
    {
        void RegisterChange(Guid workflowId, Guid stripId, PauseProofControlInlineStripChange stripChange);
        PauseProofControlInlineStripChange? GetChange(Guid workflowId, Guid stripId);
        void DeleteAllChanges();
        void SaveSettings();
        void LoadSettings();

        bool AnyChangeExist();
    }
}
