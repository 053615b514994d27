/*
 * Builds the XML that initializes a channel digger module, either from an optional channel config
 * file or from a fixed CMYK channel list, and decides whether the module is needed at all. Init
 * must run first, because building the XML reads the stored license context and the later
 * comparison reads the stored image info. CreateChannelDiggerInitXml writes the ChannelDigger root
 * with the container's CLSID and lets ExtendWithChannelConfig fill the ChannelConfigForPrinter
 * element. It then compares the licensed channel IDs gathered in that step, position by position,
 * with the channels of the image produced by the read chain. Channels without a license stay in
 * the XML but are marked unavailable and are left out of that comparison.
 */
using System.Collections.Generic;
using System.IO;
using System.Xml;
using BasicTools.Logging;
using QUARORIO.BasicTypes;
using QUARORIO.BasicTypes.Interfaces;
using QUARORIO.BasicTypes.Types;
using QUARORIO.CPInterop;
using ChannelDiggerBridge;
using QUARORIO.CPTypes.ProductInfo;
using QUARORIO.PrnService.Common;
using QUARORIO.PrnShared.Api.Capabilities;
using QUARORIO.CPTypes.QuarorioResult;
using QUARORIO.BasicTools;
using QUARORIO.PrnShared.Api;
using QUARORIO.PrnShared.Api.CpAction;
using QUARORIO.Tools.XML;
using QUARORIO.Shared.Tools;

namespace QUARORIO.PrnService.Driver.Common.HostRip
{
    /// <summary>
    /// Implementation of IChannelDiggerChainInitializer
    /// </summary>
    class ChannelDiggerChain : IChannelDiggerChainInitializer
    {
        private ImageInfo _readChainOutputImageInfo;
        private ICapChannelConfig _writeChainInputInfo;
        private IProductInfo _licenseContextForChannels;
        /// <summary>
        /// Filled by ExtendWithChannelConfig with the IDs of licensed channels from the config
        /// file, in file order; CreateChannelDiggerInitXml compares it position by position with
        /// the image's channel list.
        /// </summary>
        private IList<string> _channelIDCollection = new List<string>();
        /// <summary>
        /// Raw XML fragment written when there is no config; it lists only cyan, magenta, yellow
        /// and black with the same devm:: IDs that IsNewChannelIDFittingChannelInfo expects for
        /// those process colours.
        /// </summary>
        private string _defaultDiggerInitChannelsSubNode;

        /// <summary>
        /// IF
        /// </summary>
        internal ChannelDiggerChain()
        {
            _defaultDiggerInitChannelsSubNode = "<Channels>" +
                                                "<Channel><Id>devm::cyan</Id></Channel>" +
                                                "<Channel><Id>devm::magenta</Id></Channel>" +
                                                "<Channel><Id>devm::yellow</Id></Channel>" +
                                                "<Channel><Id>devm::black</Id></Channel>" +
                                                "</Channels>";
        }

        /// <summary>
        /// IF
        /// </summary>
        /// <param name="readChainOutputImageInfo"></param>
        /// <param name="writeChainInputInfo"></param>
        /// <param name="licenseContextForChannels"></param>
        /// <returns></returns>
        IQuarorioResult IChannelDiggerChainInitializer.Init(ImageInfo readChainOutputImageInfo, ICapChannelConfig writeChainInputInfo, IProductInfo licenseContextForChannels)
        {
            // Only stores the values for later calls; nothing is validated here and success is
            // always returned.
            _readChainOutputImageInfo = readChainOutputImageInfo;
            _writeChainInputInfo = writeChainInputInfo;
            _licenseContextForChannels = licenseContextForChannels;
            return QuarorioResultFactory.GetSuccess();
        }

        /// <summary>
        /// IF
        /// </summary>
        /// <param name="initXml"></param>
        /// <param name="moduleRequired"></param>
        /// <returns></returns>
        IQuarorioResult IChannelDiggerChainInitializer.CreateChannelDiggerInitXml(out string initXml, out bool moduleRequired)
        {
            // Defaults: the XML stays empty on the error return, and the module counts as required
            // unless the later comparison shows every channel already matches.
            initXml = string.Empty;
            moduleRequired = true;

            var writer = new XmlTextWriterString();

            writer.WriteStartDocument();
            writer.WriteStartElement("ChannelDigger");

            writer.WriteElementString("CLSID", Container4ChannelDigger.ClsID.ToString());

            writer.WriteStartElement("ChannelConfigForPrinter");
            // The config, or the default CMYK fragment, is written raw inside
            // ChannelConfigForPrinter, so it must already be well-formed XML.
            if (!ExtendWithChannelConfig(writer))
                return QuarorioResultFactory.GetCustomError("internal message: ExtendWithChannelConfig failed");
            writer.WriteEndElement();

            writer.WriteEndElement();
            writer.WriteEndDocument();

            initXml = writer.GetXml();
            writer.Close();

            // The comparison runs only when the counts agree. A channel dropped for lack of
            // license, or the default CMYK path, which gathers no IDs, makes the counts differ
            // unless the image has no channels, and then moduleRequired stays true.
            if (_channelIDCollection.Count == _readChainOutputImageInfo.Channels)
            {
                bool moduleIsRequired = false;
                int counter = 0;
                // Example: IDs devm::cyan and devm::magenta against image channels Cyan and
                // Magenta give false; with the order swapped both positions miss and the module
                // stays required.
                foreach (string id in _channelIDCollection)
                {
                    if (!IsNewChannelIDFittingChannelInfo(id, _readChainOutputImageInfo.ChannelInfoList[counter]))
                    {
                        moduleIsRequired = true;
                    }
                    counter++;
                }
                moduleRequired = moduleIsRequired;
            }

            return QuarorioResultFactory.GetSuccess();
        }


        /// <summary>
        /// Checks if a newly added channel ID fits a given channel info for validation purposes
        /// </summary>
        /// <param name="currentNewChannelID"> given channel ID </param>
        /// <param name="currentChannnelInfo"> given channel info </param>
        /// <returns>True if Channel ID and Channel info are matching</returns>
        private bool IsNewChannelIDFittingChannelInfo(string currentNewChannelID, ChInfo currentChannnelInfo)
        {
            bool isSameId = false;
            // Matching goes by channel type: each process colour needs its fixed devm:: ID, a spot
            // channel needs an ID equal to its non-empty spot name, and any other channel type
            // never matches.
            switch (currentChannnelInfo.ChType)
            {
                case CPInterop.ChannelType.Cyan:
                    if(currentNewChannelID == "devm::cyan")
                    {
                        isSameId = true;
                    }
                    break;
                case CPInterop.ChannelType.Magenta:
                    if(currentNewChannelID == "devm::magenta")
                    {
                        isSameId = true;
                    }
                    break;
                case CPInterop.ChannelType.Yellow:
                    if(currentNewChannelID == "devm::yellow")
                    {
                        isSameId = true;
                    }
                    break;
                case CPInterop.ChannelType.Black:
                    if(currentNewChannelID == "devm::black")
                    {
                        isSameId = true;
                    }
                    break;
                case CPInterop.ChannelType.Spotter:
                    if(!string.IsNullOrEmpty(currentChannnelInfo.SpotName) && currentNewChannelID == currentChannnelInfo.SpotName)
                    {
                        isSameId = true;
                    }
                    break;
            }

            return isSameId;
        }

        /// <summary>
        /// Extend the writer object with a (ChannelConfig.xml) or the default channelconfig.
        /// 
        /// This is only necessary if a file is passed from the ColorHub and there is a need of configuring the drivers
        /// or is applied the default config for cmyk.
        /// </summary>
        /// <param name="writer">The xml writer in progress.</param>
        /// <returns>True if succesfull.</returns>
        private bool ExtendWithChannelConfig(XmlTextWriterString writer)
        {
            bool returnValue = false;
            string channelConfigXml = string.Empty;

            // With no channel config input, or no config file in it, channelConfigXml stays empty
            // and the default CMYK fragment is used.
            if (_writeChainInputInfo != null)
            {
                ICapChannelConfig channelConfig = _writeChainInputInfo;
                if (channelConfig.ConfigFile != null)
                {
                    // The file is looked up by its ID through ExternalFileReader and read whole;
                    // empty content only logs a message and falls back to the default.
                    string xml = new StreamReader(ExternalFileReader.ReadFile(channelConfig.ConfigFile.Id)).ReadToEnd();
                    if (!string.IsNullOrEmpty(xml))
                    {
                        XmlDocument xmlFile = new XmlDocument();
                        xmlFile.LoadXml(xml);
                        // Only Channel elements directly under a root named Channels are visited;
                        // a document of any other shape is left unchanged and is still written as
                        // it is.
                        XmlNodeList channels = xmlFile.SelectNodes("Channels/Channel");

                        foreach (XmlNode channel in channels)
                        {
                            XmlNode child = channel.SelectSingleNode("Id");

                            // Channels with an empty Id are neither checked nor collected, but
                            // they remain in the written XML.
                            if (child.InnerText.Length != 0)
                            {
                                if (!IsChannelSupportedByLicense(child.InnerText))
                                {
                                    // An unlicensed channel is kept but set to Available 0, with
                                    // the element created if it is absent, so the module sees it
                                    // disabled; its ID is not added to the comparison list.
                                    XmlNode childAvailable = channel.SelectSingleNode("Available");

                                    if (childAvailable == null)
                                    {
                                        childAvailable = xmlFile.CreateElement("Available");
                                        channel.AppendChild(childAvailable);
                                    }

                                    childAvailable.InnerText = "0";
                                }
                                else
                                {
                                    _channelIDCollection.Add(child.InnerText);
                                }
                            }
                        }

                        // The whole modified document root, not just the channel list, becomes the
                        // fragment written into ChannelConfigForPrinter.
                        channelConfigXml = xmlFile.DocumentElement.OuterXml;
                    }
                    else
                    {
                        Logging.LogMessage("internal message: no config found for " + channelConfig.ConfigFile.Id.IdAsString);
                    }
                }
            }

            if (string.IsNullOrEmpty(channelConfigXml))
            {
                Logging.LogMessage("internal message: no channel config, default cmyk is used");

                writer.WriteRaw(_defaultDiggerInitChannelsSubNode);
                returnValue = true;
            }
            else
            {
                writer.WriteRaw(channelConfigXml);
                returnValue = true;
            }

            return returnValue;
        }


        /// <summary>
        /// check the channel to print in certain channel if the license is ok.
        /// </summary>
        /// <param name="channel">The channel that need to be checked.</param>
        /// <returns>True if the license is ok</returns>
        private bool IsChannelSupportedByLicense(string channel)
        {
            bool returnValue = false;

            // Only the two silver IDs and white depend on a license; every other ID, including
            // process colours and unknown names, is accepted.
            switch (channel)
            {
                case("devu::silver"):
                case("devu::silverblended"):
                     returnValue = _licenseContextForChannels.IsLicenseAvailable(Licenses.IS_Printing_WithSilver);
                     break;

                case("devu::white"):
                    returnValue = _licenseContextForChannels.IsLicenseAvailable(Licenses.IS_Printing_WithWhite);
                    break;

                default:
                    returnValue = true;
                    break;
            }

            return returnValue;
        }
    }
}
