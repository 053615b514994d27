/*
 * Completes strip job elements from a strip pool by finding a matching StripCacheItem for the
 * strip's measurement device. From that item it copies the name, file path, type, channels with
 * screen info and the one-bit file. Start dispatches Strip and JobStrip and returns a "Wrong type"
 * error for anything else. JobStrip also gets its layout size converted into the layout's unit
 * through the unit pool. Spot-strip completion through ImageAddOnHelper runs only when the visitor
 * was built with a related image. Two fixed device IDs count as internal, and their strips are
 * never matched by type or taken as a fallback.
 */
using System;
using System.Collections.Generic;
using QUARORIO.CPTypes.QuarorioResult;
using QUARORIO.CPTypes.Types;
using QUARORIO.Caching.Interfaces;
using QUARORIO.CacheStructure.Controllers.Base;
using QUARORIO.Caching.JobElements;
using QUARORIO.Caching.Controllers;
using System.Drawing;
using QUARORIO.CPTypes.System;
using QUARORIO.BasicTypes.Types;

namespace QUARORIO.CacheStructure.Controllers
{
    using Strip = QUARORIO.Caching.JobElements.Strip;
    internal class StripVisitor : VisitorBase<StripVisitor>, IVisitor, IVisitorLauncher<IJobElement>
    {
        private IStripPool _stripPool;
        private IUnitPool _unitPool;
        /// <summary>
        /// Null when the two-argument constructor is used, which skips every spot-strip completion.
        /// </summary>
        private ImageAddOnHelper _imgAddOnHelper;

        public StripVisitor(IStripPool stripPool, IUnitPool unitPool, IImage relatedImage)
        {
            _unitPool = unitPool;
            _stripPool = stripPool;
            _imgAddOnHelper = new ImageAddOnHelper(relatedImage, _stripPool);
        }

        public StripVisitor(IStripPool stripPool, IUnitPool unitPool)
        {
            _unitPool = unitPool;
            _stripPool = stripPool;
        }

        /// <summary>
        /// An ID match is taken at once and ends the loop; otherwise, for non-internal devices, the
        /// last item with the same type is kept. Items [A type X, B matching ID] give B, and [A
        /// type X, C type X] give C.
        /// </summary>
        public override IQuarorioResult VisitJobStrip(JobStrip jobStrip)    
        {
            StripCacheItem[] stripList = _stripPool.GetStripsForMeasurementDevice(jobStrip.MeasurementDevice);

            StripCacheItem stripItem = null;

            foreach (StripCacheItem item in stripList)
            {
                // we found a strip via setting 
                if (jobStrip.StripTypeID == item.ID)
                {
                    stripItem = item;
                    break;
                }

                // if there are no valid settings and the measurement is not an epson internal device
                if (!IsEpsonInternalMeasurementDevice(jobStrip.MeasurementDevice) && jobStrip.TypeOfStrip == item.Type)
                {
                    stripItem = item;
                }
            }

            if (stripItem == null)
            {
                // With no match the JobStrip is left unchanged and success is still returned.
                return QuarorioResultFactory.GetSuccess();
            }

            jobStrip.StripTypeID = stripItem.ID;
            jobStrip.Name = stripItem.Name;
            jobStrip.FilePathName = stripItem.FilePathName;
            jobStrip.TypeOfStrip = stripItem.Type;

            // The channel list is rebuilt from the pool item and replaces whatever the strip held.
            List<IChannel> channels = new List<IChannel>();
            foreach (StripCacheItem.StripCacheChannel stripChannel in stripItem.Channels)
            {
                CPTypes.ColorDefinition.ColorDefinition colorDefinition = new CPTypes.ColorDefinition.ColorDefinition();
                colorDefinition.ChannelColor = stripChannel.ChannelType;
                colorDefinition.ColorName = stripChannel.ColorName;
                Channel channel = new Channel();
                channel.ChannelName = stripChannel.ChannelName;
                channel.ColorDefinition = colorDefinition;
                AddScreenInfo2Channel(stripChannel, channel);
                channels.Add(channel);

            }
            jobStrip.Channels = channels;

            // Width and height are converted from the item's unit into the unit that the layout
            // resolves through the unit pool's dictionary; without a layout this is skipped.
            if (jobStrip.Layout != null)
            {
                Dictionary<LengthUnit, Guid> lengthDic = _unitPool.GetPoolDic();
                ((ILayoutAdmin)jobStrip.Layout).OrgWidth =
                    CPTypes.StaticFct.UnitConverter.Convert(
                    stripItem.Width, stripItem.Unit, jobStrip.Layout.GetLayoutUnit(lengthDic));

                ((ILayoutAdmin)jobStrip.Layout).OrgHeight =
                    CPTypes.StaticFct.UnitConverter.Convert(
                    stripItem.Height, stripItem.Unit, jobStrip.Layout.GetLayoutUnit(lengthDic));
            }

            if (stripItem.IsOneBit)
            {
                jobStrip.IsOneBit = true;
                // For one-bit strips the file path set above is replaced by the first one-bit
                // file.
                jobStrip.FilePathName = stripItem.FirstOneBitFile;
            }
            else
            {
                jobStrip.IsOneBit = false;
            }

            if (_imgAddOnHelper != null)
            {
                _imgAddOnHelper.CompleteSpotStrip(jobStrip);
            }
            return QuarorioResultFactory.GetSuccess();
        }

        /// <summary>
        /// Tries three matches in order: by ID, then by name, then any pool item. When a match
        /// fails for a non-internal device, its StripTypeID is cleared before the next attempt.
        /// </summary>
        public override IQuarorioResult VisitStrip(Strip strip)
        {
            if (FindAndCompleteImageStrip(strip, false, true))
            {
                // After an ID match, spot-strip completion runs only for enlarge, reduction and 3D
                // curve strips.
                if (strip.TypeOfStrip == StripType.EnlargeStrip || strip.TypeOfStrip == StripType.ReductionStrip || strip.TypeOfStrip == StripType.ThreeDCurve)
                {
                    if (_imgAddOnHelper != null)
                    {
                        _imgAddOnHelper.CompleteSpotStrip(strip);
                    }
                }

                SyncReflector.DoSync(strip);
                return QuarorioResultFactory.GetSuccess();
            }
            // no valid settings
            else if (!IsEpsonInternalMeasurementDevice(strip.MeasurementDevice))
            {
                strip.StripTypeID = Guid.Empty;
            }

            // A name match sets StripTypeID from the pool item and skips spot completion.
            if (!FindAndCompleteImageStrip(strip, true, false))
            {
                // no valid settings
                if (!IsEpsonInternalMeasurementDevice(strip.MeasurementDevice))
                {
                    strip.StripTypeID = Guid.Empty;
                }

                // Its result is not checked: if nothing matches, the strip keeps its fields, with
                // the ID already cleared for non-internal devices.
                FindAndCompleteImageStrip(strip, false, false);

                if (_imgAddOnHelper != null)
                {
                    _imgAddOnHelper.CompleteSpotStrip(strip);
                }
            }
            
            // Every path through this method ends with the sync and a success result.
            SyncReflector.DoSync(strip);
            return QuarorioResultFactory.GetSuccess();
        }

        /// <summary>
        /// searchById matches on StripTypeID; searchByName alone takes the first item with the same
        /// name. With both false, a non-internal strip takes the first same-named item or else the
        /// last item: [P, Q, R] with name Q gives Q, with no name match gives R. Internal devices
        /// never match in that mode.
        /// </summary>
        private bool FindAndCompleteImageStrip(Strip imageStrip, bool searchByName, bool searchById)
        {
            StripCacheItem[] stripList = _stripPool.GetStripsForMeasurementDevice(imageStrip.MeasurementDevice);

            StripCacheItem stripItem = null;

            foreach (StripCacheItem item in stripList)
            {
                // The single & evaluates both sides but gives the same result as &&.
                if (!searchById & searchByName && imageStrip.Name == item.Name)
                {
                    stripItem = item;
                    break;
                }

                if (!searchById && !searchByName)
                {
                    // we don't want to connect a epson internal strip with a custom strip
                    if (IsEpsonInternalMeasurementDevice(imageStrip.MeasurementDevice))
                    {
                        continue;
                    }

                    // its a radomm custom strip
                    stripItem = item;

                    if (imageStrip.Name == item.Name)
                    {
                        break;
                    }
                }

                if (searchById && item.ID == imageStrip.StripTypeID)
                {
                    stripItem = item;
                    break;
                }
            }
            // no strip pool item matches
            if (stripItem == null)
            {
                return false;
            }

            imageStrip.Name = stripItem.Name;
            imageStrip.FilePathName = stripItem.FilePathName;
            imageStrip.TypeOfStrip = stripItem.Type;

            // Only the name search copies the ID, so the fallback leaves StripTypeID as the caller
            // set it.
            if (!searchById & searchByName)
            {
                imageStrip.StripTypeID = stripItem.ID;
            }

            List<IChannel> channels = new List<IChannel>();
            foreach (StripCacheItem.StripCacheChannel stripChannel in stripItem.Channels)
            {
                CPTypes.ColorDefinition.ColorDefinition colorDefinition = new CPTypes.ColorDefinition.ColorDefinition();
                colorDefinition.ChannelColor = stripChannel.ChannelType;
                colorDefinition.ColorName = stripChannel.ColorName;
                Channel channel = new Channel();
                channel.ChannelName = stripChannel.ChannelName;
                channel.ColorDefinition = colorDefinition;
                AddScreenInfo2Channel(stripChannel, channel);
                channels.Add(channel);

            }
            imageStrip.Channels = channels;
            
            if (stripItem.IsOneBit)
            {
                imageStrip.IsOneBit = true;
                imageStrip.FilePathName = stripItem.FirstOneBitFile;
            }
            else
            {
                imageStrip.IsOneBit = false;
            }

            return true;
        }

        private static void AddScreenInfo2Channel(StripCacheItem.StripCacheChannel stripChannel, Channel channel)
        {
            // Only screened channels get a ScreenInfo; other channels keep whatever a new Channel
            // holds.
            if (stripChannel is StripCacheItem.ScreenedStripCacheChannel)
            {
                StripCacheItem.ScreenedStripCacheChannel screenedChannel = stripChannel as StripCacheItem.ScreenedStripCacheChannel;
                IScreenInfo screenInfo = new QUARORIO.Caching.Image.ScreenInfo();
                screenInfo.ScreenType = screenedChannel.ScreenType;
                screenInfo.ScreenFreq = screenedChannel.ScreenFreq;
                screenInfo.FreqUnit = screenedChannel.FreqUnitType;
                screenInfo.ScreenAngle = screenedChannel.ScreenAngle;
                screenInfo.ModeOfLastSearch = screenedChannel.HfSearchModeType;

                channel.ScreenInfo = screenInfo;
            }
        }

        private bool IsEpsonInternalMeasurementDevice(Guid measurementDeviceId)
        {
            // Both IDs are built anew on each call and compared by value.
            var epsonSpectro01 = new Guid("dff34ec3-cbbd-490f-bfc8-99b13d5050e4"); //Epson internal spectro
            var epsonSpectro02 = new Guid("bd71a557-b886-4f34-bbb5-a4b651b3f192"); //Epson internal spectro

            return measurementDeviceId.Equals(epsonSpectro01) || measurementDeviceId.Equals(epsonSpectro02);
        }

        /// <summary>
        /// Strip is tested before JobStrip, and a null or other element yields the "Wrong type"
        /// error.
        /// </summary>
        public IQuarorioResult Start(IJobElement strip)
        {
            if (strip is Strip)
            {
                return VisitStrip(strip as Strip);
            }
            else if (strip is JobStrip)
            {
                return VisitJobStrip(strip as JobStrip);
            }
            return QuarorioResultFactory.GetCustomError(@"Wrong type");
        }
    }
}
