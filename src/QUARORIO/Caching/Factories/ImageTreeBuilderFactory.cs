/*
 * Provides small factories for the caching layer. ImageTreeBuilderFactory passes its arguments
 * unchanged to a new ImageTreeBuilderObject. JobElementFactory returns a new job-tree element on
 * every call, and its overloads taking a source hand that object to the element's constructor.
 * RipDefaultSetter rebuilds an image's RIP properties and then overrides resolution and
 * antialiasing from per-printer defaults or from the printer model.
 */
using System;
using System.Collections.Generic;
using QUARORIO.BasicTypes.Types;
using QUARORIO.CP;
using QUARORIO.CPInterop;
using QUARORIO.CPTypes;
using QUARORIO.CPTypes.Types;
using QUARORIO.Caching.Controllers;
using QUARORIO.Caching.Interfaces;
using QUARORIO.Caching.JobElements;
using QUARORIO.Db;


namespace QUARORIO.Caching.Factories
{
    class ImageTreeBuilderFactory
    {
        internal static IImageTreeBuilder GetImageTreeBuilder(JobElementFactory jobElementFactory, IWorkflowPools pools, IInterop interop, Dictionary<LengthUnit, Guid> unitList, Guid defaultUnitID, ScaleOption defaultScaleOption, ICCEngine defaultEngine, IDbCommon db)
        {
            return new ImageTreeBuilderObject(jobElementFactory, pools, interop, unitList, defaultUnitID, defaultScaleOption, defaultEngine, db);
        }
    }

    /// <summary>
    /// Hands out job-tree elements through their interfaces; no instance is cached or shared
    /// between calls.
    /// </summary>
    public class JobElementFactory
    {
        public IJobTreeRules GetJobTreeRules()
        {
            return new JobTreeRules();
        }

        public IJobRoot GetJobRoot()
        {

            return new JobRoot();
        }

        public IJob GetJob()
        {
          
            return new Job();
        }

        public ISideJob GetSideJob()
        {
      
            return new SideJob();
        }

        public ILayerJob GetLayerJob(ILayerJob layerJob)
        {
            return new LayerJob(layerJob);
        }

        public ILayerJob GetLayerJob()
        {
            return new LayerJob();
        }

        public IFrame GetFrame()
        {
            return new Frame();
        }

        public IFrame GetFrame(IFrame source)
        {
            return new Frame(source);
        }

        public IImage GetImage()
        {
            return new ImageDef();
        }

        public ICutImage GetCutImage()
        {
            return new CutImage();
        }

        public IStrip GetStrip()
        {
            return new Strip();
        }

        public IStrip GetStrip(IStrip source)
        {
            return new Strip(source);
        }

        public IJobStrip GetJobStrip()
        {
            return new JobStrip();
        }

        public IJobStrip GetJobStrip(IJobStrip source)
        {
            return new JobStrip(source);
        }

        /// <summary>
        /// Localization takes the current thread's culture name, for example "en-US"; DesignVersion
        /// is forced to Version4 only when overrideLabelVersion is true and otherwise keeps
        /// whatever Label's constructor sets.
        /// </summary>
        public ILabel GetLabel(bool overrideLabelVersion)
        {
            Label label = new Label();
            label.Localization = System.Threading.Thread.CurrentThread.CurrentCulture.Name;
            if(overrideLabelVersion)
            {
                label.DesignVersion = QUARORIO.BasicTypes.Types.LabelDesignVersion.Version4; //default to latest
            }
            return label;
        }

        public ILabel GetLabel(ILabel source)
        {
            return new Label(source);
        }

    }

    public class RipDefaultSetter
    {
        internal static void SetDefaults(IImage image, IRipProperties ripProperties, QUARORIO.CP.Printer.PrinterBase.PrinterModelCapabilities printerModel, Dictionary<Guid, RipResParams> defaultPrinterRipRes = null)
        {
            // Does nothing when the image is null or is not an ImageDef.
            if (image == null) return;
            ImageDef derivedImage = image as ImageDef;
            if (derivedImage == null) return;


            // Replaces any existing RipProperties with a new object built from ripProperties
            // before any printer defaults are applied.
            derivedImage.RipProperties = new RipProperties(ripProperties);
            // With no printerModel, the image keeps only the properties built from ripProperties.
            if (printerModel != null)
            {
                // An entry keyed by the printer's PrinterTypeID takes precedence and sets all five
                // resolution and antialiasing fields.
                if (defaultPrinterRipRes != null && defaultPrinterRipRes.ContainsKey(printerModel.PrinterTypeID))
                {
                    derivedImage.RipProperties.Resolution = defaultPrinterRipRes[printerModel.PrinterTypeID].Resolution;
                    derivedImage.RipProperties.ResoulutionUnit = defaultPrinterRipRes[printerModel.PrinterTypeID].ResolutionUnit;
                    derivedImage.RipProperties.Antialiasing = defaultPrinterRipRes[printerModel.PrinterTypeID].Antialiasing;
                    derivedImage.RipProperties.AntialiasingFilter = defaultPrinterRipRes[printerModel.PrinterTypeID].AntialiasingFilter;
                    derivedImage.RipProperties.AntialiasingQuality = defaultPrinterRipRes[printerModel.PrinterTypeID].AntialiasingQuality;
                }
                else
                {
                    // The fallback sets resolution in dpi and the antialias quality from the
                    // model, and leaves Antialiasing and AntialiasingFilter as built from
                    // ripProperties.
                    derivedImage.RipProperties.Resolution = printerModel.RipDefaultResolution;
                    derivedImage.RipProperties.ResoulutionUnit = QUARORIO.BasicTypes.Types.ResolutionUnit.dpi;
                    derivedImage.RipProperties.AntialiasingQuality = printerModel.RipDefaultAntialiasQuality;
                }
            }
        }
    }

}
