using System;

namespace QUARORIO.Dialog
{
    /// <summary>
    /// Fixed control IDs of the GUI updater's clients that are no window of their own.
    /// </summary>
    public static class UIControlID
    {
        /// <summary>
        /// ID shared by the clients that follow updates without showing them (e.g. the RAW preview reminder).
        /// </summary>
        public static readonly Guid NonUIClient = new Guid("5C0E7A41-3B9D-4F62-9E1A-0D7B2C84F315");
    }
}
