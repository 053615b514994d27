using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Xml;
using QUARORIO.Caching.Interfaces;
using QUARORIO.Caching.JobElements;
using QUARORIO.CPTypes.QuarorioResult;
using QUARORIO.Tools.XML;

namespace QUARORIO.Caching.Controllers
{
    /// <summary>
    /// Writes the image tree XML that describes an image for ripping and previews, as
    /// ImageTreeXmlReader reads it:
    /// ImageTree with one Files element per image file (filepathname, password), the pageNumber,
    /// one Channels element per channel (channelName, idChannel, color, printOrder and the Parts
    /// that say which channel of which file it is made of) and the WorkflowID.
    /// </summary>
    public static class ImageTreeXml
    {
        private const string RootNode = "ImageTree";
        private const string ChannelsNode = "Channels";

        /// <summary>
        /// Writes the image tree of the image. With flattenLayers every channel of every file is
        /// a channel of its own; otherwise the channels of the image are written with the file
        /// channels they map to. With sortChannels the channels are written in print order.
        /// </summary>
        public static IQuarorioResult SaveImageTreeXml(XmlTextWriterString writer, IImage image, bool flattenLayers, bool sortChannels, Guid workflowId, out int numberOfChannels)
        {
            numberOfChannels = 0;
            if (writer == null || image == null)
            {
                return QuarorioResultFactory.GetErrorFromException(new ArgumentNullException(writer == null ? "writer" : "image"));
            }

            try
            {
                List<IImage> files = new List<IImage>();
                CollectFiles(image, files);

                // Every channel of every file, in file order: the source channel index of the
                // image refers to this list.
                List<KeyValuePair<IImage, int>> fileChannels = new List<KeyValuePair<IImage, int>>();
                foreach (IImage file in files)
                {
                    int count = file.Channels != null ? file.Channels.Count : 0;
                    for (int i = 0; i < count; i++)
                    {
                        fileChannels.Add(new KeyValuePair<IImage, int>(file, i));
                    }
                }

                writer.WriteStartElement(RootNode);

                foreach (IImage file in files)
                {
                    writer.WriteStartElement("Files");
                    writer.WriteElementString("filepathname", file.FilePathName ?? string.Empty);
                    if (!string.IsNullOrEmpty(file.Password))
                    {
                        writer.WriteElementString("password", file.Password);
                    }
                    writer.WriteEndElement();
                }

                if (!string.IsNullOrEmpty(image.PageNumber))
                {
                    writer.WriteElementString("pageNumber", image.PageNumber);
                }

                List<ChannelEntry> entries = new List<ChannelEntry>();
                if (flattenLayers || image.Channels == null || image.Channels.Count == 0)
                {
                    for (int i = 0; i < fileChannels.Count; i++)
                    {
                        IChannel channel = fileChannels[i].Key.Channels.ElementAt(fileChannels[i].Value);
                        entries.Add(new ChannelEntry(channel, new List<KeyValuePair<IImage, int>> { fileChannels[i] }));
                    }
                }
                else
                {
                    IDictionary<int, List<int>> map = image.DestCh2SrcChMap;
                    int index = 0;
                    foreach (IChannel channel in image.Channels)
                    {
                        List<int> sources;
                        if (map == null || !map.TryGetValue(index, out sources) || sources == null)
                        {
                            sources = new List<int> { index };
                        }
                        List<KeyValuePair<IImage, int>> parts = new List<KeyValuePair<IImage, int>>();
                        foreach (int source in sources)
                        {
                            if (source >= 0 && source < fileChannels.Count)
                            {
                                parts.Add(fileChannels[source]);
                            }
                        }
                        entries.Add(new ChannelEntry(channel, parts));
                        index++;
                    }
                }

                if (sortChannels)
                {
                    entries = entries.OrderBy(e => PrintOrderOf(e.Channel)).ToList();
                }

                foreach (ChannelEntry entry in entries)
                {
                    WriteChannel(writer, entry.Channel, entry.Parts);
                }
                numberOfChannels = entries.Count;

                if (workflowId != Guid.Empty)
                {
                    writer.WriteElementString("WorkflowID", workflowId.ToString());
                }

                writer.WriteEndElement();
                return QuarorioResultFactory.GetSuccess();
            }
            catch (Exception ex)
            {
                return QuarorioResultFactory.GetErrorFromException(ex);
            }
        }

        /// <summary>
        /// Replaces the channels of a strip's image tree XML by the channels of the strip, with
        /// their names as the strip now has them. The rest of the XML stays as it is.
        /// </summary>
        public static IQuarorioResult SaveImageTreeXmlForStripElement(IStripBase strip, string referenceImageTreeXml, out string modifiedImageTreeXml)
        {
            modifiedImageTreeXml = referenceImageTreeXml;
            if (strip == null || string.IsNullOrEmpty(referenceImageTreeXml))
            {
                return QuarorioResultFactory.GetErrorFromException(new ArgumentNullException(strip == null ? "strip" : "referenceImageTreeXml"));
            }

            try
            {
                XmlDocument document = new XmlDocument();
                document.XmlResolver = null;
                document.LoadXml(referenceImageTreeXml);
                XmlElement root = document.DocumentElement;

                List<XmlNode> oldChannels = new List<XmlNode>();
                foreach (XmlNode node in root.SelectNodes(ChannelsNode))
                {
                    oldChannels.Add(node);
                }

                // The new channels keep the parts of the channel at the same position, so the
                // file channels they are made of stay the same.
                XmlNode insertBefore = oldChannels.Count > 0 ? oldChannels[oldChannels.Count - 1].NextSibling : null;
                int index = 0;
                foreach (IChannel channel in strip.Channels)
                {
                    XmlElement channelNode = document.CreateElement(ChannelsNode);
                    AppendText(document, channelNode, "channelName", channel.ChannelName);
                    AppendText(document, channelNode, "idChannel", channel.ID.ToString());
                    if (channel.ColorDefinition != null)
                    {
                        AppendText(document, channelNode, "color", channel.ColorDefinition.ChannelColor.ToString());
                        AppendText(document, channelNode, "printOrder", channel.ColorDefinition.PrintOrder.ToString(CultureInfo.InvariantCulture));
                    }
                    if (index < oldChannels.Count)
                    {
                        foreach (XmlNode part in oldChannels[index].SelectNodes("Parts"))
                        {
                            channelNode.AppendChild(part.CloneNode(true));
                        }
                    }

                    if (insertBefore != null)
                    {
                        root.InsertBefore(channelNode, insertBefore);
                    }
                    else
                    {
                        root.AppendChild(channelNode);
                    }
                    index++;
                }

                foreach (XmlNode node in oldChannels)
                {
                    root.RemoveChild(node);
                }

                modifiedImageTreeXml = root.OuterXml;
                return QuarorioResultFactory.GetSuccess();
            }
            catch (Exception ex)
            {
                return QuarorioResultFactory.GetErrorFromException(ex);
            }
        }

        /// <summary>
        /// Writes one Channels element per channel of the job strip; the strip file is the only
        /// file, so channel i is made of channel i of that file.
        /// </summary>
        public static void WriteChannelsForJobStrips(XmlTextWriterString writer, IJobStrip jobStrip)
        {
            if (writer == null || jobStrip == null || jobStrip.Channels == null)
            {
                return;
            }
            int index = 0;
            foreach (IChannel channel in jobStrip.Channels)
            {
                WriteChannel(writer, channel, jobStrip.ID, index);
                index++;
            }
        }

        #region private

        private sealed class ChannelEntry
        {
            public readonly IChannel Channel;
            public readonly List<KeyValuePair<IImage, int>> Parts;

            public ChannelEntry(IChannel channel, List<KeyValuePair<IImage, int>> parts)
            {
                Channel = channel;
                Parts = parts;
            }
        }

        /// <summary>
        /// The image files of an image: the image itself when it has no child images, else the
        /// files of its child images in order.
        /// </summary>
        private static void CollectFiles(IImage image, List<IImage> files)
        {
            List<IImage> children = new List<IImage>();
            IChilds childs = image as IChilds;
            if (childs != null)
            {
                foreach (IJobElement child in childs.ReadOnlyChildsList)
                {
                    IImage childImage = child as IImage;
                    if (childImage != null)
                    {
                        children.Add(childImage);
                    }
                }
            }

            if (children.Count == 0)
            {
                files.Add(image);
                return;
            }
            foreach (IImage child in children)
            {
                CollectFiles(child, files);
            }
        }

        private static int PrintOrderOf(IChannel channel)
        {
            return channel.ColorDefinition != null ? channel.ColorDefinition.PrintOrder : int.MaxValue;
        }

        private static void WriteChannel(XmlTextWriterString writer, IChannel channel, List<KeyValuePair<IImage, int>> parts)
        {
            writer.WriteStartElement(ChannelsNode);
            WriteChannelProperties(writer, channel);
            foreach (KeyValuePair<IImage, int> part in parts)
            {
                WritePart(writer, part.Key.ID, part.Value);
            }
            writer.WriteEndElement();
        }

        private static void WriteChannel(XmlTextWriterString writer, IChannel channel, Guid fileID, int fileChannel)
        {
            writer.WriteStartElement(ChannelsNode);
            WriteChannelProperties(writer, channel);
            WritePart(writer, fileID, fileChannel);
            writer.WriteEndElement();
        }

        private static void WriteChannelProperties(XmlTextWriterString writer, IChannel channel)
        {
            writer.WriteElementString("channelName", channel.ChannelName ?? string.Empty);
            writer.WriteElementString("idChannel", channel.ID.ToString());
            if (channel.ColorDefinition != null)
            {
                writer.WriteElementString("color", channel.ColorDefinition.ChannelColor.ToString());
                writer.WriteElementString("printOrder", channel.ColorDefinition.PrintOrder.ToString(CultureInfo.InvariantCulture));
            }
        }

        private static void WritePart(XmlTextWriterString writer, Guid fileID, int fileChannel)
        {
            writer.WriteStartElement("Parts");
            writer.WriteElementString("idFile", fileID.ToString());
            writer.WriteElementString("idFileChannel", fileChannel.ToString(CultureInfo.InvariantCulture));
            writer.WriteEndElement();
        }

        private static void AppendText(XmlDocument document, XmlElement parent, string name, string value)
        {
            XmlElement element = document.CreateElement(name);
            element.InnerText = value ?? string.Empty;
            parent.AppendChild(element);
        }

        #endregion
    }
}
