/*
 * Tests for the Amazon portal code, using a signed HTTP POST, measurement parsing, printer
 * comparison and a GraphQL WebSocket subscription. The two network tests each start a loopback
 * server on a background task that handles one exchange, while the test thread drives the client
 * code against it. Each network test then waits a bounded time on its server task, so a stalled
 * exchange fails the test instead of hanging it.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Security.Cryptography;
using System.Text;
using System.Threading.Tasks;
using AWSSignatureV4_S3_Sample.Util;
using QUARORIO.CP.Amazon;
using QUARORIO.CP.Amazon.Tools;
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
            // Binding to port 0 lets the system pick a free port, which is read back and released
            // so that HttpListener can take it.
            var port = new TcpListener(IPAddress.Loopback, 0);
            port.Start();
            int number = ((IPEndPoint)port.LocalEndpoint).Port;
            port.Stop();
            string prefix = "http://localhost:" + number + "/";

            using (var server = new HttpListener())
            {
                server.Prefixes.Add(prefix);
                server.Start();
                // GetContext blocks until the client's POST arrives, then the server answers that
                // single request with status 400 and a GraphQL errors array.
                Task answer = Task.Run(() =>
                {
                    HttpListenerContext context = server.GetContext();
                    byte[] body = Encoding.UTF8.GetBytes("{\"errors\":[{\"message\":\"Validation error of type FieldUndefined\"}]}");
                    context.Response.StatusCode = 400;
                    context.Response.ContentType = "application/json";
                    context.Response.OutputStream.Write(body, 0, body.Length);
                    context.Response.Close();
                });

                // The listener never checks the signature, so any access key, secret and token are
                // accepted.
                var result = HttpHelpers.InvokeSecurePostHttpRequest(new Uri(prefix + "graphql"), "{\"query\":\"{ jobs { id } }\"}",
                    "eu-west-1", "AKIDEXAMPLE", "secret", "token");

                // This is true only if the server finished its one reply within 10 seconds.
                Assert.True(answer.Wait(10000));
                Assert.True(result.IsError);
                // The expected text is the message of the first entry in the body's errors array.
                Assert.Equal("Validation error of type FieldUndefined", result.UserMessage);
            }
        }

        // The job details sent to the portal: each spectrum sample of a measurement is divided by the measurement's
        // spectrum range; one without the range keeps its samples as measured, not infinite values.
        [Fact]
        public void MeasurementSpectrumIsScaledByItsRange()
        {
            string colors = "<Colors><Color><c>68.87</c><m>0.00</m><y>0.00</y><k>0.00</k><L>93.94</L><a>-40.00</a><b>44.96</b>" +
                "<Spectrum><v>7.5</v><v>8.25</v></Spectrum></Color></Colors>";
            // The first measurement has a range of 100, so 7.5 becomes 0.075 and 8.25 becomes
            // 0.0825. The second has no range, so its samples must stay 7.5 and 8.25.
            var results = new CPAmazonJobDetailSync(null).GetMeasurementResult(new List<string>
            {
                "<MeasurementData><SpectrumRange>100</SpectrumRange><SpectrumStartNm>380</SpectrumStartNm>" + colors + "</MeasurementData>",
                "<MeasurementData><SpectrumStartNm>380</SpectrumStartNm>" + colors + "</MeasurementData>"
            });

            // The values are compared to 5 decimal places because the samples are floats.
            Assert.Equal(0.075, results[0].Colors[0].Spectrum.Values[0], 5);
            Assert.Equal(0.0825, results[0].Colors[0].Spectrum.Values[1], 5);
            Assert.Equal(new[] { 7.5f, 8.25f }, results[1].Colors[0].Spectrum.Values);
        }

        // The printer sync compares each local printer with the portal's (read from its printer list): a portal printer
        // without a paper size but with another name differs, so the local printer is sent as an update.
        [Fact]
        public void PortalPrinterWithoutPaperSizeDiffersByName()
        {
            Guid id = Guid.NewGuid();
            // The portal's mediaSize is null while the local one is empty, so Equals must handle
            // null without throwing, and the different names alone decide the result.
            var portal = Newtonsoft.Json.JsonConvert.DeserializeObject<QUARORIO.CP.Amazon.Interfaces.AmazonPrinter>(
                "{\"printerId\":\"" + id + "\",\"name\":\"Proofer\",\"status\":\"Idle\",\"site\":\"PC\",\"media\":\"Gloss\",\"mediaSize\":null}");
            var local = new QUARORIO.CP.Amazon.Interfaces.AmazonPrinter { printerId = id, name = "Proofer 2", status = "Idle", site = "PC", media = "Gloss", mediaSize = "" };

            Assert.False(local.Equals(portal));
        }

        /// <summary>
        /// Only AmazonRealTimeSyncUri varies, so the subscription can be pointed at the local
        /// listener.
        /// </summary>
        private class Settings : IWebSocketSettings
        {
            public string AmazonRegion => "eu-west-1";
            public string AmazonJobSyncUri => "https://example.appsync-api.eu-west-1.amazonaws.com/graphql";
            public string AmazonRealTimeSyncUri { get; set; }
        }

        // One server frame: FIN flag, opcode and an unmasked payload.
        private static void WriteFrame(Stream stream, bool fin, int opcode, byte[] payload)
        {
            // The first byte sets the FIN bit 0x80 when fin is true, combined with the opcode: 1
            // for text, 0 for continuation.
            var frame = new List<byte> { (byte)((fin ? 0x80 : 0) | opcode) };
            // Server frames are unmasked, so the second byte is the length itself when it is below
            // 126. Otherwise it is 126 followed by a big-endian 16-bit length; for example, 3000
            // bytes is written as 126, 11, 184.
            if (payload.Length < 126)
                frame.Add((byte)payload.Length);
            else
                frame.AddRange(new byte[] { 126, (byte)(payload.Length >> 8), (byte)payload.Length });
            frame.AddRange(payload);
            stream.Write(frame.ToArray(), 0, frame.Count);
        }

        // Reads one masked client frame and drops it.
        private static void SkipFrame(Stream stream)
        {
            var reader = new BinaryReader(stream);
            // The low 7 bits of the second byte hold the length, and the mask bit is dropped. A
            // value of 126 means a 16-bit length follows.
            int length = reader.ReadBytes(2)[1] & 0x7f;
            if (length == 126)
            {
                byte[] size = reader.ReadBytes(2);
                length = (size[0] << 8) | size[1];
            }
            // The 4-byte masking key that every client frame carries is skipped along with the
            // payload.
            reader.ReadBytes(4 + length);
        }

        // The job list subscription: a data message larger than one 1024-byte receive, and one that the server
        // splits over two frames, both reach the listener whole and the subscription stays connected.
        [Fact]
        public void LargeAndSplitSubscriptionDataArriveWhole()
        {
            var listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            string jobs = new string('j', 3000);
            Task server = Task.Run(() =>
            {
                using (TcpClient client = listener.AcceptTcpClient())
                {
                    NetworkStream stream = client.GetStream();
                    var request = new StringBuilder();
                    // The handshake request is read byte by byte until the blank line that ends
                    // the headers.
                    while (!request.ToString().EndsWith("\r\n\r\n"))
                        request.Append((char)stream.ReadByte());
                    // Substring(18) removes the 18 characters of "Sec-WebSocket-Key:".
                    string key = request.ToString().Split(new[] { "\r\n" }, StringSplitOptions.None)
                        .First(l => l.StartsWith("Sec-WebSocket-Key:", StringComparison.OrdinalIgnoreCase)).Substring(18).Trim();
                    // The client checks this value, which is the base64 SHA-1 of its key joined
                    // with the fixed WebSocket GUID.
                    string accept = Convert.ToBase64String(SHA1.Create().ComputeHash(Encoding.ASCII.GetBytes(key + "258EAFA5-E914-47DA-95CA-C5AB0DC85B11")));
                    byte[] answer = Encoding.ASCII.GetBytes("HTTP/1.1 101 Switching Protocols\r\nUpgrade: websocket\r\nConnection: Upgrade\r\n" +
                        "Sec-WebSocket-Accept: " + accept + "\r\nSec-WebSocket-Protocol: graphql-ws\r\n\r\n");
                    stream.Write(answer, 0, answer.Length);
                    // Each client frame is read and dropped before the server answers with an ack.
                    SkipFrame(stream);
                    WriteFrame(stream, true, 1, Encoding.UTF8.GetBytes("{\"type\":\"connection_ack\",\"payload\":{\"connectionTimeoutMs\":300000}}"));
                    SkipFrame(stream);
                    WriteFrame(stream, true, 1, Encoding.UTF8.GetBytes("{\"type\":\"start_ack\",\"id\":\"" + Guid.NewGuid() + "\"}"));
                    byte[] data = Encoding.UTF8.GetBytes("{\"type\":\"data\",\"payload\":{\"data\":{\"jobs\":\"" + jobs + "\"}}}");
                    // This frame is one whole message of more than 3000 bytes, larger than a
                    // 1024-byte receive.
                    WriteFrame(stream, true, 1, data);
                    // The same message is split here: the first 100 bytes go in a frame with FIN
                    // clear, and the rest follow as a continuation frame with FIN set.
                    WriteFrame(stream, false, 1, data.Take(100).ToArray());
                    WriteFrame(stream, true, 0, data.Skip(100).ToArray());
                    // Reading one more client frame holds the connection open until the client
                    // sends again.
                    SkipFrame(stream);
                }
            });

            var received = new List<string>();
            var subscription = new SubscriptionPureWebSocket(new Settings { AmazonRealTimeSyncUri = "ws://127.0.0.1:" + ((IPEndPoint)listener.LocalEndpoint).Port + "/graphql" },
                "AKIDEXAMPLE", "secret", "token");
            // The lock is needed because OnReceive may run on another thread while the test reads
            // the count.
            subscription.OnReceive += response => { lock (received) received.Add(response.Message); };
            try
            {
                subscription.Start("subscription { jobs { id } }").Wait(20000);
                // The loop polls for up to 10 seconds, 100 times at 100 ms, until both messages
                // arrive.
                for (int i = 0; i < 100 && received.Count < 2; i++)
                    System.Threading.Thread.Sleep(100);

                // Exactly two messages are expected: the whole one and the reassembled split one.
                Assert.Equal(2, received.Count);
                Assert.All(received, message => Assert.Contains(jobs, message));
                Assert.True(subscription.IsConnected);
            }
            finally
            {
                // Disposing in finally closes the socket even when an assertion fails.
                subscription.Dispose();
                listener.Stop();
            }
            // The server task ends only after it has read its last client frame.
            Assert.True(server.Wait(10000));
        }
    }
}
