using System;

namespace QUARORIO.Cache.Interface
{
    /// <summary>
    /// Mask to indicate what was changed on the object
    /// </summary>
    [Flags]
    public enum CacheUpdateType: uint
    {
        /// <summary>
        /// No field is changed.
        /// </summary>
        None = 0,

        /// <summary>
        /// Every Field is changed
        /// </summary>
        All = UInt32.MaxValue,

        /// <summary>
        /// Properties ChangeFlags
        /// </summary>
        Properties = 0x00000004,

        /// <summary>
        /// Progress has changed
        /// </summary>
        Progress = 0x00000008,

        /// <summary>
        /// Frame Count changed
        /// </summary>
        FrameCount = 0x00000010,
        Activ = 0x00000020,
        New = 0x00000040,
        ObjectItemsChanged = 0x00000080,
        UpdateItems = 0x00000100,
    }
}
