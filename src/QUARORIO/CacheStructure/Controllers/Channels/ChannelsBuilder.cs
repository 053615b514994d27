/*
 * Rebuilds an image's channel list from its source file description, creating one channel for each
 * file info that has a non-empty name. Each file info is paired by a running index with the
 * image's existing channels. When a source channel exists, its copy keeps that channel's identity
 * and print order; otherwise a new channel with a fresh ID is created. Each channel then gets a
 * color definition from the file's channel type, and spot channels may take their definition from
 * a matching child image. The channel mapping provider visits each channel before screen settings
 * and one-bit inversion are applied. The new list then replaces image.Channels, and each channel
 * is linked to a CxF color definition by name, leaving background channels to the caller.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using QUARORIO.BasicTypes.Types;
using QUARORIO.CPTypes.SpotColors;
using QUARORIO.CPTypes.System;
using QUARORIO.Caching.Globals;
using QUARORIO.Caching.Interfaces;
using QUARORIO.Caching.JobElements;
using QUARORIO.CPTypes;
using QUARORIO.CP.Channels.Model;
using QUARORIO.CP.SpotColors;
using QUARORIO.CP.CaliContainers;
using BasicTools.Logging;
using QUARORIO.CPTypes.QuarorioResult;
using QUARORIO.CPTypes.ImageTypes;
using QUARORIO.CPTypes.Interfaces;
using QUARORIO.CPTypes.Classes;
using QUARORIO.CPTypes.StaticFct;
using QUARORIO.CacheStructure.JobManagers;
using QUARORIO.CPTypes.Types;
using QUARORIO.CP.Printer;
using Interfaces = QUARORIO.CPTypes.Interfaces;

namespace QUARORIO.CacheStructure.Controllers.Channels
{
    [Log("Channels")]
    public static class ChannelsBuilder
    {
        /// <summary>
        /// Reset the cleantarget channel to an new empty Channel List
        /// </summary>
        /// <param name="image"></param>
        /// <param name="defaultOneBitInverted">Determines wether a image with only one channel should be inverted as default or not.</param>
        public static IQuarorioResult SetCleanChannelsList(IImage image, IChannelMappingProviderEx channelMapping, bool defaultOneBitInverted)
        {
            // The result is never changed after this point, so the method reports success; an
            // exception while reading a source channel is logged rather than returned.
            var result = QuarorioResultFactory.GetSuccess();           
            var newChannelList = new List<IChannel>();

            // srcIndex advances only for file infos with a name, so the n-th named file info pairs
            // with the n-th existing channel. For example, file infos "Cyan", "" and "Magenta" use
            // channel indices 0 and 1.
            int srcIndex = 0;
            // Gray is decided from the channels before they are replaced, and the same flag is
            // passed to the mapping provider for every channel.
            bool isImageAGrayImage = ColorspaceFromChannels.GetColorSpace(image.Channels) == ColorSpace.csGray;
            foreach (IFileInfo fileInfo in image.SourceImageDescription.FileInfoList)
            {
                if (!string.IsNullOrEmpty(fileInfo.Name))
                {
                   
                    IChannel srcChannel = null;
                    try
                    {
                        if (image.Channels != null && image.Channels.Count() > 0)
                        {
                            // When the image has fewer channels than srcIndex + 1, First throws.
                            // The catch logs the exception and srcChannel stays null, so a fresh
                            // channel is built instead of a copy.
                            srcChannel = image.Channels.Skip(srcIndex).First();
                        }
                    }
                    catch (Exception exc)
                    {
                        Logging.LogException(exc);
                    }

                    Channel channel = null;
                    if (srcChannel != null)
                    {                        
                        // The copy keeps the source channel's ID and settings; only a channel
                        // without a source gets a new Guid.
                        channel = new Channel(srcChannel);
                    }
                    else
                    {                        
                        channel = new Channel();
                        channel.ID = Guid.NewGuid();
                    }
                    
                    // The print order is read before ColorDefinition is replaced and written back
                    // afterwards, so rebuilding the list does not move the channel in the print
                    // order.
                    int srcPrintOrder = channel.ColorDefinition.PrintOrder;
                    channel.Enabled = true;
                    // Inversion is cleared here and set again further down only for one-bit
                    // images.
                    channel.Inverted = false;
                    channel.ColorDefinition = new QUARORIO.CPTypes.ColorDefinition.ColorDefinition(fileInfo.ChannelType, srcIndex);                   
                    channel.ColorDefinition.PrintOrder = srcPrintOrder;

                    if (srcChannel == null)
                    {
                        // A new spot channel takes its name from the file info; any other new
                        // channel takes the color name the freshly built color definition
                        // provides.
                        if (fileInfo.ChannelType == ChannelType.Spot)
                        {
                            channel.ChannelName = fileInfo.ColorName;
                            channel.ColorDefinition.ColorName = fileInfo.ColorName;
                        }
                        else
                        {
                            channel.ChannelName = channel.ColorDefinition.ColorName;
                        }
                    }
                    else
                    {
                        if (fileInfo.ChannelType == ChannelType.Spot)
                        {
                            // Determine need to fill with a MultiICC colordefinition
                            bool foundReferenceImage = false;
                            // A child image counts as a reference when its first channel's name
                            // matches the source channel's name, or its MultiICC name when
                            // IsMultiICC is set, ignoring case. The loop does not stop at a match,
                            // so the last matching child's color definition wins.
                            if (image.ReadOnlyChildsList != null && image.ReadOnlyChildsList.Count > 0)
                            {
                                foreach (IJobElement child in image.ReadOnlyChildsList)
                                {
                                    if (child is IImage)
                                    {
                                        IImage childImage = child as IImage;
                                        if (childImage.Channels.First().ChannelName.Equals(srcChannel.ChannelName, StringComparison.InvariantCultureIgnoreCase)
                                            || (srcChannel.IsMultiICC && childImage.Channels.First().ChannelName.Equals(srcChannel.MultiICCChannelName, StringComparison.InvariantCultureIgnoreCase)))
                                        {
                                            channel.ColorDefinition = new QUARORIO.CPTypes.ColorDefinition.ColorDefinition(childImage.Channels.First().ColorDefinition);
                                            foundReferenceImage = true;
                                        }
                                    }
                                }
                            }

                            // Without a reference child, the new definition keeps the file's color
                            // name, while the channel name stays as copied from the source
                            // channel.
                            if (!foundReferenceImage)
                            {
                                channel.ColorDefinition.ColorName = fileInfo.ColorName;
                            }
                        }
                    }

                    // The mapping provider sees the channel after its color definition is final
                    // and before screen settings are applied.
                    channelMapping.VisitChannel(channel, fileInfo.ChannelType, isImageAGrayImage, image);

                    // Screen info is recreated whenever the image or the file carries raster
                    // parameters, so any screen info copied from the source channel is discarded.
                    if (image.SourceImageDescription.HasRasterParams || fileInfo.HasRasterParams)
                    {
                        if (channel.ScreenInfo != null)
                        {
                            channel.DeleteScreenInfo();
                        }

                        channel.AddScreenInfo();

                        if (fileInfo.HasRasterParams)
                        {
                            channel.ScreenInfo.ScreenFreq = fileInfo.RasterSize;
                            channel.ScreenInfo.FreqUnit = fileInfo.RasterUnit;
                            channel.ScreenInfo.ScreenAngle = fileInfo.RasterAngle;
                        }

                        // Image-level values are written after the per-file ones, so for one-bit
                        // images they override the file's frequency, unit and angle.
                        if (image.SourceImageDescription.HasRasterParams)
                        {
                            // On other file types (tif, pdf) than jdf, this parameters are from type double and will break cp.
                            if (image.SourceImageDescription.BitsPerChannel == 1)
                            {
                                channel.ScreenInfo.ScreenAngle = image.SourceImageDescription.RasterAngle;
                                channel.ScreenInfo.ScreenFreq = image.SourceImageDescription.RasterSize;
                                channel.ScreenInfo.FreqUnit = image.SourceImageDescription.RasterSizeUnit;
                            }
                            else
                            {
                                Logging.LogMessage("Problematic Image: RasterParameter are only sensful with one bit files. In this case they are ignored");
                            }
                        }

                       
                        // Only JDF files with per-file raster parameters keep their metadata
                        // as-is; every other case is classified from the resulting frequency and
                        // angle.
                        if (image.SourceImageDescription.FileTypeEnum == FileType.JDF && fileInfo.HasRasterParams)
                        {
                            channel.ScreenInfo.ModeOfLastSearch = SearchMode.JDFCalculated;
                            channel.ScreenInfo.ScreenType = ScreenState.UseFromMetaData;
                        }
                        else
                        {
                            channel.ScreenInfo.ModeOfLastSearch = SearchMode.Automatic;
                            // For example, frequency 0 gives None; frequency 60 with angle 15
                            // gives Good; frequency 150 with angle 45 gives UseFromMetaData.
                            if (channel.ScreenInfo.ScreenFreq <= 0 || channel.ScreenInfo.ScreenAngle < 0)
                            {
                                channel.ScreenInfo.ScreenType = ScreenState.None;
                            }
                            else if (channel.ScreenInfo.ScreenFreq == 60 || channel.ScreenInfo.ScreenAngle == 0)
                            {
                                channel.ScreenInfo.ScreenType = ScreenState.Good;
                            }
                            else
                            {
                                channel.ScreenInfo.ScreenType = ScreenState.UseFromMetaData;
                            }
                        }
                    }
                   
                    if (image.SourceImageDescription.BitsPerChannel == 1)
                    {
                        // Because Inverted was just reset to false, this sets it to
                        // defaultOneBitInverted. Channels of multi-bit images stay uninverted.
                        channel.Inverted |= (defaultOneBitInverted);
                    }
					
                    newChannelList.Add(channel);
                    srcIndex++;
                }
            }

            // The whole list is replaced, so existing channels beyond the number of named file
            // infos are dropped. For example, four channels with three named file infos leave
            // three channels.
            image.Channels = newChannelList;

            foreach (IChannel channel in image.Channels)
            {
                // Names are compared with ==, which is case-sensitive. A channel without a match
                // gets null, which clears any earlier CxF link.
                channel.CxFColorDefinition = image.SourceImageDescription.CxFColorDefinitions.FirstOrDefault(c => c.ColorName == channel.ChannelName);
            }

            // Reset BgChannels should be done by caller
            return result;
        }
    }
}
