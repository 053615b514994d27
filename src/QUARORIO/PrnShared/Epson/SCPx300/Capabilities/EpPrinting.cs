using System;
using QUARORIO.PrnShared.Api.Capabilities;
using QUARORIO.PrnShared.Printer;
using QUARORIO.PrnShared.Properties;

namespace QUARORIO.PrnShared.Epson.SCPx300.Capabilities
{
    /// <summary>
    /// The epson speciailzed class for model, ink and paper capabilities
    /// </summary>
    [Serializable]
    [System.Xml.Serialization.XmlRootAttribute(ElementName = "Manufacturer", Namespace = "EpsonSCP")]
    public class EpManufacturer : Manufacturer
    {
        /// <summary>
        /// Null ctor for serialization
        /// </summary>
        public EpManufacturer()
        {
        }

        /// <summary>
        /// The models list
        /// </summary>
        [System.Xml.Serialization.XmlElement(ElementName = "Model", Type = typeof(EpPrinterModel))]
        public override Model[] Models
        {
            // Each Model element is read as EpPrinterModel, which in turn types its ink sets,
            // papers and modes.
            get { return base.Models; }
            set { base.Models = value; }
        }
    }

    /// <summary>
    /// Retrieves the Epson print parameters from parameter file.
    /// </summary>
    public class EpPrinting : Printing
    {
        /// <summary>
        /// A Epson installed printer uses a Epson configuration file.
        /// </summary>
        /// <param name="modelName">The epson model name</param>
        public EpPrinting(string modelName)
            : base(modelName, new Guid(Properties.ExternalFiles.PrnConfigEp2G))
        {
        }

        #region Printing Members

        protected override Type ManufacturerType
        {
            // Tells the base class which root type the configuration file is deserialized into.
            get { return typeof(EpManufacturer); }
        }

        public EpPrintMode GetDefaultSettings(ICapPaper paper)
        {
            EpPrintMode ret = null;
            // Every mode is visited, so when several modes fit the paper the last EpPrintMode
            // wins; null means none fit.
            Array.ForEach(GetPrintmodes(paper), pm =>
            {
                var mode = pm as EpPrintMode;
                if (mode != null)
                {
                    //Clone since EpPrinting instance caches parsed data
                    ret = (EpPrintMode)mode.Clone();
                    // BiDir is copied explicitly after the clone so the copy carries the cached
                    // mode's value.
                    ret.BiDir = mode.BiDir;
                }
            });
            return ret;
        }

        #endregion
    }
}
