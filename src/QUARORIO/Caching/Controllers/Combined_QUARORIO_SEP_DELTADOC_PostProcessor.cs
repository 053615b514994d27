/*
 * Post-processes a combined separation image for two type IDs. It reads the per-file color planes
 * from the combined file's image info XML and builds the source-to-destination channel map, which
 * ties each plane index to a child image and to that color's position within its file. It then
 * copies the page number and the extracted file path names into the combined image before mapping
 * screen info. IsResponsible gates the work: it accepts only a listed type ID with HasOneFile
 * equal to 1, no multichannel and no Scitex sub-image type. ModifyImagesProperties runs its steps
 * in order and stops at the first failed result.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Xml;
using SysTW = System.Diagnostics.Trace;
using FileInfo = QUARORIO.Caching.JobElements.SourceImageDescription.FileInfo;

using QUARORIO.BasicTypes.Types;
using QUARORIO.Caching.Attributes;
using QUARORIO.Caching.Globals;
using QUARORIO.Caching.Interfaces;
using QUARORIO.Caching.JobElements;
using QUARORIO.CPTypes.QuarorioResult;
using QUARORIO.Tools.XML;

using BasicTools.Logging;

namespace QUARORIO.Caching.Controllers
{
    [CombinedImagePostProcessor(Active = true)]
    internal sealed class Combined_QUARORIO_SEP_DELTADOC_PostProcessor : CombinedImagePostProcessorBase
    {
        /// <summary>
        /// Accepted type IDs; IsResponsible checks membership in this whole list, while
        /// _responsibleID is set only to the first entry.
        /// </summary>
        List<Guid> _responsibles = new List<Guid>() {
           new Guid ("7371dd93-257c-4611-8cdd-e0b2e8e769e7"), // <TYPE mimeType="image/x-quarorio-combined-separation-deltadoc-image" typeId="7371dd93-257c-4611-8cdd-e0b2e8e769e7" typeName="QUARORIO DELTADOC SEP " extension="gds">
            new Guid ("A02E8C7F-784C-40A2-A6A1-D9861D574111"), // <TYPE mimeType="image/x-quarorio-combined-separation-deltadoc-channel-terminated-image" typeId="A02E8C7F-784C-40A2-A6A1-D9861D574111" typeName="QUARORIO DELTADOC CHANNEL TERMINATED SEP " extension="gdcts"
        };
        public Combined_QUARORIO_SEP_DELTADOC_PostProcessor()
        {
            // The base class identifier takes the first GUID; the second is recognised only
            // through the _responsibles check in IsResponsible.
            _responsibleID = _responsibles[0];
        }

        #region ICombinedImagePostProcessor Members
        protected override IQuarorioResult ModifyImagesProperties(IImage combinedImage, ImageFileGroup imageFileGroup)
        {
            SysTW.WriteLineIf(CacheGlobal.GeneralTraceSwitch.Level == TraceLevel.Info, this.ToString() + ".ModifyImagesProperties()");
            IQuarorioResult iRes = QuarorioResultFactory.GetError(QuarorioResultType.UnknownError);

            #region Create CH-LUT
            // The channel map is built first, so an XML or plane index failure returns here before
            // the page number or file names are touched.
            iRes = BuildChild2ParentLUTRelations(combinedImage, imageFileGroup);
            if (!iRes.Succeeded)
            {
                return iRes;
            }
            #endregion

            #region SetPageNumber
            // The page number is stored as the string form of the numeric value from the group's
            // page parameters.
            combinedImage.PageNumber = imageFileGroup.ImageFilesGroup.pageParams.pageNumber.ToString();
            #endregion

            #region UpdateSourceImageDescription
            List<string> fileNameList = new List<string>();
            // ExtractFileNames fills the list from the image file group, and each name is written
            // into the FileInfoList entry at the same position, so FileInfoList must already hold
            // at least as many entries as there are names.
            FileNamesExtractionUtilities.ExtractFileNames(imageFileGroup, ref fileNameList);
            for (int i = 0; i < fileNameList.Count; i++)
            {
                combinedImage.SourceImageDescription.FileInfoList[i].FilePathName = fileNameList[i];
            }
            #endregion

            MapScreenInfo(combinedImage);

            return QuarorioResultFactory.GetSuccess();
        }

        /// <summary>
        /// is responsible for item the specific types.
        /// </summary>
        /// <param name="imgParams"></param>
        /// <returns></returns>
        protected override bool IsResponsible(CombinedImagePostProcessorParams imgParams)
        {
            SysTW.WriteLineIf(CacheGlobal.GeneralTraceSwitch.Level == TraceLevel.Info, this.ToString() + ".IsResponsible()");
            // Each check below rejects on its own, and a request passes only when all four hold;
            // HasOneFile must be exactly 1, so 0 or any other number is refused.
            if (!_responsibles.Contains(imgParams.TypeId))
            {
                return false;
            }
            if (imgParams.HasOneFile != 1)
            {
                return false;
            }
            //if the id is the one of the this postprocessor,  the has one file flag is set and its not a multichannel
            //mark it for file a combination of the combined image
            if (imgParams.MultiChannel != 0)
            {
                return false;
            }
            // Even a listed type with one file and no multichannel is refused when the params
            // report a Scitex sub-image type.
            if (imgParams.CheckIsContainsScitexSubImageType())
            {
                return false;
            }
            return true;
        }



        #endregion

        #region PLATES
        /// <summary>
        /// adds a entry to the Look up entry.
        /// </summary>
        /// <param name="dictionary"></param>
        /// <param name="indexInParentSource"></param>
        /// <param name="childsIndex"></param>
        /// <param name="DestDescrIndex"></param>
        private void AddLUTEntry(IDictionary<int, Dictionary<int, List<int>>> dictionary, int indexInParentSource, int childsIndex, int DestDescrIndex)
        {
            // Builds a three-level map: plane index, then the child's position in the parent's
            // child list, then the color positions within that child's file. Duplicates are
            // ignored, so adding the same triple twice leaves the map unchanged. Example: on an
            // empty map, (2, 0, 1) gives {2: {0: [1]}}; then (2, 3, 0) gives {2: {0: [1], 3:
            // [0]}}; then (2, 0, 4) gives {2: {0: [1, 4], 3: [0]}}.
            if (!dictionary.ContainsKey(indexInParentSource))
            {
                List<int> srcIndecees = new List<int>();
                srcIndecees.Add(DestDescrIndex);
                Dictionary<int, List<int>> destinationMap = new Dictionary<int, List<int>>();
                destinationMap.Add(childsIndex, srcIndecees);
                dictionary.Add(indexInParentSource, destinationMap);
            }
            else if (dictionary.ContainsKey(indexInParentSource))
            {
                if (!dictionary[indexInParentSource].ContainsKey(childsIndex))
                {
                    List<int> srcIndecees = new List<int>();
                    srcIndecees.Add(DestDescrIndex);

                    dictionary[indexInParentSource].Add(childsIndex, srcIndecees);
                }
                else if (dictionary[indexInParentSource].ContainsKey(childsIndex))
                {
                    if (!dictionary[indexInParentSource][childsIndex].Contains(DestDescrIndex))
                    {
                        dictionary[indexInParentSource][childsIndex].Add(DestDescrIndex);
                    }
                }
            }
        }

        /// <summary>
        /// Extracts the single images from the combined
        /// </summary>
        /// <param name="combinedImage"></param>
        /// <param name="imageFileGroup"></param>
        /// <returns></returns>
        private IQuarorioResult BuildChild2ParentLUTRelations(IImage combinedImage, ImageFileGroup imageFileGroup)
        {
            SysTW.WriteLineIf(CacheGlobal.GeneralTraceSwitch.Level == TraceLevel.Info, this.ToString() + ".BuildChild2ParentLUTRelations()");
            IQuarorioResult iRes = QuarorioResultFactory.GetError(QuarorioResultType.UnknownError);

            List<FileInfo> fileInfoList = new List<FileInfo>();

            #region Prepare data
            XmlDocument xmlDoc2 = new XmlDocument();
            xmlDoc2.LoadXml(imageFileGroup.ImageFilesGroup.files.file.ImageInfoXml);
            // Walks the first FileParams node and then every following sibling without checking
            // their names; each holds a source file path and one or more colorInfo nodes, which
            // are flattened into fileInfoList in document order.
            XmlNode node3 = XmlTool.GetXmlNode(xmlDoc2.DocumentElement, "page/info/FileParams");
            while (node3 != null)
            {
                string filePath = XmlTool.ReadXmlNode(node3, "AdditionalParameters/fileParams/filepathname");

                XmlNode node = XmlTool.GetXmlNode(node3, "colorInfo");
                while (node != null)
                {
                    FileInfo fileInfo = new FileInfo();
                    fileInfo.FilePathName = filePath;

                    string strType = ChannelType.CMYK.ToString();
                    strType = XmlTool.ReadXmlNode(node, "color");
                    // Enum.Parse is case-sensitive here and throws for a color name that is not a
                    // ChannelType member; that exception propagates to the caller rather than
                    // becoming a result.
                    fileInfo.ChannelType = (ChannelType)Enum.Parse(typeof(ChannelType), strType, false);

                    string spotColorName = XmlTool.ReadXmlNode(node, "spotcolorName");
                    fileInfo.ColorName = spotColorName;

                    // mapIndex is parsed with the invariant culture; an unparsable value logs the
                    // exception and aborts with an error before any map entry is added.
                    if (!Int32.TryParse(XmlTool.ReadXmlNode(node, "mapIndex"), System.Globalization.NumberStyles.Any, System.Globalization.NumberFormatInfo.InvariantInfo, out int planeIndex))
                    {
                        InvalidOperationException exc = new InvalidOperationException("Conversion to int");
                        Logging.LogException(exc);
                        return QuarorioResultFactory.GetErrorFromException(exc);
                    }
                    fileInfo.PlaneIndex = planeIndex;

                    fileInfoList.Add(fileInfo);

                    node = node.NextSibling;
                }

                node3 = node3.NextSibling;
            }

            #endregion

            // parentIndex counts every child, images or not, so it always equals the child's
            // position in ChildsList.
            int parentIndex = 0;
            foreach (IJobElement childElem in combinedImage.ChildsList)
            {
                if (childElem is IImage)
                {
                    int pos = 0;
                    foreach (FileInfo fileInfo in fileInfoList)
                    {
                        if (fileInfo.FilePathName == childElem.FilePathName)
                        {
                            // childIndex becomes the zero-based rank of this entry among the
                            // entries with the same path up to pos. Example: entries [A plane 0, A
                            // plane 1, B plane 2], with children A and B at positions 0 and 1, add
                            // (0, 0, 0), (1, 0, 1) and (2, 1, 0).
                            int childIndex = -1;
                            bool foundSingle = false;
                            for (int i = 0; i <= pos; i++)
                            {
                                if (fileInfoList[i].FilePathName == childElem.FilePathName)
                                {
                                    childIndex++;
                                    foundSingle = true;
                                }
                            }
                            // A plane index of -1 gets no map entry, so that color is left out of
                            // the map.
                            if (foundSingle && fileInfo.PlaneIndex != -1)
                            {
                                AddLUTEntry(combinedImage.SrcCh2DestChMap, fileInfo.PlaneIndex, parentIndex, childIndex);
                            }
                        }
                        pos++;
                    }
                }
                parentIndex++;
            }

            return QuarorioResultFactory.GetSuccess();
        }
        #endregion
    }
}
