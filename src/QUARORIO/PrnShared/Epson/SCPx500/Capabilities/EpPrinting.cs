/*
 * Supplies SCPx500 printing capabilities and picks a default print mode for a paper.
 */
using System;
using System.Xml.Serialization;
using QUARORIO.PrnShared.Api.Capabilities;
using QUARORIO.PrnShared.Common.Capabilities;
using QUARORIO.PrnShared.Common.CpAction;
using QUARORIO.PrnShared.Printer;


namespace QUARORIO.PrnShared.Epson.SCPx500.Capabilities
{
    public class EpPrinting : QUARORIO.PrnShared.Printer.Printing
    {
        public EpPrinting(string modelName)
            : base(modelName, new Guid(QUARORIO.PrnShared.Properties.ExternalFiles.PrnConfigEp2G))
        {
        }

        protected override Type ManufacturerType
        {
            get { return typeof(EpManufacturer); }
        }

        /// <summary>
        /// Each EpPrintMode among the paper's print modes replaces ret, so the result is a Clone()
        /// of the last one, with BiDir copied from its source. For example, modes [A, B] give a
        /// copy of B, and a paper with no EpPrintMode gives null.
        /// </summary>
        public EpPrintMode GetDefaultSettings(ICapPaper paper)
        {
            EpPrintMode ret = null;

            Array.ForEach<ICapPrintmode>(this.GetPrintmodes(paper), delegate(ICapPrintmode pm)
            {
				EpPrintMode epPm = pm as EpPrintMode;
                if (epPm != null)
                {
                    ret = (EpPrintMode)epPm.Clone();
                    ret.BiDir = epPm.BiDir;
                }
            });

            return ret;
        }

    }
}
