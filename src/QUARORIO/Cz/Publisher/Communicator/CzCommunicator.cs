/*
 * Sends data objects to a remote service as JSON POSTs and turns the JSON answer into a result
 * object. It also streams a single file from the service to disk. Send picks the path with
 * GetPath, gets a prepared request from the channel factory, writes the body and passes the answer
 * text to ReadAnswer, which picks the result type from the kind of object that was sent. Every
 * failure comes back as a CzResultData with a Result code and a message instead of an exception.
 * This covers a missing server address, an HTTP error and an unreadable answer.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Text;
using BasicTools;
using BasicTools.Logging;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using QUARORIO.CPTypes.GalvaFen;
using QUARORIO.Cz.Network.Data;

namespace QUARORIO.Cz.Publisher.Communicator
{
    /// <summary>
    /// Talks JSON over HTTP with the GalvaFen service. Each kind of data object goes to its own
    /// path below the server address (Startup, Pairing, Alive, Workflows, Processing) as a POST;
    /// the answer carries a "Result" (a <see cref="CzResult"/> name) and, for alive and pairing,
    /// the tickets or the issued credentials. Files come from Files/&lt;id&gt; as a GET.
    /// </summary>
    [Log("GalvaFen")]
    [System.Runtime.InteropServices.ComVisible(false)]
    public class CzCommunicator : TraceBase<CzCommunicator>, ICzCommunicator
    {
        /// <summary>
        /// Builds every request. A null request from it means no server address is set, and both
        /// Send and Download then answer OFFLINE without touching the network.
        /// </summary>
        private readonly CzChannelFactory _channelFactory;

        public CzCommunicator(CzChannelFactory channelFactory)
        {
            _channelFactory = channelFactory;
        }

        public CzResultData Send(GalvaFenSettings settings, object dataObject)
        {
            string path = GetPath(dataObject);
            HttpWebRequest request = _channelFactory.CreateChannel(settings, path, "POST");
            if (request == null)
                return new CzResultData { Result = CzResult.OFFLINE, Message = "No GalvaFen server address set" };

            try
            {
                // The length comes from the UTF-8 bytes, not the string. A body with non-ASCII
                // text such as "ü" (one char, two bytes) therefore still gets a correct
                // Content-Length.
                byte[] body = Encoding.UTF8.GetBytes(JsonConvert.SerializeObject(dataObject));
                request.ContentType = "application/json; charset=utf-8";
                request.ContentLength = body.Length;
                using (Stream stream = request.GetRequestStream())
                    stream.Write(body, 0, body.Length);

                string answer;
                // GetResponse throws a WebException for error statuses, so only successful answers
                // reach ReadAnswer. A JSON parse failure in ReadAnswer lands in the general catch
                // below as ERROR.
                using (HttpWebResponse response = (HttpWebResponse)request.GetResponse())
                using (StreamReader reader = new StreamReader(response.GetResponseStream(), Encoding.UTF8))
                    answer = reader.ReadToEnd();

                return ReadAnswer(dataObject, answer);
            }
            catch (WebException ex)
            {
                Trace(ex, "GalvaFen " + path);
                // A 401 answer is reported as LOGIN, which keeps rejected or missing credentials
                // apart from other failures. Timeouts and connection errors carry no HTTP response
                // and become ERROR.
                HttpWebResponse response = ex.Response as HttpWebResponse;
                if (response != null && response.StatusCode == HttpStatusCode.Unauthorized)
                    return new CzResultData { Result = CzResult.LOGIN, Message = ex.Message };
                return new CzResultData { Result = CzResult.ERROR, Message = ex.Message };
            }
            catch (Exception ex)
            {
                Trace(ex, "GalvaFen " + path);
                return new CzResultData { Result = CzResult.ERROR, Message = ex.Message };
            }
        }

        public CzResultData Download(GalvaFenSettings settings, Guid fileId, string localPath, Action<int> progress, Func<bool> isCancelled)
        {
            HttpWebRequest request = _channelFactory.CreateChannel(settings, "Files/" + fileId, "GET");
            if (request == null)
                return new CzResultData { Result = CzResult.OFFLINE, Message = "No GalvaFen server address set" };

            try
            {
                using (HttpWebResponse response = (HttpWebResponse)request.GetResponse())
                using (Stream input = response.GetResponseStream())
                using (FileStream output = File.Create(localPath))
                {
                    long total = response.ContentLength;
                    long done = 0;
                    byte[] buffer = new byte[81920];
                    int read;
                    // Cancellation is checked after each block is read and before it is written.
                    // At most one 81920-byte buffer is read past the request, and the method then
                    // returns ERROR.
                    while ((read = input.Read(buffer, 0, buffer.Length)) > 0)
                    {
                        if (isCancelled())
                            return new CzResultData { Result = CzResult.ERROR, Message = "Download cancelled" };
                        output.Write(buffer, 0, read);
                        done += read;
                        // ContentLength is -1 when the server sends none, so no intermediate
                        // progress is reported in that case. The product is computed in long: with
                        // total 200000 and done 81920, progress gets 8192000 / 200000 = 40.
                        if (total > 0)
                            progress((int)(done * 100 / total));
                    }
                }
                progress(100);
                return new CzResultData { Result = CzResult.Success };
            }
            catch (Exception ex)
            {
                Trace(ex, "GalvaFen download " + fileId);
                return new CzResultData { Result = CzResult.ERROR, Message = ex.Message };
            }
        }

        private static string GetPath(object dataObject)
        {
            // The first matching test wins, so a pairing object is never sent to Startup. Any
            // other object, null included, goes to Processing.
            if (dataObject is CpPairingStartup) return "Pairing";
            if (dataObject is CpStartupDataObject) return "Startup";
            if (dataObject is CpAliveDataObject) return "Alive";
            if (dataObject is CpWorkflowDataObject) return "Workflows";
            return "Processing";
        }

        private static CzResultData ReadAnswer(object dataObject, string answer)
        {
            // An empty or whitespace answer is read as an empty object. The result is then Success
            // with no message.
            JObject json = string.IsNullOrWhiteSpace(answer) ? new JObject() : JObject.Parse(answer);

            CzResultData result;
            if (dataObject is CpAliveDataObject)
            {
                CzTicketsResultData tickets = new CzTicketsResultData();
                JToken token;
                // Jobtickets and Commands are read only when they are JSON arrays. A missing or
                // differently typed field leaves that part of the tickets object as constructed.
                if (json.TryGetValue("Jobtickets", out token) && token.Type == JTokenType.Array)
                    tickets.Jobtickets = token.ToObject<List<CzJobTicket>>();
                if (json.TryGetValue("Commands", out token) && token.Type == JTokenType.Array)
                {
                    foreach (JObject command in token.Children<JObject>())
                    {
                        // the kind of command is named by "Command": Cancel or Delete
                        string kind = (string)command["Command"];
                        CzCommandTicket ticket = string.Equals(kind, "Delete", StringComparison.OrdinalIgnoreCase)
                            ? (CzCommandTicket)new CzDeleteTicket()
                            : string.Equals(kind, "Cancel", StringComparison.OrdinalIgnoreCase) ? new CzCancelTicket() : null;
                        // Commands of any other kind, or without a Command field, are skipped. A
                        // command without a JobticketId makes the next line throw, which Send
                        // reports as ERROR.
                        if (ticket == null)
                            continue;
                        ticket.JobticketId = command["JobticketId"].ToObject<Guid>();
                        tickets.Commands.Add(ticket);
                    }
                }
                if (json.TryGetValue("TicketsTimestampToken", out token))
                    tickets.TicketsTimestampToken = token.ToObject<long>();
                result = tickets;
            }
            else if (dataObject is CpPairingStartup)
            {
                result = new CzUserVerification
                {
                    Username = (string)json["Username"],
                    Password = (string)json["Password"]
                };
            }
            else
            {
                result = new CzResultData();
            }

            CzResult code;
            string resultText = (string)json["Result"];
            // Result is matched case-insensitively against CzResult names, so "offline" gives
            // OFFLINE. A missing or unknown value counts as Success, so an answer without a Result
            // field is never treated as a failure.
            result.Result = resultText != null && Enum.TryParse(resultText, true, out code) ? code : CzResult.Success;
            result.Message = (string)json["Message"];
            return result;
        }
    }
}
