using QUARORIO.PrnShared.Api.Capabilities;
using QUARORIO.PrnShared.Roland.VersaUV.Capabilities;
using System.Collections.Generic;

namespace QUARORIO.PrnShared.Roland.VersaUV
{
    internal class Rl2Model_640 : Rl2Model
    {
        /// <summary>
        /// The model name is passed to the printing capabilities built on each call.
        /// </summary>
        private static string ModelNameConstStr = "LEC2-640";

        public Rl2Model_640() { }

        public override ICapPrinting GetPrintingCapabilities(ICapConnection c, IEnumerable<ICapOption> installed)
        {
            // A new printing capabilities object is built for every caller of this model, so
            // SetOption does not change the options that earlier returned references see.
            Rl2Printing pr = new Rl2Printing(ModelNameConstStr);
            pr.SetOption( installed);

            return pr;
        }
    }
}
