using System;

namespace QUARORIO.CPTypes.Interfaces
{
    public interface IPlaceholder
    {
        /// <summary>
        /// A plain EventHandler with no payload of its own.
        /// </summary>
        event EventHandler ForceSwapIn;

        Guid Key { get; set; }
        int NoOfItems { get; set; }
        IItem ControlItem { get; set; }
        bool IsCollapsed { get; set; }
        bool DarkerItem { get; set; }
    }
}
