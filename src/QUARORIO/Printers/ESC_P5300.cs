/*
 * Adapts one printer model to the shared printer framework, and the class attributes make the
 * factory build this file's nested configuration types in place of the base ones. Once connected,
 * the adapter keeps two status requests running. StatusChanged pushes status, errors, inks and
 * paper into the base state. DashboardChanged stores the printer's per-slot paper data under
 * _statusLock. That stored slot data feeds PrinterMedium, GetSyncMedia, GetActiveMedia,
 * CreateEmxMedia and CreateCalisets, so these give empty, null or Guid.Empty results until a
 * dashboard response arrives. Ink-set checks compare the configured ink set with the connected
 * printer, then either raise a configuration-mismatch error or restore the saved status.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.IO;
using System.Reflection;
using BasicTools;
using BasicTools.Logging;
using QUARORIO.CP.Printer;
using QUARORIO.CPTypes.ProductInfo;
using QUARORIO.CPTypes.System;
using QUARORIO.PrnShared.Epson;
using QUARORIO.PrnShared.Epson.EMX;
using QUARORIO.Printers.Epson.EMX;
using QUARORIO.Printers.Adapter;
using QUARORIO.PrnShared.Printer;
using QUARORIO.Tools.Attributes;
using QUARORIO.Tools.XML;

using EpEMX = QUARORIO.PrnShared.Epson.EMX;
using ICP = QUARORIO.CPTypes;
using System.Linq;
using QUARORIO.Localized.Resources.Properties;
using QUARORIO.BasicTypes.States;
using QUARORIO.PrnShared.Api.Capabilities;
using QUARORIO.PrnShared.Common.CpAction;
using System.Diagnostics;


namespace QUARORIO.Printers
{
    // Each FactoryProductVariant pairs a base type with the type the factory should create for
    // this model: the nested classes below, or the model's own hardware-settings and
    // advanced-paper types. Several members rely on these pairings when they downcast with "as".
    [QUARORIOLabel("Epson SCP5300", ResourceType = typeof(Resources), SearchValue = "EpsonSCP5300")]
    [QUARORIOId("6A9C9294-9E65-48BB-834A-E74941A015CC")]
    [QUARORIOLicense((uint)CPTypes.ProductInfo.Licenses.LCS_PRINTER_EPSON_P5300)]
    [QUARORIOImage("Epson_SCP5300")]
    [FactoryProductVariant(typeof(QUARORIO.CP.Printer.PrinterBase.PrinterModelCapabilities), typeof(ESC_P5300.PrinterModelCapabilities))]
    [FactoryProductVariant(typeof(QUARORIO.CP.Printer.PrinterBase.InstanceConfigurationForCaliset), typeof(ESC_P5300.InstanceConfigurationForCaliset))]
    [FactoryProductVariant(typeof(QUARORIO.CP.Printer.PrinterBase.JobSettings), typeof(ESC_P5300.JobSettings))]
    [FactoryProductVariant(typeof(QUARORIO.CP.Printer.PrinterBase.PrintmodeConfigurationForCaliset), typeof(ESC_P5300.PrintmodeConfigurationForCaliset))]
    [FactoryProductVariant(typeof(QUARORIO.CP.Printer.PrinterBase.MediaConfiguration), typeof(ESC_P5300.MediaConfiguration))]
    [FactoryProductVariant(typeof(QUARORIO.PrnShared.Api.CpAction.IcpPrintJobPageCalisetHwSettings), typeof(QUARORIO.PrnShared.Epson.SCP5300.CpAction.EpCpPrintJobPageCalisetHwSettings))]
    [FactoryProductVariant(typeof(QUARORIO.PrnShared.Api.CpAction.IcpPrintJobPageHwSettings), typeof(QUARORIO.PrnShared.Epson.SCP5300.CpAction.EpCpPrintJobPageHwSettings))]
    [FactoryProductVariant(typeof(CPTypes.Printer.IAdvancedPaper), typeof(Epson.P5300.EpsonSCP5300AdvancedPaper))]
    [FactoryProductVariant(typeof(CPTypes.Printer.IAdvancedPaperContainer), typeof(QUARORIO.PrnShared.Epson.SCP5300.CpAction.EpCpAdvancedPaper))]
    class ESC_P5300 : EpsonAdapterBase
    {

        #region Printer Model Capabilities

        // Holds the model-wide answers: fixed flags for advanced paper, borderless handling, the
        // calibration wizard and pre-linearisation. It also handles EMX import and
        // compatible-binding creation, both of which cast the model's printing capabilities to the
        // EpPrinting type.
        public class PrinterModelCapabilities : AdapterBase.PrinterModelCapabilities, CP.Printer.IEmxFileManager,
            CP.Printer.ICompatiblePrinterCalisetBindingProvider
        {
            /// <summary>
            /// Relative path returned by GetRelativePrinterCalisetDirectory. ImportEmx passes it to
            /// the importer, and CreateCalisets joins that method's result with the system path and
            /// a media name to get a profile folder.
            /// </summary>
            private const string RELATIVE_PRINTER_CALISET_DIR = "Calibrations\\Epson\\SCP5300";
            
            public override string GetRelativePrinterCalisetDirectory()
            {
                return RELATIVE_PRINTER_CALISET_DIR;
            }

            /// <summary>
            /// Flag mentioning whether advanced paper is supported or not. Must be overriden explicitly by each printer driver 
            /// which supports advanced paper
            /// </summary>
            public override bool IsAdvancedPaperSupported()
            {
                return true;
            }

            /// <summary>
            /// Mentiones, if borderless printing is only allowed when media width == print width && media height == print height
            /// </summary>
            public override bool HorizBorderlessWithoutVertical
            {
                get
                {
                    // scp printer do not scale on borderless. Should work as other printers.
                    return true;
                }
            }
     
            /// <summary>
            /// Mentions, if the target printer supports cali wizard or not
            /// </summary>
            public override bool HaveCaliCreationWizard
            {
                get
                {
                    return false;
                }
            }
	  
            /// <summary>
            /// Returns the static domain that the ESC_P5300 constructor assigns, so it stays null
            /// until an adapter instance has been constructed.
            /// </summary>
            public override IInkColorDomain InkColorDomain
            {
                get { return s_inkColorDomain; }
            }

            /// <summary>
            /// Linearization step is split into pre-lin (applied before calibration) and post-lin (applied after calibration).
            /// </summary>
            public override PreLinType PrinterTypeNeedsPreLinForCalibration
            {
                // Model level asks for the extended pre-linearisation, while
                // PrintmodeConfigurationForCaliset.RequiredPrelinTypeInternal reports None for the
                // print-mode level.
                get { return PreLinType.Extended; }
            }

            public ICP.QuarorioResult.IQuarorioResult ImportEmx(ICP.System.ICPSystem system, String emxFile)
            {
                try
                {
                    // The "as" cast gives null if the capabilities are not EpPrinting. The next
                    // line would then throw, and the catch below turns that into an error result.
                    QUARORIO.PrnShared.Epson.SCP5300.Capabilities.EpPrinting printingCaps = PrinterModel.GetPrintingCapabilities(null, null) as QUARORIO.PrnShared.Epson.SCP5300.Capabilities.EpPrinting;
                    
                    // The importer receives the model's full print-mode and paper lists plus the
                    // calibration directory. ConfigureMediaCali does the import, and its result is
                    // returned unchanged.
                    EmxImporter eImporter = new EmxImporter(system, PrinterTypeID, emxFile, printingCaps.PrintModes, printingCaps.Papers,
                        GetRelativePrinterCalisetDirectory());
                    return eImporter.ConfigureMediaCali();
                }
                catch (Exception e)
                {
                    // Every exception raised inside the try is logged and converted to an error
                    // result, so callers get a result object rather than an exception.
                    Logging.LogException(e);
                    return ICP.QuarorioResult.QuarorioResultFactory.GetErrorFromException(e);
                }
            }

            /// <summary>
            /// Create compatible bindings with the master binding
            /// </summary>
            /// <param name="masterBinding"> the master binding </param>
            /// <param name="system"> the System</param>
            /// <returns> a list with the master binding and the compatible ones</returns>
            public List<PrinterCalisetBinding> CreateCompatibleBindings(PrinterCalisetBinding masterBinding, ICP.System.ICPSystem system)
            {
                // The master binding is always added first, so it sits at index 0 even when no
                // copies follow.
                List<PrinterCalisetBinding> results = new List<PrinterCalisetBinding>();
                results.Add(masterBinding);

                Guid selectedPmId = masterBinding.CurrentPrintmodeConfigurationForCaliset.PrintModeGuid;
                var printingCaps = PrinterModel.GetPrintingCapabilities(null, null) as QUARORIO.PrnShared.Epson.SCP5300.Capabilities.EpPrinting;
                // First throws InvalidOperationException when no print mode has the master's GUID,
                // and nothing here catches it.
                var pm = printingCaps.PrintModes.First(pmTmp => pmTmp.Id.Equals(selectedPmId)) as QUARORIO.PrnShared.Epson.SCP5300.Capabilities.EpPrintMode;

                // Finds the printer-instance paper for the master's paper type, collects its
                // "PrinterTypePaper" property instances, and reads ParentPaper by reflection from
                // the first one. This needs at least one instance; otherwise pps[0] throws.
                List<object> pps = system.SystemPools.PrinterPaperPool.GetPrinterInstancePaper(masterBinding.Media.PaperType, PrinterTypeID, Guid.Empty).GetPropertyInstances("PrinterTypePaper");
                PropertyInfo pi = pps[0].GetType().GetProperty("ParentPaper");
                Guid parentPaperId = (System.Guid)pi.GetValue(pps[0]);
                // The parent paper, not the master's own paper, decides which print modes count as
                // compatible in the loop below.
                var parentPaper = printingCaps.Papers.First(p => p.Id == parentPaperId);

                // Quarorio print modes get only the master binding, with no copies for other ink
                // sets.
                if (pm.QuarorioPrintMode) return results;

                // Copies are made only when the selected print mode appears among the parent
                // paper's modes. For example, if Ep5300Ink held three values and the master used
                // one, one matching mode would add two copies, for three bindings in all.
                foreach (var pmCompatible in printingCaps.GetPrintmodes(parentPaper))
                {
                    if (((QUARORIO.PrnShared.Epson.SCP5300.Capabilities.EpPrintMode)pmCompatible).Id.Equals(selectedPmId))
                    {
                        foreach (Ep5300Ink inkset in Enum.GetValues(typeof(Ep5300Ink)))
                        {
                            // The master's own ink set is skipped, so no copy duplicates the
                            // master.
                            if (masterBinding.CurrentInstanceConfigurationForCaliset.InkSet != (int)inkset)
                            {
                                // Each copy is a fresh binding of this printer type. It takes the
                                // master's paper type, hardware XML and settings XML, and only
                                // then gets the loop's ink set.
                                PrinterCalisetBinding pcb = system.SystemPools.PrinterTypePool.CreatePrinterCalisetBindingFromType(PrinterTypeID);
                                pcb.SetXml(masterBinding.Media.PaperType, masterBinding.GetHardwareXml(), masterBinding.GetSettingsXml());
                                pcb.CurrentInstanceConfigurationForCaliset.InkSet = (int)inkset;
                                results.Add(pcb);
                            }
                        }
                    }
                }
                return results;
            }

            /// <summary>
            /// Returns true only for a known print mode that is not a QuarorioPrintMode. First
            /// throws for an unknown GUID, so the null check only catches a mode that is not an
            /// EpPrintMode.
            /// </summary>
            public bool IsValidPrintMode4CCW(Guid pmId)
            {
                var printingCaps = PrinterModel.GetPrintingCapabilities(null, null) as QUARORIO.PrnShared.Epson.SCP5300.Capabilities.EpPrinting;
                var pm = printingCaps.PrintModes.First(pmTmp => pmTmp.Id.Equals(pmId)) as QUARORIO.PrnShared.Epson.SCP5300.Capabilities.EpPrintMode;
                if (pm == null) return false;
                if (pm.QuarorioPrintMode) return false;
                return true;
            }
        }

        #endregion

        #region Instance Configuration for Caliset

        // Carries the ink-set choice for a calibration set and turns it into the capability option
        // list.
        public class InstanceConfigurationForCaliset : AdapterBase.InstanceConfigurationForCaliset
        {
               [QUARORIODisplay("Ink Set", "Printer Settings", "The type of the inks.", SourceName = "GetInks", Priority = 6, ResourceType = typeof(Resources), CategoryNameSearchValue = "PrinterSettings", DisplayNameSearchValue = "InkSet", DisplayDescriptionSearchValue = "TypeOfInk")]
            [QUARORIOEnumGroup("HardwareEx")]
            [QUARORIO.Tools.XML.QUARORIOXmlSerializeProperty(NodeName = "InkSet")]
            public override int InkSet
            {
                // A negative stored value reads as 0, which selects the first entry of GetInks.
                get { return _ink < 0 ? 0 : _ink; }
                set
                {
                    // The raw value is stored and OnOptionsChanged is raised. The adapter
                    // constructor hooks OnInkSetChanged to OptionsChanged on its current instance
                    // configuration.
                    _ink = value;
                    OnOptionsChanged();
                }
            }

            /// <summary>
            /// Offers one choice, whose value is the integer of the CMYKLcLmLkLlkV member. That
            /// integer is what the InkSet setter receives.
            /// </summary>
            public override QUARORIOPropertyItemCollection GetInks(object target, PropertyInfo property)
            {
                QUARORIOPropertyItemCollection items = new QUARORIOPropertyItemCollection();
                items.Add(new QUARORIOPropertyItem(Resources.InkType_Epson_CMYKLcLmLkLlkV, (int)Ep5300Ink.CMYKLcLmLkLlkV));
                return items;
            }

            protected override IEnumerable<ICapOption> Options
            {
                get
                {
                    if (InkSet < 0) return null;
                    var inkSetList = GetInks(null, null);
                    // Here InkSet is used as a position in the GetInks list, and that entry's
                    // display name becomes the EpInkSet option.
                    ICapOption inkSet = new QUARORIO.PrnShared.Epson.SCP5300.Capabilities.EpInkSet(inkSetList[InkSet].DisplayName);
                    return new ICapOption[] { inkSet };
                }
            }
        }
        #endregion

        #region Media Configuration

        // Adds no members. It exists so the factory can map the base media configuration to a
        // model-specific type that carries these interfaces.
        public class MediaConfiguration : AdapterBase.MediaConfiguration, AdapterBase.IMediaConfiguration, PrinterBase.IMediaConfiguration
        {
        }
        #endregion

        #region Printmode Configuration For Calibration

        // Handles print direction, the list of print modes for the current paper, dot-proof
        // availability and the ink domain for the chosen print mode.
        public class PrintmodeConfigurationForCaliset : AdapterBase.PrintmodeConfigurationForCaliset, IDynamicEnumGroups
        {
            protected override PreLinType RequiredPrelinTypeInternal
            {
                get { return PreLinType.None; }
            }

            [QUARORIODisplay("Printing", "Printer Settings", "Printing direction.", Priority = 4, SourceName = "GetPrintingDirections", ShortDescSource = "GetPrintingDirectionShortDesc", ResourceType = typeof(Resources), CategoryNameSearchValue = "PrinterSettings", DisplayNameSearchValue = "PrintingDirection", DisplayDescriptionSearchValue = "UniOrBiDirPrinting")]
            [QUARORIOEnumGroup("Settings")]
            public string BiDirectionActive
            {
                // Bridges the string shown in the UI to the BiDirection enum. Parsing ignores
                // case, so "on" and "ON" both work, and a name that is not an enum member makes
                // Enum.Parse throw ArgumentException.
                get { return EpHwCalisetSettings.BiDirection.ToString(); }
                set { EpHwCalisetSettings.BiDirection = (BiDirection)Enum.Parse(typeof(BiDirection), value, true); }
            }

            public string GetPrintingDirectionShortDesc()
            {
                // Any value other than OFF (unidirectional), in any case, is shown as bidirectional.
                if (!BiDirectionActive.Equals(BiDirection.OFF.ToString(), StringComparison.InvariantCultureIgnoreCase))
                    return Resources.Bidir;
                return Resources.Unidir;
            }

            public QUARORIOPropertyItemCollection GetPrintingDirections(object target, PropertyInfo property)
            {
                QUARORIOPropertyItemCollection items = new QUARORIOPropertyItemCollection();
                // The item values "OFF" and "ON" must stay valid BiDirection member names, or the
                // setter's parse fails.
                items.Add(new QUARORIOPropertyItem(Resources.Unidirectional, "OFF"));
                items.Add(new QUARORIOPropertyItem(Resources.Bidirectional, "ON"));
                return items;
            }

            public override ICapPrintmode[] GetPrintmodesWithFallback()
            {
                var printingCaps = InstanceConfiguration.GetPrintingCapabilitiesWithFallback();
                ICapPaper currentPaper = EpHwCalisetSettings.Paper;
                // Without a paper in the hardware settings, the first paper of the media's
                // fallback list is used, which needs that list to be non-empty.
                if (currentPaper == null)
                    currentPaper = Media.GetPapersWithFallback()[0];               
                return printingCaps.GetPrintmodes(currentPaper);

            }

            public override bool IsDotProofAvailable()
            {
                // With no print mode selected the answer is false. A QuarorioPrintMode first
                // checks its own licence and then falls through to the plain dot-proof licence.
                ICapPrintmode pm = HwCalisetSettings.Printmode;
                if (pm != null)
                {
                    // A Quarorio print mode without the Quarorio dot proof licence still falls
                    // back to the plain dot proof licence.
                    if (pm.QuarorioPrintMode && Environment.ProductInfo.IsLicenseAvailable(Licenses.SCP5300_QuarorioDotProof))
                        return true;
                    return Environment.ProductInfo.IsLicenseAvailable(Licenses.SCP5300_DotProof);
                }
                return false;
            }

            public override IInkColorDomain CurrentChoosenInkColorDomain
            {
                get
                {
                    // Null covers both a missing print mode and one that is not an EpPrintMode,
                    // and both give the static default domain.
                    QUARORIO.PrnShared.Epson.SCP5300.Capabilities.EpPrintMode pm = EpHwCalisetSettings.Printmode as QUARORIO.PrnShared.Epson.SCP5300.Capabilities.EpPrintMode;
                    if (pm == null)
                    {
                        return s_inkColorDomain;
                    }

                    IInkColorDomain result = null;
                    // Quarorio print modes use the "v" domain, the same one as the static default;
                    // all other modes use the factory default domain.
                    if (pm.QuarorioPrintMode)
                    {
                        result =
                            InkColorDomainFactory.Create("v");
                    }
                    else
                    {
                        // The factory is called without an argument here, unlike the "v" call
                        // above.
                        result =
                            InkColorDomainFactory.Create();
                    }

                    return result;
                }
            }

            public override bool AreChannelsSupported(
                System.Collections.Generic.IEnumerable<QUARORIO.Caching.Interfaces.IChannel> channelCollection)
            {
                // the SCP5300 supports all possible colors
                return true;
            }

            /// <summary>
            /// Downcast of the base hardware settings, which is null if they are of another type.
            /// The factory pairing on the adapter class names EpCpPrintJobPageCalisetHwSettings for
            /// this interface.
            /// </summary>
            public QUARORIO.PrnShared.Epson.SCP5300.CpAction.EpCpPrintJobPageCalisetHwSettings EpHwCalisetSettings
            {
                get
                {
                    return HwCalisetSettings as QUARORIO.PrnShared.Epson.SCP5300.CpAction.EpCpPrintJobPageCalisetHwSettings;
                }
            }

            /// <summary>
            /// The adapter's instance configuration, downcast with "as" the same way.
            /// </summary>
            protected ESC_P5300.InstanceConfigurationForCaliset InstanceConfiguration
            {
                get { return Environment.InstanceConfiguration as ESC_P5300.InstanceConfigurationForCaliset; }
            }


            #region IDynamicEnumGroups for EnumProviders

            /// <summary>
            /// delivers a list of EnumGroups which should be refreshed on next attribute and property access
            /// </summary>
            /// <returns></returns>
            public List<string> GetDynamicEnumGroups()
            {
                // The list is empty, so no enum group is flagged for refresh.
                List<string> dynamicProperties = new List<string>();
                return dynamicProperties;
            }
            #endregion
        }
        #endregion

        #region Job Settings
        public class JobSettings : AdapterBase.JobSettings
        {
            public JobSettings()
            {
                // A new job starts on the roll path until GetPaperPathes adjusts it for the chosen
                // paper size.
                _paperPath = CP.Printer.PaperPath.Roll;
            }

            [QUARORIODisplay("Paper Path", "Advanced", "The path of the media on the printer.", SourceName = "GetPaperPathes", UpdatePropertyName = "PaperSize", Priority = 10, ResourceType = typeof(CPTypes.Properties.Resources), DisplayNameSearchValue = "PaperPath", CategoryNameSearchValue = "Advanced", DisplayDescriptionSearchValue = "PathOfMedia", ReadOnlySource = "LockManualPaperSelection")]
            [QUARORIOEnumGroup("Processing")]
            [QUARORIO.Tools.XML.QUARORIOXmlSerializeProperty(NodeName = "PaperPath")]
            public override CP.Printer.PaperPath PaperPath
            {
                get { return _paperPath; }
                set { _paperPath = value; }
            }

            /// <summary>
            /// Builds the path choices for the current paper size and also corrects _paperPath to a
            /// path that fits that size. For example, a sheet size with the path still on Roll
            /// offers Cassette and Manual and switches the path to Cassette.
            /// </summary>
            public override QUARORIOPropertyItemCollection GetPaperPathes(object target, PropertyInfo property)
            {
                QUARORIOPropertyItemCollection items = new QUARORIOPropertyItemCollection();
                // With no paper size chosen, all three paths are offered and the path is reset to
                // Roll.
                if (Media.PaperSize == Guid.Empty)
                {
                    items.Add(Resources.PaperPath_Roll, CP.Printer.PaperPath.Roll);
                    items.Add(Resources.PaperPath_ManualTop, CP.Printer.PaperPath.ManualFeed);
                    items.Add(Resources.PaperPath_Cassette, CP.Printer.PaperPath.Cassette);
                    _paperPath = CP.Printer.PaperPath.Roll;
                    return items;
                }

                if (Environment.PaperPool.IsPaperSizeRoll(Media.PaperSize))
                {
                    items.Add(Resources.PaperPath_Roll, CP.Printer.PaperPath.Roll);
                    // SheetCutterFactory is kept on a roll size even though it is not in the
                    // offered list, and any other path becomes Roll.
                    if (_paperPath != CP.Printer.PaperPath.SheetCutterFactory)
                        _paperPath = CP.Printer.PaperPath.Roll;
                }
                else
                {
                    items.Add(Resources.PaperPath_Cassette, CP.Printer.PaperPath.Cassette);
                    items.Add(Resources.PaperPath_Manual, CP.Printer.PaperPath.ManualFeed);
                    // A sheet size keeps ManualFeed or Cassette and turns any other path, such as
                    // Roll or SheetCutterFactory, into Cassette.
                    if (_paperPath != CP.Printer.PaperPath.ManualFeed && _paperPath != CP.Printer.PaperPath.Cassette)
                        _paperPath = CP.Printer.PaperPath.Cassette;
                }
                return items;
            }
        }
        #endregion

        #region Constructor Destructor

        public ESC_P5300()
        {
            // Starts empty. ReConnectPrinter adds the status requests only while the list is
            // empty, so they are started once per adapter.
            InfoRequestList = new List<StatusRequestBase>();
            // The field is static, so each new adapter replaces the domain that every instance and
            // the capabilities class return.
            s_inkColorDomain = InkColorDomainFactory.Create("v");
            Media.PaperSizeChanged += Media_PaperSizeChanged;
            // Ink-set changes in the instance configuration re-run the ink-set check in
            // OnInkSetChanged.
            CurrentInstanceConfigurationForCalisetCasted.OptionsChanged += OnInkSetChanged;

        }



        #endregion

        #region attributes

        // Latest dashboard response holding the per-slot paper data, replaced by DashboardChanged
        // under _statusLock. PrinterMedium reads it under the same lock, and the EMX methods also
        // read it.
        protected EpEMX.EpPrinterLocalData _printerLocalData;

        protected static IInkColorDomain s_inkColorDomain;

        protected static CP.Printer.IInkColorDomain s_inkColorDomainEpson;

        /// <summary>
        /// The linearisation step is split into a pre- and a post-linearisation step.
        /// This is the maximum deltaE for the pre-linearization.
        /// </summary>
        protected double mMaxPreLinDeltaE = 4.0;

        /// <summary>
        /// The linearisation step is split into a pre- and a post-linearisation step.
        /// This is the average deltaE for the pre-linearization.
        /// </summary>
        protected double mAveragePreLinDeltaE = 3.0;

        #endregion

        #region Properties

        /// <summary>
        /// Getter und Setter for inhereting classes
        /// </summary>
        [QUARORIOXmlSerializeProperty(NodePath = "Extra|PrinterSpecifics", IsSubXML = true, IsOptional = true)]
        public override System.Collections.Generic.List<CP.Printer.PrinterMaintenanceBase> MaintenanceList
        {
            get
            {
                // Created lazily, so the getter never returns null; assigning null makes the next
                // read create a new empty list.
                if (_maintenanceList == null)
                {
                    _maintenanceList = new System.Collections.Generic.List<CP.Printer.PrinterMaintenanceBase>();
                }
                return _maintenanceList;
            }
            set { _maintenanceList = value; }
        }

        /// <summary>
        /// Method which return the maximum Delta E of the pre linearization.
        /// </summary>
        /// <remarks>
        /// Must be only over overwritten if a printer needs a special precondition
        /// </remarks>
        public override double PreLinearizationMaxDeltaE
        {
            get { return mMaxPreLinDeltaE; }
            set
            {
                // Negative values are clamped: -1 is stored as 0, and 2.5 is stored as is.
                if (value < 0)
                    this.mMaxPreLinDeltaE = 0;
                else
                    this.mMaxPreLinDeltaE = value;
            }
        }

        /// <summary>
        /// Method which return the average Delta E of the pre linearization.
        /// </summary>
        /// <remarks>
        /// Must be only over overwritten if a printer needs a special precondition
        /// </remarks>
        public override double PreLinearizationAverageDeltaE
        {
            get { return mAveragePreLinDeltaE; }
            set
            {
                // Same clamp as the maximum: any negative average becomes 0.
                if (value < 0)
                    this.mAveragePreLinDeltaE = 0;
                else
                    this.mAveragePreLinDeltaE = value;
            }
        }

        public override string PrinterMedium
        {
            get
            {
                // Holding the lock keeps DashboardChanged from replacing the slot data while the
                // name is read.
                lock (_statusLock)
                {
                    if (GetStatus() == CP.Printer.BiDirInfoStatus.NotAvailable)
                    {
                        return Resources.Output_FastArea_MediaNotAvailable;
                    }
                    else
                    {
                        if (_printerLocalData != null && _printerLocalData.CpsList != null)
                        {
                            // Bank numbers start at 1: bank 2 reads Cps[1], and the result looks
                            // like "[2] " followed by that slot's name.
                            int bank = _printerLocalData.CpsList.CurrentBankNo;
                            return string.Format("[{0}] {1}", bank, _printerLocalData.CpsList.Cps[bank - 1].CpsName);
                        }
                    }
                    return Resources.Output_FastArea_MediaNotAvailable;
                }
            }
        }

        #endregion

        #region Connection Status

        protected override void ReConnectPrinter()
        {
            // The base reconnect runs first, so InstalledPrinter and CurrentConnection reflect the
            // new connection before the checks below.
            base.ReConnectPrinter();
            if (InstalledPrinter != null && InfoRequestList.Count == 0)
            {
                // One request feeds printer status into StatusChanged, and a second request feeds
                // dashboard data into DashboardChanged. Both are started before being stored in
                // the list.
                StatusRequestBase state = new StatusRequestBase(this, InstalledPrinter.GetStatusRequestCapabilities().PrinterStatus, StatusChanged);
                state.StartRequest();
                InfoRequestList.Add(state);
                var epStatusRequestCap = InstalledPrinter.GetStatusRequestCapabilities() as QUARORIO.PrnShared.Epson.SCP5300.Capabilities.EpStatusRequest;
                StatusRequestBase dashboard = new StatusRequestBase(this, epStatusRequestCap.DashboardStatus, DashboardChanged);
                dashboard.StartRequest();
                InfoRequestList.Add(dashboard);
            }
            // For any connection type other than TCPIPNamedPrinter, the status is reset to Unknown
            // and errors are cleared. CheckInkSet and OnInkSetChanged apply the same reset and
            // skip their checks for these connections.
            if (CurrentConnection.ConnectType != ConnectionType.TCPIPNamedPrinter)
            {
                _printStatus = CP.Printer.PrinterStatusEnum.Unknown;
                ClearAllErrors();
            }
        }

        protected void DashboardChanged(object sender, PrnShared.Api.CpAction.ChangedEventArgs<PrnShared.Api.CpAction.IcpResponse> e)
        {
            lock (_statusLock)
            {
                // A response that is not EpPrinterLocalData sets the field to null, which makes
                // the slot-based members report no data.
                _printerLocalData = e.Current as EpEMX.EpPrinterLocalData;
            }
        }

        protected void StatusChanged(object sender, PrnShared.Api.CpAction.ChangedEventArgs<PrnShared.Api.CpAction.IcpResponse> e)
        {
            // Responses of other types are ignored. Status and error are updated before ink and
            // paper, so the ink check below works on the freshly updated status.
            PrnShared.Epson.EpPrinterStatus printerStatus = e.Current as PrnShared.Epson.EpPrinterStatus;
            if (printerStatus != null)
            {
                UpdateStatus(printerStatus.Status);
                UpdateError(printerStatus.Error);
                UpdateInk(printerStatus.InkStatus);
                UpdatePaper(printerStatus.PaperStatus);
            }
        }

        protected override void UpdateInk(QUARORIO.PrnShared.Printer.PrinterStatusInkSet inkSetStatus)
        {
            // The base update runs first and fills _inkInfo, which the colour checks then search.
            base.UpdateInk(inkSetStatus);
            if (_inkInfo != null)
            {
                // Finding a cyan, gray or light-gray ink each triggers a check against the same
                // ink set. With none of these colours present, no check runs.
                if (_inkInfo.Find(inkItem => inkItem.Color == CP.Printer.InkColorEnum.Cyan) != null)
                    CheckInkSet(Ep5300Ink.CMYKLcLmLkLlkV);
                if (_inkInfo.Find(inkItem => inkItem.Color == CP.Printer.InkColorEnum.Gray) != null)
                    CheckInkSet(Ep5300Ink.CMYKLcLmLkLlkV);
                if (_inkInfo.Find(inkItem => inkItem.Color == CP.Printer.InkColorEnum.LightGray) != null)
                    CheckInkSet(Ep5300Ink.CMYKLcLmLkLlkV);
            }
        }


        // Compares the configured ink set with the given one. A match restores the saved status
        // and error, re-raising the error only when the saved status is WrongWorkflow. A mismatch
        // sets WrongWorkflow with the config-mismatch error.
        protected void CheckInkSet(Ep5300Ink inkset)
        {
            if (CurrentConnection.ConnectType != ConnectionType.TCPIPNamedPrinter)
            {
                _printStatus = CP.Printer.PrinterStatusEnum.Unknown;
                ClearAllErrors();
                return;
            }

            // Reads the clamped getter, so a negative stored ink set compares as 0.
            var inkSetSelected = CurrentInstanceConfigurationForCaliset.InkSet;
            if (inkSetSelected == (int)inkset)
            {
                _printStatus = _printStatusSaved;
                _errorEx = _errorExSaved;
                if (_printStatus == CP.Printer.PrinterStatusEnum.WrongWorkflow)
                {
                    SwitchToError(_errorEx);
                }
                else
                {
                    ClearAllErrors();
                }
            }
            else
            {
                _printStatus = CP.Printer.PrinterStatusEnum.WrongWorkflow;
                _errorEx =
                    CP.Printer.PrinterExtendedErrorStatus.nfpEpError_printertype_config_does_not_match_server_config;
                SwitchToError(_errorEx);
            }
        }

        // Reacts to an ink-set change by looking for an ink in _inkInfo whose colour matches the
        // option name. A missing ink raises the mismatch error, and a found one restores the saved
        // status as CheckInkSet does.
        protected void OnInkSetChanged(object sender, EventArgs e)
        {
            if (CurrentConnection.ConnectType != ConnectionType.TCPIPNamedPrinter)
            {
                _printStatus = CP.Printer.PrinterStatusEnum.Unknown;
                ClearAllErrors();
                return;
            }


            // If the configured option is not an EpInkSet, nothing below runs and the current
            // status stays as it is.
            var epInkSet = CurrentInstanceConfigurationForCalisetCasted.ConfiguredPrinter.Options as QUARORIO.PrnShared.Epson.SCP5300.Capabilities.EpInkSet;  
            if (epInkSet != null)
            {
                CP.Printer.InkBiDirItem inkSelected = null;
                // An option name that matches none of the cases leaves inkSelected null and takes
                // the mismatch branch.
                switch (epInkSet.Name)
                {
                    case "CMYKLcLmLkOR":
                        inkSelected = _inkInfo.Find(inkItem => inkItem.InkColor == Color.Transparent);
                        break;
                    case "CMYKLcLmLkORMt":
                        inkSelected = _inkInfo.Find(inkItem => inkItem.InkColor == Color.White);
                        break;
                    case "CMYKLcLmLkORW":
                        inkSelected = _inkInfo.Find(inkItem => inkItem.InkColor == Color.FromArgb(255, 51, 51, 51));
                        break;
                }

                if (inkSelected == null)
                {
                    _printStatus = CP.Printer.PrinterStatusEnum.WrongWorkflow;
                    _errorEx = CP.Printer.PrinterExtendedErrorStatus.nfpEpError_printertype_config_does_not_match_server_config;
                    SwitchToError(_errorEx);
                    return;
                }
                else
                {
                    _printStatus = _printStatusSaved;
                    _errorEx = _errorExSaved;
                    if (_printStatus == CP.Printer.PrinterStatusEnum.WrongWorkflow)
                    {
                        SwitchToError(_errorEx);
                    }
                    else
                    {
                        ClearAllErrors();
                    }
                }

            }          
        }

        #endregion

        #region EMX

        // Lists one entry per slot in the stored slot data, each with a sync status, base-media
        // GUID, timestamp and EMX flag. The result is empty when no dashboard data is held.
        public virtual List<ICP.Printer.Paper.SyncMediaGUIContainer> GetSyncMedia()
        {
            QUARORIO.PrnShared.Epson.SCP5300.Capabilities.EpPrinting printingCaps = Model.PrinterModel.GetPrintingCapabilities(null, null) as QUARORIO.PrnShared.Epson.SCP5300.Capabilities.EpPrinting;

            List<ICP.Printer.Paper.SyncMediaGUIContainer> result = new List<ICP.Printer.Paper.SyncMediaGUIContainer>();
            try
            {
                if (_printerLocalData != null && _printerLocalData.CpsList != null)
                {
                    foreach (QUARORIO.PrnShared.Epson.EMX.CustomPaperSettings cps in _printerLocalData.CpsList.Cps)
                    {
                        // Later checks overwrite earlier ones. For example, a slot whose name
                        // matches a known paper type with the same parent as the slot's base media
                        // ends as ConfigurationIgnored. The same name with a different parent ends
                        // as SlotEmpty.
                        ICP.Printer.Paper.MediaSyncStatus status = ICP.Printer.Paper.MediaSyncStatus.Ok;

                        if (cps.CpsName.Equals(string.Empty))
                        {
                            status = ICP.Printer.Paper.MediaSyncStatus.SlotEmpty;
                        }
                        if (cps.CpsName.IndexOfAny(Path.GetInvalidFileNameChars()) >= 0)
                        {
                            status = ICP.Printer.Paper.MediaSyncStatus.NameContainsInvalidChar;
                        }

                        // Converts the slot's numeric base media to the enum, and the printing
                        // capabilities map it to the paper GUID used in the parent comparison.
                        Guid baseMediaGUID = printingCaps.GetBaseMediaId((EpPaperBaseMedia)cps.BaseMedia);
                        ICP.PaperSettings.PaperTypeClass paperType = PaperPool.GetPaperType(cps.CpsName);
                        if (paperType != null)
                        {
                            status = ICP.Printer.Paper.MediaSyncStatus.SlotEmpty;
                            var printerPaper = PrinterPaperPool.GetPrinterInstancePaper(paperType.ID,
                                Model.PrinterTypeID, Guid.Empty);
                            if (printerPaper.AdvancedSettings is QUARORIO.PrnShared.Api.CpAction.IAdvancedPaperWithParent && ((QUARORIO.PrnShared.Api.CpAction.IAdvancedPaperWithParent)printerPaper.AdvancedSettings).ParentPaper == baseMediaGUID)
                            {
                                status = ICP.Printer.Paper.MediaSyncStatus.ConfigurationIgnored; // do not display as warning despite it's ignored
                            }
                        }

                        // MpsCollection is read at BankNo - 1, the same 1-based-to-index rule as
                        // PrinterMedium. The last flag is true when that slot carries ModeInfo,
                        // which CreateCalisets requires.
                        result.Add(
                            new ICP.Printer.Paper.SyncMediaGUIContainer(
                                cps.BankNo,
                                cps.CpsName,
                                cps.ID,
                                ((EpPaperBaseMedia)cps.BaseMedia).ToString(),
                                baseMediaGUID,
                                _printerLocalData.MpsCollection[cps.BankNo - 1].TimeStamp,
                                _printerLocalData.MpsCollection[cps.BankNo - 1].ModeInfo != null,
                                status));
                    }
                }
            }
            catch (Exception ex)
            {
                // A failure mid-loop is logged, and the entries built so far are still returned.
                QUARORIO.PrnShared.Uitls.Logger.LogException(ex, "ESC_P5300.GetSyncMedia");
            }
            return result;
        }

        public virtual ICP.Printer.Paper.SyncMediaGUIContainer GetActiveMedia()
        {
            var syncMedia = this.GetSyncMedia();
            if (syncMedia.Count > 0)
            {
                // The list is built from Cps in order, so CurrentBankNo - 1 picks the entry for
                // the printer's current bank.
                return syncMedia[_printerLocalData.CpsList.CurrentBankNo - 1];
            }
            return null;
        }

        // Creates a paper entry for a 1-based slot. The name comes from MpsCollection, while the
        // base media and ID come from CpsList. It returns Guid.Empty when no data is held, the
        // name is invalid or an exception occurs.
        public virtual Guid CreateEmxMedia(int slotNo, ICP.System.ICPSystem system)
        {
            try
            {
                if (_printerLocalData == null)
                {
                    return Guid.Empty;
                }

                string mediaName = _printerLocalData.MpsCollection[slotNo - 1].CpsName;
                if (mediaName.IndexOfAny(Path.GetInvalidFileNameChars()) >= 0)
                {
                    Logging.Log(string.Format("Media Name ({0}) contains invalid characters", mediaName));
                    return Guid.Empty;
                }

                QUARORIO.PrnShared.Epson.SCP5300.Capabilities.EpPrinting printingCaps = Model.PrinterModel.GetPrintingCapabilities(null, null) as QUARORIO.PrnShared.Epson.SCP5300.Capabilities.EpPrinting;

                Guid baseMediaGUID = printingCaps.GetBaseMediaId((EpPaperBaseMedia)_printerLocalData.CpsList.Cps[slotNo - 1].BaseMedia);

                int mediaId = _printerLocalData.CpsList.Cps[slotNo - 1].ID;

                // A missing timestamp is passed on as an empty string instead of null.
                string timeStamp = "";
                if (_printerLocalData.MpsCollection[slotNo - 1].TimeStamp != null)
                {
                    timeStamp = _printerLocalData.MpsCollection[slotNo - 1].TimeStamp;
                }

                return EmxImporter.CreateEmxMeida(mediaName, baseMediaGUID, mediaId, timeStamp, system, PrinterTypeID);

            }
            catch (Exception e)
            {
                Logging.LogException(e);
                return Guid.Empty;
            }
        }
        // For a 1-based slot, groups the slot's modes by ICC profile name. For each group it
        // starts a job that writes the profile into a folder for the media, then builds one
        // calibration set. It returns null on an invalid name, a paper-type mismatch or an
        // exception, and an empty list when the slot has no ModeInfo.
        public virtual List<CP.CaliContainers.CaliContainer> CreateCalisets(int slotNo, Guid paperId, ICP.System.ICPSystem system)
        {
            try
            {
                List<CP.CaliContainers.CaliContainer> result = new List<CP.CaliContainers.CaliContainer>();

                string mediaName = _printerLocalData.MpsCollection[slotNo - 1].CpsName;
                if (mediaName.IndexOfAny(Path.GetInvalidFileNameChars()) >= 0)
                {
                    Logging.Log(string.Format("Media Name ({0}) contains invalid characters", mediaName));
                    return null;
                }

                ICP.PaperSettings.PaperTypeClass pt = system.SystemPools.PaperPool.GetPaperType(mediaName);

                // The paper type found by the slot's name must be the one the caller passed in, so
                // calibration sets are attached to the expected paper.
                if (pt == null || pt.ID != paperId)
                {
                    Logging.Log(String.Format("Error in DB, mediaName: {0}, paperId: {1}", mediaName, paperId));
                    return null;
                }

                Dictionary<string, List<ModeInfo>> dict = new Dictionary<string, List<ModeInfo>>();

                if (_printerLocalData.MpsCollection[slotNo - 1].ModeInfo == null)
                {
                    Logging.Log(String.Format("{0} is not based on EMX", mediaName));
                    return result;
                }

                // Modes sharing a profile share one group. For example, modes with profiles A, A
                // and B give two groups, A holding two modes.
                foreach (var mode in _printerLocalData.MpsCollection[slotNo - 1].ModeInfo)
                {
                    if (!dict.ContainsKey(mode.IccProfileName))
                    {
                        dict.Add(mode.IccProfileName, new List<ModeInfo>());
                    }
                    dict[mode.IccProfileName].Add(mode);
                }

                // Create profiles
                string profileDir = Path.Combine(system.PathTranslator.SystemPath, Model.GetRelativePrinterCalisetDirectory(), mediaName);
                // The profile folder is the system path, the model's calibration directory and the
                // media name. It is created if missing so the write job has a target.
                if (!Directory.Exists(profileDir))
                {
                    Directory.CreateDirectory(profileDir);
                }
       
                QUARORIO.PrnShared.Epson.SCP5300.Capabilities.EpPrinting printingCaps = Model.PrinterModel.GetPrintingCapabilities(null, null) as QUARORIO.PrnShared.Epson.SCP5300.Capabilities.EpPrinting;
                foreach (var profile in dict)
                {
                    try
                    {
                          var availMaintenance =
                            (this.InstalledPrinter.GetMaintenanceCapabilities() as QUARORIO.PrnShared.Epson.SCP5300.Capabilities.EpMaintenance);
                        var writeIcc = availMaintenance.WriteIcc;
                        var writeIccJob = this.InstalledPrinter.CreateMaintenanceJob(writeIcc)  as QUARORIO.PrnShared.Epson.SCP5300.Capabilities.EpDashboardWriteIcc;

                        writeIccJob.SlotNo = slotNo;
                        // The write job uses the print-mode index of the group's first mode only.
                        writeIccJob.PrintModeIndex = profile.Value[0].Pmi;
                        writeIccJob.ProfileDirectory = profileDir;
                        // The job state is traced right after BeginExecute returns.
                        this.InstalledPrinter.BeginExecute(writeIccJob);

                        System.Diagnostics.Trace.WriteLine(string.Format("Reached state '{0}'", writeIccJob.State));

                    }
                    catch (Exception e)
                    {
                        // A failed profile write is logged, and the calibration set for this group
                        // is still attempted.
                        PrnShared.Uitls.Logger.LogException(e, "ESC_P5300.CreateCalisets");
                    }

                    string timeStamp = _printerLocalData.MpsCollection[slotNo - 1].TimeStamp;
                    // Path of the group's profile inside the folder given to the write job.
                    string path = Path.Combine(profileDir, profile.Key);

                    var cali = EmxImporter.CreateCaliset(paperId, path, timeStamp, profile.Value.ToArray(), system, PrinterTypeID, printingCaps.PrintModes);

                    // A group whose modes yield no calibration set is logged and left out, and the
                    // other groups continue.
                    if (cali != null)
                    {
                        result.Add(cali);
                    }
                    else
                    {
                        Logging.Log(String.Format("All print modes inside {0} are not supported ColorProof.", profile.Key));
                    }
                }


                return result;
            }
            catch (Exception e)
            {
                Logging.LogException(e);
                return null;
            }
        }

        #endregion

        #region Advanced Paper

        /// <summary>
        /// Method which is responsible to copy the data from the given source printer into the current instance
        /// </summary>
        /// <param name="from">the source printer</param>
        public override void CopyData(QUARORIO.CP.Printer.PrinterBase from)
        {
            // The base copy runs first. The cast throws InvalidCastException when the source is
            // not this model, and the copied paper width and height are applied through
            // UpdatePaperSize.
            base.CopyData(from);
            _printerPaperWidth = ((ESC_P5300)from)._printerPaperWidth;
            _printerPaperHeight = ((ESC_P5300)from)._printerPaperHeight;
            UpdatePaperSize();
        }

        #endregion



    }
}
