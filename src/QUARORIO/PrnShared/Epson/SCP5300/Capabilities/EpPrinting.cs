/*
 * Printing capabilities for the model, built from a model name and a fixed configuration id, with
 * lookups by base media and per paper.
 */
using System;
using QUARORIO.PrnShared.Api.Capabilities;
using QUARORIO.PrnShared.Printer;
using QUARORIO.PrnShared.Properties;

namespace QUARORIO.PrnShared.Epson.SCP5300.Capabilities
{
    public class EpPrinting : Printing
    {
        public EpPrinting(string modelName)
            : base( modelName, new Guid(Properties.ExternalFiles.PrnConfigEpPrintModesOnly) )
        {
        }

        /// <summary>
        /// Returns the Id of the first paper whose BaseMedia equals the argument, or Guid.Empty
        /// when none matches.
        /// </summary>
        public Guid GetBaseMediaId(EpPaperBaseMedia baseMedia)
        {
            foreach (var paper in Papers)
            {
                var epPaper = paper as EpPaper;
                if (epPaper.BaseMedia == baseMedia)
                    return epPaper.Id;
            }

            return Guid.Empty;
        }

        protected override Type ManufacturerType
        {
            get { return typeof(EpManufacturer); }
        }

        /// <summary>
        /// Visits every print mode for the paper and overwrites ret each time, so the result is a
        /// clone of the last EpPrintMode in the list, with BiDir copied from its source, or null
        /// when there is none.
        /// </summary>
        public EpPrintMode GetDefaultSettings(ICapPaper paper)
        {
            EpPrintMode ret = null;
            Array.ForEach(GetPrintmodes(paper), (ICapPrintmode pm) =>
            {
                EpPrintMode epPrintMode = pm as EpPrintMode;
                if (epPrintMode != null)
                {
                    ret = epPrintMode.Clone() as EpPrintMode;

                    ret.BiDir = epPrintMode.BiDir;
                }
            });
            return ret;
        }
    }
}
