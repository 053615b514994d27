using System;
using System.Drawing;

namespace QUARORIO.CPTypes.Interfaces
{
    public interface IGlyphedComboItem : IComboItem, IEquatable<IComboItem>
    {
        /// <summary>
        /// global:: stops System from resolving to the QUARORIO.CPTypes.System namespace.
        /// </summary>
        global::System.Drawing.Image Image { get; set; }
    }
}
