/*
 * Post-processes a combined image whose children come from TIFF-IT or SCITEX page, LW and HC files
 * and from other source files. ModifyImagesProperties rebuilds both channel maps: DestCh2SrcChMap
 * becomes an identity map over the parent's file info list, and SrcCh2DestChMap is refilled child
 * by child from matches on channel type and spot colour name. In between, it scales LW and HC
 * children to the resolution of a child that is neither a page nor LW/HC. It also copies the page
 * child's CT offsets into such other children, converted through the constructor's unit
 * dictionary. The two type-test helpers decide which role each child plays.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Text;

using QUARORIO.Caching.Interfaces;

using QUARORIO.BasicTypes.Types;
using QUARORIO.CPTypes.StaticFct;
using QUARORIO.CPTypes.ImageTypes;
using QUARORIO.Tools.XML;
using QUARORIO.CPTypes.QuarorioResult;

using QUARORIO.Caching.Globals;

using QUARORIO.Caching.Attributes;

namespace QUARORIO.Caching.Controllers
{

	/// <summary>
	/// Accepts proof-type single-file images that contain a SCITEX sub-image, and also any image
	/// flagged as multi-file and multichannel.
	/// </summary>
	[CombinedImagePostProcessor(Active = true)]
    internal sealed class Combined_TIFFIT_SCITEX_PostProcessor : CombinedImagePostProcessorBase
    {
        #region Fields
        /// <summary>
        /// Gets all available length units. The keys id's across the members
        /// </summary>
        private Dictionary<LengthUnit, Guid> _unitList;
        /// <summary>
        /// Gets the default unit ID.
        /// </summary>
        /// <value>The default unit ID.</value>
        private Guid _defaultUnitID;
        private List<ChannelType> _channelTypeList = new List<ChannelType>();
        private List<string> _colorNameList = new List<string>();
        private List<string> _fileNameList = new List<string>();
        #endregion Fields

        #region Methods       
        
        /// <summary>
        /// Builds the index relation between the current index in current source files array
        /// and parent source files array (the indexes could differ because all channels are aggregated
        /// in the root source file)
        /// </summary>
        private IQuarorioResult BuildChild2ParentImageChannelsLUT(IImage image, IImage parentImage)
        {           
            Trace.WriteLineIf(CacheGlobal.GeneralTraceSwitch.Level == TraceLevel.Info,
                this + ".BuildChild2ParentImageChannelsLUT()");

            int indexOfImageInParent = -1;
            // IndexOf returns the image's position among all children, images or not; that
            // position becomes the child key of the map.
            indexOfImageInParent = parentImage.ChildsList.IndexOf(image);

            // An image that is not a child gets an error result and a console message, and no
            // entries are added for it.
            if (indexOfImageInParent < 0)
            {
                Console.WriteLine("not a child");
                return QuarorioResultFactory.GetError(QuarorioResultType.UnknownError);
            }

            // planeIndex is the channel's position in image.Channels. It also advances for
            // channels that find no parent entry, so later channels keep their true positions.
            int planeIndex = 0; //a separation element channel         
            foreach (IChannel channel in image.Channels)
            {
                int parentIndex = -1; // the parent channel index( in souce image decsription structure of the parent image)

                // The first matching parent entry wins. A non-SPOT channel matches on ChannelType
                // alone, while a SPOT channel also needs the same ColorName. Example: parent
                // entries [T, SPOT S1, SPOT S2] and child channels [SPOT S2, T] give map[2][child]
                // = [0] and map[0][child] = [1].
                for (int i = 0; i < parentImage.SourceImageDescription.FileInfoList.Count; i++)
                {
                    // ColorName is compared only for SPOT channels, so two non-SPOT channels of
                    // the same type always map to the first parent entry of that type.
                    if (parentImage.SourceImageDescription.FileInfoList[i].ChannelType
                        == channel.ColorDefinition.ChannelColor
                        && parentImage.SourceImageDescription.FileInfoList[i].ChannelType
                        != ChannelType.SPOT)
                    {
                        parentIndex = i;
                        AddLUTEntry(parentImage.SrcCh2DestChMap, parentIndex, indexOfImageInParent, planeIndex);

                        break;
                    }
                    else if (parentImage.SourceImageDescription.FileInfoList[i].ChannelType
                            == channel.ColorDefinition.ChannelColor
                            && parentImage.SourceImageDescription.FileInfoList[i].ChannelType
                            == ChannelType.SPOT
                            && parentImage.SourceImageDescription.FileInfoList[i].ColorName
                                == channel.ColorDefinition.ColorName)
                    {
                        parentIndex = i;
                        AddLUTEntry(parentImage.SrcCh2DestChMap, parentIndex, indexOfImageInParent, planeIndex);

                        break;
                    }

                }

                planeIndex++;
            }

            return QuarorioResultFactory.GetSuccess();
        }
        #endregion Methods

        #region private help methods
        /// <summary>
        /// Records DestDescrIndex under dictionary[indexInParentSource][childsIndex], creating any
        /// missing dictionary or list. A value already in the list is skipped, so a repeated call
        /// for the same channel adds nothing.
        /// </summary>
        private void AddLUTEntry(IDictionary<int, Dictionary<int, List<int>>> dictionary
                        , int indexInParentSource, int childsIndex, int DestDescrIndex)
        {
            if (!dictionary.ContainsKey(indexInParentSource))
            {
                List<int> listDestChIndexes = new List<int>();
                listDestChIndexes.Add(DestDescrIndex);

                Dictionary<int, List<int>> dictChilds2DestChIndexes = new Dictionary<int, List<int>>();
                dictChilds2DestChIndexes.Add(childsIndex, listDestChIndexes);
                dictionary.Add(indexInParentSource, dictChilds2DestChIndexes);
            }
            else
            {
                // checks whether the child index is already contained
                if (!dictionary[indexInParentSource].ContainsKey(childsIndex))
                {
                    List<int> listDestChIndexes = new List<int>();
                    listDestChIndexes.Add(DestDescrIndex);

                    dictionary[indexInParentSource].Add(childsIndex, listDestChIndexes);
                }
                else if (dictionary[indexInParentSource].ContainsKey(childsIndex)
                            && !dictionary[indexInParentSource][childsIndex].Contains(DestDescrIndex))
                {
                    dictionary[indexInParentSource][childsIndex].Add(DestDescrIndex);
                }
            }
        }
        #endregion

        #region Constructors

        /// <summary>
        /// Initializes a new instance of the <see cref="Combined_TIFFIT_SCITEX_PostProcessor"/> class.
        /// </summary>
        public Combined_TIFFIT_SCITEX_PostProcessor(Dictionary<LengthUnit, Guid> unitList, Guid defaultUnitID)
            : base()
        {
            _responsibleID = new Guid();

            // This dictionary is used to convert the copied CT offsets into each child's layout
            // unit.
            _unitList = unitList;
            _defaultUnitID = defaultUnitID;
        }

        #endregion Constructors

        #region Protected Methods (1) 

        /// <summary>
        /// Modifies the images properties.
        /// </summary>
        protected override IQuarorioResult ModifyImagesProperties(IImage combinedImage, ImageFileGroup imageFileGroup)
        {
            Trace.WriteLineIf(CacheGlobal.GeneralTraceSwitch.Level == TraceLevel.Info,
                this + ".ModifyImagesProperties()");

            // Cleared first because every entry is re-added below by
            // BuildChild2ParentImageChannelsLUT; otherwise AddLUTEntry would merge new values into
            // stale lists.
            combinedImage.SrcCh2DestChMap.Clear();          
     
            List<string> fileNamesAll = new List<string>();
            FileNamesExtractionUtilities.ExtractFileNames(imageFileGroup, ref fileNamesAll);            
            FileNamesExtractionUtilities.SetNameForRootImage(fileNamesAll, ref combinedImage);

            //overrides colors maps order
            combinedImage.DestCh2SrcChMap.Clear();
            // Builds an identity map in which destination channel i reads only from source entry
            // i. For example, three file info entries give {0:[0], 1:[1], 2:[2]}.
            for (int i = 0; i < combinedImage.SourceImageDescription.FileInfoList.Count; i++)
            {
                List<int> tmp = new List<int>();
                tmp.Add(i);                
                combinedImage.DestCh2SrcChMap.Add(i, tmp);

            }

            IList<IJobElement> combinedImageChilds = combinedImage.ChildsList;

            // Scale the NON CT  Images to the CT resolution.
            // All these images are in CLIPART manner(paper size = image size) ,but scale to CT image resolution
            // because converting from CLIPART manner to CROP&IMPOSE manner later (when jpg was created) -
            // the images are shifted on screen
            ISourceImageDescription refSourceImageDescription = null;
            // The last image child that is neither a page file nor LW/HC becomes the reference,
            // because each later match overwrites the earlier one.
            foreach (IJobElement child in combinedImageChilds)
            {
                if (child is IImage)
                {
                    IImage img = (IImage)child;
                    if (!IsTIFFIT_FPorSCITEX_Page_File(img.SourceImageDescription.FileTypeEnum)
                            && !IsTIFFITorSCITEX_LWorHC_File(img.SourceImageDescription.FileTypeEnum))
                    {
                        refSourceImageDescription = img.SourceImageDescription;
                    }
                }
            }
            // With no such reference child, the LW and HC children keep their current scale.
            if(refSourceImageDescription != null)
            {
                foreach (IJobElement child in combinedImageChilds)
                {
                    if (child is IImage)
                    {
                        IImage img = (IImage)child;
                        if (IsTIFFITorSCITEX_LWorHC_File(img.SourceImageDescription.FileTypeEnum))
                        {
                            // Uses the same percent rule: 100 times the reference resolution over
                            // the child's resolution in the reference unit. For example, 600 over
                            // 2400 gives 25.
                            child.Layout.ScaleX = 100 *
                                refSourceImageDescription.ResolutionX
                                / UnitConverter.Convert(img.SourceImageDescription.ResolutionX
                                                    , img.SourceImageDescription.ResolutionUnitX
                                                    ,refSourceImageDescription.ResolutionUnitX);

                            child.Layout.ScaleY = 100 *
                                refSourceImageDescription.ResolutionY
                                / UnitConverter.Convert(img.SourceImageDescription.ResolutionY
                                                    , img.SourceImageDescription.ResolutionUnitY
                                                    , refSourceImageDescription.ResolutionUnitY);
                        }
                    }
                }
            }

            // copy ct offsets from CT-file image to all other images
            ISourceImageDescription ctImageDescription = null;
            // The last page-type child supplies the CT offsets; page types are TIFF-IT FP, SCITEX
            // FP page and HTF_ILLUS.
            foreach (IJobElement child in combinedImageChilds)
            {
                if (child is IImage)
                {
                    IImage img = (IImage)child;
                    if (IsTIFFIT_FPorSCITEX_Page_File(img.SourceImageDescription.FileTypeEnum))
                    {
                        ctImageDescription = img.SourceImageDescription;
                    }
                }
            }

            if (ctImageDescription != null)
            {
                foreach (IJobElement child in combinedImageChilds)
                {
                    if (child is IImage)
                    {
                        IImage img = (IImage)child;
                        // Only children that are neither page nor LW/HC get offsets. Their
                        // existing OffsetX and OffsetY are replaced, not added to.
                        if (!IsTIFFIT_FPorSCITEX_Page_File(img.SourceImageDescription.FileTypeEnum)
                                && !IsTIFFITorSCITEX_LWorHC_File(img.SourceImageDescription.FileTypeEnum))
                        {
                            // The target unit is the LengthUnit whose Guid equals the child's
                            // layout UnitID, or the enum's default value if none matches.
                            LengthUnit defaLengthUnit = new LengthUnit();
                            foreach (KeyValuePair<LengthUnit, Guid> item in _unitList)
                            {
                                if (item.Value == child.Layout.UnitID)
                                {
                                    defaLengthUnit = item.Key;
                                    break;
                                }
                            }
                            child.Layout.OffsetX =
                                UnitConverter.Convert(ctImageDescription.CtOffsetX, ctImageDescription.CTOffsetUnit, defaLengthUnit);

                            child.Layout.OffsetY =
                                UnitConverter.Convert(ctImageDescription.CtOffsetY, ctImageDescription.CTOffsetUnit, defaLengthUnit);
                        }
                    }
                }
            }            

            // Every non-page image child gets its channels mapped into SrcCh2DestChMap, including
            // the reference child and the LW/HC children.
            foreach (IJobElement child in combinedImageChilds)
            {
                if (child is IImage)
                {
                    IImage img = (IImage)child;
                    if (!IsTIFFIT_FPorSCITEX_Page_File(img.SourceImageDescription.FileTypeEnum))
                    {

                        // The returned result is not checked here, and this method returns success
                        // either way.
                        BuildChild2ParentImageChannelsLUT(img, combinedImage);
                    }
                }
            }            

            return QuarorioResultFactory.GetSuccess();
        }


        /// <summary>
        /// Determines whether specified file type is TIFFIT or SCITEX LW or HC
        /// </summary>
        private bool IsTIFFITorSCITEX_LWorHC_File(FileType ift)
        {
            // Both the TIFF-IT and the SCITEX variants of LW and HC count.
            if (ift == FileType.iftTiffIt_LW || ift == FileType.iftTiffIt_HC
                || ift == FileType.SCITEX_LW || ift == FileType.SCITEX_HC)
            {
                return true;
            }

            return false;
        }

        /// <summary>
        /// Determines whether specified file type is TIFFIT FP page or SCITEX FP page
        /// </summary>
        private bool IsTIFFIT_FPorSCITEX_Page_File(FileType ift)
        {
            // HTF_ILLUS counts as a page file too, so it can supply the CT offsets and it is
            // skipped for channel mapping.
            if (ift == FileType.iftTiffIt_FP || ift == FileType.SCITEX_FP_PAGE
                || ift == FileType.HTF_ILLUS)
            {
                return true;
            }

            return false;

        }
        #endregion Protected Methods 

        #region Protected methods
        /// <summary>
        /// Checks if postprocessor is responsible for current composite image
        /// </summary>        
        protected override bool IsResponsible(CombinedImagePostProcessorParams imgParams)
        {
            Trace.WriteLineIf(CacheGlobal.GeneralTraceSwitch.Level == TraceLevel.Info,
                this + ".IsResponsible()");
            // The first branch needs the proof type, a SCITEX sub-image, one file and no
            // multichannel flag. The second branch accepts any type ID when HasOneFile is 0 and
            // MultiChannel is 1.
            if (imgParams.TypeId.Equals(CombinedImagePostProcessorParams.ProofType)
                && imgParams.CheckIsContainsScitexSubImageType()                
                && imgParams.HasOneFile == 1
                && imgParams.MultiChannel == 0)
            {
                return true;
            }
            else if (imgParams.HasOneFile == 0 && imgParams.MultiChannel == 1)
            {
                return true;
            }                        
            return false;
        }
        #endregion Protected methods
    }
}
