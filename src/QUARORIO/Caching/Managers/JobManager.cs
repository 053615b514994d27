using System;
using System.Collections.Generic;
using BasicTools.Logging;
using QUARORIO.BasicTypes.Types;
using QUARORIO.Caching.Controllers;
using QUARORIO.Caching.Factories;
using QUARORIO.Caching.Interfaces;
using QUARORIO.Caching.JobElements;
using QUARORIO.CPInterop;
using QUARORIO.CPTypes.ColorProcessing;
using QUARORIO.CPTypes.Interfaces.Dialog;
using QUARORIO.CPTypes.QuarorioResult;
using QUARORIO.CPTypes.System;
using QUARORIO.CPTypes.Types;
using QUARORIO.Tools.XML;
using QUARORIO.XmlClasses.ImageCombinations;

namespace QUARORIO.Caching.Managers
{
    /// <summary>
    /// The job manager the system creates (CreateJobManager), together with the job tree helpers
    /// that work without a system: grouping image files to images and adding or removing job
    /// strips.
    /// </summary>
    [Log("Job")]
    public class JobManager : JobManagerObject
    {
        private readonly IDbInfoCache _dbInfoCache;

        private JobManager(ICPSystem cpSystem, IDbInfoCache dbInfoCache)
            : base(cpSystem)
        {
            _dbInfoCache = dbInfoCache;
        }

        /// <summary>
        /// Creates the job manager of the system. The system defaults of new jobs are read through
        /// the given (non caching) database info, so they are always current.
        /// </summary>
        public static IJobManager CreateJobManager(ICPSystem cpSystem, IDbInfoCache dbInfoCache)
        {
            return new JobManager(cpSystem, dbInfoCache);
        }

        internal override JMSystemDefaults CreateSystemDefaults()
        {
            return _dbInfoCache != null ? new JMSystemDefaults(_dbInfoCache) : base.CreateSystemDefaults();
        }

        /// <summary>
        /// Lets the image tools combine the files to images (separations of one image, pages,
        /// sub images) and returns one ImageFileGroup per image.
        /// </summary>
        internal static IQuarorioResult GroupImagesForJobs(Dictionary<string, IPageSelectionInfo> fileNames, Guid patternID, string typesXml, IInteropHFTools hfTools,
            out List<ImageFileGroup> imageFileGroups, bool dontRipPhotoshopEps, IAdvancedRipProperties advancedRipProperties)
        {
            imageFileGroups = new List<ImageFileGroup>();
            if (fileNames == null || fileNames.Count == 0)
            {
                return QuarorioResultFactory.GetCustomError("No files given");
            }
            if (hfTools == null)
            {
                return QuarorioResultFactory.GetErrorFromException(new ArgumentNullException("hfTools"));
            }

            string imagesXml;
            string errorResponseXml;
            IQuarorioResult result = hfTools.CombineFilesToImages(fileNames, patternID, typesXml, out imagesXml, out errorResponseXml, dontRipPhotoshopEps, advancedRipProperties);
            if (result == null || result.IsError)
            {
                return result ?? QuarorioResultFactory.GetCustomError(errorResponseXml);
            }
            if (string.IsNullOrEmpty(imagesXml))
            {
                return QuarorioResultFactory.GetCustomError(string.IsNullOrEmpty(errorResponseXml) ? "No images found in the files" : errorResponseXml);
            }

            Images images = GenericXmlClassSerializer<Images>.LoadXmlFromString(imagesXml);
            if (images == null || images.Image == null || images.Image.Length == 0)
            {
                return QuarorioResultFactory.GetCustomError("No images found in the files");
            }

            foreach (ImagesImage image in images.Image)
            {
                imageFileGroups.Add(new ImageFileGroup(image));
            }
            return result;
        }

        /// <summary>
        /// Reads the default job elements of a job template XML into the defaults, layouts in the
        /// given unit.
        /// </summary>
        internal static IQuarorioResult ReadDefaultAdditionalJobElements(JobElementFactory factory, DefaultAdditionalJobElements defaults, Guid unitID, string defaultJobElementsXml,
            Dictionary<LengthUnit, Guid> unitList, IStripPool stripPool, ScaleOption scaleType)
        {
            return new JobTreeAccessor().GetColorProofConstraints(factory, defaults, unitID, defaultJobElementsXml, unitList, stripPool.GetStrips(), scaleType);
        }

        /// <summary>
        /// Sets the software filter of the internally measured strips of the frame to the one
        /// the printer's measurement device prefers.
        /// </summary>
        public static void StartPreferedSoftwareFilterVisitor(IFrame frame, QUARORIO.CP.Printer.PrinterBase printer, IStripPool stripPool, IStandardPool stdPool)
        {
            if (frame == null || printer == null)
            {
                return;
            }
            IQuarorioResult result = VisitorFactory.GetPreferedSoftwareFilterVisitor(stripPool, stdPool, printer).Start(frame);
            if (!result.Succeeded)
            {
                global::BasicTools.Logging.Logging.LogResult(result);
            }
        }

        /// <summary>
        /// Adds a job strip made from the template strip (and its own frame) to the job, with the
        /// default job elements of the given defaults XML.
        /// </summary>
        public static IQuarorioResult AddJobStripToJob(StripProcessingType theStripProcessingType, IJobStrip templateStrip, IMainPools mainPools, IColorProcessStandard colorProcess,
            Guid unitID, Guid jobTemplateID, string jobTemplateParamsXml, string defaultJobElementsXml, ref IJobElement rootNode, ScaleOption scaleType)
        {
            if (rootNode == null)
            {
                return QuarorioResultFactory.GetErrorFromException(new ArgumentNullException("rootNode"));
            }
            JobElementFactory factory = new JobElementFactory();
            DefaultAdditionalJobElements defaults = new DefaultAdditionalJobElements();
            IQuarorioResult result = ReadDefaultAdditionalJobElements(factory, defaults, unitID, defaultJobElementsXml, mainPools.Units.GetPoolDic(), mainPools.StripPool, scaleType);
            if (!result.Succeeded)
            {
                return result;
            }
            return JobStripsBuilder.Create(factory, mainPools.StdPool, scaleType).AddJobStrip(theStripProcessingType, templateStrip, colorProcess, rootNode, defaults);
        }

        /// <summary>
        /// Removes the job strip with the given ID, or every job strip of the processing type when
        /// the ID is empty, together with its frame.
        /// </summary>
        public static IQuarorioResult RemoveJobStripFromJob(StripProcessingType theStripProcessingType, Guid stripID, IStandardPool standardPool, ref IJobElement rootNode, ScaleOption scaleType)
        {
            IChilds parent = rootNode as IChilds;
            if (parent == null)
            {
                return QuarorioResultFactory.GetErrorFromException(new ArgumentException("rootNode"));
            }
            JobStripsBuilder builder = JobStripsBuilder.Create(new JobElementFactory(), standardPool, scaleType);
            return stripID == Guid.Empty
                ? builder.RemoveJobStrips(theStripProcessingType, parent)
                : builder.RemoveJobStrip(theStripProcessingType, stripID, parent);
        }
    }
}
