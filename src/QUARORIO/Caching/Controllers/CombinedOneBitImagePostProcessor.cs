using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Xml;
using SysTW = System.Diagnostics.Trace;

using QUARORIO.BasicTypes.Types;
using QUARORIO.Caching.Attributes;
using QUARORIO.Caching.Globals;
using QUARORIO.Caching.Interfaces;
using QUARORIO.Caching.JobElements;
using QUARORIO.Caching.Utilities;
using QUARORIO.CacheStructure.Controllers.Channels;
using QUARORIO.CPTypes.QuarorioResult;
using QUARORIO.CPTypes.SpotColors;
using QUARORIO.Tools.XML;

using QUARORIO.CPInterop;
using ChannelType = QUARORIO.BasicTypes.Types.ChannelType;

namespace QUARORIO.Caching.Controllers
{
    /// <summary>
    /// This processor only handles combined images of the 1-bit types whose IDs are set in the
    /// constructor.
    /// </summary>
    [CombinedImagePostProcessor(Active = true)]
    internal sealed class CombinedOneBitImagePostProcessor : CombinedImagePostProcessorBase
    {
        private List<ChannelType> _channelTypeList = new List<ChannelType>();
        private List<string> _colorNameList = new List<string>();
        private List<string> _fileNameList = new List<string>();
        /// <summary>
        /// These IDs go with the base class's _responsibleID. All five are accepted in the same way
        /// by IsResponsible.
        /// </summary>
        private Guid _responsibleID2 = Guid.Empty;
        private Guid _responsibleID3 = Guid.Empty;
        private Guid _responsibleID4 = Guid.Empty;
        private Guid _responsibleID5 = Guid.Empty;
        /// <summary>
        /// This is set by IsResponsible and read later by RemapEskoInkBookColor. The responsibility
        /// check must therefore run before ModifyImagesProperties on the same instance.
        /// </summary>
        private Guid _currentTypeID = Guid.Empty;

        private IInterop _interop;

        public CombinedOneBitImagePostProcessor(IInterop interop)
        {
            _interop = interop;

            _responsibleID = new Guid("96bd8f49-7857-432e-8955-2068bf821d1a");// <TYPE mimeType="image/bmp" typeId="96bd8f49-7857-432e-8955-2068bf821d1a" typeName="BMP 1-bit" extension="bmp" supportBlockFiling="0" supportOneBitChannbrilaNixtion="1"/>
            _responsibleID2 = new Guid("5c180e6a-68b7-4cd3-8555-a1abce885b1f");// <TYPE mimeType="image/x-quarorio-adobe-pdf-image-file-1bit" typeId="5c180e6a-68b7-4cd3-8555-a1abce885b1f" typeName="PDF - 1 bit" extension="pdf" supportPDFImageFormat="1" supportOneBitChannbrilaNixtion="1"/>
            _responsibleID3 = new Guid("C33C1CB1-8698-4153-B2D5-F66C1704684C");// <TYPE mimeType="application/x-quarorio-esko-console-1bit" typeId="c33c1cb1-8698-4153-b2d5-f66c1704684c" typeName="x-esko - 1-bit" extension="disp" supportFileExtension="1"/>
            _responsibleID4 = new Guid("d228ff2a-e0c2-4a1c-a821-621136ecf08c");// <TYPE mimeType="application/x-quarorio-harlequin-file-1bit" typeId="d228ff2a-e0c2-4a1c-a821-621136ecf08c" typeName="Harlequin 1bit" extension="hrq"/>
            _responsibleID5 = new Guid("011bb6ed-4710-4b9e-90de-c635117ebd80");// <TYPE mimeType="application/x-tiff" typeId="11bb6ed-4710-4b9e-90de-c635117ebd80" typeName="TIFF 1bit" extension="tiff" supportTIFFImageFormat="1" supportOneBitChannbrilaNixtion="1"/>
        }

        #region implementation of ICombinedImagePostProcessor

        /// <summary>
        /// The order matters. File names and color lists are filled first, then the channels are
        /// rebuilt, then file paths and the name are set, the identity LUT is made, and only then
        /// are the children mapped onto it.
        /// </summary>
        protected override IQuarorioResult ModifyImagesProperties(IImage combinedImage, ImageFileGroup imageFileGroup)
        {
            SysTW.WriteLineIf(CacheGlobal.GeneralTraceSwitch.Level == TraceLevel.Info, this.ToString() + ".ModifyImagesProperties()");
            IQuarorioResult iRes = QuarorioResultFactory.GetError(QuarorioResultType.UnknownError);

            #region ExtractRootImageToChildRelation
            // The three lists are instance fields and are only appended to here, never cleared. A
            // second call on the same instance therefore adds to the entries from the first call.
            iRes = ExtractRootImageToChildRelation(imageFileGroup, ref _channelTypeList, ref _colorNameList, ref _fileNameList);
            if (!iRes.Succeeded)
            {
                return iRes;
            }
            #endregion

            #region CompleteFileInfoList
            CompleteFileInfoList(combinedImage, _channelTypeList, _colorNameList);
            #endregion

            #region BuiltNewChannelList
            iRes = BuiltNewChannelList(combinedImage, imageFileGroup);
            if (!iRes.Succeeded)
            {
                return iRes;
            }
            #endregion

            #region UpdateSourceImageDescription

            // The index is bounded by the FileInfoList and file name counts, so a shorter list
            // simply leaves the remaining entries unchanged.
            for (int i = 0; i < imageFileGroup.ImageFilesGroup.colors.Length; i++)
            {
                if (i < combinedImage.SourceImageDescription.FileInfoList.Count && i < _fileNameList.Count)
                {
                    combinedImage.SourceImageDescription.FileInfoList[i].FilePathName = _fileNameList[i];
                }
            }

            if (_fileNameList.Count > 0)
            {
                SetNameForRootImage(combinedImage);
            }
            #endregion

            #region Create CH-LUT
            // This builds an identity map, one destination channel per source file. For example, 3
            // files give {0:[0], 1:[1], 2:[2]}.
            combinedImage.DestCh2SrcChMap.Clear();
            for (int i = 0; i < combinedImage.SourceImageDescription.FileInfoList.Count; i++)
            {
                List<int> list = new List<int>();
                list.Add(i);
                combinedImage.DestCh2SrcChMap.Add(i, list);
            }
            #endregion

            #region Build Image to SourceImageDescription mapping.
            foreach (IJobElement jobElement in combinedImage.ChildsList)
            {
                if (jobElement is IImage iImage)
                {
                    iRes = BuildChild2ParentImageChannelsLUT(iImage, combinedImage);
                    if (!iRes.Succeeded)
                    {
                        return iRes;
                    }
                    // This only has an effect for the Esko 1-bit type. It relies on
                    // DestCh2SrcChMap having been rebuilt above.
                    RemapEskoInkBookColor(combinedImage, iImage);
                }
            }

            MapScreenInfo(combinedImage);
            #endregion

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
            // The matched type ID is remembered for the later remap step. It is reset to Empty
            // when nothing matches.
            _currentTypeID = imgParams.TypeId;
            //if the id is the one of the this postprocessor,  the has one file flag is set and its not a multichannel
            //mark it for file a combination of the combined image
            if (imgParams.TypeId == _responsibleID
                && imgParams.HasOneFile == 0
                && imgParams.MultiChannel == 0)
            {
                return true;
            }
            //if the id is the one of the this postprocessor,  the has one file flag is set and its not a multichannel
            //mark it for file a combination of the combined image
            if (imgParams.TypeId == _responsibleID2
                && imgParams.HasOneFile == 0
                && imgParams.MultiChannel == 0)
            {
                return true;
            }
            //if the id is the one of the this postprocessor,  the has one file flag is set and its not a multichannel
            //mark it for file a combination of the combined image
            if (imgParams.TypeId == _responsibleID3
                && imgParams.HasOneFile == 0
                && imgParams.MultiChannel == 0)
            {
                return true;
            }
            //if the id is the one of the this postprocessor,  the has one file flag is set and its not a multichannel
            //mark it for file a combination of the combined image
            if (imgParams.TypeId == _responsibleID4
                && imgParams.HasOneFile == 0
                && imgParams.MultiChannel == 0)
            {
                return true;
            }
            //if the id is the one of the this postprocessor,  the has one file flag is set and its not a multichannel
            //mark it for file a combination of the combined image
            if (imgParams.TypeId == _responsibleID5
                && imgParams.HasOneFile == 0
                && imgParams.MultiChannel == 0)
            {
                return true;
            }
            _currentTypeID = Guid.Empty;
            return false;
        }

        #endregion

        #region custum build PLATES


        private IQuarorioResult BuiltNewChannelList(IImage image, ImageFileGroup imageFileGroup)
        {
            SysTW.WriteLineIf(CacheGlobal.GeneralTraceSwitch.Level == TraceLevel.Info, this.ToString() + ".BuiltNewChannelList()");
            QuarorioResultFactory.GetError(QuarorioResultType.UnknownError);

            //invert of defaultColors
            List<bool> invertedList = GetInverted(image.Channels);

            List<IChannel> channelList = new List<IChannel>();
            // One channel is built per color entry. Channel i takes its name from file name i when
            // any file names exist, so the file list must be at least as long as the color list.
            for (int i = 0; i < imageFileGroup.ImageFilesGroup.colors.Length; i++)
            {
                // Each tag contains one child tag <li>, which is an XmlText object

                XmlNode currentColor = Array.Find(imageFileGroup.ImageFilesGroup.colors[i], o => o is System.Xml.XmlText);
                string currentType = ChannelType.CMYK.ToString();
                string currentColorName = "";
                StringExtraction.ExtractChannelTypeAndColorName(currentColor.Value.ToString(), ref currentType, ref currentColorName);


                Channel channel = new Channel();
                channel.ID = Guid.NewGuid();
                channel.ColorDefinition.ColorName = currentColorName;
                if (_fileNameList.Count > 0)
                {
                    channel.ChannelName = Path.GetFileNameWithoutExtension(_fileNameList[i]);
                }
                else if (!string.IsNullOrEmpty(currentColorName))
                {
                    channel.ChannelName = currentColorName;
                }
                else if (!string.IsNullOrEmpty(imageFileGroup.ImageFilesGroup.files.file.FileName))
                {
                    channel.ChannelName = Path.GetFileNameWithoutExtension(imageFileGroup.ImageFilesGroup.files.file.FileName);
                }
                // The channel type text must be an exact, case-sensitive ChannelType member name,
                // otherwise Enum.Parse throws.
                channel.ColorDefinition.ChannelColor = (ChannelType)Enum.Parse(typeof(ChannelType), currentType, false);
                // Inversion is copied position by position from the old channels. When there are
                // fewer old channels, the first one's flag is reused, and with none the default is
                // kept.
                if (invertedList.Count > i)
                {
                    channel.Inverted = invertedList[i];
                }
                else if (invertedList.Count > 0)
                {
                    channel.Inverted = invertedList[0];
                }
                channelList.Add(channel);
            }
            // The old channels are replaced wholesale. The inversion flags were read before this
            // point for that reason.
            image.Channels = channelList;


            // This runs after the new channel list is assigned, so it works on the rebuilt
            // channels.
            MultiIccChannelsModifier.ModifyImageChannels(image, _interop);

            return QuarorioResultFactory.GetSuccess();
        }

        private List<bool> GetInverted(IEnumerable<IChannel> orgChannels)
        {
            List<bool> retVal = new List<bool>();

            if (orgChannels != null)
            {
                foreach (IChannel channel in orgChannels)
                {
                    retVal.Add(channel.Inverted);
                }
            }
            return retVal;
        }

        /// <summary>
        /// Build look up tabelle for the connection between Source and Destionation
        /// </summary>
        /// <param name="image"></param>
        /// <param name="parentImage"></param>
        /// <returns></returns>
        private IQuarorioResult BuildChild2ParentImageChannelsLUT(IImage image, IImage parentImage)
        {
            SysTW.WriteLineIf(CacheGlobal.GeneralTraceSwitch.Level == TraceLevel.Info, this.ToString() + ".BuildChild2ParentImageChannelsLUT()");
            IJobElement childElem = image;
            IImage parent = parentImage;
            int indexOfChild = 0;

            // Each child gets a fresh entry keyed by the current map size. It maps the child's
            // position in the parent to channel 0 of that child. For example, a child at index 2
            // added when the map holds 1 entry becomes 1 → {2:[0]}.
            indexOfChild = parent.ReadOnlyChildsList.IndexOf(childElem);
            List<int> destIndeces = new List<int>();
            Dictionary<int, List<int>> destMap = new Dictionary<int, List<int>>();

            destIndeces.Add(0);
            destMap.Add(indexOfChild, destIndeces);
            parentImage.SrcCh2DestChMap.Add(parentImage.SrcCh2DestChMap.Count, destMap);

            return QuarorioResultFactory.GetSuccess();
        }

        #endregion

        /// <summary>
        /// For the Esko 1-bit type, takes over the color and channel data of the child image for
        /// the source files that carry an embedded XMP inkbook.
        /// </summary>
        /// <param name="combinedImage"></param>
        /// <param name="curImg"></param>
        private void RemapEskoInkBookColor(IImage combinedImage, IImage curImg)
        {
            if (_responsibleID3 != _currentTypeID)
            {
                return;
            }

            // fileIndex counts every FileInfo entry, matched or not, so it stays aligned with the
            // source index used in DestCh2SrcChMap.
            int fileIndex = 0;
            foreach (IFileInfo fileInfo in combinedImage.SourceImageDescription.FileInfoList)
            {
                // Only a child with exactly one source file whose path matches this entry is used
                // as the color source.
                if (!string.IsNullOrEmpty(fileInfo.FilePathName)
                    && curImg.SourceImageDescription != null
                    && curImg.SourceImageDescription.FileInfoList != null
                    && curImg.SourceImageDescription.FileInfoList.Count == 1
                    && !string.IsNullOrEmpty(curImg.SourceImageDescription.FileInfoList[0].FilePathName)
                    && curImg.SourceImageDescription.FileInfoList[0].FilePathName == fileInfo.FilePathName)
                {
                    if (!fileInfo.HasEmbeddedXMPInkbook)
                    {
                        continue;
                    }

                    if ((fileInfo.SpotSetType == SpotDbType.EskoInkBook || fileInfo.SpotSetType == SpotDbType.XmpInkBook)
                        && !string.IsNullOrEmpty(fileInfo.InternalSetName))
                    {
                        // The color name is taken from the child only when the spot set is an ink
                        // book type and has an internal set name.
                        fileInfo.ColorName = curImg.SourceImageDescription.FileInfoList[0].ColorName;
                    }

                    //find the destination channel which uses this source file
                    int destChannelIndex = -1;
                    foreach (KeyValuePair<int, List<int>> entry in combinedImage.DestCh2SrcChMap)
                    {
                        if (entry.Value.Contains(fileIndex))
                        {
                            destChannelIndex = entry.Key;
                            break;
                        }
                    }

                    if (destChannelIndex >= 0)
                    {
                        int channelIndex = 0;
                        foreach (IChannel channel in combinedImage.Channels)
                        {
                            if (channelIndex == destChannelIndex)
                            {
                                // This takes the child's first channel. A child without channels
                                // yields null here.
                                IChannel sourceChannel = curImg.Channels.FirstOrDefault();
                                channel.ChannelName = sourceChannel.ChannelName;
                                channel.ColorDefinition.ChannelColor = sourceChannel.ColorDefinition.ChannelColor;
                                channel.ColorDefinition.ColorName = sourceChannel.ColorDefinition.ColorName;
                                break;
                            }
                            channelIndex++;
                        }
                    }
                }
                fileIndex++;
            }
        }

        private void SetNameForRootImage(IImage combinedImage)
        {
            // The root name is all file names without extensions, joined by "|". It is then
            // shortened below to their common prefix with "...".
            combinedImage.Name = Path.GetFileNameWithoutExtension(_fileNameList[0]);

            for (int i = 1; i < _fileNameList.Count; i++)
            {
                combinedImage.Name += "|" + Path.GetFileNameWithoutExtension(_fileNameList[i]);
            }

            //if filename include arguments they could be excluded.
            int reducingIndx = -1;
            // This counts the leading characters shared by the first two names. Running past the
            // end of either name is caught, and the count steps back by one. For example,
            // "sheet_C" and "sheet_M" give 6, so the name becomes "sheet_...".
            for (int i = 0; i < _fileNameList[0].Length; i++)
            {
                reducingIndx++;
                try
                {
                    if (Path.GetFileNameWithoutExtension(_fileNameList[0])[i] != Path.GetFileNameWithoutExtension(_fileNameList[1])[i])
                    {
                        break;
                    }
                }
                catch (Exception)
                {
                    reducingIndx--;
                    break;
                }
            }

            if (reducingIndx != -1)
            {
                try
                {
                    combinedImage.Name = Path.GetFileNameWithoutExtension(_fileNameList[0]).Remove(reducingIndx);
                    combinedImage.Name += "...";
                }
                catch (Exception)
                {
                    // If the shortening fails, the name becomes empty instead of keeping the
                    // joined form.
                    combinedImage.Name = string.Empty;
                }
            }
        }
        /// <summary>
        /// Extrcts the relations of the parent image to its child(s). Since the XML doesn't contain any reference to the parent a map between the output of the rip and the
        /// input is created. From the met it is possible to detect the childs.
        /// </summary>
        /// <param name="imageFileGroup"></param>
        /// <param name="channelTypeList"></param>
        /// <param name="colorNameList"></param>
        /// <param name="fileNameList"></param>
        /// <returns></returns>
        private IQuarorioResult ExtractRootImageToChildRelation(ImageFileGroup imageFileGroup, ref List<ChannelType> channelTypeList, ref List<string> colorNameList, ref List<string> fileNameList)
        {

            SysTW.WriteLineIf(CacheGlobal.GeneralTraceSwitch.Level == TraceLevel.Info, this.ToString() + ".ExtractRootImageToChildRelation()");
            for (int i = 0; i < imageFileGroup.ImageFilesGroup.colors.Length; i++)
            {
                // Each tag contains one child tag <li>, which is an XmlText object
                XmlNode currentColor = Array.Find(imageFileGroup.ImageFilesGroup.colors[i], o => o is System.Xml.XmlText);
                string currentType = ChannelType.CMYK.ToString();
                string currentColorName = "";
                StringExtraction.ExtractChannelTypeAndColorName(currentColor.Value.ToString(), ref currentType, ref currentColorName);

                channelTypeList.Add((ChannelType)Enum.Parse(typeof(ChannelType), currentType, false));
                colorNameList.Add(currentColorName);
            }

            // File paths are read from consecutive filelist siblings under page. The walk stops at
            // the first sibling with another name.
            XmlDocument xmlDoc = XmlUtil.GetXmlDocumentFromString(imageFileGroup.ImageFilesGroup.files.file.ImageInfoXml);
            XmlNode node = XmlTool.GetXmlNode(xmlDoc.DocumentElement, "page/filelist");

            while (node != null && node.Name == "filelist")
            {
                string filepathname = XmlTool.ReadXmlNode(node, "filepathname");
                fileNameList.Add(filepathname);

                node = node.NextSibling;
            }

            return QuarorioResultFactory.GetSuccess();
        }

    }
}
