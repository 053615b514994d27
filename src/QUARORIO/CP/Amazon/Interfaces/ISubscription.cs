/*
 * A disposable connection that raises OnReceive with received HttpResponse objects and
 * OnConnectionClosed on closing, and keeps its last response and connected state.
 */
using AWSSignatureV4_S3_Sample.Util;
using System;
namespace QUARORIO.CP.Amazon.Interfaces
{
    public interface ISubscription : IDisposable
    {
        event Action<HttpResponse> OnReceive;
        event Action<EventArgs> OnConnectionClosed;
        bool IsConnected { get; }

        HttpResponse LastResponse { get; }
    }
}
