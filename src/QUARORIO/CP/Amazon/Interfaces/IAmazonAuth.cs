/*
 * Abstracts an authorized cloud session: it reports authorization through IsAuthorized and the
 * AuthChanged event, builds S3 and WebSocket clients, and sends GraphQL messages to two AppSync
 * routes.
 */
using Amazon;
using Amazon.S3;
using QUARORIO.CP.Amazon.Tools;
using System;
using AWSSignatureV4_S3_Sample.Util;
using QUARORIO.CPTypes.QuarorioResult;

namespace QUARORIO.CP.Amazon.Interfaces
{
    public interface IAmazonAuth
    {
        event EventHandler AuthChanged;

        bool IsAuthorized { get; }

        IAmazonS3 CreateS3Client();
        CPAmazonS3CustomClient CreateDocDbS3Client();
        string AwsUserId { get; }
        AmazonServiceSettings Settings { get; }
         
        
        SubscriptionPureWebSocket CreateWebSocket(IWebSocketSettings settings);
        /// <summary>
        /// AppSyncRequest and DocDbAppSyncRequest return a generic result, while AppSyncQuery
        /// returns the response as type T.
        /// </summary>
        IQuarorioResult AppSyncRequest(IGraphQLMessage query);
        IQuarorioResult DocDbAppSyncRequest(IGraphQLMessage query);
        T AppSyncQuery<T>(IGraphQLMessage query);
        string GetIotGatewayUrl();

        void Stop();
    }
}
