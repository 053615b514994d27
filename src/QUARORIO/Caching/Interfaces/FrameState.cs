/*
 * Frame states numbered implicitly from Initial as 0, so inserting or reordering members changes
 * every later value.
 */
namespace QUARORIO.Caching.Interfaces
{
    public enum FrameState
    {
        Initial,
        WaitingForFiles,
        WaitingForTimeOut,
        Held,
        Closed,
        WaitingForRip,
        InRip,  //Im Rips
        ReadyForPrint,
        Error,
        Ripping,
        Preparing,
        ChannelCountExceeded,
        Frame,
        Idle,
        Imported,
        Invalid,
        NotBusy,
        Prepared,
        Ready,
        ReadyForMix,
    }
}
