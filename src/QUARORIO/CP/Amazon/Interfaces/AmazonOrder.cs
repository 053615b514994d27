/*
 * Data shapes for AppSync order and hotfolder/workflow mapping payloads, read and written through
 * Newtonsoft.Json. AmazonOrder carries the fields that order printing reads. AmazonHfWf turns a
 * mapping into string key-values for a cloud mutation and compares mappings by those values. The
 * list classes unwrap the items arrays of list query results, and GraphQLOrderListRequest supplies
 * a fixed listOrders query.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web;
using Newtonsoft.Json;

namespace QUARORIO.CP.Amazon.Interfaces
{
    public class AmazonOrder
    {
        public string id { get; set; }

        public Guid? hotfolderId { get; set; }

        public Guid? workflowId { get; set; }

        public string thirdPartyID { get; set; }

        public string thirdPartyPayload { get; set; }

        public string bucket { get; set; }

        public int? copies { get; set; }

        public List<OrderFile> files { get; set; }

        public string hotfolder { get; set; }

        /// <summary>
        /// JSON text of a job ticket. When set, hotfolder orders get a .proof file and workflow
        /// orders are rejected.
        /// </summary>
        public string jobticket { get; set; }

        public string orderToken { get; set; }

        public string encryptionData { get; set; }

        public string encryptionCertId { get; set; }
    }

    public class AmazonHfWf : IAmazonEntity
    {
        [JsonProperty("hotfolderId")]
        public Guid? hotfolderId;

        [JsonProperty("workflowId")]
        public Guid? workflowId;

        [JsonProperty("id")]
        public Guid Id { get; set; }
        public string cpId;
        public string HotfolderName;
        public string WorkflowName;
        public string StandardName;

        /// <summary>
        /// A null id reads as Guid.Empty, so a null id and an empty id serialize and compare the
        /// same.
        /// </summary>
        [JsonIgnore]
        public Guid WorkflowId { get { return workflowId ?? Guid.Empty; } set { workflowId = value; } }
        [JsonIgnore]
        public Guid HotfolderId { get { return hotfolderId ?? Guid.Empty; } set { hotfolderId = value; } }

        /// <summary>
        /// Field names as the cloud knows them, also the result fields of a query.
        /// </summary>
        public static List<string> GetKeys()
        {
            return new List<string> { "id", "cpId", "hotfolderId", "workflowId", "HotfolderName", "WorkflowName", "StandardName" };
        }

        public Dictionary<string, string> GetKeyValues()
        {
            // Ids are written as GUID strings, and names are JavaScript-escaped because
            // GraphQLMutation inserts quoted values as given.
            return new Dictionary<string, string>
            {
                { "id", Id.ToString() },
                { "cpId", cpId },
                { "hotfolderId", HotfolderId.ToString() },
                { "workflowId", WorkflowId.ToString() },
                { "HotfolderName", HttpUtility.JavaScriptStringEncode(HotfolderName) },
                { "WorkflowName", HttpUtility.JavaScriptStringEncode(WorkflowName) },
                { "StandardName", HttpUtility.JavaScriptStringEncode(StandardName) }
            };
        }

        /// <summary>
        /// Equal when every field sent to the cloud is equal.
        /// </summary>
        public override bool Equals(object obj)
        {
            var o = obj as AmazonHfWf;
            // Both sides are ordered by key before comparing, so only the values count. For
            // example, a mapping with a null workflowId equals one with Guid.Empty when all other
            // fields match.
            return o != null && GetKeyValues().OrderBy(k => k.Key).SequenceEqual(o.GetKeyValues().OrderBy(k => k.Key));
        }

        public override int GetHashCode()
        {
            // Hashing on Id alone stays consistent with Equals, since equal mappings have the same
            // id string.
            return Id.GetHashCode();
        }
    }

    public class AmazonHfWfList
    {
        [JsonProperty("items")]
        public List<AmazonHfWf> Items;
    }

    public class AmazonActions
    {
        [JsonProperty("items")]
        public List<AmazonAction> Items;
    }

    public class AmazonOrders
    {
        [JsonProperty("items")]
        public List<AmazonOrder> Items;
    }


    public class GraphQLOrderListRequest : GraphQLQuery
    {
        private const string _command = "listOrders";

        public override string CreateQuery()
        {
            // The query text is fixed, and Query wraps and escapes it for the request body.
            return "query listOrders { listOrders { items { id, cpId, hotfolder, jobticket, thirdPartyID, thirdPartyPayload, bucket, files { key, FileName, FileType, FileSize, MD5Checksum } } } }";
        }
    }
}
