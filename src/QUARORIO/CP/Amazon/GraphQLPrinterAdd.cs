/*
 * Builds the addCpPrinter mutation. The whole AmazonPrinter goes through ToGraphQLInput as the
 * input. The selection reads back the overview fields plus calibration sets, inks, media size and
 * medias.
 */
using QUARORIO.CP.Amazon.Interfaces;
using System;
namespace QUARORIO.CP.Amazon
{
    internal class GraphQLPrinterAdd: GraphQLRequest
    {
        private AmazonPrinter _p;
        private const string _command = "addCpPrinter";
        public GraphQLPrinterAdd(AmazonPrinter printer)
        {
            _p = printer;
        }
        public override String CreateQuery()
        {
            var inputAsJson = ToGraphQLInput(_p);

            return "mutation "+ _command + " { "+ _command + "( input: "+ inputAsJson + " )" +
                "{ cpId , printerId, name, status, site, media, mediaId, isCalibrated, lastCalibrationDate, errorMessage, printerType, inkSet, caliSets { Name, Calibrated, CaliSetDetail}" +
                " , inks { InkName, InkPercentage }, mediaSize, mediaSizeId, medias { Name, id, Sizes { Name, id } } } } ";
        }
    }
}
