/*
 * Builds the paged query that lists CP printers with both overview and detail fields, matching the
 * properties of AmazonPrinter. Limit and nextToken become the optional argument list.
 */
using System;
using QUARORIO.CP.Amazon.Interfaces;

namespace QUARORIO.CP.Amazon
{
    internal class GraphQListPrinterRequest : GraphQLQuery
    {
        public GraphQListPrinterRequest(int? limit, string nextToken = null)
        {
            InputParameter = ToGraphQLInput(limit, nextToken);
        }
        public override String CreateQuery()
        {
            // When ToGraphQLInput yields nothing, the query is sent without an argument list.
            string inputs = string.IsNullOrEmpty(InputParameter) ? string.Empty : $"({InputParameter})";
            return "query listCpPrinters { listCpPrinters "+ inputs +" { nextToken, items { cpId, printerId, name, status, site, media, mediaId, " +
                " isCalibrated, lastCalibrationDate, mediaSize,mediaSizeId, errorMessage, printerType, caliSets { Name, Calibrated, CaliSetDetail }" +
                ", inks { InkName, InkPercentage }, inkSet, medias { Name, id Sizes { Name id } } } } }";
        }
    }
}
