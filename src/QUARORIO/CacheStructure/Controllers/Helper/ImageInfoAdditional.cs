/*
 * Parses an image-info XML document into two lists of per-colour entries, renumbers their print
 * orders, and matches them to printer channels. BuildFromImageFileGroupList picks the single- or
 * multi-image class and hands the stored XML string to a generic loader. ReadXml extracts the
 * process parameters, then replays the same XML through SeqReadXml, which puts each colour entry
 * into either the inkbook list or the other list. AdjustPrintOrder rewrites orders in both lists
 * in place and may empty the other list, which changes what the channel lookup can fall back to.
 * The two subclasses differ only in lookup by channel name.
 */
using System;
using System.Collections.Generic;
using System.Xml;
using System.Xml.Schema;
using System.Xml.Serialization;
using QUARORIO.CP.Printer;
using QUARORIO.CPTypes.Classes.JobTicket;
using QUARORIO.Caching.Interfaces;
using QUARORIO.Tools.XML;
using JobTicket = QUARORIO.CPTypes.Classes.JobTicket;
using System.IO;

namespace QUARORIO.CacheStructure.Controllers.Helper
{
    [Serializable]
    [XmlRoot(ElementName = "ImageInfo")]
    public class ImageInfoAdditional : IXmlSerializable
    {
        #region Nested type: Params

        /// <summary>
        /// One parsed colour entry. The getters fall back in a chain: an empty Color yields
        /// Description, and an empty ColorName yields Color. So an entry that has only a
        /// description answers with it for both.
        /// </summary>
        public class Params
        {
            #region Fields

            private string _color;
            private string _colorName;
            private string _description;
            private string _inkBook;
            private string _filePath;

            #endregion

            #region Properties

            public string Color
            {
                get
                {
                    return !string.IsNullOrEmpty(_color) ? _color : Description;
                }
                set
                {
                    _color = value;
                }
            }

            public string ColorName
            {
                get
                {
                    return !string.IsNullOrEmpty(_colorName) ? _colorName : Color;
                }
                set
                {
                    _colorName = value;
                }
            }

            public string Description
            {
                get
                {
                    return _description;
                }
                set
                {
                    _description = value;
                }
            }

            public string InkBook
            {
                get
                {
                    return _inkBook;
                }
                set
                {
                    _inkBook = value;
                }
            }

            public int PrintOrder
            {
                get
                {
                    return _printOrder;
                }
                set
                {
                    _printOrder = value;
                }
            }

            public string FilePath
            {
                get
                {
                    return _filePath;
                }
                set
                {
                    _filePath = value;
                }
            }

            /// <summary>
            /// Starts at -1024, which the class treats as "no print order given".
            /// HasPrintOrderValues counts any value above it as explicit, and the readers overwrite
            /// it only when the printOrder text parses as an int.
            /// </summary>
            private int _printOrder = -ImageInfoAdditional._defaultIndex;

            #endregion
        }

        #endregion

        #region CTor

        public ImageInfoAdditional()
        {
        }
        #endregion

        #region Fields
        /// <summary>
        /// Has two roles. Negated, it marks an unset print order. AdjustPrintOrder also starts its
        /// minimum search at it, so a result still equal to 1024 means no process colour qualified.
        /// </summary>
        const int _defaultIndex = 1024;
        /// <summary>
        /// Holds entries that had an inkBook element, or a printOrder element under fileParams.
        /// Name lookups and all reordering work on this list.
        /// </summary>
        List<Params> _imageInfoPramsListEskoInkbookSubset = new List<Params>();
        /// <summary>
        /// Holds entries without those markers. The channel lookup uses them only as a fallback,
        /// and AdjustPrintOrder either renumbers them after the spots or clears them.
        /// </summary>
        List<Params> _imageInfoPramsListNonEskoInkbookSubset = new List<Params>();
        private ProcessDefinition _processDefinition;
        #endregion

        #region Properties
        public List<Params> ParamsListEskoInkbookSubset
        {
            get
            {
                return _imageInfoPramsListEskoInkbookSubset;
            }
        }

        [XmlElement(ElementName = "processParams")]
        public ProcessDefinition ProcessDefinition
        {
            get
            {
                return _processDefinition;
            }
            set
            {
                _processDefinition = value;
            }
        }
        #endregion

        #region Internal Static methods
        /// <summary>
        /// Chooses the type from the group's file. With no sub-images (null or an empty file
        /// array), the ImageInfo XML is loaded as ImageInfoAdditional. Otherwise it is loaded as
        /// MultiImageInfoAdditional, whose name lookup also matches file paths.
        /// </summary>
        internal static ImageInfoAdditional BuildFromImageFileGroupList(ImageFileGroup imageFileGroup)
        {
            if (imageFileGroup.ImageFilesGroup.files.file.SubImages == null || imageFileGroup.ImageFilesGroup.files.file.SubImages.files.Length == 0)
            {
                return GenericXmlClassSerializer<ImageInfoAdditional>.LoadXmlFromStringIgnoreNS(imageFileGroup.ImageFilesGroup.files.file.ImageInfo);
            }
            return GenericXmlClassSerializer<MultiImageInfoAdditional>.LoadXmlFromStringIgnoreNS(imageFileGroup.ImageFilesGroup.files.file.ImageInfo);

        }
        #endregion

        #region Implementation of IXmlSerializable

        public XmlSchema GetSchema()
        {
            return null;
        }

        public void ReadXml(XmlReader reader)
        {
            // ReadOuterXml returns the whole current element as text and moves the caller's reader
            // past it. Both passes below then work on private copies of that string.
            var readerStr = reader.ReadOuterXml();
            var doc = new System.Xml.XmlDocument();
            doc.LoadXml(readerStr);

            // Finds processParams by the pipe-separated path under the document element. When
            // absent, ProcessDefinition keeps its earlier value, which is null on a new instance.
            var processParamsNode = QUARORIO.Tools.XML.XmlTool.GetXmlNode(doc.DocumentElement, "page|info|AdditionalParameters|processParams");
            if (processParamsNode != null)
            {
                var processParamsXml = processParamsNode.OuterXml;
                // Plain string replacement renames the opening and closing tags, so the fragment's
                // root matches the type the loader below builds.
                processParamsXml = processParamsXml.Replace("<processParams>", "<ProcessDefinition>");
                processParamsXml = processParamsXml.Replace("</processParams>", "</ProcessDefinition>");

                _processDefinition = QUARORIO.Tools.XML.GenericXmlClassSerializer<QUARORIO.CPTypes.Classes.JobTicket.ProcessDefinition>.LoadXmlFromStringIgnoreNS(processParamsXml);
            }

            // A second reader over the same text is needed because the caller's reader has already
            // moved past the element. Namespace processing is on, and both readers are disposed
            // once the sequential pass ends.
            using (var stringReader = new StringReader(readerStr))
            using (XmlReader reader1 = new XmlTextReader(stringReader) { Namespaces = true })
            {
                SeqReadXml(reader1);
            }
        }

        /// <summary>
        /// Walks forward from the first page element and reacts to two shapes. A colorInfo element
        /// becomes one entry, and an info element starts a run of sibling FileParams elements that
        /// each become one entry. After each entry, the shared foundInkBookColor flag picks the
        /// list and is then false again, so it never carries over to the next entry.
        /// </summary>
        public void SeqReadXml(XmlReader reader)
        {
            var readSuccess = true;
            bool foundInkBookColor = false;
            reader.ReadToDescendant("page");
            do
            {
                if (reader.Name == "colorInfo" && reader.NodeType == XmlNodeType.Element)
                {
                    // The subtree reader covers only this colorInfo. Disposing it leaves the outer
                    // reader on the colorInfo end tag, so the outer Read continues after this
                    // entry.
                    using (XmlReader colorInfoSubtree = reader.ReadSubtree())
                    {
                        var params1 = new Params();
                        readSuccess = true;
                        while (readSuccess)
                        {
                            // The name tests ignore node type. ReadElementContentAsString consumes
                            // the whole element and stops on the next node, so these branches need
                            // no extra Read. Any other node goes to the Read in the else branch,
                            // and the loop ends when Read returns false at the subtree's end.
                            if (colorInfoSubtree.Name == "color")
                            {
                                params1.Color = colorInfoSubtree.ReadElementContentAsString();
                            }
                            else if (colorInfoSubtree.Name == "spotcolorName")
                            {
                                // If spotcolorName is empty, the getter still falls back to Color.
                                params1.ColorName = colorInfoSubtree.ReadElementContentAsString();
                            }
                            else if (colorInfoSubtree.Name == "inkBook")
                            {
                                params1.InkBook = colorInfoSubtree.ReadElementContentAsString();
                                // An inkBook element anywhere in this colorInfo sends the entry to
                                // the inkbook list below.
                                foundInkBookColor = true;
                            }
                            else if (colorInfoSubtree.Name == "printOrder")
                            {
                                var printOrderStr = colorInfoSubtree.ReadElementContentAsString();
                                int printOrder = -1;
                                // Non-numeric text keeps the default. For example, "3" gives 3,
                                // while "x" leaves -1024.
                                if (int.TryParse(printOrderStr, out printOrder))
                                {
                                    params1.PrintOrder = printOrder;
                                }
                            }
                            else if (colorInfoSubtree.Name == "colorInfo" && colorInfoSubtree.NodeType == XmlNodeType.EndElement)
                            {
                                break;
                            }
                            else
                            {
                                readSuccess = colorInfoSubtree.Read();
                            }
                        }
                        if (foundInkBookColor)
                        {
                            _imageInfoPramsListEskoInkbookSubset.Add(params1);
                            foundInkBookColor = false;
                        }
                        else
                        {
                            _imageInfoPramsListNonEskoInkbookSubset.Add(params1);
                        }
                    }
                }

                // The && order matters: ReadToFollowing runs only on an info element. It moves the
                // outer reader forward in document order to the next FileParams element.
                if (reader.Name == "info" && reader.NodeType == XmlNodeType.Element && reader.ReadToFollowing("FileParams"))
                {
                    do
                    {
                        readSuccess = true;
                        var params2 = new Params();
                        // Each FileParams subtree yields one entry. Disposing it leaves the outer
                        // reader on the FileParams end tag, so ReadToNextSibling can move on to
                        // the next one.
                        using (XmlReader colorInfoSubtree = reader.ReadSubtree())
                        {
                            // Only the first color element under colorInfo is taken, since the
                            // loop breaks right after reading it. Without a colorInfo, Color stays
                            // empty and falls back to Description.
                            if (colorInfoSubtree.ReadToDescendant("colorInfo"))
                            {
                                while (readSuccess)
                                {
                                    if (colorInfoSubtree.Name == "color")
                                    {
                                        params2.Color = colorInfoSubtree.ReadElementContentAsString();
                                        break;
                                    }
                                    readSuccess = colorInfoSubtree.Read();
                                }
                            }
                            readSuccess = true;
                            // If no fileParams descendant is found, the loop below still scans the
                            // remaining nodes with Read until the subtree ends.
                            colorInfoSubtree.ReadToDescendant("fileParams");
                            while (readSuccess)
                            {
                                if (colorInfoSubtree.Name == "filepathname")
                                {
                                    params2.FilePath = colorInfoSubtree.ReadElementContentAsString();
                                }
                                else if (colorInfoSubtree.Name == "printOrder")
                                {
                                    var printOrderStr = colorInfoSubtree.ReadElementContentAsString();
                                    int printOrder = -1;
                                    if (int.TryParse(printOrderStr, out printOrder))
                                    {
                                        params2.PrintOrder = printOrder;
                                    }
                                    // Unlike in colorInfo, a printOrder element alone marks the
                                    // entry for the inkbook list, even when its text is not a
                                    // number.
                                    foundInkBookColor = true;
                                }
                                else if (colorInfoSubtree.Name == "inkBook")
                                {
                                    params2.InkBook = colorInfoSubtree.ReadElementContentAsString();
                                    foundInkBookColor = true;
                                }
                                else if (colorInfoSubtree.Name == "description")
                                {
                                    // Description is the value Color, and through it ColorName,
                                    // fall back to when empty.
                                    params2.Description = colorInfoSubtree.ReadElementContentAsString();
                                }
                                else if (colorInfoSubtree.Name == "fileParams" && colorInfoSubtree.NodeType == XmlNodeType.EndElement)
                                {
                                    break;
                                }
                                else
                                {
                                    readSuccess = colorInfoSubtree.Read();
                                }
                            }

                            if (foundInkBookColor)
                            {
                                _imageInfoPramsListEskoInkbookSubset.Add(params2);
                                foundInkBookColor = false;
                            }
                            else
                            {
                                _imageInfoPramsListNonEskoInkbookSubset.Add(params2);
                            }
                        }
                    } while (reader.ReadToNextSibling("FileParams"));
                }

            } while (reader.Read());
        }

        public void WriteXml(XmlWriter writer)
        {
        }
        #endregion
        
        #region Internal methods

        /// <summary>
        /// Searches the inkbook list first. The other list is tried only when nothing matched and
        /// both lists are non-empty. So with an empty inkbook list this returns null even if the
        /// other list holds a match, and once AdjustPrintOrder has cleared the other list, the
        /// fallback cannot find anything.
        /// </summary>
        internal virtual Params FindImageInfoForChannel(IChannel channel)
        {
            string channelName = channel.ChannelName;
            string channelType = channel.ColorDefinition.ChannelTypeString;

            Params imageInfo = FindImageInfoForChannel(channel, ParamsListEskoInkbookSubset);

            //If not found try to find in not Esko subset
            if ((imageInfo == null) && (ParamsListEskoInkbookSubset.Count > 0) && (_imageInfoPramsListNonEskoInkbookSubset.Count > 0))
            {
                imageInfo = FindImageInfoForChannel(channel, _imageInfoPramsListNonEskoInkbookSubset);
            }

            return imageInfo;
        }

        /// <summary>
        /// Does a case-insensitive substring search of the inkbook list only and returns the first
        /// entry in list order. Because ColorName falls back to Color, an entry without
        /// spotcolorName whose Color is "ch_cyan" matches the name "Cyan".
        /// </summary>
        internal virtual Params FindImageInfoForChannel(string channelName)
        {
            Params imageInfo = ParamsListEskoInkbookSubset.Find(delegate(Params imageParams) 
            { 
                return !string.IsNullOrEmpty(imageParams.ColorName) &&
                       imageParams.ColorName.ToLower().Contains(channelName.ToLower()); 
            });
            return imageInfo;
        }

        /// <summary>
        /// Returns false when the inkbook list has two or more entries that all share one order, as
        /// in [3,3,3] or [-1024,-1024]. Otherwise it returns true if any entry is above -1024. For
        /// example, [-1024,2] gives true, a single entry of 5 gives true because the shared-order
        /// test needs two entries, and an empty list gives false.
        /// </summary>
        public bool HasPrintOrderValues()
        {
            bool totalMatch = false;

            if (null != _imageInfoPramsListEskoInkbookSubset && (1 < _imageInfoPramsListEskoInkbookSubset.Count) &&
                _imageInfoPramsListEskoInkbookSubset[0].PrintOrder == _imageInfoPramsListEskoInkbookSubset[1].PrintOrder)
            {
                totalMatch = true;
            }

            // Compares every remaining entry with the first; one different value cancels the
            // shared-order result.
            for (int i = 2; i < _imageInfoPramsListEskoInkbookSubset.Count; i++)
            {
                if (_imageInfoPramsListEskoInkbookSubset[i].PrintOrder != _imageInfoPramsListEskoInkbookSubset[0].PrintOrder)
                {
                    totalMatch = false;
                    break;
                }
            }

            if (totalMatch)
            {
                return false;
            }

            bool containsPrintOrder = false;
            for (int i = 0; i < _imageInfoPramsListEskoInkbookSubset.Count; i++)
            {
                if (_imageInfoPramsListEskoInkbookSubset[i].PrintOrder > -_defaultIndex)
                {
                    containsPrintOrder = true;
                    break;
                }
            }

            return containsPrintOrder;
        }

        /// <summary>
        /// Renumbers the inkbook list in place. Process colours get 0 to 3, spots printed after
        /// them get 4 upward, and spots printed before them or without an order get -1 downward.
        /// The other list is then appended after the last spot or cleared. Colours are compared in
        /// lower case on Color, so an entry whose colour came from Description is matched by its
        /// description.
        /// </summary>
        internal void AdjustPrintOrder()
        {
            // find minimal valid print order process color, and the index of the param who has it
            int minIndex = _defaultIndex;
            int minPrintOrder = _defaultIndex;

            // Only process entries with an order of 0 or more count toward the minimum; entries
            // still at -1024 are ignored.
            for (int i = 0; i < ParamsListEskoInkbookSubset.Count; i++)
            {
                if (!String.IsNullOrEmpty(ParamsListEskoInkbookSubset[i].Color))
                {
                    if (ParamsListEskoInkbookSubset[i].Color.ToLower() == "ch_cyan" ||
                        ParamsListEskoInkbookSubset[i].Color.ToLower() == "ch_magenta" ||
                        ParamsListEskoInkbookSubset[i].Color.ToLower() == "ch_yellow" ||
                        ParamsListEskoInkbookSubset[i].Color.ToLower() == "ch_black")
                    {
                        if (ParamsListEskoInkbookSubset[i].PrintOrder >= 0 &&
                            ParamsListEskoInkbookSubset[i].PrintOrder < minPrintOrder)
                        {
                            minPrintOrder = ParamsListEskoInkbookSubset[i].PrintOrder;
                            minIndex = i;
                        }
                    }
                }
            }

            // A minIndex below 1024 means some process colour had a valid order. For example,
            // process orders 2 to 5 give a minimum of 2: a spot at 1 becomes -1, a spot at 0
            // becomes -2, and an unset spot becomes -1026. The bound is re-read from the minimum
            // entry each time but stays fixed, because that entry is never below itself.
            if (minIndex < _defaultIndex)
            {
                //subtract minPrintOrder from all params smaller than min print order
                foreach (Params p in ParamsListEskoInkbookSubset)
                {
                    if (p.PrintOrder < ParamsListEskoInkbookSubset[minIndex].PrintOrder)
                        p.PrintOrder -= minPrintOrder;
                }
            }

            //update print order for process colors to be 0, 1, 2, 3
            ParamsListEskoInkbookSubset.ForEach(delegate(Params imageInfo)
                {
                    if (!String.IsNullOrEmpty(imageInfo.Color))
                    {
                        if (imageInfo.Color.ToLower() == "ch_cyan")
                            imageInfo.PrintOrder = 0;
                        if (imageInfo.Color.ToLower() == "ch_magenta")
                            imageInfo.PrintOrder = 1;
                        if (imageInfo.Color.ToLower() == "ch_yellow")
                            imageInfo.PrintOrder = 2;
                        if (imageInfo.Color.ToLower() == "ch_black")
                            imageInfo.PrintOrder = 3;
                    }
                }
            );

            // update print order for spot colors from those that have positive print order
            List<Params> posSpotColorParams = new List<Params>();
            foreach (Params p in ParamsListEskoInkbookSubset)
            {
                if (!String.IsNullOrEmpty(p.Color) && p.Color.ToLower() == "ch_spot" && p.PrintOrder >= 0)
                {
                    posSpotColorParams.Add(p);
                }
            }

            // List.Sort is not stable, so spots sharing an order may swap. For example, spots at
            // 7, 5 and 9 become 5, 4 and 6.
            posSpotColorParams.Sort(delegate(Params x, Params y)
            {
                return x.PrintOrder - y.PrintOrder;
            });

            int newPOindex = 4;
            foreach (Params p in posSpotColorParams)
            {
                p.PrintOrder = newPOindex;
                newPOindex++;
            }

            //update print order for spot colors from those that don't have print order -- decrementing from (-1)
            List<Params> negSpotColorParams = new List<Params>();
            foreach (Params p in ParamsListEskoInkbookSubset)
            {
                if (!String.IsNullOrEmpty(p.Color) && p.Color.ToLower() == "ch_spot" && p.PrintOrder < 0)
                {
                    negSpotColorParams.Add(p);
                }
            }

            // Sorts descending, so the value nearest zero comes first. Continuing the example, -1,
            // -2 and -1026 become -1, -2 and -3, which keeps their relative order and closes the
            // gap left by unset entries.
            negSpotColorParams.Sort(delegate(Params x, Params y)
            {
                return y.PrintOrder - x.PrintOrder;
            });

            int newNegPOindex = -1;
            foreach (Params p in negSpotColorParams)
            {
                p.PrintOrder = newNegPOindex;
                newNegPOindex--;
            }

            //update print order for non Esko/Inkbook color in the last positions if Esko Inkbook Color params exists
            if (posSpotColorParams.Count > 0 && _imageInfoPramsListNonEskoInkbookSubset.Count > 0)
            {
                // The last sorted spot holds the highest new order, 3 plus the spot count. With
                // three spots that is 6, so the other entries get 7, 8 and so on in list order.
                // Without any positive spot, or with an empty other list, that list is cleared
                // instead.
                int newPONonEskoInkbookIndex = posSpotColorParams[posSpotColorParams.Count - 1].PrintOrder + 1;
                foreach (Params p in _imageInfoPramsListNonEskoInkbookSubset)
                {
                    p.PrintOrder = newPONonEskoInkbookIndex++;
                }
            }
            else
            {
                //do not used non Esko/Inkbook color if Esko Inkbook Color params exists
                _imageInfoPramsListNonEskoInkbookSubset.Clear();
            }
        }

        #endregion
        #region Private methods

        /// <summary>
        /// Runs three passes, each also requiring Color to equal the channel type string exactly,
        /// case included. The passes try an exact case-insensitive name, then a name starting with
        /// the channel name, then one containing it, and the first pass with a hit returns its
        /// first entry. For example, channel "Orange" with "Dark Orange" listed before "Orange 2"
        /// returns "Orange 2" from the prefix pass.
        /// </summary>
        private Params FindImageInfoForChannel(IChannel channel, List<Params> paramsList)
        {
            string channelName = channel.ChannelName;
            string channelType = channel.ColorDefinition.ChannelTypeString;
            Params imageInfo = null;
            imageInfo = paramsList.Find(delegate(Params imageParams)
            {
                return (!string.IsNullOrEmpty(imageParams.ColorName) &&
                    imageParams.ColorName.ToLower() == channelName.ToLower()) &&
                    imageParams.Color == channelType;
            });

            if (null != imageInfo)
            {
                return imageInfo;
            }
            imageInfo = paramsList.Find(delegate(Params imageParams)
            {
                return (!string.IsNullOrEmpty(imageParams.ColorName) &&
                    imageParams.ColorName.ToLower().StartsWith(channelName.ToLower())) &&
                    imageParams.Color == channelType;
            });
            if (null != imageInfo)
            {
                return imageInfo;
            }
            return paramsList.Find(delegate(Params imageParams)
            {
                return (!string.IsNullOrEmpty(imageParams.ColorName) &&
                    imageParams.ColorName.ToLower().Contains(channelName.ToLower())) &&
                    imageParams.Color == channelType;
            });
        }

        private void RemoveGapsAfterProcessColors()
        {
            int firstGap = 4;
            ParamsListEskoInkbookSubset.ForEach(delegate (Params imageParams) 
            { 
                if (imageParams.PrintOrder >= firstGap) 
                { 
                    imageParams.PrintOrder = firstGap;
                    firstGap++;
                } 
            });

        }

        private void SortImagePramsList()
        {
            ParamsListEskoInkbookSubset.Sort(delegate(Params x, Params y)
            {
                return x.PrintOrder - y.PrintOrder;
            });
        }

        private void PrintImageParamsList()
        {
            ParamsListEskoInkbookSubset.ForEach(delegate (Params imageInfo) 
            { 
            });

        }

        #endregion
    }

    /// <summary>
    /// Parsed exactly like the base class; only lookup by channel name differs.
    /// BuildFromImageFileGroupList chooses this class when the file has sub-images.
    /// </summary>
    [Serializable]
    [XmlRoot(ElementName = "ImageInfo")]
    public class MultiImageInfoAdditional : ImageInfoAdditional
    {
        public MultiImageInfoAdditional()
        {
        }

        #region Overriden methods

        /// <summary>
        /// Turns to file paths only after the base colour-name search finds nothing. GetFullPath
        /// resolves a relative path against the process's current directory before the test.
        /// </summary>
        internal override Params FindImageInfoForChannel(string channelName)
        {
            Params imageInfo = base.FindImageInfoForChannel(channelName);

            if (null != imageInfo)
            {
                return imageInfo;
            }

            return ParamsListEskoInkbookSubset.Find(delegate(Params imgParams)
            {
                // FilePath is set only from FileParams entries, so an inkbook entry that came
                // from colorInfo has none and is skipped here. The match is case-sensitive.
                return !string.IsNullOrEmpty(imgParams.FilePath) &&
                       Path.GetFullPath(imgParams.FilePath).Contains(channelName);
            });
        }
        #endregion
    }

    /// <summary>
    /// Keeps all base parsing, reordering and channel-object lookup, but its name lookup returns
    /// null, so a search by channel name never finds an entry.
    /// </summary>
    public class ImageInfoAdditionalDefault : ImageInfoAdditional
    {
        public ImageInfoAdditionalDefault()
        {
        }

        #region Internal methods override

        internal override Params FindImageInfoForChannel(string channelName)
        {
            return null;
        }
        #endregion
    }
}
