/*
 * Extracts image-tree settings from an XML document rooted at ImageTree: a type ID, a page number,
 * the output colour space, several raw setting nodes, two conversion types and per-channel names,
 * IDs, file IDs and print orders. The overridden Init runs after the base initialisation and fills
 * all of these in one pass, and read-only properties expose the results. ReadChannels, called from
 * Init, chooses between CMYK and three-spot-colour output from the colours of the first three
 * channels. Init logs any exception raised while parsing and does not rethrow it, so a bad
 * document leaves the properties holding whatever was read before the failure.
 */
using BasicTools.Logging;
using QUARORIO.BasicTypes.Types;
using QUARORIO.Tools.XML;
using QUARORIO.Types;
using System;
using System.Collections.Generic;
using System.Xml;

namespace QUARORIO.CPTypes.Image
{
    public class ImageTreeXmlReader : ImageTreeXmlReaderBase
    {
        private Guid typeIDGuid;
        private OutputColorSpaceType _outputColorSpaceType;
        private string _pageNumber;
        private XmlNode _colorPreprocessNode = null;
        private XmlNode _WorkflowIDNode = null;
        private XmlNode _ProcessPDFNode = null;
        private XmlNode _ConversionTypeForCtNode = null;
        private XmlNode _ConversionTypeForLwNode = null;
        private List<string> _channelNames;
        private List<string> _channelIds = new List<string>();
        /// <summary>
        /// Keyed by the zero-based position of the Channels node; each list holds that channel's
        /// Parts idFile values.
        /// </summary>
        private Dictionary<int, List<string>> _channelFileIds = new Dictionary<int, List<string>>();
        /// <summary>
        /// Uses the same keys as _channelFileIds, holding the Parts idFileChannel values.
        /// </summary>
        private Dictionary<int, List<string>> _channelFileChannelIds = new Dictionary<int, List<string>>();
        private List<string> _normalizedChannelNames;
        private List<int> _printOrders;
        private ConversionType _conversionTypeForCt;
        private ConversionType _conversionTypeForLw;
        private List<string> _filesArray;

        private string _outerXml = null;

        public Guid TypeID
        {
            get { return typeIDGuid; }
        }

        public OutputColorSpaceType OutputColorSpaceType
        {
            get
            {
                return _outputColorSpaceType;
            }
        }

        public string PageNumber
        {
            get { return _pageNumber; }
        }

        public XmlNode ColorPreProcessNode
        {
            get { return _colorPreprocessNode; }
        }

        public XmlNode WorkflowIDNode
        {
            get { return _WorkflowIDNode; }
        }

        public XmlNode ProcessPDFNode
        {
            get { return _ProcessPDFNode; }
        }

        public XmlNode ConversionTypeForCtNode
        {
            get { return _ConversionTypeForCtNode; }
        }

        public XmlNode ConversionTypeForLwNode
        {
            get { return _ConversionTypeForLwNode; }
        }

        public List<string> ChannelNames
        {
            get { return _channelNames; }
        }

        public List<string> ChannelIds
        {
            get { return _channelIds; }
        }

        public Dictionary<int, List<string>> ChannelFileIds
        {
            get { return _channelFileIds; }
        }

        public Dictionary<int, List<string>> ChannelFileChannelIds
        {
            get { return _channelFileChannelIds; }
        }

        public List<string> NormalizedChannelNames
        {
            get { return _normalizedChannelNames; }
        }

        public List<int> PrintOrders
        {
            get
            {
                return _printOrders;
            }
        }

        public ConversionType ConversionTypeForCt
        {
            get { return _conversionTypeForCt; }
        }

        public ConversionType ConversionTypeForLw
        {
            get { return _conversionTypeForLw; }
        }

        public List<string> FilesArray
        {
            get { return _filesArray; }
        }

        public string OuterXml
        {
            get { return _outerXml; }
        }

        protected override void Init(XmlDataDocument doc)
        {
            // The base initialisation runs outside the try, so its exceptions reach the caller,
            // while failures below are only logged.
            base.Init(doc);

            try
            {
                XmlElement fileNode = doc.DocumentElement;
                _outerXml = fileNode.OuterXml;

                _filesArray = XmlTool.ReadXmlNodeArrayXml(fileNode, "Files");

                XmlNode typeIDNode = doc.SelectSingleNode("ImageTree/Files/typeID");

                // A missing typeID node, empty text or a string that Guid cannot parse all leave
                // TypeID as Guid.Empty.
                if (typeIDNode != null)
                {
                    string typeIDString = typeIDNode.InnerText.Trim();

                    try
                    {
                        if (!string.IsNullOrEmpty(typeIDString))
                        {
                            typeIDGuid = new Guid(typeIDString);
                        }
                    }
                    catch (FormatException)
                    {
                        typeIDGuid = Guid.Empty;
                    }
                }

                // PageNumber stays null when the node is absent.
                if (doc.SelectSingleNode("ImageTree/pageNumber") != null)
                {
                    _pageNumber = doc.SelectSingleNode("ImageTree/pageNumber").InnerText;
                }

                // ReadChannels throws on a Channels node with no color element or with an unknown
                // colour name; because the call is inside the try, such a throw ends Init before
                // any later node is read.
                _outputColorSpaceType = ReadChannels(doc);

                // These nodes are kept unparsed, and each is null when absent.
                _colorPreprocessNode = doc.SelectSingleNode("ImageTree/ColorPreprocess");

                _WorkflowIDNode = doc.SelectSingleNode("ImageTree/WorkflowID");

                _ProcessPDFNode = doc.SelectSingleNode("ImageTree/ProcessPDF");

                _ConversionTypeForCtNode = doc.SelectSingleNode("ImageTree/ConversionTypeForCt");

                _ConversionTypeForLwNode = doc.SelectSingleNode("ImageTree/ConversionTypeForLw");

                // The conversion types are read only when both nodes exist. If either node is
                // missing, or its text does not match an enum member exactly including case, the
                // affected value keeps its enum default.
                if (_ConversionTypeForCtNode != null && _ConversionTypeForLwNode != null)
                {
                    Enum.TryParse(_ConversionTypeForCtNode.InnerText, out _conversionTypeForCt);
                    Enum.TryParse(_ConversionTypeForLwNode.InnerText, out _conversionTypeForLw);
                }

                XmlNodeList channelsList = doc.SelectNodes("ImageTree/Channels");

                _channelNames = new List<string>();
                _printOrders = new List<int>();
                _normalizedChannelNames = new List<string>();

                // Counts every Channels node, whether it has a name or not. The file-ID
                // dictionaries therefore get keys 0 to n−1, one per node, even for a node with no
                // Parts.
                int channelNumber = 0;

                foreach (XmlNode node in channelsList)
                {        
                    XmlNode channelNode = node.SelectSingleNode("channelName");
                    // Names and IDs are appended only when present, so their list positions match
                    // channelNumber only if every Channels node has them.
                    if (channelNode != null)
                    {
                        _channelNames.Add(channelNode.InnerText);

                        // Removes "Multi ICC: " wherever it occurs, so "Multi ICC: Cyan" becomes
                        // "Cyan"; names without it are copied unchanged.
                        _normalizedChannelNames.Add(channelNode.InnerText.Replace("Multi ICC: ", string.Empty));
                    }

                    XmlNode channelIdNode = node.SelectSingleNode("idChannel");
                    if (channelIdNode != null)
                    {
                        _channelIds.Add(channelIdNode.InnerText);
                    }

                    XmlNodeList filesList = node.SelectNodes("Parts");

                    if (!_channelFileChannelIds.ContainsKey(channelNumber))
                    {
                        _channelFileChannelIds.Add(channelNumber, new List<string>());
                    }

                    if (!_channelFileIds.ContainsKey(channelNumber))
                    {
                        _channelFileIds.Add(channelNumber, new List<string>());
                    }

                    foreach (XmlNode part in filesList)
                    {
                        XmlNode idFileNode = part.SelectSingleNode("idFile");
                        if (idFileNode != null)
                        {
                            _channelFileIds[channelNumber].Add(idFileNode.InnerText);
                        }

                        XmlNode idFileChannelNode = part.SelectSingleNode("idFileChannel");
                        if (idFileChannelNode != null)
                        {
                            _channelFileChannelIds[channelNumber].Add(idFileChannelNode.InnerText);
                        }
                    }

                    XmlNode printOrderNode = node.SelectSingleNode("printOrder");
                    if (printOrderNode != null)
                    {
                        // int.Parse throws on non-numeric text; the catch below logs the
                        // exception, and later channels are not read.
                        int printOrder = int.Parse(printOrderNode.InnerText);
                        _printOrders.Add(printOrder);
                    }

                    channelNumber++;
                }

                // The counts are compared only when both lists have entries: three names with two
                // print orders throw, while three names with no print orders pass. The exception
                // is caught below and logged, so it never reaches the caller.
                if (_printOrders.Count > 0 && _channelNames.Count > 0 && _channelNames.Count != _printOrders.Count)
                {
                    throw new Exception("printOrder count must equal channel name count");
                }
            }
            catch (Exception ex)
            {
                Logging.LogException(ex);
            }
        }
          
        /// <summary>
        /// Returns Pantone_x3 only when there are at least three Channels nodes and the first three
        /// colours are Pantone1SpotChannel, Pantone2SpotChannel and Pantone3SpotChannel in that
        /// order, and Cmyk otherwise. For example, two Pantone channels give Cmyk, because the
        /// count test fails before the loop.
        /// </summary>
        private OutputColorSpaceType ReadChannels(XmlDataDocument doc)
        {
            OutputColorSpaceType outputColorSpaceType = OutputColorSpaceType.Cmyk;

            if (doc == null)
                return outputColorSpaceType;

            XmlNodeList channelsList = doc.SelectNodes("ImageTree/Channels");

            if (channelsList == null)
                return outputColorSpaceType;

            // Starts true only for three or more channels, and the loop can then only clear it.
            bool hasSpotcolors = channelsList.Count >= 3;

            for (int i = 0; i < channelsList.Count; i++)
            {
                XmlNode colorNode = channelsList[i].SelectSingleNode("color");

                // Matches the colour name ignoring case. Channels after the third are still
                // parsed, so an invalid colour in any channel throws.
                ChannelType channelType = (ChannelType)Enum.Parse(typeof(ChannelType), colorNode.InnerText, true);

                if (i == 0 && channelType != ChannelType.Pantone1SpotChannel)
                {
                    hasSpotcolors = false;
                }

                if (i == 1 && channelType != ChannelType.Pantone2SpotChannel)
                {
                    hasSpotcolors = false;
                }

                if (i == 2 && channelType != ChannelType.Pantone3SpotChannel)
                {
                    hasSpotcolors = false;
                }
            }

            if (hasSpotcolors)
            {
                outputColorSpaceType = OutputColorSpaceType.Pantone_x3;
            }

            return outputColorSpaceType;
        }
    }
}
