using QUARORIO.PrnShared.Api.Capabilities;
using QUARORIO.PrnShared.Roland.VersaUV.Capabilities;
using System.Collections.Generic;

namespace QUARORIO.PrnShared.Roland.VersaUV
{
    internal class Rl2Model_640 : Rl2Model
    {
        /// <summary>
        /// The model name is passed to the printing capabilities once, when the static field is
        /// first initialized.
        /// </summary>
        private static string ModelNameConstStr = "LEC2-640";

        private static readonly ICapPrinting s_printingCapabilities = new Rl2Printing(ModelNameConstStr);

        public Rl2Model_640() { }

        public override ICapPrinting GetPrintingCapabilities(ICapConnection c, IEnumerable<ICapOption> installed)
        {
            // The printing capabilities object is one static instance shared by every caller of
            // this model, so SetOption changes the options that earlier returned references also
            // see.
            Rl2Printing pr = (Rl2Printing)s_printingCapabilities;
            pr.SetOption( installed);

            return pr;
        }
    }
}
