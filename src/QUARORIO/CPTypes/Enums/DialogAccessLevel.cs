/*
 * Dialog access levels with implicit values, so ReadOnly is 0 and each later name is one higher;
 * appending keeps values, reordering changes them.
 */
namespace QUARORIO.CPTypes.Enums
{
    public enum DialogAccessLevel { ReadOnly, PartialAccess, FullAccess,
        GUI,
        Denied,
        Standard,
        EditBasedOn,
        Elevated,
        Manager,
        DBTAB,
        EditRelevant,
        View,
        Client,
        None,
        Edit,
        Writable,
        OverwriteBusinessCIGMGSpots,
        Add,
        ReadWrite,
 }
}
