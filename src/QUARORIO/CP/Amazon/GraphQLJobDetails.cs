/*
 * Builds two GraphQL request strings for job details. One is a mutation that sends one job detail
 * and reads back its measurement results. The other is a paged query that lists job details with
 * their measurements, verification results and colors. The mutation builds a new detail from the
 * stored one, turns an empty Name and order into null, and then serializes it with Newtonsoft.Json
 * using unquoted property names.
 */
using QUARORIO.CP.Amazon.Interfaces;
using QUARORIO.CPTypes.QuarorioResult;
using Newtonsoft.Json;
using System.IO;

namespace QUARORIO.CP.Amazon
{
    internal class GraphQLJobDetailsRequest : GraphQLMutation
    {
        private AmazonJobDetail _jobDetail;
        public GraphQLJobDetailsRequest(AmazonJobDetail jobDetail) : base()
        {
            _jobDetail = jobDetail;
        }
        public override string CreateQuery()
        {
            // Only this new object gets the null replacements below, not the stored _jobDetail
            // field.
            var data = new AmazonJobDetail(_jobDetail);
            // An empty string becomes null, so the default serializer writes Name:null instead of
            // Name:"".
            if(string.IsNullOrEmpty(data.Name))
            {
                data.Name = null;
            }
            if(string.IsNullOrEmpty(data.order))
            {
                data.order = null;
            }

            string jsonProperties = ObjetctToGraphQLInput(data);

            return "mutation "+Command+" { "+Command+"( "+ParameterName+": "+ jsonProperties + " )" +
                " { cpId, id, order, jobId, measurementResults {Timestamp, Application, MeasurementDevice, DeviceType, Angle, Filter, Light, " +
                "Colors {c,m,y,k,L,a,b,Spectrum {IncrementNm, StartNm, Values}} } }" +
                " }";
        }

        private string ObjetctToGraphQLInput(object obj)
        {
            var setting = new JsonSerializer();
            var sw = new StringWriter();
            using (var writer = new JsonTextWriter(sw))
            {
                // Without quotes, property names come out as {Name:null,order:"x"}, which is
                // GraphQL input object syntax rather than strict JSON.
                writer.QuoteName = false;
                setting.Serialize(writer, obj);
            }
            // The using block disposes the writer first, so its output is flushed into sw before
            // it is read.
            return sw.ToString().Trim();
        }
    }

    /// <summary>
    /// Lists job details page by page, taking limit and nextToken through ToGraphQLInput like the
    /// other list requests.
    /// </summary>
    internal class GraphQListJobDetailsRequest: GraphQLQuery
    {
        public GraphQListJobDetailsRequest(int? limit, string nextToken = null)
        {
            InputParameter = ToGraphQLInput(limit, nextToken);
        }
        public override string CreateQuery()
        {
            // InputParameter is wrapped in parentheses only when it is not empty, like the other
            // list queries.
            return "query listCpJobDetails { listCpJobDetails " +
                (string.IsNullOrEmpty(InputParameter) ? "" : "(" + InputParameter + ")") +
                " { nextToken, items" +
                " { cpId, id, order, jobId, Workflow, Dimension, Name, ProofStandard, FileFormat, PageNo, height, width, measurementResults" +
                " {Timestamp, Application, MeasurementDevice, DeviceType, Angle, Filter, Light, Colors {c,m,y,k,L,a,b,Spectrum {IncrementNm, StartNm, Values}} }" +
                 "VerficationResults {StripName, DeviceType, DeviceFilter, Rules { RuleName, AnalysisType, AnalysisValue, AnalysisResult} } " +
                "Colors { ColorName, R, G, B }" +
                "} } }";
        }   
    }
}
