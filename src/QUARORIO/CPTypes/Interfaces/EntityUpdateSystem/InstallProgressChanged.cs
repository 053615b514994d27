/*
 * Install progress data: a percentage and the item's Guid, both fixed at construction.
 */
using System;

namespace QUARORIO.CPTypes.Interfaces.EntityUpdateSystem
{
    public class InstallProgressChanged : EventArgs
    {
        public readonly Guid Item;
        public readonly int ProgressPercent;

        public InstallProgressChanged(int progressPercent, Guid item)
        {
            ProgressPercent = progressPercent;
            Item = item;
        }
    }
}
