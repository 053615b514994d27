/*
 * Adds cutting support on top of RolandLEJ. The attributes pair each base factory type with its
 * LEC-specific variant. A cutting descriptor holds the cutting settings, and the nested classes
 * expose the blade list and the LEC-typed calibration hardware settings. CuttingSettings is only a
 * typed view of whatever CuttingDescriptor currently holds.
 */
using System.Collections.Generic;
using QUARORIO.CP.Printer;
using QUARORIO.CPTypes.Printer.Cutting;
using QUARORIO.PrnShared.Api;
using QUARORIO.PrnShared.Api.CpAction;
using QUARORIO.PrnShared.Common.CpAction;
using QUARORIO.PrnShared.Printer;
using QUARORIO.PrnShared.Roland.Api;
using QUARORIO.PrnShared.Roland.VersaUV;
using QUARORIO.Printers.Roland.Versa;
using QUARORIO.Tools.Attributes;

namespace QUARORIO.Printers.Roland.VersaUV
{
    [FactoryProductVariant(typeof(PrinterBase.PrinterModelCapabilities), typeof(RolandLEC.PrinterModelCapabilities))]
    [FactoryProductVariant(typeof(PrinterBase.PrintmodeConfigurationForCaliset), typeof(RolandLEC.PrintmodeConfigurationForCaliset))]
    [FactoryProductVariant(typeof(IcpPrintJobPageCalisetHwSettings), typeof(RlLecCpPrintJobPageCalisetHwSettings))]
    [FactoryProductVariant(typeof(CPTypes.Printer.IAdvancedPaper), typeof(RolandLEC330AdvancedPaper))]
    [FactoryProductVariant(typeof(CPTypes.Printer.IAdvancedPaperContainer), typeof(PrnShared.Roland.CpAction.RlCpAdvancedPaper))]
    abstract class RolandLEC : RolandLEJ, ICuttingPrinter
    {
        static RolandLEC()
        {
        }

        /// <summary>
        /// Defaults to a RolandCuttingDescriptor. CuttingDescriptor and CuttingSettings both read
        /// this one field, so assigning a new descriptor changes both.
        /// </summary>
        protected ICuttingSettingsSerializer _cuttingDescriptor = new RolandCuttingDescriptor();

        public RolandLEC()
        {
            // The RolandLEJ constructor has already assigned an empty list, and this replaces it
            // with another empty one. ReConnectPrinter still sees a count of zero and starts its
            // status requests.
            this.InfoRequestList = new System.Collections.Generic.List<QUARORIO.Printers.Adapter.StatusRequestBase>();
        }

        #region ICuttingPrinter members

        public virtual ICuttingSettingsSerializer CuttingDescriptor
        {
            get
            {
                return this._cuttingDescriptor;
            }
            set
            {
                this._cuttingDescriptor = value;
            }
        }

        public IRlCpCuttingSettings CuttingSettings
        {
            get
            {
                // Null when the current descriptor does not implement IRlCpCuttingSettings, for
                // example after a different serializer has been assigned.
                return this._cuttingDescriptor as IRlCpCuttingSettings;
            }
        }

        #endregion

        public class PrinterModelCapabilities : RolandLEJ.PrinterModelCapabilities, ICuttingPrinterModel
        {
            public IList<Blades.BladeType> OfferedBladeCollection
            {
                // Calls Blades.GetDefaultList on every read, so the offered blades do not depend
                // on the printer instance.
                get { return Blades.GetDefaultList(); }
            }
        }

        public class PrintmodeConfigurationForCaliset : RolandLEJ.PrintmodeConfigurationForCaliset
        {
            public RlLecCpPrintJobPageCalisetHwSettings RlLecHwCalisetSettings
            {
                get
                {
                    // Null when the underlying settings object is not an
                    // RlLecCpPrintJobPageCalisetHwSettings.
                    return this.RlLejHwCalisetSettings as RlLecCpPrintJobPageCalisetHwSettings;
                }
            }
        }
    }
}
