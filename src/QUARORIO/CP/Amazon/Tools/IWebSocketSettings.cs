/*
 * Holds the region and two URI strings that IAmazonAuth.CreateWebSocket receives when it opens a
 * socket.
 */
namespace QUARORIO.CP.Amazon.Tools
{
    public interface IWebSocketSettings
    {
        string AmazonRegion { get; }
        string AmazonJobSyncUri { get; }
        string AmazonRealTimeSyncUri { get; }
    }
}
