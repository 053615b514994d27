/*
 * Builds the GraphQL query that fetches one order by id, with its hotfolder, workflow, encryption
 * fields and file list.
 */
using QUARORIO.CP.Amazon.Interfaces;
using QUARORIO.CPTypes.QuarorioResult;
using Newtonsoft.Json;

namespace QUARORIO.CP.Amazon
{
    public class GraphQLOrderGetRequest : GraphQLQuery
    {
        string _id;

        private const string _command = "getOrder";
        public GraphQLOrderGetRequest(string id)
        {
            _id = id;
        }
        public override string CreateQuery()
        {
            // The id is put between double quotes exactly as given, with no escaping.
            return "query getOrder { "+_command+"(id: \"" + _id + "\") { id, cpId, hotfolder, hotfolderId, workflowId, jobticket, thirdPartyID, thirdPartyPayload, orderToken, bucket, copies, encryptionData, " +
                "encryptionCertId, files { key, FileName, FileType, FileSize, MD5Checksum } } }";
        }
    }
}
