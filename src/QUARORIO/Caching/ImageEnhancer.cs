/*
 * Adds a file to an image's combination or removes one, keeping the root image's channel list,
 * file list and channel lookup tables consistent with its children. Files are examined through the
 * native tools' parameter XML. Single-channel files with matching pixel size are appended as extra
 * channels; CT and LW files are merged through the tools' combination call, which returns the
 * combined description. Removal reverses either path and turns the root back into a plain image
 * once only one child remains. Static fields carry the screen unit and spot-colour services from
 * AddFileToImage into the channel building below, so these methods share state between calls.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using QUARORIO.Caching.Interfaces;
using QUARORIO.CacheStructure.Controllers.Channels;
using QUARORIO.CP.SpotColors;
using QUARORIO.CPInterop;
using QUARORIO.CPTypes.ColorDefinition;
using QUARORIO.CPTypes.QuarorioResult;
using QUARORIO.CPTypes.Helpers;
using QUARORIO.CPTypes.System;
using QUARORIO.CPTypes.ImageTypes;
using QUARORIO.CPTypes.Types;
using QUARORIO.BasicTypes.Types;
using QUARORIO.CPTypes.StaticFct;
using QUARORIO.Caching.JobElements;
using ChannelType = QUARORIO.BasicTypes.Types.ChannelType;

namespace QUARORIO.Caching
{
    internal class ImageEnhancer
    {
        #region Private Fields

        /// <summary>
        /// Screen frequency unit given to new channels' screen info. It is set by AddFileToImage
        /// and read by UpdateChannels, including during a later removal that rebuilds a CT/LW
        /// combination.
        /// </summary>
        private static ScreenSizeUnit _defaultScreenUnit;
        /// <summary>
        /// Spot set items used by UpdateChannels to look up spot colour definitions; the lookup is
        /// skipped while this is null.
        /// </summary>
        private static IEnumerable<ISpotSetItem> _spotSetItems;
        /// <summary>
        /// Prepares the spot set item list passed to the colour search in UpdateChannels.
        /// </summary>
        private static ISpotSetTool _spotSetTool;
        /// <summary>
        /// Colour pool that UpdateChannels casts to IDb3Connector to search spot colours by name.
        /// </summary>
        private static ISpotColorPool _spotColorPool;

        #endregion Private Fields

        #region Public Methods

        /// <summary>
        /// Adds fileName to rootImage, which is changed in place, and returns a result instead of
        /// throwing, because every exception inside the try is logged and converted. The file is
        /// read twice if needed: first with raster info, then without, and only a readable
        /// description goes on. A single-channel file of the same pixel size becomes an extra
        /// channel. A CT file joins a root that already holds LW, or an LW file joins a root
        /// holding CT, through the combination path. Anything else returns a localized error.
        /// </summary>
        public static IQuarorioResult AddFileToImage(IInterop interop,
                                                string fileName,
                                                IRipProperties ripProperties,
                                                ScreenSizeUnit defaultUnit,
                                                IEnumerable<ISpotSetItem> spotSetItems,
                                                ISpotSetTool spotSetTool,
                                                ISpotColorPool spotColorPool,
                                                ref IImage rootImage)
        {
            IQuarorioResult quarorioResult = QuarorioResultFactory.GetSuccess();
            try
            {
              // Argument checks come before the static fields are overwritten, so a rejected call
              // leaves the previous services in place.
              if (string.IsNullOrEmpty(fileName) ||
                    rootImage == null ||
                    interop.HFTools == null)
                    return QuarorioResultFactory.GetErrorFromException(new ArgumentNullException());

                // These must be stored before AddOneChannel or AddCtLw run, because MakeImage
                // reaches UpdateChannels, which reads them.
                _defaultScreenUnit = defaultUnit;
                _spotSetItems = spotSetItems;
                _spotSetTool = spotSetTool;
                _spotColorPool = spotColorPool;

                if (!File.Exists(fileName))
                    return QuarorioResultFactory.GetErrorFromException(new ArgumentException());

                // The same path must not enter a combination twice, whether it is the root's own
                // file or one of its children.
                if (ExistAlreadyInCombination(fileName, rootImage))
                    return QuarorioResultFactory.GetCustomError(string.Format(QUARORIO.Localized.Resources.Properties.Resources.Error_AlreadyInCombination, fileName));

                string resultGetParamsXml = string.Empty;
                // The first request asks for complete info and raster info, so the screen angle
                // and size can later seed each channel's screen info.
                quarorioResult = TryToGetImageParameter(interop.HFTools, fileName, true, true, out resultGetParamsXml);
                if (!quarorioResult.Succeeded)
                    return quarorioResult;

                SourceImageDescription imgPropsFromFile = SourceImageDescriptionReader.CreateImageSourceDescription(resultGetParamsXml, ripProperties.DontRipPhotoshopEps);

                // A null description means the XML could not be turned into an image description.
                // The request is repeated without raster info before the file is rejected as not
                // an image.
                if (imgPropsFromFile == null)
                {
                    quarorioResult = TryToGetImageParameter(interop.HFTools, fileName, true, false, out resultGetParamsXml);
                    if (!quarorioResult.Succeeded)
                        return quarorioResult;

                    imgPropsFromFile = SourceImageDescriptionReader.CreateImageSourceDescription(resultGetParamsXml, ripProperties.DontRipPhotoshopEps);

                    if (imgPropsFromFile == null)
                        return QuarorioResultFactory.GetCustomError(string.Format(QUARORIO.Localized.Resources.Properties.Resources.Error_AddFileToImage_FileIsNotImage, fileName));
                }

                quarorioResult = QuarorioResultFactory.GetCustomError(string.Format(QUARORIO.Localized.Resources.Properties.Resources.Error_AddFileToImage_Universal_File, fileName));
                // The pixel sizes are compared only for single-channel files. For example, a
                // 1-channel 2000x1500 file joins a 2000x1500 root as a channel, while 2000x1501
                // falls through to the CT/LW test and then to the error.
                if (imgPropsFromFile.Channels == 1 && SameImageSizes(imgPropsFromFile, rootImage)) // one channel image
                    quarorioResult = AddOneChannel(interop, imgPropsFromFile, ref rootImage);
                else if ((ImageTool.IsCTImageFormat(imgPropsFromFile.FileTypeEnum) && HasLw(rootImage)) ||
                         (ImageTool.IsLW(imgPropsFromFile.FileTypeEnum) && HasCt(rootImage)))
                    quarorioResult = AddCtLw(interop, imgPropsFromFile, interop.HFTools, ripProperties, ref rootImage);
                else
                    quarorioResult = QuarorioResultFactory.GetCustomError(string.Format(QUARORIO.Localized.Resources.Properties.Resources.Error_AddFileToImage_Universal, fileName));
            }
            catch (Exception ex)
            {
                // The exception message is traced with the class and method name before it becomes
                // the returned error result.
                System.Diagnostics.Trace.TraceError($"{nameof(ImageEnhancer)}: {nameof(AddFileToImage)}: {ex.Message}");

                quarorioResult = QuarorioResultFactory.GetErrorFromException(ex);
            }

            return quarorioResult;
        }

        /// <summary>
        /// Builds an InputParams request for one file, sends its XML to ImageGetParams, and returns
        /// the reply XML through the out parameter. COM, not-implemented and any other exception
        /// each become an error result. An empty reply is reported as the file not being an image.
        /// </summary>
        private static IQuarorioResult TryToGetImageParameter(IInteropHFTools hfTools, string fileName, bool getCompleteInfo, bool getRasterInfo, out string resultGetParamsXml)
        {
            Utilities.InputParams inputParamsForCombination = new Utilities.InputParams();
            inputParamsForCombination.FilePathName = fileName;
            inputParamsForCombination.CompleteInfo = getCompleteInfo;
            inputParamsForCombination.RasterInfo = getRasterInfo;

            // The out value is set to empty before the call, so callers see an empty string when
            // the native call throws.
            resultGetParamsXml = string.Empty;

            try
            {
                hfTools.ImageGetParams(inputParamsForCombination.SaveToXML(), out resultGetParamsXml);
            }
            catch (System.Runtime.InteropServices.COMException comex)
            {
                return QuarorioResultFactory.GetErrorFromException(comex);
            }
            catch (NotImplementedException nex)
            {
                return QuarorioResultFactory.GetErrorFromException(nex);
            }
            catch (Exception ex)
            {
                return QuarorioResultFactory.GetErrorFromException(ex);
            }

            if (string.IsNullOrEmpty(resultGetParamsXml))
                return QuarorioResultFactory.GetCustomError(string.Format(QUARORIO.Localized.Resources.Properties.Resources.Error_AddFileToImage_FileIsNotImage, fileName));

            return QuarorioResultFactory.GetSuccess();
        }

        /// <summary>
        /// Removes imageToRemove from rootImage's children and repairs the root. Both images must
        /// be non-null, the root must have at least two children, and the image must be one of
        /// them. When every image child has at most one channel, the one-channel path is taken;
        /// otherwise the CT/LW path is used. Exceptions are logged and returned as results.
        /// </summary>
        public static IQuarorioResult RemoveFileFromImage(IInterop interop, IImage imageToRemove, IInteropHFTools hfTools, IRipProperties ripProperties, ref IImage rootImage)
        {
            IQuarorioResult quarorioResult = QuarorioResultFactory.GetSuccess();

            try
            {
                // when this condition is true then we can't remove the file.
                if (imageToRemove == null ||
                    rootImage == null)
                    return QuarorioResultFactory.GetErrorFromException(new ArgumentNullException());

                // A root with zero or one child is not a combination that can lose a file, so an
                // error is returned instead.
                int childImagesCount = rootImage.ReadOnlyChildsList.Count;
                if (childImagesCount == 0 ||
                    childImagesCount == 1)
                    return QuarorioResultFactory.GetCustomError(QUARORIO.Localized.Resources.Properties.Resources.Error_RemoveFileFromImage_OneFile);

                if (!PartOfImage(imageToRemove, rootImage))
                    return QuarorioResultFactory.GetCustomError(QUARORIO.Localized.Resources.Properties.Resources.Error_RemoveFileFromImage_Universal);

                if (OneChannelCombination(rootImage))
                    return RemoveOneChannelImage(imageToRemove, ref rootImage);

                quarorioResult = RemoveCtLwImage(interop, imageToRemove, hfTools, ripProperties, ref rootImage);
            }
            catch (Exception ex)
            {
                System.Diagnostics.Trace.TraceError($"{nameof(ImageEnhancer)}: {nameof(RemoveFileFromImage)}: {ex.Message}");

                quarorioResult = QuarorioResultFactory.GetErrorFromException(ex);
            }

            return quarorioResult;
        }

        /// <summary>
        /// Clears the spot colour services so that a later UpdateChannels skips the spot lookup
        /// until AddFileToImage stores new ones.
        /// </summary>
        public static void ResetStaticMembers_ForTest()
        {
            _spotSetItems = null;
            _spotSetTool = null;
            _spotColorPool = null;
        }
        #endregion Public Methods

        #region Private Methods

        /// <summary>
        /// Merges a CT or LW file into the root. The tools compute the combined description for all
        /// current files plus the new one, and the root takes that description and its channel
        /// maps. The root's children are then rebuilt as the former root (if it was still a plain
        /// file), the existing image children and the new image. Last, the per-child lookup tables
        /// and resolution scales are rebuilt.
        /// </summary>
        private static IQuarorioResult AddCtLw(IInterop interop, SourceImageDescription imgPropsFromFile, IInteropHFTools hfTools, IRipProperties ripProperties, ref IImage rootImage)
        {
            string combineXml = string.Empty;
            // take the file path and other file and send it to CP DLL for the combination getParams and make a SourceImageDescription from the xml
            if (!TryToCombineCTLW(imgPropsFromFile.FileInfoList[0].FilePathName, rootImage, hfTools, ref combineXml))
                return QuarorioResultFactory.GetCustomError(string.Format(QUARORIO.Localized.Resources.Properties.Resources.Error_AddFileToImage_Universal_File, imgPropsFromFile.FileInfoList[0].FilePathName));

            // The combined XML describes the whole combination. It is turned into an image through
            // MakeImage only to obtain channels and maps that the root can take over.
            SourceImageDescription rootImageProps = SourceImageDescriptionReader.CreateImageSourceDescription(combineXml, ripProperties.DontRipPhotoshopEps);
            if (rootImageProps == null)
                return QuarorioResultFactory.GetCustomError(QUARORIO.Localized.Resources.Properties.Resources.Error_AddFileToImage_Universal);

            // Both images are clones of the root as it was before this call, so they carry its
            // children. This is why the new image's children are cleared below.
            IImage rootChildImage = MakeImage(interop, rootImageProps, rootImage);
            IImage newImage = MakeImage(interop, imgPropsFromFile, rootImage);

            IComposite composite = newImage as IComposite;
            if (composite == null)
                return QuarorioResultFactory.GetCustomError(QUARORIO.Localized.Resources.Properties.Resources.Error_AddFileToImage_Universal);
            // need to remove all childs from the new parent cause when save it to xml, then it will save all childs
            composite.RemoveAll();

            // save the rootImage child
            List<IImage> rootImageChilds = new List<IImage>();
            // A root that still has its own file path is not yet a combination. It is cloned into
            // the first child before its fields are overwritten below, and the clone's offsets are
            // zeroed so the child sits at the combination's origin.
            if (!string.IsNullOrEmpty(rootImage.FilePathName))
            {
                rootImageChilds.Add(rootImage.Clone() as IImage);
                rootImageChilds[0].Layout.OffsetX = 0;
                rootImageChilds[0].Layout.OffsetY = 0;
            }

            // The existing children are copied into a separate list before parent.RemoveAll below,
            // so they can be added back after the root is cleared.
            IList<IJobElement> rootImagesChilds = rootImage.ReadOnlyChildsList;
            foreach (IJobElement childOfRootImage in rootImagesChilds ?? Enumerable.Empty<IJobElement>())
            {
                if (childOfRootImage is IImage)
                    rootImageChilds.Add(childOfRootImage as IImage);
            }

            rootImageChilds.Add(newImage);

            // BEGIN build new rootImage
            rootImage.SourceImageDescription = rootChildImage.SourceImageDescription;
            // Together with the lines around it, this turns the root into a combination: no own
            // file, the combined channel maps, and the same combine type ID that
            // MakeCombinationRoot also sets.
            rootImage.DestCh2SrcChMap = rootChildImage.DestCh2SrcChMap;
            rootImage.SrcCh2DestChMap = rootChildImage.SrcCh2DestChMap;
            rootImage.FilePathName = string.Empty;
            rootImage.SourceImageDescription.FileTypeEnum = FileType.fileCombine;
            rootImage.SourceImageDescription.FileTypeID = new Guid("934352AE-EB53-424B-93DA-240DFF5685B6");
            // Children are re-added in list order, so a former root clone gets index 0 and the new
            // image the last index. BuildChild2ParentImageChannelsLUT looks these indices up.
            IComposite parent = rootImage;
            parent.RemoveAll();
            foreach (IImage child in rootImageChilds)
            {
                parent.AddChild(child);
            }
            // END build new rootImage

            // BEGIN build childs image channels LUTs
            foreach (IImage child in rootImageChilds)
            {
                // Each child's channels are mapped onto the combined description's file list,
                // which fills rootImage.SrcCh2DestChMap.
                BuildChild2ParentImageChannelsLUT(child, rootImage);
            }
            // END build childs image channels LUTs

            FixResolutions(rootImage);

            return QuarorioResultFactory.GetSuccess();
        }

        /// <summary>
        /// Uses exact, case-sensitive string equality on paths. The root's own path is checked
        /// first, then every child's path.
        /// </summary>
        private static bool ExistAlreadyInCombination(string fileName, IImage rootImage)
        {
            if (rootImage.FilePathName == fileName)
                return true;

            foreach (IJobElement childOfRootImage in rootImage.ReadOnlyChildsList)
            {
                if (childOfRootImage.FilePathName == fileName)
                    return true;
            }

            return false;
        }

        /// <summary>
        /// Sets each image child's layout scale so that its resolution matches the root's. Values
        /// not already in cm are divided by 2.54, and the unit is read from X only for both axes.
        /// For example, a 300 dpi root becomes 118.11/cm and a 150 dpi child 59.06/cm; after
        /// rounding these differ, so ScaleX = 100 * 118.11 / 59.06 = 200. Equal rounded values
        /// leave the scale untouched. A child with zero resolution stops the loop with an error,
        /// leaving the children after it unscaled.
        /// </summary>
        private static IQuarorioResult FixResolutions(IImage rootImage)
        {
            double ResX = rootImage.SourceImageDescription.ResolutionX, ResY = rootImage.SourceImageDescription.ResolutionY;

            // convert inch resolution to cm resolution - we need same units of measurement for the calculation
            if (rootImage.SourceImageDescription.ResolutionUnitX != ResolutionUnit.cm)
            {
                ResX /= 2.54;
                ResY /= 2.54;
            }

            foreach (IJobElement childOfRootImage in rootImage.ReadOnlyChildsList)
            {
                if (childOfRootImage is IImage childImage)
                {
                    double childResX = childImage.SourceImageDescription.ResolutionX;
                    double childResY = childImage.SourceImageDescription.ResolutionY;

                    if (0 == childResX || 0 == childResY)
                        return QuarorioResultFactory.GetErrorFromException(new ArgumentNullException());

                    // convert inch resolution to cm resolution - we need same units of measurement for the calculation
                    if (childImage.SourceImageDescription.ResolutionUnitX != ResolutionUnit.cm)
                    {
                        childResX /= 2.54;
                        childResY /= 2.54;
                    }

                    // The comparison uses values rounded to whole units, so a small difference
                    // such as 118.11 against 118.3 keeps the existing scale.
                    if (Rounder.Round(ResX, 0) != Rounder.Round(childResX, 0))
                        childImage.Layout.ScaleX = 100 * (ResX / childResX);

                    if (Rounder.Round(ResY, 0) != Rounder.Round(childResY, 0))
                        childImage.Layout.ScaleY = 100 * (ResY / childResY);
                }
            }

            return QuarorioResultFactory.GetSuccess();
        }

        /// <summary>
        /// Adds entries to the parent's SrcCh2DestChMap for one child. For each child channel, in
        /// enumeration order, the first parent file-info entry with the same channel type is
        /// linked, and spot colours must also match by colour name. For example, if the parent's
        /// file list is cyan, magenta, yellow, black, spot "A", and child 1 has channels black and
        /// spot "A", the entries are [3][1] = [0] and [4][1] = [1]. Children not found in the
        /// parent's list get no entries.
        /// </summary>
        private static void BuildChild2ParentImageChannelsLUT(IImage image, IImage parentImage)
        {
            int childIndex = ((IComposite)parentImage).ChildsList.IndexOf(image);
            if (childIndex < 0)
                return;

            // This is the child channel's position, the destination index stored in the table. It
            // advances for every channel, including channels that found no parent match.
            int destChannelIndex = 0;
            IEnumerator<IChannel> channelEnumerator = image.Channels.GetEnumerator();
            channelEnumerator.Reset();
            channelEnumerator.MoveNext();

            do //iterate child channels
            {
                for (int parentImageChannelIndex = 0; parentImageChannelIndex < parentImage.SourceImageDescription.FileInfoList.Count; parentImageChannelIndex++)
                { // find a match in the parents list of channels
                    if (parentImage.SourceImageDescription.FileInfoList[parentImageChannelIndex].ChannelType == channelEnumerator.Current.ColorDefinition.ChannelColor)
                    {
                        if (parentImage.SourceImageDescription.FileInfoList[parentImageChannelIndex].ChannelType != ChannelType.SpotColor ||
                            (parentImage.SourceImageDescription.FileInfoList[parentImageChannelIndex].ChannelType == ChannelType.SpotColor && parentImage.SourceImageDescription.FileInfoList[parentImageChannelIndex].ColorName == channelEnumerator.Current.ColorDefinition.ColorName))
                        {
                            // create one directional mapping between the two images; one 2 many mapping (children to 1 parent)
                            AddLUTEntry(parentImage.SrcCh2DestChMap, parentImageChannelIndex, childIndex, destChannelIndex);
                            // Only the first matching parent entry is used, so a child channel is
                            // mapped to a single parent source index.
                            break;
                        }
                    }
                }

                destChannelIndex++;

            } while (channelEnumerator.MoveNext());
        }

        /// <summary>
        /// Records that parent source channel indexInParentSource feeds channel destDescrIndex of
        /// child childsIndex, in a nested map of parent source index, then child index, then a list
        /// of destination channels. Missing levels are created on first use, and a destination
        /// index already in the list is not added again.
        /// </summary>
        private static void AddLUTEntry(IDictionary<int, Dictionary<int, List<int>>> dictionary, int indexInParentSource, int childsIndex, int destDescrIndex)
        {
            if (!dictionary.ContainsKey(indexInParentSource))
            { // create the source entry using the first child image,since it is the first child image we add
                var childImgToDestChannelMapping = new List<int> { destDescrIndex };
                var childImgMapping = new Dictionary<int, List<int>> { { childsIndex, childImgToDestChannelMapping } };
                dictionary.Add(indexInParentSource, childImgMapping);
            }
            else if (dictionary.ContainsKey(indexInParentSource))
            { // add a mapping to child image channel
                if (!dictionary[indexInParentSource].ContainsKey(childsIndex))
                {// if the argument imageMapping does not contain the child image then add that child
                    List<int> temp = new List<int> { destDescrIndex };
                    dictionary[indexInParentSource].Add(childsIndex, temp);
                }
                else if (dictionary[indexInParentSource].ContainsKey(childsIndex) && !dictionary[indexInParentSource][childsIndex].Contains(destDescrIndex))
                { // else if the argument imageMapping does contain the child image but the list has not the requested destination channel then add it to childImgToDestChannelMapping
                    dictionary[indexInParentSource][childsIndex].Add(destDescrIndex);
                }
            }
        }

        /// <summary>
        /// Collects the root's own path (if any), every child's non-empty path and, if given, the
        /// extra file, then asks ImageGetParamsCombination for the combined description. Any
        /// exception or an empty reply returns false and leaves combineXml unchanged.
        /// FixCombinationRest passes an empty fileName to describe only the remaining files.
        /// </summary>
        private static bool TryToCombineCTLW(string fileName, IImage rootImage, IInteropHFTools hfTools, ref string combineXml)
        {
            // make the list with 2 CT img files
            List<string> listFilePaths = new List<string>();
            if (!string.IsNullOrEmpty(rootImage.FilePathName))
                listFilePaths.Add(rootImage.FilePathName);

            IList<IJobElement> childOfRootImage = rootImage.ReadOnlyChildsList;
            if (childOfRootImage != null)
            {
                foreach (IJobElement job in childOfRootImage)
                {
                    if (!string.IsNullOrEmpty(job.FilePathName))
                        listFilePaths.Add(job.FilePathName);
                }
            }

            if (!string.IsNullOrEmpty(fileName))
                listFilePaths.Add(fileName);

            // The request lists the files in the order collected here, starting with the root or
            // its first child.
            string xmlForGetParamsCombination = MakeXmlForGetParamsCombination(listFilePaths);
            string resultCombineXml = string.Empty;


            try
            {
                hfTools.ImageGetParamsCombination(xmlForGetParamsCombination, out resultCombineXml);
            }
            catch (Exception)
            {
                return false;
            }

            if (string.IsNullOrEmpty(resultCombineXml))
                return false;

            combineXml = resultCombineXml;

            return true;
        }

        /// <summary>
        /// Joins the paths with "|" into the request's single FilePathName field, for example
        /// "a.tif" and "b.lw" become "a.tif|b.lw", and returns the request serialized as XML.
        /// </summary>
        private static string MakeXmlForGetParamsCombination(List<string> fileNames)
        {
            Utilities.InputParams inputParamsForCombination = new Utilities.InputParams();
            StringBuilder fileNamesSb = new StringBuilder();

            // join the list with the "|" separator - needed for the CP function that send the xml string
            foreach (string fileName in fileNames)
            {
                if (fileNamesSb.Length > 0)
                    fileNamesSb.Append("|");

                fileNamesSb.Append(fileName);
            }
            inputParamsForCombination.FilePathName = fileNamesSb.ToString();
            return inputParamsForCombination.SaveToXML();
        }

        /// <summary>
        /// Adds a single-channel file as one more channel of the root. A root without children is
        /// first turned into a combination whose only child is its former self. The new image is
        /// cloned from that first child. The call order matters: GetAllChannels reads the child
        /// count before the new image is added, and FixFileListForOneChannel appends file infos in
        /// the same order as the channels.
        /// </summary>
        private static IQuarorioResult AddOneChannel(IInterop interop, SourceImageDescription imgPropsFromFile, ref IImage rootImage)
        {
            if (rootImage.ReadOnlyChildsList.Count == 0)
            {
                // BEGIN build root and image
                IQuarorioResult statusResult = MakeCombinationRoot(ref rootImage);
                if (statusResult.IsError)
                    return statusResult;
            }

            // Cloning the first child, not the root, gives the new image a single-file image's
            // settings instead of the combination's children.
            IImage newImage = MakeImage(interop, imgPropsFromFile, rootImage.ReadOnlyChildsList[0] as IImage);
            if(newImage != null)
                rootImage.Channels = GetAllChannels(newImage, rootImage);

            // The file infos are appended in the same order as the channels. RemoveOneChannelImage
            // relies on a file info and a root channel sharing the same index.
            FixFileListForOneChannel(imgPropsFromFile, ref rootImage);

            IComposite parent = rootImage;
            if (parent == null)
                throw new ArgumentException();

            if (!parent.AddChild(newImage))
                return QuarorioResultFactory.GetCustomError(QUARORIO.Localized.Resources.Properties.Resources.Error_AddFileToImage_Universal);

            return QuarorioResultFactory.GetSuccess();
        }
        
        /// <summary>
        /// Creates a new image from copyImage with the given description. It gets the first file
        /// info's path, a fresh ID, a layout constructed from copyImage's layout, the description's
        /// file name as its name, and channels rebuilt from the description. A null copyImage
        /// yields null.
        /// </summary>
        private static IImage MakeImage(IInterop interop, SourceImageDescription imgPropsFromFile, IImage copyImage)
        {
            if (copyImage == null)
                return null;

            IImage newImage = (IImage)copyImage.Clone();

            newImage.SourceImageDescription = imgPropsFromFile;
            newImage.FilePathName = imgPropsFromFile.FileInfoList[0].FilePathName;
            newImage.ID = Guid.NewGuid();

            ILayout childImageLayout = new Layout(copyImage.Layout);
            newImage.Layout = childImageLayout;

            newImage.Name = imgPropsFromFile.FileName;

            // Channels are rebuilt last, because UpdateChannels derives them from the
            // SourceImageDescription set just above.
            UpdateChannels(interop, ref newImage);

            return newImage;
        }

        /// <summary>
        /// Replaces the image's channels with new ones built from its file info list. Each channel
        /// gets an identity entry in DestCh2SrcChMap (channel i maps to [i]), and the
        /// source-to-destination map is emptied. Screen info is added where missing, and spot
        /// colours found in the colour database are resolved through the static spot services.
        /// Multi-ICC handling is applied at the end.
        /// </summary>
        private static void UpdateChannels(IInterop interop, ref IImage image)
        {
            List<IChannel> channelList = new List<IChannel>();
            int channelIndex = 0;

            image.DestCh2SrcChMap.Clear();
            image.SrcCh2DestChMap.Clear();

            foreach (IChannel copyChannel in GetNewChannels(image.SourceImageDescription))
            {
                channelList.Add(copyChannel);

                List<int> indexInParentSrcChannelArray = new List<int> { channelIndex };

                image.DestCh2SrcChMap.Add(channelIndex, indexInParentSrcChannelArray);
                ++channelIndex;

                // New screen info starts as unknown with angle and frequency 0 in the default
                // unit. It is overwritten only when the description carries raster parameters.
                if (copyChannel.ScreenInfo == null)
                {
                    if (copyChannel.AddScreenInfo()) //Add a screeninfo to the channel
                    {

                        copyChannel.ScreenInfo.ModeOfLastSearch = SearchMode.SearchNone;
                        copyChannel.ScreenInfo.FreqUnit = _defaultScreenUnit;

                        copyChannel.ScreenInfo.ScreenAngle = 0.0;
                        copyChannel.ScreenInfo.ScreenFreq = 0.0;
                        copyChannel.ScreenInfo.ScreenType = ScreenState.Unknown;

                        //find screen info from fileinfo
                        ISourceImageDescription srcImageProps = image.SourceImageDescription;
                        if (srcImageProps.HasRasterParams == true)
                        {
                            //store information in channel
                            copyChannel.ScreenInfo.ScreenAngle = srcImageProps.RasterAngle;

                            // The raster size is converted from the unit reported in the file
                            // description to the default screen unit stored in the static field.
                            copyChannel.ScreenInfo.ScreenFreq =
                                UnitConverter.Convert(srcImageProps.RasterSize,
                                                      srcImageProps.RasterSizeUnit,/*this unit is given by the hotfolder*/
                                                      _defaultScreenUnit);
                            copyChannel.ScreenInfo.FreqUnit = _defaultScreenUnit;

                            // A non-negative angle with a positive size counts as a user screen.
                            // Otherwise the channel falls back to a default screen with angle 0
                            // and frequency 60.
                            if (srcImageProps.RasterAngle >= 0
                                && srcImageProps.RasterSize > 0.0)
                                copyChannel.ScreenInfo.ScreenType = ScreenState.ScreenUser;
                            else
                            {
                                copyChannel.ScreenInfo.ScreenType = ScreenState.ScreenDefault;
                                copyChannel.ScreenInfo.ScreenAngle = 0.0;
                                copyChannel.ScreenInfo.ScreenFreq = 60.0;
                            }
                        }
                    }//End AddScreenInfo
                }

                // begin spotSetTool part
                if (copyChannel.ColorDefinition != null &&
                    copyChannel.ColorDefinition.FoundInDB &&
                    string.IsNullOrEmpty(copyChannel.ColorDefinition.SpotColorDbPath) &&
                    copyChannel.ColorDefinition.ChannelColor == ChannelType.SpotColor &&
                    !string.IsNullOrEmpty(copyChannel.ColorDefinition.ColorName) &&
                    copyChannel.ColorDefinition.ColorType == ColorDefinition.colorType.defaultColor &&
                    _spotSetItems != null)
                {
                    // The colour is searched only when all the conditions above hold: a
                    // default-type spot colour with a name, marked as found in the database but
                    // with no database path, and spot set items present.
                    string spotColorName = copyChannel.ColorDefinition.ColorName;

                    List<ISpotSetItem> list = _spotSetTool.PrepareSpotSetItemList(_spotSetItems);

                    ColorDefinition copyColorDef = ((IDb3Connector)_spotColorPool).SearchColor(spotColorName, list, copyChannel.CxFColorDefinition, string.Empty);
                    // The database definition replaces the channel's, but it keeps the channel's
                    // print order, so the search result cannot reorder channels.
                    copyColorDef.PrintOrder = copyChannel.ColorDefinition.PrintOrder;

                    ColorDefinition definition = new ColorDefinition(copyColorDef) { FoundInDB = true };

                    copyChannel.ColorDefinition = definition;
                }
                // end spotSetTool part
            }
            // The channel list is assigned before the multi-ICC step so that step works on the new
            // channels.
            image.Channels = channelList;

            if (image != null)
                MultiIccChannelsModifier.ModifyImageChannels(image, interop);
        }

        /// <summary>
        /// Appends a copy of each file info from the added file to the root's file list. This keeps
        /// one file info per channel appended by GetAllChannels.
        /// </summary>
        private static void FixFileListForOneChannel(SourceImageDescription imgPropsFromFile, ref IImage copyImage)
        {
            foreach (IFileInfo newChannelFileInfo in imgPropsFromFile.FileInfoList)
            {
                copyImage.SourceImageDescription.FileInfoList.Add(new SourceImageDescription.FileInfo(newChannelFileInfo));
            }
        }


        /// <summary>
        /// Returns the root's channels followed by the child's channels and records the root maps
        /// for each appended channel. Non-multi-ICC spot colours get print orders above the highest
        /// existing one. For example, if the root's highest print order is 4 and the child has one
        /// spot channel, that channel gets 5. Appended channel i (the root index) maps to [i] in
        /// DestCh2SrcChMap, and to the child's channel position under the current child count in
        /// SrcCh2DestChMap.
        /// </summary>
        private static List<IChannel> GetAllChannels(IImage childImage, IImage rootImage)
        {
            List<IChannel> resultList = new List<IChannel>();

            int highestChannelPrintOrder = 0;
            foreach (IChannel channel in rootImage.Channels)
            {
                resultList.Add(channel);

                // Keeps the maximum print order seen among the root's channels.
                highestChannelPrintOrder = highestChannelPrintOrder > channel.ColorDefinition.PrintOrder ? highestChannelPrintOrder : channel.ColorDefinition.PrintOrder;
            }

            // The appended channels continue the root's indices. With 4 root channels, the first
            // child channel becomes index 4.
            int childImageIndex = resultList.Count;
            // The child count is read before the new image is added to the root, and it is used as
            // the child key in SrcCh2DestChMap.
            int childsCount = rootImage.ReadOnlyChildsList.Count;
            int countChannel = 0;
            foreach (IChannel copyChannel in new List<IChannel>(childImage.Channels))//Attention: we work with a copy of the channnels. We don't have to change the printOrder in the childImage
            {
                if (copyChannel.ColorDefinition.ChannelColor == ChannelType.SpotColor &&
                    copyChannel.ColorDefinition.IsMultiICC == false)
                {
                    highestChannelPrintOrder++;
                    copyChannel.ColorDefinition.PrintOrder = highestChannelPrintOrder;
                }

                resultList.Add(copyChannel);

                List<int> indexInParentSrcChannelArray = new List<int> { childImageIndex };
                rootImage.DestCh2SrcChMap.Add(childImageIndex, indexInParentSrcChannelArray);
                rootImage.SrcCh2DestChMap[childImageIndex] = new Dictionary<int, List<int>>();
                rootImage.SrcCh2DestChMap[childImageIndex][childsCount] = new List<int>();
                rootImage.SrcCh2DestChMap[childImageIndex][childsCount].Add(countChannel);

                ++childImageIndex;
                ++countChannel;
            }

            return resultList;
        }

        /// <summary>
        /// Creates one channel per file info, with CMYK colour values taken from the channel type:
        /// 100 for its own ink and 0 for the others, and all zero for other types. Names are set in
        /// order: cyan, magenta and yellow get fixed names and black gets the file name; a
        /// file-info colour name overrides these; a 1-bit image uses the file name for every
        /// channel. Spot colour channels also take the chosen name as their colour name.
        /// </summary>
        private static List<IChannel> GetNewChannels(ISourceImageDescription imgPropsFromFile)
        {
            List<IChannel> result = new List<IChannel>();

            // cycle through all source image channels
            foreach (IFileInfo fi in imgPropsFromFile.FileInfoList)
            {
                string channelName = string.Empty;

                List<ColorVal> colorVals = new List<ColorVal>();
                switch (fi.ChannelType)
                {
                    case ChannelType.cyan:
                        colorVals.Add(new ColorVal(ChannelType.cyan, 100));
                        colorVals.Add(new ColorVal(ChannelType.magenta, 0));
                        colorVals.Add(new ColorVal(ChannelType.yellow, 0));
                        colorVals.Add(new ColorVal(ChannelType.black, 0));
                        channelName = "Cyan";
                        break;

                    case ChannelType.magenta:
                        colorVals.Add(new ColorVal(ChannelType.cyan, 0));
                        colorVals.Add(new ColorVal(ChannelType.magenta, 100));
                        colorVals.Add(new ColorVal(ChannelType.yellow, 0));
                        colorVals.Add(new ColorVal(ChannelType.black, 0));
                        channelName = "Magenta";
                        break;

                    case ChannelType.yellow:
                        colorVals.Add(new ColorVal(ChannelType.cyan, 0));
                        colorVals.Add(new ColorVal(ChannelType.magenta, 0));
                        colorVals.Add(new ColorVal(ChannelType.yellow, 100));
                        colorVals.Add(new ColorVal(ChannelType.black, 0));
                        channelName = "Yellow";
                        break;

                    case ChannelType.black:
                        colorVals.Add(new ColorVal(ChannelType.cyan, 0));
                        colorVals.Add(new ColorVal(ChannelType.magenta, 0));
                        colorVals.Add(new ColorVal(ChannelType.yellow, 0));
                        colorVals.Add(new ColorVal(ChannelType.black, 100));
                        channelName = imgPropsFromFile.FileName;
                        break;

                    default:
                        colorVals.Add(new ColorVal(ChannelType.cyan, 0));
                        colorVals.Add(new ColorVal(ChannelType.magenta, 0));
                        colorVals.Add(new ColorVal(ChannelType.yellow, 0));
                        colorVals.Add(new ColorVal(ChannelType.black, 0));
                        break;
                } // switch (fi.ChannelType)

                Channel channelDescription = new Channel();

                channelDescription.ID = Guid.NewGuid();
                channelDescription.ColorDefinition.ColorVal = colorVals;
                channelDescription.ColorDefinition.ChannelColor = fi.ChannelType;

                // A colour name from the file info wins over the fixed name, for example a spot
                // channel named "Gold" keeps "Gold".
                if (!string.IsNullOrEmpty(fi.ColorName))
                    channelName = fi.ColorName;

                if (imgPropsFromFile.BitsPerChannel == 1)
                    channelDescription.ChannelName = imgPropsFromFile.FileName;
                else
                    channelDescription.ChannelName = channelName;

                // Only spot colours carry a colour name, and BuildChild2ParentImageChannelsLUT and
                // UpdateChannels match them by that name.
                if (channelDescription.ColorDefinition.ChannelColor == ChannelType.SpotColor)
                    channelDescription.ColorDefinition.ColorName = channelName;

                result.Add(channelDescription);
            }

            return result;
        }

        #region LW_CT_kombination Helpers

        /// <summary>
        /// True when the image itself or any image child has an LW file type. Non-image children
        /// are ignored.
        /// </summary>
        private static bool HasLw(IImage image)
        {
            if (ImageTool.IsLW(image.SourceImageDescription.FileTypeEnum))
                return true;

            IList<IJobElement> childsOfImage = image.ReadOnlyChildsList;
            if (childsOfImage != null)
            {
                foreach (IJobElement childOfImage in childsOfImage ?? Enumerable.Empty<IJobElement>())
                {
                    if (childOfImage is IImage && ImageTool.IsLW((childOfImage as IImage).SourceImageDescription.FileTypeEnum))
                        return true;
                }
            }

            return false;
        }

        /// <summary>
        /// True when the image itself or any image child has a CT image format. Non-image children
        /// are ignored.
        /// </summary>
        private static bool HasCt(IImage image)
        {
            if (ImageTool.IsCTImageFormat(image.SourceImageDescription.FileTypeEnum))
                return true;

            IList<IJobElement> childsOfImage = image.ReadOnlyChildsList;
            if (childsOfImage != null)
            {
                foreach (IJobElement childOfImage in childsOfImage ?? Enumerable.Empty<IJobElement>())
                {
                    if (childOfImage is IImage && ImageTool.IsCTImageFormat((childOfImage as IImage).SourceImageDescription.FileTypeEnum))
                        return true;
                }
            }

            return false;
        }

        /// <summary>
        /// Compares only the pixel width and height of the new file with the root's description,
        /// not its resolution or channel count.
        /// </summary>
        private static bool SameImageSizes(SourceImageDescription imgPropsFromFile, IImage rootImage)
        {
            if ((imgPropsFromFile.XPixel != rootImage.SourceImageDescription.XPixel) ||
                (imgPropsFromFile.YPixel != rootImage.SourceImageDescription.YPixel))
                return false;

            return true;
        }

        /// <summary>
        /// Turns a plain root into a combination with one child, the root's former self under a new
        /// ID. The root loses its path and name, takes the combine file type and the same type ID
        /// used in AddCtLw, and gets SrcCh2DestChMap entries mapping each of its channels i to
        /// channel i of child 0. For example, 4 channels give {0:{0:[0]}, 1:{0:[1]}, 2:{0:[2]},
        /// 3:{0:[3]}}.
        /// </summary>
        private static IQuarorioResult MakeCombinationRoot(ref IImage rootImage)
        {
            // The clone is taken before the root's fields are cleared, so the child keeps the
            // original path, name, type and channels.
            IImage oldRoot = (IImage)rootImage.Clone();
            oldRoot.ID = Guid.NewGuid();

            /**Root image is now a combination */
            rootImage.FilePathName = string.Empty;
            // DestCh2SrcChMap is left unchanged here, so the root's existing channel entries stay
            // valid for the channels that GetAllChannels keeps.
            rootImage.Name = string.Empty;
            rootImage.SrcCh2DestChMap.Clear();
            rootImage.SourceImageDescription.FileTypeEnum = FileType.fileCombine;
            rootImage.SourceImageDescription.FileTypeID = new Guid("934352AE-EB53-424B-93DA-240DFF5685B6");

            //add new image mapping - on the channel level
            int indexOfChannels = 0;
            foreach (IChannel channel in rootImage.Channels)
            {
                // 1 image 4 channels , the prüf image have also 4 channels we neet to know in which order this cannneles must be painted
                //Prufoder image iteration  0 
                // we have now 5 images so have to ignore this kind of mapping
                rootImage.SrcCh2DestChMap[indexOfChannels] = new Dictionary<int, List<int>>();
                rootImage.SrcCh2DestChMap[indexOfChannels][0] = new List<int> { indexOfChannels };
                indexOfChannels++;
            }

            IComposite parent = rootImage;
            if (parent == null)
                throw new NullReferenceException();

            // important: cp will apply layout to children (scaled layout if scale is set) so we need to clear offsetX and offsetY before we scale
            // when the LW & CT combination item is part of the LW & CT combination  - layout is not saved, we need to reassign it now
            oldRoot.Layout.Reset();

            // The child's layout is reset before it is added, so the combination's own layout is
            // not applied to it twice.
            if (!parent.AddChild(oldRoot))
                return QuarorioResultFactory.GetCustomError(QUARORIO.Localized.Resources.Properties.Resources.Error_AddFileToImage_Universal);

            return QuarorioResultFactory.GetSuccess();
        }
        #endregion

        #region Remove Image

        /// <summary>
        /// Removes a single-file image from a one-channel combination. The file info with the same
        /// path is found in the root's file list, and that index is removed from the file list, the
        /// channel list and both root maps, with higher keys shifted down by one. The child is then
        /// removed, and if only one child is left, the root is replaced by it.
        /// </summary>
        private static IQuarorioResult RemoveOneChannelImage(IImage imageToRemove, ref IImage rootImage)
        {
            if (imageToRemove.SourceImageDescription.FileInfoList.Count != 1)
                return QuarorioResultFactory.GetCustomError(QUARORIO.Localized.Resources.Properties.Resources.Error_RemoveFileFromImage_Universal);

            // get the file info of the imageToRemove
            IFileInfo fileInfoToRemove = imageToRemove.SourceImageDescription.FileInfoList[0];

            // removing the whole file info from the root source description
            int index = -1;
            // The first file info with a matching path sets the index, which is also used as the
            // channel index below, because channels and file infos were appended in parallel.
            int currentIndex = 0;
            foreach (IFileInfo rootFileInfo in rootImage.SourceImageDescription.FileInfoList)
            {
                if (rootFileInfo.FilePathName == fileInfoToRemove.FilePathName)
                {
                    index = currentIndex;
                    break;
                }
                currentIndex++;
            }
            if (-1 == index)
                return QuarorioResultFactory.GetCustomError(QUARORIO.Localized.Resources.Properties.Resources.Error_RemoveFileFromImage_Universal);

            rootImage.SourceImageDescription.FileInfoList.RemoveAt(index);

            // removing the channel from the root Image channels list
            IList<IChannel> channelsForRemove = new List<IChannel>();
            // The channel list is rebuilt without the entry at the same index, so the channels
            // keep their order.
            int channelIndex = 0;
            foreach (IChannel channelInRootImage in rootImage.Channels)
            {
                if (channelIndex != index)
                    channelsForRemove.Add(channelInRootImage);
                channelIndex++;
            }
            rootImage.Channels = channelsForRemove;

            // the channel is removed from the rootImage Channel collection and the source image can be removed - now we can remove the channels mapping
            if (rootImage.DestCh2SrcChMap.ContainsKey(index))
            {
                // The loop below closes the gap left by the removed key. With keys 0 to 4 and
                // index 2: key 3 moves to 2, then key 4 to 3, ending with keys 0 to 3. Each moved
                // entry's first value is set to its new key.
                rootImage.DestCh2SrcChMap.Remove(index);
                // That's an important part of the fix - we need to fix the index entries in the dictionary
                for (channelIndex = index; channelIndex < rootImage.DestCh2SrcChMap.Count; channelIndex++)
                {
                    if (rootImage.DestCh2SrcChMap.ContainsKey(channelIndex + 1))
                    {
                        rootImage.DestCh2SrcChMap[channelIndex] = rootImage.DestCh2SrcChMap[channelIndex + 1];
                        rootImage.DestCh2SrcChMap.Remove(channelIndex + 1);
                        rootImage.DestCh2SrcChMap[channelIndex][0] = channelIndex;
                    }
                }
            }
            else
            { // assert
                System.Diagnostics.Trace.TraceError($"{nameof(ImageEnhancer)}: {nameof(RemoveOneChannelImage)}: {"rootImage.DestCh2SrcChMap.ContainsKey(index) did not found element."}");
            }

            if (rootImage.SrcCh2DestChMap.ContainsKey(index))
            {
                // Shifts the keys down as above. When a moved entry also has an inner key one
                // above its new outer key, that inner key is renamed to the outer key.
                rootImage.SrcCh2DestChMap.Remove(index);

                // That's an important part of the fix - we need to fix the index entries in the dictionary
                for (channelIndex = index; channelIndex < rootImage.SrcCh2DestChMap.Count; channelIndex++)
                {
                    if (rootImage.SrcCh2DestChMap.ContainsKey(channelIndex + 1))
                    {
                        rootImage.SrcCh2DestChMap[channelIndex] = rootImage.SrcCh2DestChMap[channelIndex + 1];
                        rootImage.SrcCh2DestChMap.Remove(channelIndex + 1);
                        if (rootImage.SrcCh2DestChMap[channelIndex].ContainsKey(channelIndex + 1))
                        {
                            rootImage.SrcCh2DestChMap[channelIndex][channelIndex] = rootImage.SrcCh2DestChMap[channelIndex][channelIndex + 1];
                            rootImage.SrcCh2DestChMap[channelIndex].Remove(channelIndex + 1);
                        }
                    }
                }
            }
            else
            { // assert
                System.Diagnostics.Trace.TraceError($"{nameof(ImageEnhancer)}: {nameof(RemoveOneChannelImage)}: {"rootImage.SrcCh2DestChMap.ContainsKey(index) did not found element."}");
            }

            // remove the image
            IComposite parent = rootImage;
            if (parent == null)
                return QuarorioResultFactory.GetCustomError(QUARORIO.Localized.Resources.Properties.Resources.Error_RemoveFileFromImage_Universal);
            if (!parent.RemoveChild(imageToRemove))
                return QuarorioResultFactory.GetCustomError(QUARORIO.Localized.Resources.Properties.Resources.Error_RemoveFileFromImage_Universal);

            // remove src section from the LUTs
            /* - there are no mappings in src to dest section anymore for our one child image architecture so we leave all mappings empty */

            // at this point of the algorithm the parent may contain only one child image - means that we need to replace the rootImage
            if ( parent.ChildsList.Count == 1)
            {
                // The root is replaced while its last child is still attached, because
                // ReplaceRootImage requires exactly one child. The child is detached afterwards.
                IQuarorioResult statusResult = ReplaceRootImage(ref rootImage);
                if (statusResult.IsError)
                    return statusResult;

                IJobElement childOfAParent = parent.ChildsList[0];
                if (!parent.RemoveChild(childOfAParent))
                    return QuarorioResultFactory.GetCustomError(QUARORIO.Localized.Resources.Properties.Resources.Error_RemoveFileFromImage_Universal);
            }

            return QuarorioResultFactory.GetSuccess();
        }

        /// <summary>
        /// Copies the only remaining child's path, name, description and a new DestCh2SrcChMap
        /// built from the child's into the root. The root keeps those child channels whose IDs
        /// appear among its own channels, in the root's order and without duplicates. The
        /// source-to-destination map is cleared, because a plain image has no children to map.
        /// </summary>
        private static IQuarorioResult ReplaceRootImage(ref IImage rootImage)
        {
            if (rootImage.ReadOnlyChildsList.Count != 1)
                return QuarorioResultFactory.GetCustomError(QUARORIO.Localized.Resources.Properties.Resources.Error_RemoveFileFromImage_Universal);

            IImage childImage = rootImage.ReadOnlyChildsList[0] as IImage;

            rootImage.FilePathName = childImage.FilePathName;
            rootImage.Name = childImage.Name;
            rootImage.SourceImageDescription = childImage.SourceImageDescription;
            rootImage.DestCh2SrcChMap = new Dictionary<int, List<int>>(childImage.DestCh2SrcChMap);
            IList<IChannel> channelList = new List<IChannel>();
            foreach (IChannel rootChannel in rootImage.Channels)
            {
                foreach (IChannel childChannel in childImage.Channels)
                {
                    if (rootChannel.ID == childChannel.ID && !channelList.Contains(childChannel))
                        channelList.Add(childChannel);
                }
            }
            rootImage.Channels = channelList;
            rootImage.SrcCh2DestChMap.Clear();

            return QuarorioResultFactory.GetSuccess();
        }

        /// <summary>
        /// True when no image child has more than one channel. Non-image children are ignored, and
        /// a root with no image children also yields true.
        /// </summary>
        private static bool OneChannelCombination(IImage rootImage)
        {
            foreach (IJobElement childOfRootImage in rootImage.ReadOnlyChildsList)
            {
                if (childOfRootImage is IImage childImage)
                {
                    int countChannel = 0;
                    foreach (IChannel channel in childImage.Channels)
                    {
                        countChannel++;
                    }

                    if (countChannel > 1)
                        return false;
                }
            }
            return true;
        }
        /// <summary>
        /// Checks whether the image is in the root's child list.
        /// </summary>
        private static bool PartOfImage(IImage imageToRemove, IImage rootImage)
        {
            return rootImage.ReadOnlyChildsList.Contains(imageToRemove);
        }

        /// <summary>
        /// Removes a child from a CT/LW combination. With more than two children and no LW image
        /// among the others, it is treated as a general removal. Otherwise the child is removed
        /// directly. A single remaining child then replaces the root; two or more are recombined
        /// through the native tools.
        /// </summary>
        private static IQuarorioResult RemoveCtLwImage(IInterop interop, IImage imageToRemove, IInteropHFTools hfTools, IRipProperties ripProperties, ref IImage rootImage)
        {
            // try to find CombineXml = combination CT + LW == LWCT
            /*
             * LWCT--CT
             *    \-LW
             */
            if (rootImage.ReadOnlyChildsList.Count > 2)
            {
                // Stays false unless some image child other than imageToRemove has an LW file
                // type. The loop stops at the first such child.
                bool hasLw = false;

                foreach (IJobElement childOfParent in rootImage.ReadOnlyChildsList)
                {
                    if (imageToRemove != childOfParent && childOfParent is IImage)
                        hasLw = ImageTool.IsLW((childOfParent as IImage).SourceImageDescription.FileTypeEnum);

                    if (hasLw)
                        break;
                }
                // false if the (file type == LW+CT ) - when false then remove the 3rd image from a list
                if (!hasLw)
                    return RemoveGeneralImage(imageToRemove, ref rootImage);
            }

            // The root is also the composite that holds the children.
            IComposite parent = rootImage;
            if (parent == null)
                return QuarorioResultFactory.GetErrorFromException(new ArgumentNullException());
            if (!parent.RemoveChild(imageToRemove))
                return QuarorioResultFactory.GetCustomError(QUARORIO.Localized.Resources.Properties.Resources.Error_RemoveFileFromImage_Universal);

            // combining the parent mapping for Parent -> Other file mapped

            if (rootImage.ReadOnlyChildsList.Count == 1)
            {
                // The root is replaced first while one child is still attached, then that child is
                // detached.
                IQuarorioResult statusResult = ReplaceRootImage(ref rootImage);

                if (statusResult.IsError)
                    return statusResult;

                IJobElement childOfAParent = rootImage.ReadOnlyChildsList[0];
                if (!parent.RemoveChild(childOfAParent))
                    return QuarorioResultFactory.GetCustomError(QUARORIO.Localized.Resources.Properties.Resources.Error_RemoveFileFromImage_Universal);
            }
            else
            {
                // With two or more children left, the combined description is recomputed from
                // their files.
                IQuarorioResult statusResult = FixCombinationRest(interop, hfTools, ripProperties, ref rootImage);
                if (statusResult.IsError)
                    return statusResult;
            }

            return QuarorioResultFactory.GetSuccess();
        }

        /// <summary>
        /// Removes a child without asking the native tools to recombine. One remaining child
        /// replaces the root; otherwise the root's channels and maps are rebuilt from the remaining
        /// children.
        /// </summary>
        private static IQuarorioResult RemoveGeneralImage(IImage imageToRemove, ref IImage rootImage)
        {
            IComposite parent = rootImage;
            if (parent == null)
                return QuarorioResultFactory.GetErrorFromException(new ArgumentNullException());

            //  getting the index of removedImage
            int indexOfRemovedImage = 0;
            // The index is read before removal, because after RemoveChild the image is no longer
            // found in the list.
            indexOfRemovedImage = parent.ChildsList.IndexOf(imageToRemove);

            if (!parent.RemoveChild(imageToRemove))
                return QuarorioResultFactory.GetCustomError(QUARORIO.Localized.Resources.Properties.Resources.Error_RemoveFileFromImage_Universal);

            // at this point of the algorithm the parent may contain only one child image - means that we need to replace the rootImage
            if (rootImage.ReadOnlyChildsList.Count == 1)
            {
                IQuarorioResult statusResult = ReplaceRootImage(ref rootImage);

                if (statusResult.IsError)
                    return statusResult;

                IJobElement childOfAParent = rootImage.ReadOnlyChildsList[0];
                if (!parent.RemoveChild(childOfAParent))
                    return QuarorioResultFactory.GetCustomError(QUARORIO.Localized.Resources.Properties.Resources.Error_RemoveFileFromImage_Universal);
            }
            else
            {
                IQuarorioResult statusResult = FixGeneralRest(ref rootImage, indexOfRemovedImage);
                if (statusResult.IsError)
                    return statusResult;
            }

            return QuarorioResultFactory.GetSuccess();
        }

        /// <summary>
        /// Rebuilds the root after a CT/LW removal from the files that remain. The tools compute a
        /// new combined description for them, the root takes the description and identity channel
        /// maps from an image made from it, and each child's lookup table and resolution scale are
        /// rebuilt. It needs at least two children.
        /// </summary>
        private static IQuarorioResult FixCombinationRest(IInterop interop, IInteropHFTools hfTools, IRipProperties ripProperties, ref IImage rootImage)
        {
            IList<IJobElement> rootImageChilds = rootImage.ReadOnlyChildsList;

            if (rootImageChilds.Count < 2)
                return QuarorioResultFactory.GetCustomError(QUARORIO.Localized.Resources.Properties.Resources.Error_RemoveFileFromImage_Universal);

            string combineXml = string.Empty;
            // An empty file name makes TryToCombineCTLW describe only the root's remaining
            // children.
            if (!TryToCombineCTLW(string.Empty, rootImage, hfTools, ref combineXml))
                return QuarorioResultFactory.GetCustomError(QUARORIO.Localized.Resources.Properties.Resources.Error_RemoveFileFromImage_Universal);

            SourceImageDescription rootImageProps = SourceImageDescriptionReader.CreateImageSourceDescription(combineXml, ripProperties.DontRipPhotoshopEps);
            if (rootImageProps == null)
                return QuarorioResultFactory.GetCustomError(QUARORIO.Localized.Resources.Properties.Resources.Error_RemoveFileFromImage_Universal);

            IImage rootChildImage = MakeImage(interop, rootImageProps, rootImage);

            // BEGIN build new rootImage
            rootImage.SourceImageDescription = rootChildImage.SourceImageDescription;
            // The destination map comes from the temporary image, and the source map is cleared so
            // the loop below can rebuild it from scratch.
            rootImage.DestCh2SrcChMap = rootChildImage.DestCh2SrcChMap;
            rootImage.SrcCh2DestChMap.Clear();
            // END root image part

            // BEGIN build rootImages childs image channels LUTs
            foreach (IJobElement rootImageChild in rootImageChilds)
            {
                if (rootImageChild is IImage)
                    BuildChild2ParentImageChannelsLUT(rootImageChild as IImage, rootImage);
            }
            // END build childs image channels LUTs

            FixResolutions(rootImage);

            return QuarorioResultFactory.GetSuccess();
        }

        /// <summary>
        /// Rebuilds the root after a general removal. It keeps only the root channels whose IDs
        /// still belong to a remaining child, makes DestCh2SrcChMap an identity map over them,
        /// clears SrcCh2DestChMap, and rebuilds each child's lookup table. It needs at least two
        /// children.
        /// </summary>
        private static IQuarorioResult FixGeneralRest(ref IImage rootImage, int indexOfRemovedImage)
        {
            IList<IJobElement> rootImageChilds = rootImage.ReadOnlyChildsList;

            if (rootImageChilds.Count < 2)
                return QuarorioResultFactory.GetCustomError(QUARORIO.Localized.Resources.Properties.Resources.Error_RemoveFileFromImage_Universal);

            // BEGIN update channels
            IList<IChannel> channels = new List<IChannel>();
            // A root channel survives only if a remaining image child has a channel with the same
            // ID. The child's instance is kept, in the root's order, and duplicates are skipped.
            foreach (IChannel channelInRootImage in rootImage.Channels)
            {
                foreach (IJobElement child in rootImage.ReadOnlyChildsList)
                {
                    if (child is IImage)
                    {
                        foreach (IChannel childImageChannel in (child as IImage).Channels)
                        {
                            if (channelInRootImage.ID == childImageChannel.ID && !channels.Contains(childImageChannel))
                                channels.Add(childImageChannel);
                        }
                    }
                }
            }
            rootImage.Channels = channels;
            // END update channels

            /* the src to dest LUT entry will be invalided automatically - in rootImage.SrcCh2DestChMap there is not Entry to child - recreate - still valid
             * the dest to src LUT entry has to be removed and entries recreated */

            // BEGIN update rootImages LUTs
            rootImage.DestCh2SrcChMap = new Dictionary<int, List<int>>();
            int channelIndex = 0;
            foreach (IChannel channel in rootImage.Channels)
            { // create the dest to src LUT entry - the first img has not a valid mapping entry at this point so changing is needed anyway so create entry points directly to root images channel
                List<int> destCh2SrcChMap = new List<int> { channelIndex };
                rootImage.DestCh2SrcChMap.Add(channelIndex, destCh2SrcChMap);
                channelIndex++;
            }

            rootImage.SrcCh2DestChMap.Clear();
            // END update rootImages LUTs

            // BEGIN build rootImages childs image channels LUTs
            foreach (IJobElement rootImageChild in rootImageChilds)
            {
                if (rootImageChild is IImage)
                    BuildChild2ParentImageChannelsLUT(rootImageChild as IImage, rootImage);
            }
            // END build childs image channels LUTs

            return QuarorioResultFactory.GetSuccess();
        }
        #endregion Remove Image

        #endregion Private Methods
    }
}
