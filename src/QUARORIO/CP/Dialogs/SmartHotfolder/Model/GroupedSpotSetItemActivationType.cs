/*
 * Chooses whether a group action activates or deactivates all spot set items.
 */
namespace QUARORIO.CP.Dialogs.SmartHotfolder.Model
{
    public enum GroupedSpotSetItemActivationType
    {
        ActivateAll,
        DeactivateAll
    }
}
