using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Web;

namespace QUARORIO.CP.Amazon.Interfaces
{
    /// <summary>
    /// Job record mirrored to the service. Workflows and Images hold JSON array text that is built
    /// from the name lists.
    /// </summary>
    public class AmazonJob : QUARORIO.CPTypes.Job.AmazonJobBase, IAmazonEntity
    {
        public string cpId;
        public string Site;
        public string Printer;
        public string PrinterType;
        public string Workflows;
        public string Images;

        /// <summary>
        /// Implemented explicitly so the IAmazonEntity id comes from the base job id.
        /// </summary>
        System.Guid IAmazonEntity.Id
        {
            get { return base.Id; }
        }

        public AmazonJob() { }

        /// <summary>
        /// Copies only the base fields. cpId, Site, Printer, PrinterType, Workflows and Images stay
        /// null.
        /// </summary>
        public AmazonJob(QUARORIO.CPTypes.Job.AmazonJobBase jobBase)
        {
            Id = jobBase.Id;
            Name = jobBase.Name;
            PrinterID = jobBase.PrinterID;
            State = jobBase.State;
            UserAction = jobBase.UserAction;
            UserActionMessage = jobBase.UserActionMessage;
            Created = jobBase.Created;
            Copies = jobBase.Copies;
            HeightInMM = jobBase.HeightInMM;
            WidthInMM = jobBase.WidthInMM;
            MediaName = jobBase.MediaName;
        }

        public AmazonJob(AmazonJob job)
        {
            Id = job.Id;
            cpId = job.cpId;
            Name = job.Name;
            PrinterID = job.PrinterID;
            State = job.State;
            UserAction = job.UserAction;
            UserActionMessage = job.UserActionMessage;
            Created = job.Created;
            Copies = job.Copies;
            Images = job.Images;
            HeightInMM = job.HeightInMM;
            WidthInMM = job.WidthInMM;
            MediaName = job.MediaName;
            Site = job.Site;
            Printer = job.Printer;
            PrinterType = job.PrinterType;
            Workflows = job.Workflows;
        }

        /// <summary>
        /// Write-only. The list is stored as JSON text in Workflows, for example ["a","b"].
        /// </summary>
        public List<string> WorkflowNames
        {
            set
            {
                Workflows = JsonConvert.SerializeObject(value);
            }
        }

        public List<string> ImageNames
        {
            set
            {
                Images = JsonConvert.SerializeObject(value);
            }
        }

        /// <summary>
        /// Escapes the JSON text again so it can be nested inside a quoted string in the outgoing
        /// message.
        /// </summary>
        public string ImageStr { get { return HttpUtility.JavaScriptStringEncode(Images); } }
        public string WorkflowStr { get { return HttpUtility.JavaScriptStringEncode(Workflows); } }

        /// <summary>
        /// Return a map with all information about the current job object
        /// </summary>
        /// <returns>return a map of key value pair with the values of the job object</returns>
        public Dictionary<string, string> GetKeyValues()
        {
            // name, printer, printerType and site must not be null, or Replace throws.
            // userActionMessage is JavaScript-escaped instead of quote-replaced.
            var keyMap = new Dictionary<string, string>
            {
                { "cpId", cpId },
                { "id", Id.ToString()},
                { "name", Name.Replace("\"", "\\\"") },
                { "printer", Printer.Replace("\"", "\\\"")},
                { "printerType", PrinterType.Replace("\"", "\\\"")},
                { "state", State },
                { "userAction", UserAction },
                { "userActionMessage", HttpUtility.JavaScriptStringEncode(UserActionMessage)},
                { "copies", Copies.ToString()},
                { "site", Site.Replace("\"", "\\\"")},
                { "created", Created.ToString("o")},
                { "workflow", WorkflowStr},
                { "images", ImageStr},

                { "widthInMM", WidthInMM},
                { "heightInMM", HeightInMM},
                { "mediaName", MediaName},
            };
            // The loop runs over a copy because removing entries from the dictionary being
            // enumerated would throw.
            var originalKeyMap = new Dictionary<string, string>(keyMap);
            foreach (var pair in originalKeyMap)
            {
                // Empty values are dropped for every key except userActionMessage. That key stays
                // even when empty, so an empty value can clear the message on the other side.
                if (KeyNeedsCheckForEmpty(pair.Key) && string.IsNullOrEmpty(pair.Value))
                {
                    _ = keyMap.Remove(pair.Key);
                }
            }

            return keyMap;
        }

        /// <summary>
        /// Return the list of strings of all the possible keys in the key map
        /// </summary>
        /// <returns>a list of string with the keys of the key map object</returns>
        public static List<string> GetKeys()
        {
            return new List<string>()
            {
                "cpId",
                "id",
                "name",
                "printer",
                "state",
                "userAction",
                "userActionMessage",
                "site",
                "images",
                "workflow",
                "created",
                "copies",
                "printerType",
                "widthInMM",
                "heightInMM",
                "mediaName",
            };
        }

        /// <summary>
        /// Returns true for every key except userActionMessage.
        /// </summary>
        private static bool KeyNeedsCheckForEmpty(string keyValue)
        {
            //"Printer needs to be allow to empty without being added to the message"
            //the primiter can be empty in case the job has been modified in AWS Graphql. in this case we are allowing
            //the update to get sent to AWS with an empty printer.
            //but this should be enabled for all the key value exept for the userActionMessage since this one can be used to clear the error message.
            //otherwise the message shall be cleared by not beeing part of the message at all. but the value will also be added to the key value map.
            return keyValue != "userActionMessage";
        }

        /// <summary>
        /// Used to determine if the calling object is the same as the given object
        /// Method is big because all the values are considered and not just a subset
        /// since any change need to be detected and sended over the wire.
        /// </summary>
        /// <param name="obj"> object to comapre with, gets cast to AmazonJob </param>
        /// <returns></returns>
        public override bool Equals(object obj)
        {
            var otherObj = obj as AmazonJob;
            if (otherObj == null)
            {
                return false;
            }
            // Compares fields directly rather than through key maps, so null fields do not throw
            // here. cpId is not part of the comparison.
            return Id == otherObj.Id &&
                   Name == otherObj.Name &&
                   Printer == otherObj.Printer &&
                   PrinterType == otherObj.PrinterType &&
                   Copies == otherObj.Copies &&
                   State == otherObj.State &&
                   Site == otherObj.Site &&
                   UserAction == otherObj.UserAction &&
                   UserActionMessage == otherObj.UserActionMessage &&
                   Created == otherObj.Created &&
                   HeightInMM == otherObj.HeightInMM &&
                   WidthInMM == otherObj.WidthInMM &&
                   MediaName == otherObj.MediaName &&
                   Created == otherObj.Created && 
                   Images == otherObj.Images &&
                   Workflows == otherObj.Workflows;
        }

        public override int GetHashCode()
        {
            // Based on Id only, which Equals also compares, so equal jobs share a hash.
            return Id.GetHashCode();
        }
    }
}
