/*
 * Contract for a disposable live connection that reports received HTTP responses and its closure
 * through events.
 */
using System;

namespace AWSSignatureV4_S3_Sample.Util
{
    public interface ISubscription: IDisposable
    {
        event Action<HttpResponse> OnReceive;
        event Action<EventArgs> OnConnectionClosed;
        bool IsConnected { get; }
        HttpResponse LastResponse { get; }
    }   
}
