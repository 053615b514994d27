/*
 * Combo box entry with an ID, a name, a description and a free Tag, equatable to other entries,
 * that yields GUI elements plus prefix and text strings.
 */
using System;
using QUARORIO.CPTypes.Types;

namespace QUARORIO.CPTypes.Interfaces
{
    public interface IComboItem : IEquatable<IComboItem>
    {
        Guid ID { get; set; }
        string Name { get; set; }
        string Description { get; set; }
        object Tag { get; set; }

        GUIControlingElement GetGIUElement(GUIControlingType type);

        string GetPrefix();
        string GetText();
    }
}
