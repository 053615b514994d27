/*
 * Post-processes a combined image described by one image-info XML document. IsResponsible accepts
 * it only for a fixed type ID, one file and no multichannel flag. ModifyImagesProperties then runs
 * three steps in a fixed order and stops at the first failure. First, CT offsets from the XML are
 * copied into the layouts of the matching child images and converted to each child's layout unit.
 * Second, TIFF-IT LW and HC children are scaled to the highest CT or LW resolution. Third, the
 * XML's colour entries fill the parent's source-to-destination channel map, and the extracted file
 * names are written into the parent's file info list by position.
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
	/// Everything this processor writes is stored on the combined image or its children: layout
	/// offsets, layout scales, the channel map and file paths.
	/// </summary>
	[CombinedImagePostProcessor(Active = true)]
    internal sealed class Combined_SCITEX_ASSIGN_PostProcessor : CombinedImagePostProcessorBase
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
        #endregion Fields

        #region Methods
        /// <summary>
        /// Reads the CT offsets from imageFileGroups imageinfo xml file
        /// and stores them, converted to the unit of the child image, in child images of combinedImage
        /// </summary>
        private IQuarorioResult ModifyCTOffsets(IImage combinedImage, ImageFileGroup imageFileGroup)
        {
            // The trace test is an equality, so this line is logged only when the switch level is
            // exactly Info, not when it is Verbose.
            Trace.WriteLineIf(CacheGlobal.GeneralTraceSwitch.Level == TraceLevel.Info,
                this + ".ModifyCTOffsets()");

            IQuarorioResult res = QuarorioResultFactory.GetError(QuarorioResultType.UnknownError);

            string filpePathName;

            //read images info of a tiff-it file
            System.Xml.XmlNode fileNode
                = XmlTool.GetXmlNode(
                    XmlUtil.GetXmlDocumentFromString(imageFileGroup.ImageFilesGroup.files.file.ImageInfoXml).DocumentElement
                    ,"page/info/FileParams"
                 );

            List<string> tmpFilePaths = new List<string>();
            // Walks the first FileParams node and then every sibling after it. An entry whose path
            // matches no child, or that has no ctOffsetParams, is skipped.
            while (fileNode != null) //reads the FileParams nodes
            {
                // This path is the key that ties an XML entry to a child image through the child's
                // FilePathName.
                filpePathName =XmlTool.ReadXmlNode(fileNode, "AdditionalParameters/fileParams/filepathname");
                

                IJobElement childImage = null;
                // Only the first image child whose FilePathName equals the path receives the
                // offsets. The comparison is ordinal and case-sensitive, and non-image children
                // are ignored.
                foreach (IJobElement child in combinedImage.ChildsList)
                {
                    if (child is IImage && child.FilePathName == filpePathName)
                    {
                        childImage = child;
                        break;
                    }
                }

                //any ct offest additional parameters ?
                System.Xml.XmlNode refNode = XmlTool.GetXmlNode(fileNode, "AdditionalParameters/ctOffsetParams");
                if (refNode != null && childImage != null)
                {
                    filpePathName = XmlTool.ReadXmlNode(refNode, "ctOffsetX");
                    double offsetX;

                    // Invariant culture with NumberStyles.Any parses "1.5" as 1.5 on any machine
                    // locale. A value that fails to parse returns an error at once, and offsets
                    // already written to earlier children stay in place.
                    if (!double.TryParse(filpePathName, System.Globalization.NumberStyles.Any
                            , System.Globalization.NumberFormatInfo.InvariantInfo, out offsetX))
                    {                        
                        return QuarorioResultFactory.GetErrorFromException(new InvalidOperationException("Conversion to double"));                        
                    }

                    // The raw value is stored first and converted in place further down, so until
                    // then OffsetX holds the number in the XML's unit.
                    childImage.Layout.OffsetX = offsetX;   

                    filpePathName = XmlTool.ReadXmlNode(refNode, "ctOffsetY");
                    double offsetY;
                    if (!double.TryParse(filpePathName, System.Globalization.NumberStyles.Any
                            , System.Globalization.NumberFormatInfo.InvariantInfo, out offsetY))
                    {
                        return QuarorioResultFactory.GetErrorFromException(new InvalidOperationException("Conversion to double"));
                    }
                    childImage.Layout.OffsetY = offsetY;
                    
                    // The unit name is matched case-insensitively. Enum.Parse throws an exception,
                    // rather than returning an error result, when the text is not a LengthUnit
                    // member.
                    filpePathName = XmlTool.ReadXmlNode(refNode, "ctOffsetUnit");
                    LengthUnit currentUnit = 
                        (LengthUnit)Enum.Parse(typeof(LengthUnit), filpePathName, true);


                     // Looks for the LengthUnit whose Guid equals the child's layout UnitID by
                     // scanning the dictionary's values. If none matches, the target stays the
                     // enum's default zero value.
                     LengthUnit defaLengthUnit = new LengthUnit();                  
                     foreach (KeyValuePair<LengthUnit, Guid> item in _unitList)
                     { 
                     	if(item.Value == childImage.Layout.UnitID)
                        {
                            defaLengthUnit = item.Key;
                            break;
                        }
                     }
                    
                    // Both axes are converted from the XML's unit to the child's layout unit, so
                    // the offsets end up in the same unit as the rest of that child's layout.
                    childImage.Layout.OffsetX = 
                        UnitConverter.Convert(childImage.Layout.OffsetX ,currentUnit, defaLengthUnit);
                    
                    childImage.Layout.OffsetY = 
                        UnitConverter.Convert(childImage.Layout.OffsetY, currentUnit, defaLengthUnit);
                }

                // get next sibling of fileNode
                fileNode = fileNode.NextSibling;
            }

            // Also reports success when the XML has no FileParams node or when no entry matched a
            // child.
            return QuarorioResultFactory.GetSuccess();
        }


        /// <summary>
        /// Picks a reference resolution and sets the layout scale, in percent, of TIFF-IT LW and HC
        /// children so that they span the same area as the reference image.
        /// </summary>
        private IQuarorioResult ModifyNonCTScaling(IImage combinedImage, ImageFileGroup imageFileGroup)
        {
            Trace.WriteLineIf(CacheGlobal.GeneralTraceSwitch.Level == TraceLevel.Info,
                this + ".ModifyNonCTScaling()");

            IQuarorioResult res = QuarorioResultFactory.GetError(QuarorioResultType.UnknownError);

            // get source image description with has maximal scaling 
            ISourceImageDescription refSourceImageDescription = null;
            // Because this starts at 0 and the test is strictly greater, a child is chosen only if
            // its ResolutionX is positive. On equal resolutions the first such child is kept.
            double resolutionXRef = 0;
            foreach (IJobElement child in combinedImage.ChildsList)
            {
                if (child is IImage)
                {
                    IImage img = (IImage)child;
                    // Only CT and LW source files compete to be the reference.
                    if (img.SourceImageDescription.FileTypeEnum == FileType.CT ||
                        img.SourceImageDescription.FileTypeEnum == FileType.LW)
                    {
                        if (img.SourceImageDescription.ResolutionX > resolutionXRef)
                        {
                            refSourceImageDescription = img.SourceImageDescription;
                            resolutionXRef = img.SourceImageDescription.ResolutionX;
                        }
                    }
                }
            }

            // When there is no CT or LW child with a positive resolution, a 300 by 300 dpi
            // description serves as the reference.
            if (refSourceImageDescription == null)
            {
                refSourceImageDescription = new JobElements.SourceImageDescription()
                {
                    ResolutionUnitX = ResolutionUnit.dpi,
                    ResolutionUnitY = ResolutionUnit.dpi,

                    ResolutionX = 300,
                    ResolutionY = 300
                };
            }

            // Scale the NON CT LWKC Images to the CT resolution.
            // All these images are in CLIPART manner(paper size = image size) ,but scale to CT image resolution
            // because converting from CLIPART manner to CROP&IMPOSE manner later (when jpg was created) -
            // the images are shifted on screen
            foreach (IJobElement child in combinedImage.ChildsList)
            {
                if (child is IImage)
                {
                    IImage img = (IImage)child;
                    // Only these two TIFF-IT types are scaled; all other children keep their
                    // current scale.
                    if (img.SourceImageDescription.FileTypeEnum == FileType.iftTiffIt_LW ||
                        img.SourceImageDescription.FileTypeEnum == FileType.iftTiffIt_HC)
                    {
                        // The child's resolution is first converted to the reference's unit, then
                        // ScaleX is 100 times the reference over the child. Example: a 300 dpi
                        // reference and a 1200 dpi child give 100 * 300 / 1200 = 25, so the denser
                        // child is drawn at a quarter of its size.
                        child.Layout.ScaleX = 100 *
                            refSourceImageDescription.ResolutionX
                            / UnitConverter.Convert(img.SourceImageDescription.ResolutionX
                                                , img.SourceImageDescription.ResolutionUnitX
                                                , refSourceImageDescription.ResolutionUnitX);

                        // Y uses the Y resolutions and Y units separately, so non-square pixels
                        // get different X and Y scales.
                        child.Layout.ScaleY = 100 *
                            refSourceImageDescription.ResolutionY
                            / UnitConverter.Convert(img.SourceImageDescription.ResolutionY
                                                , img.SourceImageDescription.ResolutionUnitY
                                                , refSourceImageDescription.ResolutionUnitY);
                    }
                }
            }

            return QuarorioResultFactory.GetSuccess();
        }


        /// <summary>
        /// Fills combinedImage.SrcCh2DestChMap in two passes. The first pass builds a flat list of
        /// colour entries in document order: files first, then colours within each file. The second
        /// pass adds, for each image child, one map entry per colour entry belonging to that
        /// child's file.
        /// </summary>
        private IQuarorioResult BuildChild2ParentLUTRelations(IImage combinedImage, ImageFileGroup imageFileGroup)
        {
            Trace.WriteLineIf(CacheGlobal.GeneralTraceSwitch.Level == TraceLevel.Info,
                this + ".BuildChild2ParentLUTRelations()");

            IQuarorioResult res = QuarorioResultFactory.GetError(QuarorioResultType.UnknownError);

            List<JobElements.SourceImageDescription.FileInfo> FileInfoList
               = new List<JobElements.SourceImageDescription.FileInfo>();
                        
            string filpePathName;            
           
            System.Xml.XmlNode fileNode
                = XmlTool.GetXmlNode(
                   XmlUtil.GetXmlDocumentFromString(imageFileGroup.ImageFilesGroup.files.file.ImageInfoXml).DocumentElement
                   , "page/info/FileParams"
                );
            
            while (fileNode != null) 
            {
                filpePathName = XmlTool.ReadXmlNode(fileNode, "AdditionalParameters/fileParams/filepathname");

                // The first colorInfo node and every sibling after it are read as colour entries
                // of this file.
                System.Xml.XmlNode refNode = XmlTool.GetXmlNode(fileNode, "colorInfo");                
                while (refNode != null)
                {
                    JobElements.SourceImageDescription.FileInfo info = new JobElements.SourceImageDescription.FileInfo();

                    info.FilePathName = filpePathName;
                   
                    string nodeValue = default(ChannelType).ToString();
                    nodeValue = XmlTool.ReadXmlNode(refNode, "color");
                    
                    // The color text must match a ChannelType name exactly, including case,
                    // because ignoreCase is false; otherwise Enum.Parse throws.
                    info.ChannelType = (ChannelType)Enum.Parse(typeof(ChannelType), nodeValue, false);

                    string colorName = XmlTool.ReadXmlNode(refNode, "spotcolorName");
                    info.ColorName = colorName;

                    int planeIndex;
                    // mapIndex becomes the outer key of the parent map. A non-integer value
                    // returns an error at once, and -1 marks an entry that gets no map entry
                    // below.
                    if (!int.TryParse(XmlTool.ReadXmlNode(refNode, "mapIndex")
                            , System.Globalization.NumberStyles.Any
                            , System.Globalization.NumberFormatInfo.InvariantInfo, out planeIndex))
                    {
                        return QuarorioResultFactory.GetErrorFromException(new InvalidOperationException("Conversion to int"));                        
                    }
                    info.PlaneIndex = planeIndex;

                    FileInfoList.Add(info);

                    refNode = refNode.NextSibling;
                }

                fileNode = fileNode.NextSibling;
            }


            // childsIndex counts every child, image or not, so it equals the child's position in
            // ChildsList.
            int childsIndex = 0;        
      
            foreach (IJobElement child in combinedImage.ChildsList)
            {
                if (child is IImage)
                {
                    IImage childImg = (IImage)child;
                    // z tracks the position of info in FileInfoList.
                    int z = 0; //index in parent
                    foreach (JobElements.SourceImageDescription.FileInfo info in FileInfoList)
                    {
                        if (info.FilePathName == child.FilePathName)
                        {
                            // destDescrIndex ends as the number of entries with this child's path
                            // at positions 0..z, minus one, which is the entry's ordinal within
                            // its own file. Example: paths [A, A, B, A] give A the ordinals 0, 1
                            // and 2 at z = 0, 1 and 3, and give B ordinal 0 at z = 2.
                            int destDescrIndex = -1;
                            bool flagPathNameFound = false;
                            // modify Plane Index
                            for (int i = 0; i <= z; ++i)
                            {
                                if (FileInfoList[i].FilePathName == child.FilePathName)
                                {
                                    ++destDescrIndex;
                                    flagPathNameFound = true;
                                }
                            }
                            // flagPathNameFound is set whenever info matched, because position z
                            // itself holds that path. Entries with PlaneIndex -1 are left out of
                            // the map.
                            if (flagPathNameFound && info.PlaneIndex != -1)
                            {
                                // The map is keyed by source plane index, then by child position,
                                // then holds ordinals within the file.
                                AddLUTEntry(combinedImage.SrcCh2DestChMap, info.PlaneIndex, childsIndex,destDescrIndex);
                            }                           
                         }

                        z++;

                    }
                }

                childsIndex++;

            }
            // Returns success even when no child matches any entry, in which case the map is left
            // unchanged.
            return QuarorioResultFactory.GetSuccess();
        }        

        

        #endregion Methods


        #region private help methods
        /// <summary>
        /// Adds DestDescrIndex under dictionary[indexInParentSource][childsIndex], creating the
        /// inner dictionary and the list when they are missing and ignoring a value already
        /// present. Example: adding (2, 1, 0), then (2, 1, 3), then (2, 1, 0) leaves
        /// dictionary[2][1] = [0, 3].
        /// </summary>
        private void AddLUTEntry(IDictionary<int, Dictionary<int, List<int>>> dictionary
                        , int indexInParentSource, int childsIndex,int DestDescrIndex)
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
		#endregion private help methods

       #region Constructors

        /// <summary>
        /// Initializes a new instance of the <see cref="Combined_SCITEX_ASSIGN_PostProcessor"/> class.
        /// </summary>
        public Combined_SCITEX_ASSIGN_PostProcessor(Dictionary<LengthUnit, Guid> unitList, Guid defaultUnitID)
            : base()
        {
            // IsResponsible compares imgParams.TypeId against this ID.
            _responsibleID = new Guid("b1813bcf-7d26-4d47-87b2-d35839c41821");
                        
            // The dictionary is keyed by LengthUnit but searched by value, so that a layout UnitID
            // can be mapped back to its unit during offset conversion.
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

            IQuarorioResult res = QuarorioResultFactory.GetError(QuarorioResultType.UnknownError);
            // A failure in any step ends the call at once, leaving the changes made by earlier
            // steps in place.
            res = ModifyCTOffsets(combinedImage, imageFileGroup);
           
            if (!res.Succeeded)
            {
                return res;
            }
            res = ModifyNonCTScaling(combinedImage, imageFileGroup);
            if (!res.Succeeded)
            {
                return res;
            }
           
            res = BuildChild2ParentLUTRelations(combinedImage, imageFileGroup);
            if (!res.Succeeded)
            {
                return res;
            }

            // Names are written by position. FileInfoList must have at least as many entries as
            // there are extracted names, otherwise the indexing throws; any extra entries keep
            // their old paths.
            List<string> fileNamesAll = new List<string>();
            FileNamesExtractionUtilities.ExtractFileNames(imageFileGroup, ref fileNamesAll);
            for (int i = 0; i < fileNamesAll.Count; i++)
            {
                combinedImage.SourceImageDescription.FileInfoList[i].FilePathName = fileNamesAll[i];
            }

            return QuarorioResultFactory.GetSuccess();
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
            // All three conditions must hold: the processor's own type ID, HasOneFile equal to 1
            // and MultiChannel equal to 0.
            if (imgParams.TypeId.Equals(_responsibleID)
                &&imgParams.HasOneFile == 1
                &&imgParams.MultiChannel == 0)
            {
                return true;
            }
            return false;
        }     

        #endregion Protected methods
    }
}
