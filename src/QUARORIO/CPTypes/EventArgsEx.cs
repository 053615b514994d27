using System;

namespace QUARORIO.CPTypes
{
    /// <summary>
    /// Event data of the profile property classes' ParamsChangedEvent; carries no values.
    /// </summary>
    public class EventArgsEx : EventArgs
    {
        public static new readonly EventArgsEx Empty = new EventArgsEx();
    }
}
