/*
 * Builds the in-memory image tree for one job from a grouped image-file description: a root image
 * first, then one child image for each nested sub-image entry, found recursively. Each image gets
 * a source description parsed from its image-info XML, a color process, a layout, channels and
 * spot sets. CreateImageTree is the entry point. It stores the processing parameters in a field
 * that DeriveAndCompleteImageProperties reads later, so that field holds the same parameters for
 * the root and every child of one build. The root's channel mapping is built from the database,
 * the workflow color settings and its process definition; each child uses a default mapping. After
 * the subtree is built, the root gets combined-image post-processing, RIP channel handling, a
 * print-order update and a preseparation check, and the first unsuccessful result stops the build
 * and is returned.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml;

namespace QUARORIO.Caching.Controllers
{
    [global::BasicTools.Logging.Log("Image")]
    internal class ImageTreeBuilderObject : global::BasicTools.TraceBase<ImageTreeBuilderObject>,
        Interfaces.IImageTreeBuilder
    {
        #region constants
        /// <summary>
        /// CreateImageTree never reads this value directly; DeriveAndCompleteImageProperties looks
        /// for it in each image's FilePathName, case-sensitively, and marks an image for internal
        /// measurement when its path contains a Testcharts folder between backslashes.
        /// </summary>
        private const string TESTCHART = "\\Testcharts\\";
        #endregion

        #region members 

        /// <summary>
        /// Supplies a fresh image element for each child entry and the tree rules that decide
        /// whether that child may be attached to its parent.
        /// </summary>
        private Factories.JobElementFactory _jobElementFactory = null;
        /// <summary>
        /// Overwritten on every CreateImageTree call, then read by DeriveAndCompleteImageProperties
        /// for the root and for every child built during that call.
        /// </summary>
        private Interfaces.ProccessingParamsIDs _imageProccessingParameters = null;
        /// <summary>
        /// Null when the constructor gets no pools; standard names are then resolved through _db,
        /// and color processes are built directly from the parameters' Standard.
        /// </summary>
        private CPTypes.System.IStandardPool _stdPool = null;
        /// <summary>
        /// Also null without pools, in which case no calibration container binding is applied to a
        /// color process.
        /// </summary>
        private CPTypes.System.ICaliContainerPool _caliContainerPool = null;
        private CPInterop.IInterop _interop = null;
        /// <summary>
        /// Maps a length unit to its ID; used to normalize images to _defaultUnitID and to give
        /// each layout the ID of the source height unit. A unit missing from the dictionary makes
        /// that indexer lookup throw KeyNotFoundException.
        /// </summary>
        private Dictionary<BasicTypes.Types.LengthUnit, Guid> _unitList = null;
        private Guid _defaultUnitID = Guid.Empty;
        /// <summary>
        /// Handed to every Layout created in DeriveAndCompleteImageProperties.
        /// </summary>
        private CPTypes.Types.ScaleOption _defaultScaleOption;
        /// <summary>
        /// Assigned as the engine of the first ICC profile in each image's color process.
        /// </summary>
        private CPTypes.Types.ICCEngine _defaultEngine;
        private Db.IDbCommon _db = null;
        /// <summary>
        /// Copied into each image's cleanup backup destination folder; it stays null unless
        /// FileSystemFolder is set before a build.
        /// </summary>
        private string _fileSystemFolder;
        /// <summary>
        /// Passed to the clean channel list builder for every image, root and children alike.
        /// </summary>
        private bool _defaultOneBitInverted;

        #endregion

        #region properties
        public string FileSystemFolder
        {
            get
            {
                return this._fileSystemFolder;
            }
            set
            {
                this._fileSystemFolder = value;
            }
        }
        public bool DefaultOneBitInverted
        {
            get
            {
                return this._defaultOneBitInverted;
            }
            set
            {
                this._defaultOneBitInverted = value;
            }
        }
        #endregion
        #region constructors
        /// <summary>
        /// The pools object is cast to IMainPools, so a non-null pools that does not implement that
        /// interface throws InvalidCastException; null pools leave both pool fields null and switch
        /// lookups to the database path.
        /// </summary>
        public ImageTreeBuilderObject(
            Factories.JobElementFactory jobElementFactory,
            Interfaces.IWorkflowPools pools,
            CPInterop.IInterop interop,
            Dictionary<BasicTypes.Types.LengthUnit, Guid> unitList,
            Guid defaultUnitID,
            CPTypes.Types.ScaleOption defaultScaleOption,
            CPTypes.Types.ICCEngine defaultEngine,
            Db.IDbCommon db
            )
        {
            this._jobElementFactory = jobElementFactory;
            if (pools != null)
            {
                this._stdPool = ((CPTypes.System.IMainPools)pools).StdPool;
                this._caliContainerPool = ((CPTypes.System.IMainPools)pools).CaliContainers;
            }
            this._defaultScaleOption = defaultScaleOption;
            this._defaultEngine = defaultEngine;
            this._unitList = unitList;
            this._defaultUnitID = defaultUnitID;
            this._interop = interop;
            this._db = db;
        }

        #endregion

        #region IImageTreeBuilder methods

        /// <summary>
        /// creates an image cache structure
        /// </summary>
        /// <param name="imageFileGroup">all imaginfo as a grouped container</param>
        /// <param name="imageProccessingParameters">cpdefinition</param>
        /// <param name="rootImage">the image</param>
        /// <returns>returns the image cached element</returns>
        public CPTypes.QuarorioResult.IQuarorioResult CreateImageTree
        (
            QUARORIO.Caching.Interfaces.ImageFileGroup imageFileGroup,
            Interfaces.ProccessingParamsIDs imageProccessingParameters,
            Interfaces.IRipProperties ripProperties,
            CP.Printer.PrinterBase.PrinterModelCapabilities printerModel,
            Interfaces.DefaultAdditionalJobElements defaultAdditionalJobElements,
            QUARORIO.Types.IColorManagement wfColorManagementSettings,
            ref QUARORIO.Caching.Interfaces.IImage rootImage
        )
        {
            Trace(global::BasicTools.Logging.TraceLevels.Verbose, ".CreateImageTree()");

            // Registers a wrapper factory built from the interop's HFTools in the global singleton
            // before any image work, so a null _interop fails here.
            CPTypes.WrapperFactorySingleton.CreateFactory(CPTypes.WrapperFactoryInstance.CreateFactory(null, _interop.HFTools));

            CPTypes.QuarorioResult.IQuarorioResult res = CPTypes.QuarorioResult.QuarorioResultFactory.GetError(CPTypes.QuarorioResult.QuarorioResultType.UnknownError);

            _jobElementFactory.GetJobTreeRules();

            this._imageProccessingParameters = imageProccessingParameters;
            // FileCount counts the main file plus its direct sub-images: no SubImages or an empty
            // list gives 1, three sub-image entries give 1 + 3 = 4. Deeper levels are not counted
            // here; they are reached through the recursion in CreateImageSubTree.
            int FileCount = 0;

            // Check if there are any files
            if (imageFileGroup.ImageFilesGroup.files.@file.SubImages == null)
            {
                FileCount = 1;
            }
            else if (imageFileGroup.ImageFilesGroup.files.@file.SubImages.files.Length == 0)
            {
                FileCount = 1;
            }
            else
            {
                FileCount = 1 + imageFileGroup.ImageFilesGroup.files.@file.SubImages.files.Length;
            }

            if (FileCount == 0)
            {
                return CPTypes.QuarorioResult.QuarorioResultFactory.GetError(CPTypes.QuarorioResult.QuarorioResultType.UnknownError);
            }

            // First: Will set just root image properties and layout
            SetRootImageProperties(imageFileGroup, imageProccessingParameters, ripProperties.DontRipPhotoshopEps, ref rootImage);

            // Runs after SetRootImageProperties because it inspects the root image. An image
            // carrying a print order in XMP or PDF takes the workflow's print-order method when
            // the workflow uses one, otherwise the default ordering method from the additional job
            // elements.
            var jobAccessor = Managers.JobTreeAccessorFactory.CreateJobTreeAccessor();
            if (jobAccessor.IsImageWithPrintOrderInXmp(rootImage)
                || jobAccessor.IsImageWithPrintOrderInPdf2(rootImage))
            {
                if (wfColorManagementSettings != null && wfColorManagementSettings.IsPrintOrderMethodUsed)
                {
                    rootImage.LastChannelOrderCreationMethod = wfColorManagementSettings.UsedPrintOrderMethod;
                }
                else
                {
                    rootImage.LastChannelOrderCreationMethod = defaultAdditionalJobElements.DefaultChannelOrderingMethod;
                }
            }

            // Needs rootImage.SourceImageDescription, which SetRootImageProperties assigns, so
            // this step cannot move before that call.
            var channelMapping = CacheStructure.Image.Channel.ChannelMappingProvider.Create(_db, wfColorManagementSettings, rootImage.SourceImageDescription.ProcessDefinition);

            res = DeriveAndCompleteImageProperties(rootImage, channelMapping);
            if (!res.Succeeded)
            {
                return res;
            }

            // Normalization follows derivation because derivation creates the layout with the unit
            // of the source height, which is then converted to the default unit.
            res = Utilities.PhysicalUnitsConverter.NormalizeToUnit(_defaultUnitID, rootImage, _unitList);
            if (!res.Succeeded)
            {
                return res;
            }

            // Second: the SubTree of Mythic JDF created from image file
            if (FileCount > 1)
            {
                // Each direct sub-image entry becomes a child that is derived, checked against the
                // tree rules, attached and normalized before its own nested entries are processed.
                res = CreateImageSubTree(imageFileGroup.ImageFilesGroup.files.@file.SubImages,
                    imageProccessingParameters, rootImage, ripProperties, printerModel);

                if (!res.Succeeded)
                {
                    return res;
                }

                //после заливки всех Childs, нужно почистить CombinedImage
                var combinedImageChannelSynchronizer = Caching.Factories.CombinedImagePostProcessingChainFactory.GetCombinedImagePostProcessingChain(this._unitList, this._defaultUnitID, this._interop);
                combinedImageChannelSynchronizer.PostprocessCombinedImage(rootImage, imageFileGroup);

                if (!CPTypes.Helpers.ImageTool.IsRipCandidate(rootImage))
                {
                    channelMapping.VisitChannelsForPostRIP(rootImage);
                }
            }
            else if (FileCount == 1 && imageFileGroup.ImageFilesGroup.colors.Length == 1)
            {
                //Заливаем ChannelOrdering в обе цепочки:
                var combinedImageChannelSynchronizer = Caching.Factories.CombinedImagePostProcessingChainFactory.GetCombinedImagePostProcessingChain(this._unitList, this._defaultUnitID, this._interop);
                // A single file with exactly one color gets the same post-processing, and then
                // each root channel is visited with its own channel color so the root's mapping
                // also covers this combined image.
                combinedImageChannelSynchronizer.PostprocessCombinedImage(rootImage, imageFileGroup);

                // Focus: sync channelmapping also in case of combined Image, is in the right hierarchy for sure
                foreach (Interfaces.IChannel iChannel in rootImage.Channels)
                {
                    channelMapping.VisitChannel(iChannel, iChannel.ColorDefinition.ChannelColor, false, rootImage);
                }
            }

            // Just after sub tree creation: Set Cleaning channel!
            if (CPTypes.Helpers.ImageTool.IsRipCandidate(rootImage))
            {
                // For RIP candidates the RIP channels visitor with preview reset runs on the root
                // after the subtree exists, and the post-RIP mapping follows it; a failing visitor
                // stops the build before the mapping.
                res = Factories.VisitorFactory.GetRIPChannelsVisitorWithPreviewReset(_db).Start(rootImage);
                if (!res.Succeeded)
                {
                    return res;
                }

                channelMapping.VisitChannelsForPostRIP(rootImage);
            }

            bool reUseNonPrintedChannels = false;
            // Print order is updated across the finished tree before the preseparation check,
            // because the sort below uses that order.
            ImageTreeBuilder.UpdatePrintOrder(rootImage, reUseNonPrintedChannels);

            // IsPreseparated sets the root's preseparation value; channels are reordered only when
            // it ends as None, so Missing and Unknown keep the existing channel order.
            IsPreseparated(imageFileGroup, ref rootImage);
            if (rootImage.SourceImageDescription.IsPreseparated == CPTypes.ImageTypes.PreseparationValue.None)
            {
                SortChannelsByPrintOrder(ref rootImage);
            }

            return CPTypes.QuarorioResult.QuarorioResultFactory.GetSuccess();
        }

        private void SortChannelsByPrintOrder(ref Interfaces.IImage rootImage)
        {
            // Requires Channels to be a List<IChannel> instance, because the cast with as gives
            // null otherwise; the sort is in place, so the root's own channel collection is
            // reordered.
            List<Interfaces.IChannel> channels = rootImage.Channels as List<Interfaces.IChannel>;
            channels.Sort(new CacheStructure.Controllers.Comparers.ComparePrintOrder());
        }

        /// <summary>
        /// detects if a xml image is preseparated
        /// </summary>
        /// <param name="imageFileGroup"></param>
        /// <param name="rootImage"></param>
        private void IsPreseparated(QUARORIO.Caching.Interfaces.ImageFileGroup imageFileGroup, ref QUARORIO.Caching.Interfaces.IImage rootImage)
        {
            // Parses the main file's ImageInfo string; only code inside the try block below is
            // covered by the XmlException handler.
            XmlDocument xmlDoc = QUARORIO.Tools.XML.XmlUtil.GetXmlDocumentFromString(imageFileGroup.ImageFilesGroup.files.@file.ImageInfo);

            try
            {
                //just by default
                rootImage.SourceImageDescription.IsPreseparated = CPTypes.ImageTypes.PreseparationValue.Missing;
                // Missing stays unless a later MainPage value equals the first non-empty one seen,
                // which gives None. Example: values "1", "2", "1" give None on the third node;
                // "1", "2", "3" leave Missing; no MainPage nodes leave Missing as well.
                XmlNodeList mainPagesNodes = xmlDoc.SelectNodes("ImageInfo/page/info/PDFoutParams/MainPage");
                string mainPage = string.Empty;

                foreach (XmlNode mainPageNode in mainPagesNodes)
                {
                    if (string.IsNullOrEmpty(mainPage))                    
                        mainPage = mainPageNode.InnerText;
                    else if(mainPage == mainPageNode.InnerText)
                    {
                        rootImage.SourceImageDescription.IsPreseparated = CPTypes.ImageTypes.PreseparationValue.None;
                        break;
                    }                     
                }
            }
            catch (XmlException)
            {
                // Any XmlException raised inside the block replaces the earlier value with
                // Unknown.
                rootImage.SourceImageDescription.IsPreseparated = CPTypes.ImageTypes.PreseparationValue.Unknown;
            }
        }

        /// <summary>
        /// sets an image root expected properties
        /// </summary>
        /// <param name="imageFileGroup"></param>
        /// <param name="imageProccessingParameters"></param>
        /// <param name="dontRipPhotoshopEps"></param>
        /// <param name="rootImage"></param>
        private void SetRootImageProperties(QUARORIO.Caching.Interfaces.ImageFileGroup imageFileGroup, Interfaces.ProccessingParamsIDs imageProccessingParameters, bool dontRipPhotoshopEps, ref QUARORIO.Caching.Interfaces.IImage rootImage)
        {
            Trace(global::BasicTools.Logging.TraceLevels.Verbose, "SetRootImageProperties()");

            var imageInfoFromFile = imageFileGroup.ImageFilesGroup.files.@file;

            // The root description is parsed from ImageInfoXml together with the file name and the
            // DontRipPhotoshopEps flag.
            Caching.JobElements.SourceImageDescription sourceImageDescription = SourceImageDescriptionReader.CreateImageSourceDescription((string)imageInfoFromFile.ImageInfoXml, imageInfoFromFile.FileName, dontRipPhotoshopEps);

            //set standard information

            if (sourceImageDescription.ProcessDefinition != null)
            {

                if (sourceImageDescription.ProcessDefinition.ColorManagement != null)
                {
                    // An empty standard ID is resolved from the standard name, through the
                    // standard pool when present and through the database otherwise; an unresolved
                    // name leaves the ID empty.
                    if (sourceImageDescription.ProcessDefinition.ColorManagement.StandardId.Equals(Guid.Empty))
                    {
                        if (_stdPool != null)
                        {
                            CP.Standard.Standard st = _stdPool.GetStandardByName(sourceImageDescription.ProcessDefinition.ColorManagement.StandardName);
                            if (st != null)
                            {
                                sourceImageDescription.ProcessDefinition.ColorManagement.StandardId = st.ID;
                            }
                        }
                        else
                        {
                            Guid stId = Guid.Empty;
                            bool res = _db.GetStandardIdByName(sourceImageDescription.ProcessDefinition.ColorManagement.StandardName, ref stId);
                            if (res && !stId.Equals(Guid.Empty))
                            {
                                sourceImageDescription.ProcessDefinition.ColorManagement.StandardId = stId;
                            }
                        }
                    }
                }


                // whitespace should be removed
                if (sourceImageDescription.ProcessDefinition.ColorGradationMapping != null && sourceImageDescription.ProcessDefinition.ColorGradationMapping.Count > 0)
                {
                    // Trimming applies only when both the color name and the gradation path are
                    // non-empty; an entry with either empty keeps its other value untrimmed. Spot
                    // sets below follow the same rule.
                    foreach (CPTypes.Classes.JobTicket.ColorGradationMappingDetail colorGradationMapping in sourceImageDescription.ProcessDefinition.ColorGradationMapping)
                    {
                        if (!string.IsNullOrEmpty(colorGradationMapping.ColorName) && !string.IsNullOrEmpty(colorGradationMapping.GradationPath))
                        {
                            colorGradationMapping.ColorName = colorGradationMapping.ColorName.Trim();
                            colorGradationMapping.GradationPath = colorGradationMapping.GradationPath.Trim();
                        }
                    }
                }

                if (sourceImageDescription.ProcessDefinition.SpotSets != null && sourceImageDescription.ProcessDefinition.SpotSets.Count > 0)
                {
                    foreach (CPTypes.Classes.JobTicket.SpotColorSet spotSet in sourceImageDescription.ProcessDefinition.SpotSets)
                    {
                        if (!string.IsNullOrEmpty(spotSet.Name) && !string.IsNullOrEmpty(spotSet.GradationPath))
                        {
                            spotSet.Name = spotSet.Name.Trim();
                            spotSet.GradationPath = spotSet.GradationPath.Trim();
                        }
                    }
                }

                // Spot measure sets mark the root for internal measurement with the chart ID
                // "_spot_"; a new list replaces any earlier spot measures, with one entry per set.
                if (sourceImageDescription.ProcessDefinition.SpotMeasureSets != null && sourceImageDescription.ProcessDefinition.SpotMeasureSets.Count > 0)
                {
                    rootImage.MeasureInternal = true;
                    rootImage.ChartIDString = "_spot_";
                    rootImage.SpotMeasure = new List<Interfaces.ISpotMeasure>();

                    foreach (CPTypes.Classes.JobTicket.SpotMeasure ssm in sourceImageDescription.ProcessDefinition.SpotMeasureSets)
                    {
                        rootImage.SpotMeasure.Add(new Caching.JobElements.JobSpotMeasure(ssm));
                    }
                }
            }
            // Assigned after standard resolution and trimming, so the root holds the adjusted
            // values; every call gives the root a new ID.
            rootImage.SourceImageDescription = sourceImageDescription;
            rootImage.ID = System.Guid.NewGuid();

            // Without a file name the root's path, password and name are left unchanged. With one,
            // every FileInfo entry gets the file name as both its path and its name; the password
            // is copied only to the root.
            if (!string.IsNullOrEmpty(imageInfoFromFile.FileName))
            {
                rootImage.FilePathName = imageInfoFromFile.FileName;
                rootImage.Password = imageInfoFromFile.Password;
                rootImage.Name = Utilities.StringExtraction.ExtractImageName(new string[] { imageInfoFromFile.FileName });
                foreach (Interfaces.IFileInfo fileInfo in rootImage.SourceImageDescription.FileInfoList)
                {
                    fileInfo.FilePathName = imageInfoFromFile.FileName;
                    fileInfo.Name = imageInfoFromFile.FileName;
                }
            }
        }

        /// <summary>
        /// recursive method to set an image subtree hierarchy
        /// </summary>
        /// <param name="childsInfoFromFile"></param>
        /// <param name="imageProccessingParameters"></param>
        /// <param name="parentImage"></param>
        /// <returns></returns>
        private CPTypes.QuarorioResult.IQuarorioResult CreateImageSubTree(QUARORIO.XmlClasses.ImageCombinations.t_ImageFileHierachy childsInfoFromFile, Interfaces.ProccessingParamsIDs imageProccessingParameters, QUARORIO.Caching.Interfaces.IImage parentImage, Interfaces.IRipProperties ripProperties, CP.Printer.PrinterBase.PrinterModelCapabilities printerModel)
        {
            Trace(global::BasicTools.Logging.TraceLevels.Verbose, ".CreateImageSubTree()");
            // Exceptional case: No child image info, this occurs for instance in combined image
            if (childsInfoFromFile == null)
            {
                return CPTypes.QuarorioResult.QuarorioResultFactory.GetSuccess();
            }

            CPTypes.QuarorioResult.IQuarorioResult res = CPTypes.QuarorioResult.QuarorioResultFactory.GetError(CPTypes.QuarorioResult.QuarorioResultType.UnknownError);

            // For each entry a new image is taken from the factory and given RIP defaults from the
            // properties and printer model before its own properties are set.
            for (int i = 0; i < childsInfoFromFile.files.Length; i++)
            {
                QUARORIO.Caching.Interfaces.IImage childsImage = _jobElementFactory.GetImage();

                Factories.RipDefaultSetter.SetDefaults(childsImage, ripProperties, printerModel);

                Interfaces.IJobElement child = childsImage;

                res = SetChildImageProperties(childsInfoFromFile.files[i], imageProccessingParameters, ripProperties, ref childsImage);

                if (!res.Succeeded)
                {
                    return res;
                }

                Interfaces.IJobTreeRules jobTreeRules = _jobElementFactory.GetJobTreeRules();
                Interfaces.IJobElement parent = parentImage;

                // The tree rules see the parent's current children, so earlier siblings count. A
                // rejection returns LABEL_INVALID at once, and siblings already attached stay in
                // the tree.
                if (jobTreeRules.IsAllowed2AddAsChild(parent, parentImage.ReadOnlyChildsList, child))
                {
                    parentImage.AddChild(child);
                }
                else
                {
                    return res = CPTypes.QuarorioResult.QuarorioResultFactory.GetError(CPTypes.QuarorioResult.QuarorioResultType.LABEL_INVALID);
                }


                // Normalization runs after the child is attached and before its descendants are
                // built.
                res = Utilities.PhysicalUnitsConverter.NormalizeToUnit(_defaultUnitID, child, _unitList);
                if (!res.Succeeded)
                {
                    return res;
                }

                // The recursion thing!!
                // Image Combination
                res = CreateImageSubTree(childsInfoFromFile.files[i].files, imageProccessingParameters, childsImage, ripProperties, printerModel);
                // Recursion depth follows the nesting of the file entries; null nested entries end
                // a branch with success, and a failure at any depth returns up through every
                // level.
                if (!res.Succeeded)
                {
                    return res;
                }
            }

            return CPTypes.QuarorioResult.QuarorioResultFactory.GetSuccess();
        }

        /// <summary>
        /// sets the expected image subtree hierarchy properties
        /// </summary>
        /// <param name="imageInfoFromFile"></param>
        /// <param name="imageProccessingParameters"></param>
        /// <param name="image"></param>
        /// <returns></returns>
        private CPTypes.QuarorioResult.IQuarorioResult SetChildImageProperties(QUARORIO.XmlClasses.ImageCombinations.t_ImageFileHierachyFile imageInfoFromFile, Interfaces.ProccessingParamsIDs imageProccessingParameters, Interfaces.IRipProperties ripProperties, ref QUARORIO.Caching.Interfaces.IImage image)
        {
            Trace(global::BasicTools.Logging.TraceLevels.Verbose, ".SetChildImageProperties()");

            CPTypes.QuarorioResult.IQuarorioResult res;

            // Children are parsed with an empty file name, unlike the root; the file name is
            // applied afterwards. A null description returns UnknownError before anything is set
            // on the image.
            Caching.JobElements.SourceImageDescription sourceImageDescription = SourceImageDescriptionReader.CreateImageSourceDescription((string)imageInfoFromFile.ImageInfoXml, string.Empty, ripProperties.DontRipPhotoshopEps);

            if (sourceImageDescription == null)
            {
                return CPTypes.QuarorioResult.QuarorioResultFactory.GetError(CPTypes.QuarorioResult.QuarorioResultType.UnknownError);
            }

            image.SourceImageDescription = sourceImageDescription;
            image.ID = System.Guid.NewGuid();

            image.FilePathName = imageInfoFromFile.FileName;
            // The image name is extracted from a one-element array holding only the file name.
            List<string> fields = new List<string>();
            fields.Add(imageInfoFromFile.FileName);

            image.Name = Utilities.StringExtraction.ExtractImageName(fields.ToArray());

            foreach (Interfaces.IFileInfo fileInfo in image.SourceImageDescription.FileInfoList)
            {
                fileInfo.FilePathName = imageInfoFromFile.FileName;
                fileInfo.Name = imageInfoFromFile.FileName;
            }

            // Creates color information and other derived properties
            var channelMapping = CacheStructure.Image.Channel.ChannelMappingProvider.Create();
            // The child's default mapping is built without database, workflow settings or process
            // definition, unlike the root's mapping.
            res = DeriveAndCompleteImageProperties(image, channelMapping);
            if (!res.Succeeded)
            {
                return res;
            }

            return CPTypes.QuarorioResult.QuarorioResultFactory.GetSuccess();
        }

        /// <summary>
        /// method to complete derived properties from a parents image PXL Info
        /// </summary>
        /// <param name="image"></param>
        /// <returns></returns>
        private CPTypes.QuarorioResult.IQuarorioResult DeriveAndCompleteImageProperties(QUARORIO.Caching.Interfaces.IImage image, CacheStructure.Image.Channel.ChannelMappingProvider channelMapping)
        {
            Trace(global::BasicTools.Logging.TraceLevels.Verbose, ".DeriveAndCompleteImageProperties()");

            CPTypes.QuarorioResult.IQuarorioResult res = CPTypes.QuarorioResult.QuarorioResultFactory.GetError(CPTypes.QuarorioResult.QuarorioResultType.UnknownError);

            // Standard Processing Parameters

            CP.Standard.ColorProcessStandard srcColorProcess = null;
            // The parameters' Standard is used directly when no detail ID is given and a Standard
            // exists, or when no standard pool is available. Otherwise the process is filled from
            // the pool by detail ID, and a failure there is returned unchanged.
            if (_imageProccessingParameters.StandardDetailID == Guid.Empty && _imageProccessingParameters.Standard != null)
            {
                srcColorProcess = new CP.Standard.ColorProcessStandard(_imageProccessingParameters.Standard);
            }
            else
            {
                if (_stdPool == null)
                {
                    srcColorProcess = new CP.Standard.ColorProcessStandard(_imageProccessingParameters.Standard);
                }
                else
                {
                    srcColorProcess = new CP.Standard.ColorProcessStandard();
                    res = srcColorProcess.SetFromStandardDetail(_stdPool, _imageProccessingParameters.StandardDetailID, null);
                    if (!res.Succeeded)
                    {
                        return res;
                    }
                }
            }
            // ADD CLI CONTAINER INTO Image Standard  VERY IMPORTTANT
            if (srcColorProcess.TypeOfProfile == CPTypes.ColorProcessing.ProfileType.ICCProfile &&
                _imageProccessingParameters.CaliContainerID != Guid.Empty && this._caliContainerPool != null)
            {
                // For an ICC process with a calibration container ID and pool, the output profile
                // becomes the container's printer ICC; a missing binding logs a warning and leaves
                // the profile unchanged. The MXN branch below does the same for MXN profiles.
                CP.CaliContainers.CaliContainer.Binding bind = _caliContainerPool.GetCaliContainerBinding(_imageProccessingParameters.CaliContainerID);
                TraceIf((bind == null), global::BasicTools.Logging.TraceLevels.Warning, "Binding not found: " +
                    this._imageProccessingParameters.CaliContainerID.ToString());
                if (bind != null)
                {
                    ((CPTypes.ColorProcessing.IICC)srcColorProcess.UsedProfile).OutputProfile = bind.ParentCaliContainer.PrinterICC;
                }
            }
            if (srcColorProcess.TypeOfProfile == CPTypes.ColorProcessing.ProfileType.MxnProfile &&
                _imageProccessingParameters.CaliContainerID != Guid.Empty && this._caliContainerPool != null)
            {
                CP.CaliContainers.CaliContainer.Binding bind = _caliContainerPool.GetCaliContainerBinding(_imageProccessingParameters.CaliContainerID);
                TraceIf((bind == null), global::BasicTools.Logging.TraceLevels.Warning, "Binding not found: " +
                    this._imageProccessingParameters.CaliContainerID.ToString());
                if (bind != null)
                {
                    ((CPTypes.ColorProcessing.IMXN)srcColorProcess.UsedProfile).OutputProfile = bind.ParentCaliContainer.PrinterICC;
                }
            }

            // Profiles.First throws InvalidOperationException when the process has no ICC profile,
            // so every color process reaching here needs one.
            image.ColorProcess = srcColorProcess;
            ((CPTypes.ColorProcessing.IICC)srcColorProcess.Profiles.First(item => item.ProfileType == CPTypes.ColorProcessing.ProfileType.ICCProfile)).Engine = this._defaultEngine;
            // For any standard other than a PDF standard, every proof type except contone (descreening, no dot
            // simulation) is forced to dot proof (overprint simulation).
            if (srcColorProcess.TypeOfStandardDefinition != CPTypes.ColorProcessing.StandardType.PDFStandard)
            {
                if (srcColorProcess.ProofType != (int)CPTypes.Types.OneBitProofType.Descreening)
                {  // Overprint preview is only permited for bitmaps //
                    image.ColorProcess.ProofType = (int)CPTypes.Types.OneBitProofType.DotProof;
                }
            }

            // the source channel is has not conversions applied yet
            for (int i = 0; i < image.SourceImageDescription.Channels; i++)
            {
                // Builds an identity map from destination to source channels: with 3 source
                // channels the map holds 0 to [0], 1 to [1] and 2 to [2].
                List<int> source = new List<int>();
                source.Add(i);
                image.DestCh2SrcChMap.Add(i, source);
            }

            // Temp: The ColorPreprocessObjek creation should be taken over by the import ObjektFactory
            if (CPTypes.Helpers.ImageTool.IsRipCandidate(image))
            {
                // Only RIP candidates get a color preprocess object, with its color space derived
                // from the image's channels.
                CPTypes.Helpers.ColorPreprocessTool.SetColorPreProcess(image, CPTypes.StaticFct.ColorspaceFromChannels.GetColorSpace(image.Channels), null);
            }

            // Matrix ICC, matrix MXN and one-line matrix types select XoneXthree. Otherwise an
            // available X1/X3 definition selects Init4Box with pass-through conversion for CT and
            // LW; with neither, ProcessPDF keeps its value.
            CPTypes.Types.MxProfileType mxProfType = CPTypes.Helpers.ImageTool.GetStandardMxProfileType(image.ColorProcess);
            bool isMxProfile = ((mxProfType == CPTypes.Types.MxProfileType.MatrixICC)
                || (mxProfType == CPTypes.Types.MxProfileType.MatrixMXN)
                || (mxProfType == CPTypes.Types.MxProfileType.OneLineMatrix));

            if (isMxProfile)
            {
                image.ProcessPDF = BasicTypes.Types.PDFProcessing.XoneXthree;
            }
            else if (image.SourceImageDescription.XoneXthreeDefinitionAvailable && !isMxProfile)
            {
                //X1 PDF providing CMYK channels and relevant tagging
                image.ProcessPDF = BasicTypes.Types.PDFProcessing.Init4Box;
                image.ConversionTypeForCt = QUARORIO.Types.ConversionType.PassThrough;
                image.ConversionTypeForLw = QUARORIO.Types.ConversionType.PassThrough;
            }

            // The layout takes the source width and height in source units; normalization to the
            // default unit happens later in the callers.
            image.Layout = new Caching.JobElements.Layout
                (image.SourceImageDescription.Width, image.SourceImageDescription.Height, this._defaultScaleOption);

            // A source whose width and height units differ is rejected with an error, after the
            // layout has already been assigned to the image.
            image.Layout.UnitID = this._unitList[image.SourceImageDescription.HeightUnit];
            if (image.SourceImageDescription.HeightUnit != image.SourceImageDescription.WidthUnit)
            {
                return CPTypes.QuarorioResult.QuarorioResultFactory.GetErrorFromException(new InvalidOperationException("One Bit Error"));
            }
            // Add Channel List to ChannelManager
            res = CacheStructure.Controllers.Channels.ChannelsBuilder.SetCleanChannelsList(image, channelMapping, this._defaultOneBitInverted);
            if (!res.Succeeded)
            {
                return res;
            }

            // Multi-ICC channel changes need the clean channel list built just before, so this
            // call must follow SetCleanChannelsList.
            CacheStructure.Controllers.Channels.MultiIccChannelsModifier.ModifyImageChannels(image, channelMapping, _interop);

            // Temp here: Init CMYK values (only valid for CMYK input with no further preprocessing)

            CPTypes.ColorProcessing.ProfileType outputType = image.ColorProcess.TypeOfProfile;
            // The preprocess output ICC comes from the characterization profile for MX and MXN and
            // from the input profile for ICC; any other profile type leaves it unchanged.
            switch (outputType)
            {
                case CPTypes.ColorProcessing.ProfileType.MxProfile:
                    CPTypes.ColorProcessing.IMX imx = image.ColorProcess.UsedProfile as CPTypes.ColorProcessing.IMX;
                    image.ColorPreprocess.OutputProfileICC = imx.ICCCharacterizationProfile;
                    break;
                case CPTypes.ColorProcessing.ProfileType.ICCProfile:
                    CPTypes.ColorProcessing.IICC iic = image.ColorProcess.UsedProfile as CPTypes.ColorProcessing.IICC;
                    image.ColorPreprocess.OutputProfileICC = iic.InputProfile;
                    break;
                case CPTypes.ColorProcessing.ProfileType.MxnProfile:
                    CPTypes.ColorProcessing.IMXN imxN = image.ColorProcess.UsedProfile as CPTypes.ColorProcessing.IMXN;
                    image.ColorPreprocess.OutputProfileICC = imxN.ICCCharacterizationProfile;
                    break;
            }

            image.ImageFileCleanupBackupParams.DestinationFolder = this._fileSystemFolder;

            // string.Contains is ordinal and case-sensitive here, so only the exact Testcharts
            // spelling matches.
            if (image.FilePathName.Contains(TESTCHART))
            {
                image.MeasureInternal = true;
            }

            // spot channels
            List<CP.SpotColors.ISpotSetItem> spotSetItems = new List<CP.SpotColors.ISpotSetItem>();

            // One spot set item is kept for each distinct non-empty InternalSetName, the first
            // occurrence winning: names "A", "B", "A" give two items, A and B.
            foreach (Interfaces.IFileInfo fileInfo in image.SourceImageDescription.FileInfoList)
            {
                int index = -1;
                if (!String.IsNullOrEmpty(fileInfo.InternalSetName))
                {
                    index++;
                    CP.SpotColors.ISpotSetItem ssi = new QUARORIO.Controls.SpotSetItem(index, true, "", "", fileInfo.InternalSetName, true, String.Empty, fileInfo.SpotSetType, Guid.Empty);

                    CP.SpotColors.ISpotSetItem match = spotSetItems.Find(delegate (CP.SpotColors.ISpotSetItem curToComp) { return curToComp.InternalSetName == ssi.InternalSetName; });
                    if (match == null)
                    {
                        spotSetItems.Add(ssi);
                    }
                }
            }

            // Replaces any spot set items the image already had with the list built above.
            image.SpotSetItems = spotSetItems;

            return CPTypes.QuarorioResult.QuarorioResultFactory.GetSuccess();
        }
        #endregion
    }
}
