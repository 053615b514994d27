/*
 * Creates the part objects for a printer class type and the environment objects those parts
 * receive. Part sets come in nested levels (media config, caliset, full printer), each adding one
 * object. The environment interfaces form a matching chain in which each level adds what a later
 * part needs: the print-mode level sees Media, and the job-settings level sees the print-mode
 * configuration. Callers use a Create...Parts method, then a Create...Environment method fed with
 * those parts, then the matching Set...Environment method to push the environment into each part.
 * The environment constructors copy their part references from the parts passed in, so they refer
 * to those same instances.
 */
using QUARORIO.CPInterop;
using QUARORIO.CPTypes.Printer;
using QUARORIO.CPTypes.ProductInfo;
using QUARORIO.CPTypes.System;
using QUARORIO.Tools.Attributes;

using System;

namespace QUARORIO.CP.Printer
{
    public static class PrinterFactoryUtil
    {
        #region Printer Interfaces

        /// <summary>
        /// The base level holds only shared services and paths, without references to any printer
        /// part.
        /// </summary>
        public interface IPrinterModelCapabilitiesEnvironment
        {
            IInterop CPInterop { get; }
            IPaperPool PaperPool { get; }
            ICaliContainerPool CaliContainerPool { get; }
            IPrinterPaperPool PrinterPaperPool { get; }
            IUnitPool Units { get; }
            IProductInfo ProductInfo { get; }
            string InstallationPath { get; }
        }

        /// <summary>
        /// Each environment interface extends the previous one. One IPrinterBaseEnvironment can
        /// therefore be handed to every part, as SetPrinterEnvironment does.
        /// </summary>
        public interface IInstanceConfigurationEnvironment : IPrinterModelCapabilitiesEnvironment
        {
            PrinterBase.PrinterModelCapabilities Model { get; }
        }

        public interface IMediaConfigurationEnvironment : IInstanceConfigurationEnvironment
        {
            PrinterBase.InstanceConfigurationForCaliset InstanceConfiguration
            {
                get;
            }

            IErrorMessageSink ErrorMessageSink
            {
                get;
            }

            PrinterTypeSettings TypeSettings
            {
                get;
            }
            /// <summary>
            /// The only member in the chain declared with a setter; the other members are get-only.
            /// </summary>
            Guid PrinterID
            {
                get;
                set;
            }
        }

        public interface IPrintmodeConfigurationEnvironment : IMediaConfigurationEnvironment
        {
            PrinterBase.IMediaConfiguration Media { get; }
        }

        public interface IJobSettingsEnvironment : IPrintmodeConfigurationEnvironment
        {
            PrinterBase.PrintmodeConfigurationForCaliset PrintmodeConfigurationForCaliset { get; }
        }

        public interface IPrinterBaseEnvironment : IJobSettingsEnvironment
        {
            IPrinterTypePool PrinterTypePool { get; }
            IPrinterPool PrinterPool { get; }
        }

        /// <summary>
        /// These mirror the environment levels: media config parts, then caliset parts adding
        /// print-mode configuration, then printer parts adding job settings.
        /// </summary>
        public interface IMediaConfigParts
        {
            PrinterBase.PrinterModelCapabilities Model { get; }
            PrinterBase.InstanceConfigurationForCaliset InstanceConfigurationForCaliset { get; }
            PrinterBase.MediaConfiguration Media { get; }
        }

        public interface ICalisetParts : IMediaConfigParts
        {
            PrinterBase.PrintmodeConfigurationForCaliset PrintmodeConfigurationForCaliset { get; }
        }

        public interface IPrinterParts : ICalisetParts
        {
            PrinterBase.JobSettings JobSettings { get; }
        }

        #endregion

        #region Printer Part Classes

        /// <summary>
        /// Private, so callers only ever see the interfaces. CreateCalisetParts also instantiates
        /// PrinterParts and simply leaves JobSettings unset.
        /// </summary>
        private class MediaConfigParts : IMediaConfigParts
        {
            public PrinterBase.PrinterModelCapabilities Model { get; set; }

            public PrinterBase.InstanceConfigurationForCaliset InstanceConfigurationForCaliset { get; set; }

            public PrinterBase.MediaConfiguration Media { get; set; }
        }

        private class CalisetParts : MediaConfigParts, ICalisetParts
        {
            public PrinterBase.PrintmodeConfigurationForCaliset PrintmodeConfigurationForCaliset { get; set; }
        }

        private class PrinterParts : CalisetParts, IPrinterParts
        {
            public PrinterBase.JobSettings JobSettings { get; set; }
        }

        #endregion

        #region Printer Environment Classes

        /// <summary>
        /// All properties are settable and are filled by the object initializers of the Create
        /// methods; any property an initializer omits stays null.
        /// </summary>
        private class PrinterModelCapabilitiesEnvironment : IPrinterModelCapabilitiesEnvironment
        {
            public IInterop CPInterop { get; set; }
            public IPaperPool PaperPool { get; set; }
            public ICaliContainerPool CaliContainerPool { get; set; }
            public IPrinterPaperPool PrinterPaperPool { get; set; }
            public IUnitPool Units { get; set; }
            public IProductInfo ProductInfo { get; set; }
            public string InstallationPath { get; set; }
        }

        /// <summary>
        /// Model, instance configuration, error sink and type settings are fixed at construction
        /// and exposed read-only.
        /// </summary>
        private class MediaConfigurationEnvironment : PrinterModelCapabilitiesEnvironment, IMediaConfigurationEnvironment
        {
            private PrinterBase.PrinterModelCapabilities _model;
            private PrinterBase.InstanceConfigurationForCaliset _instanceConfigurationForCaliset;
            private IErrorMessageSink _errorMessageSink;
            private PrinterTypeSettings _typeSettings;
            /// <summary>
            /// Stays Guid.Empty unless an initializer assigns it, and only CreatePrinterEnvironment
            /// does.
            /// </summary>
            private Guid _printerID = Guid.Empty;

            public MediaConfigurationEnvironment(PrinterBase.PrinterModelCapabilities model, PrinterBase.InstanceConfigurationForCaliset instanceConfigurationForCaliset,
                IErrorMessageSink errorMessageSink, PrinterTypeSettings typeSettings)
            {
                _model = model;
                _instanceConfigurationForCaliset = instanceConfigurationForCaliset;
                _errorMessageSink = errorMessageSink;
                _typeSettings = typeSettings;
            }

            public PrinterBase.PrinterModelCapabilities Model => _model;
            public PrinterBase.InstanceConfigurationForCaliset InstanceConfiguration => _instanceConfigurationForCaliset;
            public IErrorMessageSink ErrorMessageSink => _errorMessageSink;
            public PrinterTypeSettings TypeSettings => _typeSettings;

            public Guid PrinterID
            {
                get => _printerID;
                set
                {
                    _printerID = value;
                }
            }
        }

        private class PrintmodeConfigurationEnvironment : MediaConfigurationEnvironment, IPrintmodeConfigurationEnvironment
        {
            /// <summary>
            /// Typed as the interface. Callers pass parts.Media, which is a concrete
            /// MediaConfiguration.
            /// </summary>
            private PrinterBase.IMediaConfiguration _media;

            public PrintmodeConfigurationEnvironment(PrinterBase.PrinterModelCapabilities model, PrinterBase.InstanceConfigurationForCaliset instanceConfigurationForCaliset,
                IErrorMessageSink errorMessageSink, PrinterTypeSettings typeSettings, PrinterBase.IMediaConfiguration media)
                : base(model, instanceConfigurationForCaliset, errorMessageSink, typeSettings)
            {
                _media = media;
            }

            public PrinterBase.IMediaConfiguration Media => _media;
        }



        /// <summary>
        /// Reads everything from an IPrinterParts, but stores only what its chain exposes;
        /// JobSettings itself is not kept.
        /// </summary>
        private class JobSettingsEnvironment : PrintmodeConfigurationEnvironment, IJobSettingsEnvironment
        {
            private PrinterBase.PrintmodeConfigurationForCaliset _printmodeConfigurationForCaliset;

            public JobSettingsEnvironment(IPrinterParts parts, IErrorMessageSink errorMessageSink, PrinterTypeSettings typeSettings)
                : base(parts.Model, parts.InstanceConfigurationForCaliset, errorMessageSink, typeSettings, parts.Media)
            {
                _printmodeConfigurationForCaliset = parts.PrintmodeConfigurationForCaliset;
            }

            public PrinterBase.PrintmodeConfigurationForCaliset PrintmodeConfigurationForCaliset => _printmodeConfigurationForCaliset;
        }

        /// <summary>
        /// Adds the two pools as settable properties; both remain null unless an initializer sets
        /// them.
        /// </summary>
        private class PrinterBaseEnvironment : JobSettingsEnvironment, IPrinterBaseEnvironment
        {
            public PrinterBaseEnvironment(IPrinterParts parts, IErrorMessageSink errorMessageSink, PrinterTypeSettings typeSettings)
                : base(parts, errorMessageSink, typeSettings)
            {
            }

            public IPrinterTypePool PrinterTypePool { get; set; }
            public IPrinterPool PrinterPool { get; set; }
        }

        #endregion

        /// <summary>
        /// Its body is identical to CreateJobSettingsParts. Each call creates new instances of all
        /// five parts.
        /// </summary>
        public static IPrinterParts CreatePrinterParts(Type printerClassType)
        {
            return new PrinterParts()
            {
                Model = CreatePrinterModelCapabilities(printerClassType),
                InstanceConfigurationForCaliset = CreateInstanceConfigurationForCaliset(printerClassType),
                Media = FactoryProductVariantAttribute.CreateProductVariantFor<PrinterBase.MediaConfiguration>(printerClassType),
                PrintmodeConfigurationForCaliset = FactoryProductVariantAttribute.CreateProductVariantFor<PrinterBase.PrintmodeConfigurationForCaliset>(printerClassType),
                JobSettings = FactoryProductVariantAttribute.CreateProductVariantFor<PrinterBase.JobSettings>(printerClassType),
            };
        }

        /// <summary>
        /// The only creator that sets PrinterTypePool, PrinterPool and PrinterID. The other
        /// creators leave PrinterID at Guid.Empty.
        /// </summary>
        public static IPrinterBaseEnvironment CreatePrinterEnvironment(
            IPrinterParts parts,
            IErrorMessageSink errorMessageSink,
            PrinterTypeSettings typeSettings,
            IProductInfo productInfo,
            string installationPath,
            IUnitPool units,
            IPaperPool paperPool,
            IPrinterPaperPool printerPaperPool,
            IPrinterTypePool printerTypePool,
            IPrinterPool printerPool,
            ICaliContainerPool caliContainerPool,
            Guid printerId,
            IInterop interop)
        {
            return new PrinterBaseEnvironment(parts, errorMessageSink, typeSettings)
            {
                ProductInfo = productInfo,
                InstallationPath = installationPath,
                Units = units,
                PaperPool = paperPool,
                PrinterPaperPool = printerPaperPool,
                PrinterTypePool = printerTypePool,
                PrinterPool = printerPool,
                CaliContainerPool = caliContainerPool,
                CPInterop = interop,
                PrinterID = printerId
            };
        }

        /// <summary>
        /// The five parts receive the environment in dependency order (model, hardware, media,
        /// print mode, job settings), and the printer itself receives it last.
        /// </summary>
        public static void SetPrinterEnvironment(IPrinterBaseEnvironment environment, PrinterBase printer)
        {
            printer.Parts.Model.SetEnvironment(environment);
            printer.Parts.InstanceConfigurationForCaliset.SetEnvironment(environment);
            printer.Parts.Media.SetEnvironment(environment);
            printer.Parts.PrintmodeConfigurationForCaliset.SetEnvironment(environment);
            printer.Parts.JobSettings.SetEnvironment(environment);
            printer.SetEnvironment(environment);
        }

        /// <summary>
        /// A PrinterWorkflowSettings is passed where a PrinterJobSettings is expected, so its parts
        /// get the environment exactly as in SetJobSettingsEnvironment.
        /// </summary>
        public static void SetWorkflowSettingsEnvironment(IJobSettingsEnvironment environment, PrinterWorkflowSettings printer)
        {
            SetJobSettingsEnvironment(environment, printer);
            // Built after the parts have their environment. Each call replaces
            // CurrentWorkflowSettings with a new frontend over the current Media and job settings.
            printer.CurrentWorkflowSettings = new PrinterWfUiFrontend(printer.Media, printer.CurrentJobSettings);
        }

        /// <summary>
        /// Same construction as CreatePrinterParts; PrinterJobSettings calls this one.
        /// </summary>
        public static IPrinterParts CreateJobSettingsParts(Type printerClassType)
        {
            return new PrinterParts()
            {
                Model = CreatePrinterModelCapabilities(printerClassType),
                InstanceConfigurationForCaliset = CreateInstanceConfigurationForCaliset(printerClassType),
                Media = FactoryProductVariantAttribute.CreateProductVariantFor<PrinterBase.MediaConfiguration>(printerClassType),
                PrintmodeConfigurationForCaliset = FactoryProductVariantAttribute.CreateProductVariantFor<PrinterBase.PrintmodeConfigurationForCaliset>(printerClassType),
                JobSettings = FactoryProductVariantAttribute.CreateProductVariantFor<PrinterBase.JobSettings>(printerClassType),
            };
        }

        /// <summary>
        /// Builds a full PrinterBaseEnvironment but returns it as IJobSettingsEnvironment. No
        /// printer pool is assigned, and PrinterID stays Guid.Empty.
        /// </summary>
        public static IJobSettingsEnvironment CreateJobSettingsEnvironment(
            IPrinterParts parts, 
            IErrorMessageSink errorMessageSink,
            PrinterTypeSettings typeSettings,
            IProductInfo productInfo,
            string installationPath,
            IUnitPool units,
            IPaperPool paperPool,
            IPrinterPaperPool printerPaperPool,
            IPrinterTypePool printerTypePool,
            ICaliContainerPool caliContainerPool,
            IInterop interop)
        {
            return new PrinterBaseEnvironment(parts, errorMessageSink, typeSettings)
            {
                ProductInfo = productInfo,
                InstallationPath = installationPath,
                PaperPool = paperPool,
                PrinterPaperPool = printerPaperPool,
                CaliContainerPool = caliContainerPool,
                CPInterop = interop,
                Units = units
            };
        }

        /// <summary>
        /// Same order as SetPrinterEnvironment, but without a final printer.SetEnvironment call,
        /// because PrinterJobSettings is not a PrinterBase.
        /// </summary>
        public static void SetJobSettingsEnvironment(IJobSettingsEnvironment environment, PrinterJobSettings printer)
        {
            printer.Parts.Model.SetEnvironment(environment);
            printer.Parts.InstanceConfigurationForCaliset.SetEnvironment(environment);
            printer.Parts.Media.SetEnvironment(environment);
            printer.Parts.PrintmodeConfigurationForCaliset.SetEnvironment(environment);
            printer.Parts.JobSettings.SetEnvironment(environment);
        }

        /// <summary>
        /// Creates a PrinterParts with JobSettings left null and returns only its ICalisetParts
        /// view.
        /// </summary>
        public static ICalisetParts CreateCalisetParts(Type printerClassType)
        {
            return new PrinterParts()
            {
                Model = CreatePrinterModelCapabilities(printerClassType),
                InstanceConfigurationForCaliset = CreateInstanceConfigurationForCaliset(printerClassType),
                Media = FactoryProductVariantAttribute.CreateProductVariantFor<PrinterBase.MediaConfiguration>(printerClassType),
                PrintmodeConfigurationForCaliset = FactoryProductVariantAttribute.CreateProductVariantFor<PrinterBase.PrintmodeConfigurationForCaliset>(printerClassType)
            };
        }

        /// <summary>
        /// The print-mode level holds Media but not the print-mode configuration, which is the part
        /// this environment is meant for.
        /// </summary>
        public static IPrintmodeConfigurationEnvironment CreateCalisetEnvironment(
            ICalisetParts parts,
            IErrorMessageSink errorMessageSink,
            PrinterTypeSettings typeSettings,
            IProductInfo productInfo,
            string installationPath,
            IUnitPool units,
            IPaperPool paperPool,
            IPrinterPaperPool printerPaperPool,
            IPrinterTypePool printerTypePool,
            ICaliContainerPool caliContainerPool,
            IInterop interop)
        {
            return new PrintmodeConfigurationEnvironment(parts.Model, parts.InstanceConfigurationForCaliset, errorMessageSink, typeSettings, parts.Media)
            {
                ProductInfo = productInfo,
                InstallationPath = installationPath,
                PaperPool = paperPool,
                CaliContainerPool = caliContainerPool,
                PrinterPaperPool = printerPaperPool,
                CPInterop = interop,
                Units = units
            };
        }

        /// <summary>
        /// Only four parts exist at caliset level, so no job-settings call is made.
        /// </summary>
        public static void SetCalisetEnvironment(IPrintmodeConfigurationEnvironment environment, PrinterCalisetBinding printerCalisetBinding)
        {
            printerCalisetBinding.Parts.Model.SetEnvironment(environment);
            printerCalisetBinding.Parts.InstanceConfigurationForCaliset.SetEnvironment(environment);
            printerCalisetBinding.Parts.Media.SetEnvironment(environment);
            printerCalisetBinding.Parts.PrintmodeConfigurationForCaliset.SetEnvironment(environment);
        }

        /// <summary>
        /// The only creator that uses the smaller MediaConfigParts, which has no print-mode or
        /// job-settings members.
        /// </summary>
        public static IMediaConfigParts CreateMediaConfigParts(Type printerClassType)
        {
            return new MediaConfigParts()
            {
                Model = CreatePrinterModelCapabilities(printerClassType),
                InstanceConfigurationForCaliset = CreateInstanceConfigurationForCaliset(printerClassType),
                Media = FactoryProductVariantAttribute.CreateProductVariantFor<PrinterBase.MediaConfiguration>(printerClassType)
            };
        }

        /// <summary>
        /// The returned environment exposes no Media, matching the media part it is given to.
        /// </summary>
        public static IMediaConfigurationEnvironment CreateMediaConfigEnvironment(
            IMediaConfigParts parts,
            IErrorMessageSink errorMessageSink,
            PrinterTypeSettings typeSettings,
            IProductInfo productInfo,
            string installationPath,
            IUnitPool units,
            IPaperPool paperPool,
            IPrinterPaperPool printerPaperPool,
            IPrinterTypePool printerTypePool,
            ICaliContainerPool caliContainerPool,
            IInterop interop)
        {
            return new MediaConfigurationEnvironment(parts.Model, parts.InstanceConfigurationForCaliset, errorMessageSink, typeSettings)
            {
                ProductInfo = productInfo,
                InstallationPath = installationPath,
                PaperPool = paperPool,
                PrinterPaperPool = printerPaperPool,
                CaliContainerPool = caliContainerPool,
                CPInterop = interop,
                Units = units
            };
        }

        /// <summary>
        /// Covers the three parts of the media config level.
        /// </summary>
        public static void SetMediaConfigEnvironment(IMediaConfigurationEnvironment environment, PrinterMediaConfig printerCalisetBinding)
        {
            printerCalisetBinding.Parts.Model.SetEnvironment(environment);
            printerCalisetBinding.Parts.InstanceConfigurationForCaliset.SetEnvironment(environment);
            printerCalisetBinding.Parts.Media.SetEnvironment(environment);
        }

        /// <summary>
        /// Public entry point for the private creator, so a caller also gets the printer class type
        /// set on the model.
        /// </summary>
        public static PrinterBase.PrinterModelCapabilities CreatePrinterModelPart(Type printerClassType)
        {
            return CreatePrinterModelCapabilities(printerClassType);
        }

        /// <summary>
        /// The returned environment holds no reference to the part passed in. The link is made
        /// afterwards by SetPrinterModelEnvironment.
        /// </summary>
        public static IPrinterModelCapabilitiesEnvironment CreatePrinterModelEnvironment(
            PrinterBase.PrinterModelCapabilities part, 
            PrinterTypeSettings typeSettings, 
            IProductInfo productInfo, 
            string installationPath, 
            IUnitPool units,
            IPaperPool paperPool,
            IPrinterPaperPool printerPaperPool,
            IPrinterTypePool printerTypePool,
            ICaliContainerPool caliContainerPool,
            IInterop interop)
        {
            return new PrinterModelCapabilitiesEnvironment()
            {
                ProductInfo = productInfo,
                CPInterop = interop,
                InstallationPath = installationPath,
                PaperPool = paperPool,
                PrinterPaperPool = printerPaperPool,
                CaliContainerPool = caliContainerPool,
                Units = units
            };
        }

        public static void SetPrinterModelEnvironment(IPrinterModelCapabilitiesEnvironment environment, PrinterBase.PrinterModelCapabilities printerModelCapabilities)
        {
            printerModelCapabilities.SetEnvironment(environment);
        }

        /// <summary>
        /// The model is the only part told its printer class type, right after it is created.
        /// </summary>
        private static PrinterBase.PrinterModelCapabilities CreatePrinterModelCapabilities(Type printerClassType)
        {
            PrinterBase.PrinterModelCapabilities val = FactoryProductVariantAttribute.CreateProductVariantFor<PrinterBase.PrinterModelCapabilities>(printerClassType);
            val.SetPrinterClassType(printerClassType);
            return val;
        }

        /// <summary>
        /// Shared by the parts creators so the hardware part is always built the same way.
        /// </summary>
        private static PrinterBase.InstanceConfigurationForCaliset CreateInstanceConfigurationForCaliset(Type printerClassType)
        {
            return FactoryProductVariantAttribute.CreateProductVariantFor<PrinterBase.InstanceConfigurationForCaliset>(printerClassType);
        }
    }
}
