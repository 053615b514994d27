/*
 * Static helpers for channel lists: naming channel types, building channels from an image's file
 * info list with settings taken from matching channel descriptions, default RGB and CMYK lists,
 * XML round trips for the concrete Channel class, a color space label for an image, and background
 * channels read from calibration rules. Every list builder goes through CreateChannel. It gives
 * each channel a new ID, enables it and stores its list position as print order in a new color
 * definition.
 */
using System;
using System.Collections.Generic;

using QUARORIO.BasicTypes.Types;

using QUARORIO.CP.CaliContainers;

using QUARORIO.DeviceCalibration;

using QUARORIO.CPTypes.Interfaces;
using QUARORIO.CPTypes.ColorDefinition;
using QUARORIO.CPTypes.StaticFct;
using QUARORIO.CPTypes.Types;

using QUARORIO.Caching.Interfaces;
using QUARORIO.Caching.JobElements;

using QUARORIO.Tools.Attributes;
using QUARORIO.Tools.XML;

namespace QUARORIO.CacheStructure.Image.Channel
{
    using Localized.Resources.Properties;
    
    public class ChannelHelper
    {

		/// <summary>
		/// Only the seven process colors have a name; ColorChannel1 to ColorChannel22 and any other
		/// value give String.Empty.
		/// </summary>
		public static string GetChannelName(QUARORIO.BasicTypes.Types.ChannelType type)
		{
			string result = String.Empty;
			switch (type)
			{
				case ChannelType.Cyan:
					result = "Cyan";
					break;
				case ChannelType.Magenta:
					result = "Magenta";
					break;
				case ChannelType.Yellow:
					result = "Yellow";
					break;
				case ChannelType.Black:
					result = "Black";
					break;
				case ChannelType.Red:
					result = "Red";
					break;
				case ChannelType.Green:
					result = "Green";
					break;
				case ChannelType.Blue:
					result = "Blue";
					break;
				case ChannelType.ColorChannel1:
					break;
				case ChannelType.ColorChannel2:
					break;
				case ChannelType.ColorChannel3:
					break;
				case ChannelType.ColorChannel4:
					break;
				case ChannelType.ColorChannel5:
					break;
				case ChannelType.ColorChannel6:
					break;
				case ChannelType.ColorChannel7:
					break;
				case ChannelType.ColorChannel8:
					break;
				case ChannelType.ColorChannel9:
					break;
				case ChannelType.ColorChannel10:
					break;
				case ChannelType.ColorChannel11:
					break;
				case ChannelType.ColorChannel12:
					break;
				case ChannelType.ColorChannel13:
					break;
				case ChannelType.ColorChannel14:
					break;
				case ChannelType.ColorChannel15:
					break;
				case ChannelType.ColorChannel16:
					break;
				case ChannelType.ColorChannel17:
					break;
				case ChannelType.ColorChannel18:
					break;
				case ChannelType.ColorChannel19:
					break;
				case ChannelType.ColorChannel20:
					break;
				case ChannelType.ColorChannel21:
					break;
				case ChannelType.ColorChannel22:
					break;
				default:
					break;
			}
			return result;
        }


        /// <summary>
        /// Builds one channel per file info, in list order, with print order equal to its index. A
        /// null file info list gives an empty list; a null channels argument leaves every channel
        /// with its defaults.
        /// </summary>
        public static List<IChannel> CreateChannelsFromFileInfoList(IList<IFileInfo> fileInfoList, IEnumerable<IChannel> channels)
        {
            List<IChannel> convertedChannels = new List<IChannel>();

            if (fileInfoList == null) return convertedChannels;

            for (int i = 0; i < fileInfoList.Count; i++)
            {
				IFileInfo fileInfo = fileInfoList[i];				
                // A non-empty ColorName wins over the type name, so a ColorChannel entry without
                // one ends up with an empty name.
                string defaultName = GetChannelName(fileInfo.ChannelType);

				if(!string.IsNullOrEmpty(fileInfo.ColorName))
				{
					defaultName = fileInfo.ColorName;
				}

				IChannel channel = CreateChannel(fileInfo.ChannelType, i, defaultName, defaultName);

                if (channels != null)
                {
                    foreach (IChannel channelDesc in channels)
                    {
						// A description named with the Multi ICC prefix renames the channel to the
						// prefixed form, so the equality test just below matches that same
						// description. Example: a file info for Cyan meets a description called
						// Multi ICC: Cyan, and the channel takes that name and its settings.
						if (channelDesc.ChannelName == "Multi ICC: " + channel.ChannelName && !channel.ChannelName.Contains("Multi ICC: "))
						{
							channel.ChannelName = "Multi ICC: " + channel.ChannelName;
						}

                        // Only the first matching description is used; the loop breaks after
                        // copying, whether or not screen info exists.
                        if (channelDesc.ChannelName == channel.ChannelName)
                        {
                            channel.Inverted = channelDesc.Inverted;
                            channel.Enabled = channelDesc.Enabled;
                            channel.ColorDefinition = channelDesc.ColorDefinition;

                            // The print order should be overwritten with every use of an XML
                            channel.ColorDefinition.PrintOrder = 0;   // 0 = default value

                            // Without screen info in the description, no ScreenInfo is added to
                            // the channel.
                            if (channelDesc.ScreenInfo == null)
                                break;

                            // AddScreenInfo must run before ScreenInfo is read; the five screen
                            // values are then copied one by one.
                            channel.AddScreenInfo();
                            IScreenInfo screenInfo = channel.ScreenInfo;

                            screenInfo.FreqUnit = channelDesc.ScreenInfo.FreqUnit;
                            screenInfo.ModeOfLastSearch = channelDesc.ScreenInfo.ModeOfLastSearch;
                            screenInfo.ScreenAngle = channelDesc.ScreenInfo.ScreenAngle;
                            screenInfo.ScreenFreq = channelDesc.ScreenInfo.ScreenFreq;
                            screenInfo.ScreenType = channelDesc.ScreenInfo.ScreenType;

                            break;
                        }
                    }
                }

                convertedChannels.Add(channel);
            }

            return convertedChannels;
        }

        /// <summary>
        /// Print orders 0 to 2 follow the list order.
        /// </summary>
        public static List<IChannel> CreateRGBChannels()
        {
            return new List<IChannel>
                        {
                            CreateChannel(QUARORIO.BasicTypes.Types.ChannelType.Red, 0, "Red",  "Red"),
                            CreateChannel(QUARORIO.BasicTypes.Types.ChannelType.Green,1, "Green", "Green"),
                            CreateChannel(QUARORIO.BasicTypes.Types.ChannelType.Blue, 2, "Blue","Blue")
                        };
        }

        /// <summary>
        /// Print orders 0 to 3 follow the CMYK order.
        /// </summary>
        public static List<IChannel> CreateCMYKChannels()
        {
            return new List<IChannel>
                        {
                            CreateChannel(QUARORIO.BasicTypes.Types.ChannelType.Cyan,0,"Cyan", "Cyan"),
                            CreateChannel(QUARORIO.BasicTypes.Types.ChannelType.Magenta,1,"Magenta","Magenta"),
                            CreateChannel(QUARORIO.BasicTypes.Types.ChannelType.Yellow,2,"Yellow","Yellow"),
                            CreateChannel(QUARORIO.BasicTypes.Types.ChannelType.Black,3,"Black","Black"),
                        };
        }

        /// <summary>
        /// Only the concrete Channel class can be serialized; any other IChannel gives
        /// String.Empty.
        /// </summary>
        public static string SerializeChannel(IChannel channel)
        {

            if (!(channel is QUARORIO.Caching.JobElements.Channel)) return String.Empty;

            return GenericXmlClassSerializer<QUARORIO.Caching.JobElements.Channel>.SaveXmlToString(((QUARORIO.Caching.JobElements.Channel)channel));

        }

        /// <summary>
        /// Null or empty input gives null instead of being passed to the XML loader.
        /// </summary>
        public static IChannel DeserializeChannel(string channel)
        {
            if (String.IsNullOrEmpty(channel)) return null;
            return GenericXmlClassSerializer<QUARORIO.Caching.JobElements.Channel>.LoadXmlFromString(channel);
        }

        /// <summary>
        /// The color name goes into the color definition, while the channel name is set on the
        /// channel itself.
        /// </summary>
        public static IChannel CreateChannel(ChannelType channelType, int printOrder, String colorName, String channelName)
        {
            IChannel channel = new QUARORIO.Caching.JobElements.Channel();
            var channelDefinition = new QUARORIO.CPTypes.ColorDefinition.ColorDefinition { ChannelColor = channelType, ColorName = colorName, PrintOrder = printOrder };
            channel.ColorDefinition = channelDefinition;
            channel.Enabled = true;
            channel.ID = Guid.NewGuid();
            channel.ChannelName = channelName;

            return channel;
        }



		/// <summary>
		/// Falls back to the localized unknown color domain text for a null element or an unknown
		/// color space. Otherwise the enum name is taken from GetNames at the value's numeric
		/// position and passed on for its display label.
		/// </summary>
		public static string RetrieveImageColorSpace(IJobElement imageElem)
		{
			string imageColorSpace = Resources.UnknownColourDomain;

			if (imageElem != null)
			{
				ColorSpace imageColorSpaceValue = ColorspaceFromChannels.GetColorSpace(imageElem.Channels);
				string[] colorSpaceNames = System.Enum.GetNames(typeof(ColorSpace));
				if (colorSpaceNames != null && imageColorSpaceValue != ColorSpace.csUnknown)
				{
					imageColorSpace = QUARORIOPropertyItemCollection.GetLabelForEnum(typeof(ColorSpace), colorSpaceNames[(int)imageColorSpaceValue]);
				}
			}

			return imageColorSpace;
		}


		#region Background Channels

		/// <summary>
		///  This method tries to get the object of type BackgroundChannels, to determine which channels are replaced by which backgrounds.
		/// </summary>
		/// <param name="caliCont">The calibration container which holds the information with the image will be softproofed.</param>
		/// <returns>The object of type IBackgroundChannels when there has been background channels defined, otherwise null.</returns>
		public static IBackgroundChannels GetBackgroundChannelsFromCali(CaliContainer caliCont)
		{
			if (caliCont == null) return null;

			return GetBackgroundChannels(caliCont.GetCalibrationRules());
		}

		/// <summary>
		///  This method tries to get the object of type BackgroundChannels, to determine which channels are replaced by which backgrounds.
		/// </summary>
		/// <param name="calibrationRules">The calibration rules which holds the information with the image will be softproofed.</param>
		/// <returns>The object of type IBackgroundChannels when there has been background channels defined, otherwise null.</returns>
		public static IBackgroundChannels GetBackgroundChannels(ICalibrationRules calibrationRules)
		{
			// Returns null only for null rules. Without background XML, or when parsing gives
			// null, the result is an empty BackgroundChannels rather than null.
			if (calibrationRules == null)
				return null;

			// check if there are any back ground channels defined.
			if (!String.IsNullOrEmpty(calibrationRules.BackgroundChannels))
			{
				IBackgroundChannels backgroundChannels = CreateBackgroundChannels(calibrationRules.BackgroundChannels);
				if (backgroundChannels != null)
				{
					// The parsed object is passed to the BackgroundChannels constructor rather
					// than returned itself.
					return new BackgroundChannels(backgroundChannels);
				}
			}

			return new BackgroundChannels(); //return empty object without any background defined;
		}

		public static IBackgroundChannels CreateBackgroundChannels(string sourceBackgroundChannelsXml)
		{
			// The XML passes through ColorDefinition.Convert before loading; the cast throws
			// InvalidCastException when the loaded object is not a BackgroundChannels.
			return (BackgroundChannels)GenericXmlTypeClassSerializer.LoadXmlFromString(QUARORIO.CPTypes.ColorDefinition.ColorDefinition.Convert(sourceBackgroundChannelsXml));
		}

		#endregion
	}
}
