/*
 * Hands out comparers for hotfolders, workflows, spot colors, standards, strips, patterns, media,
 * calibration data, filter templates, nesting templates and rule or label entities, each typed as
 * IQuarorioTypeComparer<T>. All callers reach them through one shared instance from Instance. Most
 * item kinds come in variants that build the same comparer class and differ only in the
 * ImportContext passed to its constructor (Full, Version522 or Version523). Methods without an
 * explicit context call the comparer's parameterless constructor instead. Each call creates a new
 * comparer, and the factory keeps no state besides its own instance, so the order of calls does
 * not matter.
 */
using QUARORIO.CPTypes.Enums;

namespace QUARORIO.ExportImport.ComparerClasses.Factory
{
    public class ComparerFactory
    {
        /// <summary>
        /// This is created once during type initialization, so Instance never returns null. Every
        /// caller shares this same object.
        /// </summary>
        private static ComparerFactory _compareFactory = new ComparerFactory();

        public static ComparerFactory Instance
        {
            get
            {
                return _compareFactory;
            }
        }

        /// <summary>
        /// The constructor is private so that _compareFactory holds the only instance, and other
        /// code must go through Instance.
        /// </summary>
        private ComparerFactory()
        {
        }

        /// <summary>
        /// Every call builds a fresh comparer, so two callers never share one comparer object
        /// through this factory.
        /// </summary>
        public QUARORIO.ExportImport.Interfaces.IQuarorioTypeComparer<QUARORIO.Types.IHotfolder> CreateHotfolferComparer()
        {
            return new QuarorioHotfolderComparer();
        }

        public QUARORIO.ExportImport.Interfaces.IQuarorioTypeComparer<QUARORIO.Types.IWorkflow> CreateWorkflowComparer()
        {
            return new QuarorioWorkflowComparer();
        }

        /// <summary>
        /// The spot color methods pass ImportContext.Full explicitly, and the version methods below
        /// pass Version522 or Version523 to the same comparer class. Spot color details, patterns,
        /// calibration bindings and nesting templates follow the same pattern.
        /// </summary>
        public QUARORIO.ExportImport.Interfaces.IQuarorioTypeComparer<QUARORIO.CP.SpotColors.SpotColor> CreateSpotColorComparer()
        {
            return new QuarorioSpotColorComparer(QUARORIO.ExportImport.Enums.ImportContext.Full);
        }

        public QUARORIO.ExportImport.Interfaces.IQuarorioTypeComparer<QUARORIO.CP.SpotColors.SpotColorDetail> CreateSpotColorDetailComparer()
        {
            return new QuarorioSpotColorDetailComparer(QUARORIO.ExportImport.Enums.ImportContext.Full);
        }

        public QUARORIO.ExportImport.Interfaces.IQuarorioTypeComparer<QUARORIO.CP.SpotColors.SpotColor> CreateSpotColorVersion522Comparer()
        {
            return new QuarorioSpotColorComparer(QUARORIO.ExportImport.Enums.ImportContext.Version522);
        }
        
        public QUARORIO.ExportImport.Interfaces.IQuarorioTypeComparer<QUARORIO.CP.SpotColors.SpotColorDetail> CreateSpotColorDetailVersion522Comparer()
        {
            return new QuarorioSpotColorDetailComparer(QUARORIO.ExportImport.Enums.ImportContext.Version522);
        }

        public QUARORIO.ExportImport.Interfaces.IQuarorioTypeComparer<QUARORIO.CP.SpotColors.SpotColor> CreateSpotColorVersion523Comparer()
        {
            return new QuarorioSpotColorComparer(QUARORIO.ExportImport.Enums.ImportContext.Version523);
        }

        public QUARORIO.ExportImport.Interfaces.IQuarorioTypeComparer<QUARORIO.CP.SpotColors.SpotColorDetail> CreateSpotColorDetailVersion523Comparer()
        {
            return new QuarorioSpotColorDetailComparer(QUARORIO.ExportImport.Enums.ImportContext.Version523);
        }

        /// <summary>
        /// Unlike the spot color methods, the plain standard comparer uses the parameterless
        /// constructor rather than passing ImportContext.Full. Its context is therefore whatever
        /// that constructor sets.
        /// </summary>
        public QUARORIO.ExportImport.Interfaces.IQuarorioTypeComparer<QUARORIO.CP.Standard.Standard> CreateStandardComparer()
        {
            return new QuarorioStandardComparer();
        }

        public QUARORIO.ExportImport.Interfaces.IQuarorioTypeComparer<QUARORIO.CP.Standard.StandardDetail> CreateStandardDetailComparer()
        {
            return new QuarorioStandardDetailComparer();
        }

        public QUARORIO.ExportImport.Interfaces.IQuarorioTypeComparer<QUARORIO.CP.Standard.Standard> CreateStandardVersion523Comparer()
        {
            return new QuarorioStandardComparer(QUARORIO.ExportImport.Enums.ImportContext.Version523);
        }

        public QUARORIO.ExportImport.Interfaces.IQuarorioTypeComparer<QUARORIO.CP.Standard.StandardDetail> CreateStandardDetailVersion523Comparer()
        {
            return new QuarorioStandardDetailComparer(QUARORIO.ExportImport.Enums.ImportContext.Version523);
        }

        public QUARORIO.ExportImport.Interfaces.IQuarorioTypeComparer<QUARORIO.CP.Standard.Standard> CreateStandardVersion522Comparer()
        {
            return new QuarorioStandardComparer(QUARORIO.ExportImport.Enums.ImportContext.Version522);
        }

        public QUARORIO.ExportImport.Interfaces.IQuarorioTypeComparer<QUARORIO.CP.Standard.StandardDetail> CreateStandardDetailVersion522Comparer()
        {
            return new QuarorioStandardDetailComparer(QUARORIO.ExportImport.Enums.ImportContext.Version522);
        }

        /// <summary>
        /// Strips get a plain comparer from the parameterless constructor plus a Version522 one
        /// below; there is no Version523 method for strips.
        /// </summary>
        public QUARORIO.ExportImport.Interfaces.IQuarorioTypeComparer<QUARORIO.Caching.Interfaces.IStrip> CreateStripComparer()
        {
            return new QuarorioStripComparer();
        }

        public QUARORIO.ExportImport.Interfaces.IQuarorioTypeComparer<QUARORIO.Caching.Interfaces.IStrip> CreateStripVersion522Comparer(QUARORIO.ExportImport.Enums.ImportContext importContext)
        {
            return new QuarorioStripComparer(QUARORIO.ExportImport.Enums.ImportContext.Version522);

        }

        /// <summary>
        /// Strip cache items follow the same shape as strips: one parameterless comparer and one
        /// built with ImportContext.Version522.
        /// </summary>
        public QUARORIO.ExportImport.Interfaces.IQuarorioTypeComparer<QUARORIO.CPTypes.Types.StripCacheItem> CreateStripCacheItemComparer()
        {
            return new QuarorioStripCacheComparer();
        }

        public QUARORIO.ExportImport.Interfaces.IQuarorioTypeComparer<QUARORIO.CPTypes.Types.StripCacheItem> CreateStripCacheVersion522ItemComparer()
        {
            return new QuarorioStripCacheComparer(QUARORIO.ExportImport.Enums.ImportContext.Version522);
        }

        public QUARORIO.ExportImport.Interfaces.IQuarorioTypeComparer<QUARORIO.Types.Pattern> CreatePatternComparer()
        {
            return new QuarorioPatternComparer();
        }

        public QUARORIO.ExportImport.Interfaces.IQuarorioTypeComparer<QUARORIO.Types.Pattern> CreatePatternVersion523Comparer()
        {
            return new QuarorioPatternComparer(QUARORIO.ExportImport.Enums.ImportContext.Version523);
        }

        public QUARORIO.ExportImport.Interfaces.IQuarorioTypeComparer<QUARORIO.Types.Pattern> CreatePatternVersion522Comparer()
        {
            return new QuarorioPatternComparer(QUARORIO.ExportImport.Enums.ImportContext.Version522);
        }
        
        /// <summary>
        /// Media types have only this Version523 method here, while the advanced paper settings
        /// below get only a Full one.
        /// </summary>
        public QUARORIO.ExportImport.Interfaces.IQuarorioTypeComparer<QUARORIO.CPTypes.PaperSettings.PaperTypeClass> CreateMediaVersion523Comparer()
        {
            return new QuarorioMediaTypeComparer(QUARORIO.ExportImport.Enums.ImportContext.Version523);
        }

        public QUARORIO.ExportImport.Interfaces.IQuarorioTypeComparer<QUARORIO.CPTypes.Printer.IAdvancedPaper> CreateMediaAdvancedSettingsComparer()
        {
            return new QuarorioMediaAdvancedSettingsComparer(QUARORIO.ExportImport.Enums.ImportContext.Full);
        }

        /// <summary>
        /// Unlike the other methods, this one takes arguments and passes the unit pool and default
        /// length unit straight to the comparer. No ImportContext is given to it.
        /// </summary>
        public QUARORIO.ExportImport.Interfaces.IQuarorioTypeComparer<QUARORIO.CPTypes.PaperSettings.PaperSizeSettings> CreateMediaSizeComparer(QUARORIO.CPTypes.System.IUnitPool unitPool, QUARORIO.BasicTypes.Types.LengthUnit defaultUnit)
        {
            return new QuarorioMediaSizeComparer(unitPool, defaultUnit);
        }
        /// <summary>
        /// The calibration methods are internal, so only code in the same assembly can get these
        /// comparers from the factory.
        /// </summary>
        internal QUARORIO.ExportImport.Interfaces.IQuarorioTypeComparer<QUARORIO.CP.CaliContainers.CaliContainer.Binding> CreateCalibrationBindingsFullComparer()
        {
            return new QuarorioCalibrationBindingsComparer(QUARORIO.ExportImport.Enums.ImportContext.Full);
        }

        internal QUARORIO.ExportImport.Interfaces.IQuarorioTypeComparer<QUARORIO.CP.CaliContainers.CaliContainer.Binding> CreateCalibrationBindingsVersion523Comparer()
        {
            return new QuarorioCalibrationBindingsComparer(QUARORIO.ExportImport.Enums.ImportContext.Version523);
        }

        internal QUARORIO.ExportImport.Interfaces.IQuarorioTypeComparer<QUARORIO.CP.CaliContainers.CaliContainer.Binding> CreateCalibrationBindingsVersion522Comparer()
        {
            return new QuarorioCalibrationBindingsComparer(QUARORIO.ExportImport.Enums.ImportContext.Version522);
        }

        /// <summary>
        /// Calibration set comparers exist here only for Version522 and Version523; there is no
        /// Full variant.
        /// </summary>
        internal QUARORIO.ExportImport.Interfaces.IQuarorioTypeComparer<QUARORIO.CP.CaliContainers.CaliContainer> CreateCaliContainerVersion522Comparer()
        {
            return new QuarorioCalibrationSetComparer(QUARORIO.ExportImport.Enums.ImportContext.Version522);
        }

        internal QUARORIO.ExportImport.Interfaces.IQuarorioTypeComparer<QUARORIO.CP.CaliContainers.CaliContainer> CreateCaliContainerVersion523Comparer()
        {
            return new QuarorioCalibrationSetComparer(QUARORIO.ExportImport.Enums.ImportContext.Version523);
        }

        /// <summary>
        /// Filter templates offer a parameterless comparer and a Version523 one; no Version522
        /// method exists.
        /// </summary>
        public QUARORIO.ExportImport.Interfaces.IQuarorioTypeComparer<QUARORIO.Types.IFilterTemplate> CreateFilterTemplateFullComparer()
        {
            return new QuarorioFilterTemplateComparer();
        }

        public QUARORIO.ExportImport.Interfaces.IQuarorioTypeComparer<QUARORIO.Types.IFilterTemplate> CreateFilterTemplate523Comparer()
        {
            return new QuarorioFilterTemplateComparer(QUARORIO.ExportImport.Enums.ImportContext.Version523);
        }

        /// <summary>
        /// The nesting comparer is fully qualified because it lives in the HelperClasses namespace,
        /// which this file does not import.
        /// </summary>
        public QUARORIO.ExportImport.Interfaces.IQuarorioTypeComparer<QUARORIO.Nesting.INestingTemplate> CreateNestingComparer()
        {
            return new QUARORIO.ExportImport.ComparerClasses.HelperClasses.QuarorioNestingComparer();
        }

        public QUARORIO.ExportImport.Interfaces.IQuarorioTypeComparer<QUARORIO.Nesting.INestingTemplate> CreateNestingVersion523Comparer()
        {
            return new QUARORIO.ExportImport.ComparerClasses.HelperClasses.QuarorioNestingComparer(QUARORIO.ExportImport.Enums.ImportContext.Version523);
        }

        public QUARORIO.ExportImport.Interfaces.IQuarorioTypeComparer<QUARORIO.Nesting.INestingTemplate> CreateNestingVersion522Comparer()
        {
            return new QUARORIO.ExportImport.ComparerClasses.HelperClasses.QuarorioNestingComparer(QUARORIO.ExportImport.Enums.ImportContext.Version522);
        }

        /// <summary>
        /// The channel mapping rule, smart hotfolder rule and label template comparers each have a
        /// single parameterless method with no version-specific counterpart.
        /// </summary>
        public QUARORIO.ExportImport.Interfaces.IQuarorioTypeComparer<QUARORIO.CPTypes.Classes.ChannelMappingRuleEntity> CreateChannelMappingRuleComparer()
        {
            return new QuarorioChannelMappingRuleComparer();
        }
        
        public QUARORIO.ExportImport.Interfaces.IQuarorioTypeComparer<QUARORIO.CPTypes.Classes.SmartHotfolderRuleEntity> CreateSmartHotfolderRuleComparer()
        {
            return new QuarorioSmartHotfolderRuleComparer();
        }

        public QUARORIO.ExportImport.Interfaces.IQuarorioTypeComparer<QUARORIO.CPTypes.Classes.LabelTemplateEntity> CreateLabelTemplateComparer()
        {
            return new QuarorioDBLabelTemplateComparer();
        }
    }
}
