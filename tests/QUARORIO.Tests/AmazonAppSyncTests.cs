/*
 * Starts an HttpListener on a free loopback port that answers exactly one request with status 400
 * and a JSON errors body, then sends a signed POST to it through
 * HttpHelpers.InvokeSecurePostHttpRequest on the test thread. The listener answers on a pool
 * thread, so the synchronous request and the response overlap. The test then checks that the
 * result is flagged as an error and that its UserMessage is the first "message" from the body.
 */
using System;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading.Tasks;
using AWSSignatureV4_S3_Sample.Util;
using Xunit;

namespace QUARORIO.Tests
{
    // An AppSync request the server refuses with an error status: the error it names in its JSON body reaches the
    // caller, not a generic "not found" with the transport's text.
    public class AmazonAppSyncTests
    {
        [Fact]
        public void ARefusedRequestReportsTheServersError()
        {
            // Binding to port 0 makes the operating system pick a free port. The listener is
            // stopped at once, so that HttpListener can take the same number for its prefix.
            var port = new TcpListener(IPAddress.Loopback, 0);
            port.Start();
            int number = ((IPEndPoint)port.LocalEndpoint).Port;
            port.Stop();
            string prefix = "http://localhost:" + number + "/";

            using (var server = new HttpListener())
            {
                server.Prefixes.Add(prefix);
                server.Start();
                // GetContext blocks until the request arrives, so the answer must run on another
                // thread. If it ran on the test thread, the synchronous POST below could never be
                // sent.
                Task answer = Task.Run(() =>
                {
                    HttpListenerContext context = server.GetContext();
                    byte[] body = Encoding.UTF8.GetBytes("{\"errors\":[{\"message\":\"Validation error of type FieldUndefined\"}]}");
                    context.Response.StatusCode = 400;
                    context.Response.ContentType = "application/json";
                    context.Response.OutputStream.Write(body, 0, body.Length);
                    context.Response.Close();
                });

                var result = HttpHelpers.InvokeSecurePostHttpRequest(new Uri(prefix + "graphql"), "{\"query\":\"{ jobs { id } }\"}",
                    "eu-west-1", "AKIDEXAMPLE", "secret", "token");

                // Wait gives false if the server had not finished answering within 10 seconds, so
                // a request that never arrived fails the test here.
                Assert.True(answer.Wait(10000));
                Assert.True(result.IsError);
                Assert.Equal("Validation error of type FieldUndefined", result.UserMessage);
            }
        }
    }
}
