/*
 * Builds the updateCpPrinterDetail mutation. Only the printer's Detail part is sent. The result
 * includes each calibration set's State with status, iteration and messages.
 */
using QUARORIO.CP.Amazon.Interfaces;
using System;
namespace QUARORIO.CP.Amazon
{
    public class GraphQLPrinterDetailsUpdate: GraphQLRequest
    {
        private AmazonPrinter _p;
        private const string _command = "updateCpPrinterDetail";
        public GraphQLPrinterDetailsUpdate(AmazonPrinter printer)
        {
            _p = printer;
        }
        public override String CreateQuery()
        {
            // Detail carries cpId and printerId as well, so this input still identifies the
            // printer.
            var inputAsJson = ToGraphQLInput(_p.Detail);

            return "mutation " + _command + " { " + _command + "( input: " + inputAsJson + " )" +
                "{ cpId , printerId, errorMessage, printerType, inkSet, caliSets { Name, Calibrated, CaliSetDetail, State { Status, Iteration, Message, MessageDetail } }" +
                " , inks { InkName, InkPercentage }, mediaSize, mediaSizeId, medias { Name, id, Sizes { Name, id } } } } ";
        }
    }
}
