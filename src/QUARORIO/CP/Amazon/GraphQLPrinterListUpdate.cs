/*
 * Builds the updateCpPrinter mutation. It sends only the printer's Overview part and reads back
 * name, status, site, media and calibration fields.
 */
using QUARORIO.CP.Amazon.Interfaces;
using System;
namespace QUARORIO.CP.Amazon
{
    internal class GraphQLPrinterListUpdate: GraphQLRequest
    {
        private AmazonPrinter _p;
        private const string _command = "updateCpPrinter";
        public GraphQLPrinterListUpdate(AmazonPrinter printer)
        {
            _p = printer;
        }
        public override String CreateQuery()
        {
            // Detail fields such as inks, medias and caliSets are not part of this input.
            var inputAsJson = ToGraphQLInput(_p.Overview);

            return "mutation " + _command + " { " + _command + "( input: " + inputAsJson + " )" +
                "{ cpId, printerId, name, status, site, media, mediaId, isCalibrated, lastCalibrationDate } } ";
        }
    }
}
