using System;
using QUARORIO.Tools.Attributes;

namespace QUARORIO.BasicTypes.States
{
    /// <summary>
    /// Turns a state value into the localized label its enum declares for it.
    /// </summary>
    public static class StateToTextConverter<T> where T : struct
    {
        public static string Convert(T state)
        {
            return QUARORIOPropertyItemCollection.GetLabelForEnum(typeof(T), state.ToString());
        }
    }
}
