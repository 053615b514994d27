/*
 * Post-processes a combined continuous-tone image made from several colour files, once the chain
 * in CombinedImagePostProcessorBase finds this type responsible. ModifyImagesProperties first
 * parses the group's XML into three field lists: channel types, colour names and file path names.
 * It then uses them in turn to fill file infos, replace the channels, add file infos, set paths,
 * name the image and build the channel index maps to the cached files and to each child.
 * ExtractRootImageToChildRelation must therefore run before every other step.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Xml;
using QUARORIO.Caching.Attributes;
using QUARORIO.Caching.Interfaces;
using QUARORIO.Caching.JobElements;
using static QUARORIO.Caching.JobElements.SourceImageDescription;
using QUARORIO.Caching.Utilities;
using QUARORIO.Caching.Globals;
using QUARORIO.CacheStructure.Controllers.Channels;
using QUARORIO.CP;
using QUARORIO.CPInterop;
using QUARORIO.CPTypes.Interfaces;
using QUARORIO.CPTypes.QuarorioResult;

using QUARORIO.BasicTypes.Types;
using QUARORIO.CPTypes.Types;
using QUARORIO.Tools.XML;
using ChannelType = QUARORIO.BasicTypes.Types.ChannelType;

namespace QUARORIO.Caching.Controllers
{
    using XmlText = System.Xml.XmlText;
    using FileInfo = QUARORIO.Caching.JobElements.SourceImageDescription.FileInfo;
    [CombinedImagePostProcessor(Active=true)]
	internal sealed class CombinedContinuousToneImagePostProcessor
		: CombinedImagePostProcessorBase
	{
        /// <summary>
        /// Lists filled by appending in ExtractRootImageToChildRelation and read by index later.
        /// Entry i of the first two belongs to colour entry i. File names follow the order of the
        /// filelist nodes.
        /// </summary>
        private List<ChannelType> _channelTypeList = new List<ChannelType>();
        private List<String> _colorNameList = new List<String>();
        private List<String> _fileNameList = new List<String>();

        private IInterop _interop;

        public CombinedContinuousToneImagePostProcessor(IInterop interop)
            : base()
        {
            this._interop = interop;
            // Replaces the base default ID, so IsResponsible accepts only groups with this TypeId,
            // HasOneFile 0 and MultiChannel 0.
            _responsibleID = new Guid("011BB6ED-4710-4B9E-90DE-C635117EBD80");
        }

        /// <summary>
        /// extracts the string s from rootImageToChildRelation in its separate pieces
        /// ImageInfo_TrueColor + (Cyan) + (Magenta) -> TrueColor, Cyan, Magenta
        /// </summary>
        /// <param name="imageMultiArray"></param>
        /// <param name="channelTypeList"></param>
        /// <param name="colorNameList"></param>
        /// <param name="fileNameList"></param>
        private IQuarorioResult ExtractRootImageToChildRelation(ImageFileGroup imageMultiArray,
                                                            ref List<ChannelType> channelTypeList,
                                                            ref List<String> colorNameList,
                                                            ref List<String> fileNameList)
        {
            Trace.WriteLineIf(CacheGlobal.GeneralTraceSwitch.Level == TraceLevel.Info, this.ToString() + ".ExtractRootImageToChildRelation()");

            for (Int32 i = 0; i < imageMultiArray.ImageFilesGroup.colors.Length; i++)
            {
                // Takes the first text node of colour entry i; each entry must have one, because
                // its Value is read at once.
                XmlNode first_child_node = Array.Find(imageMultiArray.ImageFilesGroup.colors[i], delegate(XmlNode o) { return o is XmlText; });

                // These defaults are passed by ref; if the helper leaves them unchanged, the entry
                // counts as TrueColor with an empty colour name.
                String channelType = ChannelType.TrueColor.ToString();
                String colorName = String.Empty;
                StringExtraction.ExtractChannelTypeAndColorName(first_child_node.Value.ToString(), ref channelType,
                                                     ref colorName);

                // The parse is case-sensitive. Text that names no ChannelType member makes
                // Enum.Parse throw ArgumentException instead of returning an error result.
                channelTypeList.Add((ChannelType)Enum.Parse(typeof(ChannelType), channelType, false));
                colorNameList.Add(colorName);
            }

            XmlNode imageInfoXmlnode = XmlTool.GetXmlNode(XmlUtil.GetXmlDocumentFromString(imageMultiArray.ImageFilesGroup.files.file.ImageInfoXml).DocumentElement, "page/filelist");
            
            // Walks the following siblings while they are filelist nodes, so names keep document
            // order and the walk stops at the first sibling with another name.
            while (imageInfoXmlnode != null && imageInfoXmlnode.Name == "filelist")
            {
                String filepathName = XmlTool.ReadXmlNode(imageInfoXmlnode, "filepathname");
                fileNameList.Add(filepathName);
                imageInfoXmlnode = imageInfoXmlnode.NextSibling;
            }
            return QuarorioResultFactory.GetSuccess();     
        }
		protected override IQuarorioResult ModifyImagesProperties(IImage combinedImage, ImageFileGroup imageFileGroup)
		{
			Trace.WriteLineIf(CacheGlobal.GeneralTraceSwitch.Level == TraceLevel.Info, this.ToString() + ".ModifyImagesProperties()");
            IQuarorioResult result = QuarorioResultFactory.GetError(QuarorioResultType.Unexpected);

            result = ExtractRootImageToChildRelation(imageFileGroup, ref _channelTypeList, ref _colorNameList, ref _fileNameList);
            if (!result.Succeeded)
            {
                return result;
            }

			// complete file info list
            CombinedImagePostProcessorBase.CompleteFileInfoList(combinedImage, _channelTypeList, _colorNameList);

            IJobElement imageElement = combinedImage as IJobElement;

            // build new channel-list
            result = BuiltNewChannelList(imageElement, imageFileGroup);
            if (!result.Succeeded)
            {
                return result;
            }

			// Adds one file info per colour beyond the first, e.g. 3 colours add 2. These entries
			// come after CompleteFileInfoList ran, so they keep their default channel type and
			// colour name.
			int count = imageFileGroup.ImageFilesGroup.colors.Length - 1;
			// create a list of FileInfo-classes

			for (int i = 0; i < count; i++)
			{
				FileInfo tmpFileInfo = new FileInfo();
				combinedImage.SourceImageDescription.FileInfoList.Add(tmpFileInfo);
			}

            for (int i = 0; i < imageFileGroup.ImageFilesGroup.colors.Length; i++)
            {
                // Paths are matched by position and bounded by both counts, so surplus file infos
                // or names are skipped instead of raising an index error.
                if (i < combinedImage.SourceImageDescription.FileInfoList.Count && i < _fileNameList.Count)
                {
                    combinedImage.SourceImageDescription.FileInfoList[i].FilePathName = _fileNameList[i];
                }
            }

			SetNameForRootImage(combinedImage);

			// set SrcCh2DestChMap for Root Image (Index map for channels in the Root Image to the Cached Files)
			combinedImage.DestCh2SrcChMap.Clear();
			// Key and value are both the file info index, so each non-TrueColor entry maps to
			// itself. Example: TrueColor, Spot, Spot gives {1:[1], 2:[2]}.
			for (int i = 0; i < combinedImage.SourceImageDescription.FileInfoList.Count; i++)
			{
				// skip Boundingbox (FileInfo.ChannelType == 0) otherwise the Index is false mapped 
				if (combinedImage.SourceImageDescription.FileInfoList[i].ChannelType != ChannelType.TrueColor)
				{
					List<Int32> tmpInt_ListlList = new List<Int32>();
					tmpInt_ListlList.Add(i);
					// channel_index in root-image, List(channel_index, file_Index)
					combinedImage.DestCh2SrcChMap.Add(i, tmpInt_ListlList);
				}
			}

			// build the child ChannelList
			foreach (IJobElement child in combinedImage.ChildsList)
			{
				// Only image children get an entry; each call appends one lookup entry to the
				// parent's SrcCh2DestChMap, in ChildsList order.
				if (child is IImage)
				{
					IImage childImage = (IImage)child;

					result = BuildChild2ParentImageChannelsLUT(childImage, combinedImage);
				    if (!result.Succeeded)
				    {
				        return result;
				    }

				}
			}

		    return QuarorioResultFactory.GetSuccess();
		}

        /// <summary>
        /// With no names the image name is left as it is; with one it is that file name without
        /// extension. With two or more, the "|"-joined list is replaced by the common start of the
        /// first two names plus "...". Example: photo_c.tif and photo_m.tif first give
        /// "photo_c|photo_m", then stop at index 6 ('c' vs 'm'), giving "photo_...".
        /// </summary>
        private void SetNameForRootImage(IImage combinedImage)
        {
            if (_fileNameList.Count <= 0)
            {
                return;
            }

            // the name lists all file names separated by "|"
            combinedImage.Name = Path.GetFileNameWithoutExtension(_fileNameList[0]);
            for (int i = 1; i < _fileNameList.Count; i++)
            {
                combinedImage.Name = combinedImage.Name + "|" + Path.GetFileNameWithoutExtension(_fileNameList[i]);
            }

            if (_fileNameList.Count < 2)
            {
                return;
            }

            // shorten the name to the common beginning of the first two file names
            int commonIndex = -1;
            String firstName = Path.GetFileNameWithoutExtension(_fileNameList[0]);
            String secondName = Path.GetFileNameWithoutExtension(_fileNameList[1]);
            int minLength = Math.Min(firstName.Length, secondName.Length);
            for (int i = 0; i < minLength; i++)
            {
                // commonIndex is raised before the compare, so after a mismatch it holds the first
                // differing index and serves as the prefix length; a mismatch at index 0 leaves
                // just "...".
                commonIndex++;
                if (firstName[i] != secondName[i])
                {
                    break;
                }
            }

            // Stays -1 only when one of the first two names is empty; the joined name is then
            // kept.
            if (commonIndex != -1)
            {
                if (commonIndex >= firstName.Length)
                {
                    combinedImage.Name = firstName;
                }
                else
                {
                    combinedImage.Name = firstName.Remove(commonIndex);
                }
                combinedImage.Name += "...";
            }
        }

        /// <summary>
        /// Replaces the element's channels with one new Channel per colour entry, each with a fresh
        /// Guid, named after the file at the same index if there is one. The colour text is parsed
        /// again here, and the colour name defaults to "n.n." rather than empty.
        /// </summary>
        private IQuarorioResult BuiltNewChannelList(IJobElement imageElement, ImageFileGroup imageFileGroup)
        {
            Trace.WriteLineIf(CacheGlobal.GeneralTraceSwitch.Level == TraceLevel.Info, this.ToString() + ".BuiltNewChannelList()");
            IQuarorioResult result = QuarorioResultFactory.GetError(QuarorioResultType.Unexpected);

            Channel cacheChannel = null;
            List<IChannel> channellist = new List<IChannel>();

            for (int i = 0; i < imageFileGroup.ImageFilesGroup.colors.Length; i++)
            {
                XmlNode first_child_node = Array.Find(imageFileGroup.ImageFilesGroup.colors[i], delegate(XmlNode o) { return o is XmlText; });

                String channelType = ChannelType.TrueColor.ToString();
                String colorName = "n.n.";
                StringExtraction.ExtractChannelTypeAndColorName(first_child_node.Value.ToString(), ref channelType,
                                                               ref colorName);

                cacheChannel = new Channel();
                cacheChannel.ID = Guid.NewGuid();
                cacheChannel.ColorDefinition.ColorName = colorName;
                // ChannelName:
                if (_fileNameList.Count > i)
                {
                    cacheChannel.ChannelName = Path.GetFileNameWithoutExtension(_fileNameList[i]);
                }
                
                cacheChannel.ColorDefinition.ChannelColor = (ChannelType) Enum.Parse(typeof (ChannelType), channelType, false);
                channellist.Add(cacheChannel);
            }
            imageElement.Channels = channellist;

            IImage combinedImage = imageElement as IImage;

            // Only an IImage is passed, with the interop handle, to MultiIccChannelsModifier, and
            // only after the new list is in place.
            if (combinedImage != null)
            {
                MultiIccChannelsModifier.ModifyImageChannels(combinedImage, this._interop);
            }
            
            return QuarorioResultFactory.GetSuccess();
        }

		/// <summary>
		/// Appends to the parent's SrcCh2DestChMap an entry keyed by the map's current count,
		/// mapping the child's position in ReadOnlyChildsList to [0]. Example: with an empty map, a
		/// child at position 1 adds {0: {1: [0]}}, and the next child uses key 1. A child missing
		/// from the list gets position -1 from IndexOf.
		/// </summary>
		private IQuarorioResult BuildChild2ParentImageChannelsLUT(IImage image, IImage parentImage)
		{
			Trace.WriteLineIf(CacheGlobal.GeneralTraceSwitch.Level == TraceLevel.Info, this.ToString() + ".BuildChild2ParentImageChannelsLUT()");

			IJobElement destElement = image;
			IImage srcImage = parentImage;

			int destIndex = 0;

			destIndex = srcImage.ReadOnlyChildsList.IndexOf(destElement);

			List<int> srcCh2DestChList = new List<int>();
			Dictionary<Int32, List<Int32>> srcCh2DestChDic = new Dictionary<Int32, List<Int32>>();

			srcCh2DestChList.Add(0);
			srcCh2DestChDic.Add(destIndex, srcCh2DestChList);

			parentImage.SrcCh2DestChMap.Add((parentImage.SrcCh2DestChMap.Count), srcCh2DestChDic);

		    return QuarorioResultFactory.GetSuccess();
		}

	}
}
