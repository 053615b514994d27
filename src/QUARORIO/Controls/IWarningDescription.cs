/*
 * A warning entry of text, type and tooltip that supports generic and non-generic ordering plus
 * typed equality.
 */
using QUARORIO.CPTypes;
using System;

namespace QUARORIO.Controls
{
    public interface IWarningDescription : IComparable<IWarningDescription>, IComparable, IEquatable<IWarningDescription>
    {
        string Description { get; set; }
        WarningType Type { get; set; }
        string TooltipText { get; set; }
    }

}
