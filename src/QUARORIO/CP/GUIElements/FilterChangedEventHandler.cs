/*
 * Callback raised with the new filter text and its filter type.
 */
using QUARORIO.FilterEngine;

namespace QUARORIO.CP.GUIElements
{
    public delegate void FilterChangedEventHandler(string text, FilterType type);
}
