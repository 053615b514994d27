/*
 * Supplies a ColorComboContext and raises ContextChanged to announce changes.
 */
using System;

namespace QUARORIO.CP.Channels.Interfaces
{
    internal interface IColorComboContextProvider
    {
        event EventHandler ContextChanged;
        ColorComboContext Context { get; }
    }
}
