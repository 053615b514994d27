/*
 * Abstract base for the models that use it, such as E7890 and E9890. It accepts only calibration
 * names containing four specific substrings and offers a single ink choice in the calibration set
 * configuration.
 */
using QUARORIO.CP.Printer;
using static QUARORIO.CP.Printer.PrinterBase;
using QUARORIO.PrnShared;
using BasicTools.Logging;
using System;
using System.Reflection;
using static QUARORIO.CP.Printer.PrinterFactoryUtil;
using QUARORIO.PrnShared.Utils;
using System.Xml.XPath;
using QUARORIO.CPTypes.Printer;
using QUARORIO.CPTypes.QuarorioResult;
using QUARORIO.Tools.Attributes;
using QUARORIO.PrnShared.Printer;
using QUARORIO.Printers.IntegratedMeasurementDevices;
using QUARORIO.Localized.Resources.Properties;

namespace QUARORIO.Printers
{
    /// <summary>
    /// Pairs the base calibration set configuration type with the nested type below for models
    /// derived from this class.
    /// </summary>
    [FactoryProductVariant(typeof(PrinterBase.InstanceConfigurationForCaliset), typeof(InstanceConfigurationForCaliset))]
    public abstract class Ex890Base : Ex900Base
    {
        /// <summary>
        /// The result depends only on caliName: all four substrings must be present, and
        /// string.Contains matches them case-sensitively, so a name ending in "Bidir" instead of
        /// "Unidir" is rejected. A null name throws.
        /// </summary>
        public override bool IsValidCali(string caliName, bool is8c)
        {
            return caliName.Contains("QUARORIO Driver") &&
                   caliName.Contains("8c") &&
                   caliName.Contains("720 x 1440") &&
                   caliName.Contains("Unidir");
        }

        #region InstanceConfigurationForCaliset
        public new class InstanceConfigurationForCaliset : Ex900Base.InstanceConfigurationForCaliset
        {
            /// <summary>
            /// Builds a new one-entry collection on each call, mapping the vivid magenta label to
            /// value 0.
            /// </summary>
            public override QUARORIOPropertyItemCollection GetInks(object target, PropertyInfo property)
            {
                return new QUARORIOPropertyItemCollection()
				{
					{ Resources.EpsonUltraChromeK3_VividMagenta, 0 },
				};
            }
        }
        #endregion
    }
}
