using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

using QUARORIO.Caching.Interfaces;
using QUARORIO.Caching.JobElements;
using QUARORIO.CacheStructure.Utilities;
using QUARORIO.CacheStructure.Controllers.Helper;
using QUARORIO.CPInterop;
using QUARORIO.CPTypes.Image;
using QUARORIO.CPTypes.ColorDefinition;
using QUARORIO.Caching.Controllers;
using QuarorioResult = QUARORIO.CPTypes.QuarorioResult;

namespace QUARORIO.CacheStructure.Controllers
{
    using Frame = QUARORIO.Caching.JobElements.Frame;
    using Job = QUARORIO.Caching.JobElements.Job;
    using Strip = QUARORIO.Caching.JobElements.Strip;
    /// <summary>
    /// This visitor is used to determine (prepare) for differences between operating systems in the printorder to allow the caching code to use
    /// the same handling for mac and windows.\n
    /// With this pass of the visitor, the caching code trys to find and extract the ink sequence from (windows or mac spot color) files.
    /// </summary>
    class PostProcessPrintOrderVisitor : IVisitorLauncher<IJobElement>, IVisitor
    {
        /// <summary>
        /// Kept for passing to the image file group container when it is built from the first image
        /// frame.
        /// </summary>
        protected IInterop _interop; //needed to process tiff files without extension info by hashing the content
        protected QUARORIO.Db.IDBEntities _db;

        //Member for preventing changes toward the print order of the first channel for Open separation sets
        private bool _someChildWithPrintOrder;
        /// <summary>
        /// The top level image of the tree being visited. It is null while no image has been
        /// entered in the current frame, and VisitImage uses that to tell a root image from its
        /// child images.
        /// </summary>
        private ImageDef _rootImage;

        //this assignment improves performance but it is also absolutly needed -> have a look at the TIFFLayer part in CacheSatrcutre.CS
        //Caching of the xml informations is important
        //Otherwise the caching aspired with the visitor design would blow up for multipage tiff
        protected ImageFileGroupContainer _imageFileGroupContainer;


        /// <summary>
        /// Create a instance of the postprocesser, providing pass needed interfaces.
        /// </summary>
        /// <param name="interop">Interop object supporting needed copmutation. Normaly provided by the calling Cachstructure</param>
        public PostProcessPrintOrderVisitor(IInterop interop, QUARORIO.Db.IDBEntities db)
        {
            _interop = interop;
            _db = db;
        }

        /// <summary>
        /// Can be set from outside before the visit. VisitFrame only builds a container when none
        /// is set, so one set here is used for every frame.
        /// </summary>
        public ImageFileGroupContainer ImageFileGroupContainer
        {
            get
            {
                return _imageFileGroupContainer;
            }
            set
            {
                _imageFileGroupContainer = value;
            }
        }


        /// <summary>
        /// Start to visit all elements in the structure tree and set the internal colordefinition.PrintOrder of all childchannels
        /// in the passed structure using the informations found in "*.position.xml" file if there are any
        /// </summary>
        /// <param name="jobElement"><see cref="IJobElement"/> jobElement</param>
        /// <returns>
        /// QuarorioResult.Success if there is success</br>
        /// QuarorioResult.Error if there is an error, than the subelements aren't visited</br>
        /// </returns>
        public QUARORIO.CPTypes.QuarorioResult.IQuarorioResult Start(IJobElement jobElement)
        {
            // A null start element gives an error result, and nothing is visited.
            if (jobElement == null)
                return QuarorioResult.QuarorioResultFactory.GetErrorFromException(new NullReferenceException());

            return VisitChildPattern.VisitChild(this, jobElement);
        }

        /// <summary>
        /// Tell his childrens to start doing there modification on the internal colordefinition.PrintOrder.
        /// </summary>
        /// <param name="jobRoot"><see cref="JobRoot"/></param>
        /// <returns>
        /// QuarorioResult.Success if there is success</br>
        /// QuarorioResult.Error if there is an error, than the subelements aren't visited</br>
        /// </returns>
        public virtual QUARORIO.CPTypes.QuarorioResult.IQuarorioResult VisitJobRoot(JobRoot jobRoot)
        {
            return VisitChildPattern.VisitChilds(this, jobRoot);
        }

        /// <summary>
        /// Tell his childrens to start doing there modification on the internal colordefinition.PrintOrder.
        /// </summary>
        /// <param name="job"><see cref="Job"/> job</param>
        /// <returns>
        /// QuarorioResult.Success if there is success</br>
        /// QuarorioResult.Error if there is an error, than the subelements aren't visited</br>
        /// </returns>
        public QUARORIO.CPTypes.QuarorioResult.IQuarorioResult VisitJob(Job job)
        {
            return VisitChildPattern.VisitChilds(this, job);
        }

        /// <summary>
        /// Tell his childrens to start doing there modification on the internal colordefinition.PrintOrder.
        /// </summary>
        /// <param name="frame"><see cref="Frame"/> frame</param>
        /// <returns>
        /// QuarorioResult.Success if there is success</br>
        /// QuarorioResult.Error if there is an error, than the subelements aren't visited</br>
        /// </returns>
        public virtual QUARORIO.CPTypes.QuarorioResult.IQuarorioResult VisitFrame(Frame frame)
        {
            // Frames that hold no image are skipped as a success, so their children never reach
            // VisitImage.
            if (!FrameUtil.IsImageFrame(frame))
            {
                return QuarorioResult.QuarorioResultFactory.GetSuccess();
            }

            // Reset for each frame so that the first image visited in this frame becomes the root
            // again.
            _rootImage = null;

            // Built once and then reused for later frames. This keeps the ink sequence data from
            // being read again for each child.
            if (_imageFileGroupContainer == null)
            {
                _imageFileGroupContainer = ImageFileGroupContainer.CreateFromFrame(frame, _db.GetDbFileSettings(), _interop);
            }

            return VisitChildPattern.VisitChilds(this, frame);
        }

        /// <summary>
        /// Tell his childrens to start doing there modification on the internal colordefinition.PrintOrder.
        /// </summary>
        /// <param name="image"><see cref="ImageDef"/> image</param>
        /// <returns>
        /// QuarorioResult.Success if there is success</br>
        /// QuarorioResult.Error if there is an error, than the subelements aren't visited</br>
        /// </returns>
        public virtual QUARORIO.CPTypes.QuarorioResult.IQuarorioResult VisitImage(ImageDef image)
        {
            // Images whose channel order was already made by one of these methods keep their
            // order. Neither they nor their children are changed here.
            if (image.LastChannelOrderCreationMethod == ChannelOrder.Method.ReorderKeyColor
                || image.LastChannelOrderCreationMethod == ChannelOrder.Method.OpenColorSeparationSet
                || image.LastChannelOrderCreationMethod == ChannelOrder.Method.MultiPageChannelOrder)
            {
                return QuarorioResult.QuarorioResultFactory.GetSuccess();
            }

            // The root image takes the first branch, and every image visited below it takes the
            // second. While the children are visited, _rootImage is not null.
            if (_rootImage == null)
            {
                //read in ink sequence from image file
                if (image.ChildsList.Count == 0)
                {
                    // Only an image without children reads the ink sequence for its own channels.
                    // Images with children get their orders from each child in the else branch.
                    ImageInfoAdditional iia = _imageFileGroupContainer.BuildImageInfoAdditional(image, true);
                    if (iia != null && iia.HasPrintOrderValues())
                    {
                        foreach (IChannel channel in image.Channels)
                        {
                            ImageInfoAdditional.Params iiap = iia.FindImageInfoForChannel(channel);
                            // Channels without a matching entry keep their current print order.
                            if(iiap != null)
                                channel.ColorDefinition.PrintOrder = iiap.PrintOrder;
                        }
                    }
                }

                // Set before the children are visited, so each child sees this image as the root.
                _rootImage = image;
                QUARORIO.CPTypes.QuarorioResult.IQuarorioResult result = VisitChildPattern.VisitChilds(this, image);
                if (!result.Succeeded)
                {
                    return result;
                }
                
                // Runs only after all children have written their orders, so it checks the
                // combined result.
                result = PrintOrderPlausabiltyCheck();
                // Orders are renumbered when any child supplied one or when duplicate positions
                // were found outside 0 to 3.
                if (_someChildWithPrintOrder ||  result.Succeeded == false)
                {
                    PackAndRemoveAmbigiousPrintOrders(image);
                }
            }
            else
            {
                // The child's entry is looked up in the root image's ink sequence data, keyed by
                // the child's file path.
                ImageInfoAdditional printOrderInfo = _imageFileGroupContainer.BuildImageInfoAdditional(_rootImage, true);
                ImageInfoAdditional.Params printOrderInfoForCurrentChild = null;

                if (printOrderInfo != null)
                {
                    printOrderInfoForCurrentChild = printOrderInfo.FindImageInfoForChannel(image.FilePathName);
                }

                // A child with no entry, or root data holding no print orders, leaves all channels
                // unchanged.
                if (printOrderInfoForCurrentChild == null || printOrderInfo.HasPrintOrderValues() == false)
                {
                    return QuarorioResult.QuarorioResultFactory.GetSuccess();
                }
                
                _someChildWithPrintOrder = true;
                // Lower case on both sides makes the channel name match case-insensitive.
                string nameWithoutExtension = Path.GetFileNameWithoutExtension(image.FilePathName).ToLower();
                bool channelHasAssignedInkFromSequenceFile = false;

                foreach (var currentChannel in _rootImage.Channels)
                {
                    // Match by the sequence entry's description. The order is only written when
                    // the root lists the child's first source file, and matching goes on through
                    // the remaining channels.
                    if (printOrderInfoForCurrentChild.Description.ToLower() == currentChannel.ChannelName.ToLower())
                    {
                        foreach(var filePath in _rootImage.SourceImageDescription.FileInfoList)
                        {
                            if (filePath.FilePathName == image.SourceImageDescription.FileInfoList[0].FilePathName)
                            {
                                currentChannel.ColorDefinition.PrintOrder = printOrderInfoForCurrentChild.PrintOrder;
                                channelHasAssignedInkFromSequenceFile = true;
                                break;
                            }
                        }
                    }
                    else if (nameWithoutExtension == currentChannel.ChannelName.ToLower())
                    {
	                    //check colortype -> if its a device link ignore the writing
                        if (currentChannel.ColorDefinition.ColorType == ColorDefinition.colorType.DeviceLink)
                        {
							// Counts as assigned, so the loose name match below cannot write an
							// order onto a different channel.
							channelHasAssignedInkFromSequenceFile = true;
                        	break;
                        }

                        currentChannel.ColorDefinition.PrintOrder = printOrderInfoForCurrentChild.PrintOrder;
                        channelHasAssignedInkFromSequenceFile = true;
                        break;
                    }
                    else
                    {
                        // Only Multi ICC channels that still carry the -1024 marker take the
                        // child's order, and only when the root lists the child's source file.
                        if (currentChannel.ChannelName.Contains("Multi ICC: ") && currentChannel.ColorDefinition.PrintOrder == -1024)
                        {
                            foreach (var filePath in _rootImage.SourceImageDescription.FileInfoList)
                            {
                                if (filePath.FilePathName == image.SourceImageDescription.FileInfoList[0].FilePathName)
                                {
                                    currentChannel.ColorDefinition.PrintOrder = printOrderInfoForCurrentChild.PrintOrder;
                                    channelHasAssignedInkFromSequenceFile = true;
                                    break;
                                }
                            }
                        }
                    }
                }

                // Fallback: the first channel whose lower case name is contained in the child's
                // file name gets the order.
                if (!channelHasAssignedInkFromSequenceFile)
                {
                    foreach (var currentChannel in _rootImage.Channels)
                    {
                        if (nameWithoutExtension.Contains(currentChannel.ChannelName.ToLower()))
                        {
                            currentChannel.ColorDefinition.PrintOrder = printOrderInfoForCurrentChild.PrintOrder;
                            break;
                        }
                    }
                }
            }

            return QuarorioResult.QuarorioResultFactory.GetSuccess();
        }

        /// <summary>
        /// Start to visit all elements in the strip.
        /// </summary>
        /// <param name="strip"><see cref="Strip"/> strip</param>
        /// <returns>
        /// QuarorioResult.Success if there is success</br>
        /// QuarorioResult.Error if there is an error, than the subelements aren't visited</br>
        /// </returns>
        public QUARORIO.CPTypes.QuarorioResult.IQuarorioResult VisitStrip(Strip strip)
        {
            return QuarorioResult.QuarorioResultFactory.GetSuccess();
        }

        /// <summary>
        /// Start to visit all elements in the jobstrip.
        /// </summary>
        /// <param name="jobStrip"><see cref="JobStrip"/> jobStrip</param>
        /// <returns>
        /// QuarorioResult.Success if there is success</br>
        /// QuarorioResult.Error if there is an error, than the subelements aren't visited</br>
        /// </returns>
        public QUARORIO.CPTypes.QuarorioResult.IQuarorioResult VisitJobStrip(JobStrip jobStrip)
        {
            return QuarorioResult.QuarorioResultFactory.GetSuccess();
        }

        /// <summary>
        /// Start to visit all elements in the label.
        /// </summary>
        /// <param name="label"><see cref="Label"/> label</param>
        /// <returns>
        /// QuarorioResult.Success if there is success</br>
        /// QuarorioResult.Error if there is an error, than the subelements aren't visited</br>
        /// </returns>
        public QUARORIO.CPTypes.QuarorioResult.IQuarorioResult VisitLabel(Label label)
        {
            return QuarorioResult.QuarorioResultFactory.GetSuccess();
        }


        /// <summary>
        /// PrintOrder of the passed image and the concider channels should be overwritten if ink sequence from file contains clashes
        /// </summary>
        /// <param name="image"></param>
        private static void PackAndRemoveAmbigiousPrintOrders(IImage image)
        {

            IList<int> usedPrintOrders = new List<int>();
            bool ambigiousPrintOrders = false;
            Dictionary<int, List<IChannel>> lowerChannels = new Dictionary<int, List<IChannel>>();
            Dictionary<int, List<IChannel>> higherChannels = new Dictionary<int, List<IChannel>>();

            foreach (var channel in image.Channels)
            {
                int cO = channel.ColorDefinition.PrintOrder;
                // Only values above 3 or below 0 take part. Duplicates among 0 to 3 never set the
                // ambiguity flag.
                if (cO > 3 || cO <= -1)
                {
                    if (usedPrintOrders.Contains(cO))
                    {
                        ambigiousPrintOrders = true;
                    }
                    else
                    {
                        usedPrintOrders.Add(cO);
                    }

                    // Channels are grouped by their original order value. The counts per group are
                    // used later to work out the new positions.
                    if (cO < 0)
                    {
                        if (lowerChannels.ContainsKey(cO))
                        {
                            lowerChannels[cO].Add(channel);
                        }
                        else
                        {
                            List<IChannel> temporaryChannelList = new List<IChannel>();
                            temporaryChannelList.Add(channel);
                            lowerChannels.Add(cO, temporaryChannelList);
                        }
                    }
                    else
                    {
                        if (higherChannels.ContainsKey(cO))
                        {
                            higherChannels[cO].Add(channel);
                        }
                        else
                        {
                            List<IChannel> temporaryChannelList = new List<IChannel>();
                            temporaryChannelList.Add(channel);
                            higherChannels.Add(cO, temporaryChannelList);
                        }
                    }
                }
            }

            // Without a duplicate, every order stays as read, even when there are gaps.
            if (ambigiousPrintOrders)
            {
                Dictionary<int, int> sameHigherPrintOrderCount = new Dictionary<int, int>();
                Dictionary<int, int> sameLowerPrintOrderCount = new Dictionary<int, int>();
                
                foreach(var channel in image.Channels)
                {
                    if (channel.ColorDefinition.PrintOrder > 3)
                    {
                        // New value = 4 + channels in groups with a smaller original order +
                        // earlier channels with the same order. Example: originals 5, 5, 7 become
                        // 4, 5, 6.
                        int preAddition = 0;
                        int addition = 0;
                        foreach(var keyValue in higherChannels)
                        {
                            if (keyValue.Key < channel.ColorDefinition.PrintOrder)
                            {
                                preAddition += keyValue.Value.Count;
                            }
                        }

                        // Keyed by the original value, which is read before this channel is
                        // overwritten. A duplicate therefore gets the next free slot after the
                        // channels that came before it.
                        if (sameHigherPrintOrderCount.ContainsKey(channel.ColorDefinition.PrintOrder))
                        {
                            addition = sameHigherPrintOrderCount[channel.ColorDefinition.PrintOrder];
                        }

                        if (!sameHigherPrintOrderCount.ContainsKey(channel.ColorDefinition.PrintOrder))
                        {
                            sameHigherPrintOrderCount.Add(channel.ColorDefinition.PrintOrder, 1);
                        }
                        else
                        {
                            sameHigherPrintOrderCount[channel.ColorDefinition.PrintOrder]++;
                        }

                        channel.ColorDefinition.PrintOrder = 4 + preAddition + addition; //4 index offset for standard inks
                    }
                    else if(channel.ColorDefinition.PrintOrder < 0)
                    {
                        // New value = -(1 + channels in groups with an original order closer to zero
                        // + earlier channels with the same order). Example: originals -1, -3, -3
                        // become -1, -2, -3.
                        int preSubtraction = 0;
                        int subtraction = 0;
                        foreach (var keyValue in lowerChannels)
                        {
                            if (keyValue.Key > channel.ColorDefinition.PrintOrder)
                            {
                                preSubtraction += keyValue.Value.Count;
                            }
                        }

                        if (sameLowerPrintOrderCount.ContainsKey(channel.ColorDefinition.PrintOrder))
                        {
                            subtraction = sameLowerPrintOrderCount[channel.ColorDefinition.PrintOrder];
                        } 

                        if (!sameLowerPrintOrderCount.ContainsKey(channel.ColorDefinition.PrintOrder))
                        {
                            sameLowerPrintOrderCount.Add(channel.ColorDefinition.PrintOrder, 1);
                        }
                        else
                        {
                            sameLowerPrintOrderCount[channel.ColorDefinition.PrintOrder]++;
                        }

                        // The results run down from -1 with no gaps. The original closest to zero
                        // ends up nearest to zero.
                        channel.ColorDefinition.PrintOrder =  - (1 + (preSubtraction + subtraction));
                    }
                }            
            }

        }

        /// <summary>
        /// In theory two channels on the same position indicates a problem in the file, since "two" inks on one place was extracted from where the write
        /// process can only write one channel on the slot.
        /// </summary>
        /// <returns>QuarorioResult.Success if no problem in order has been found<br/>QuarorioResult.Error anyway</returns>
        private QUARORIO.CPTypes.QuarorioResult.IQuarorioResult PrintOrderPlausabiltyCheck()
        {
            // The check runs over _rootImage, so it must only be called while a root image is set.
            List<int> usedOrderIndices = new List<int>();

            foreach (IChannel channel in _rootImage.Channels)
            {
                if (usedOrderIndices.Contains(channel.ColorDefinition.PrintOrder))
                {
                    if (channel.ColorDefinition.PrintOrder >= 0 && channel.ColorDefinition.PrintOrder <= 3)
                    {
                        continue;//filter for inks, since it is normal to overwrite this indices
                    }
                    return QuarorioResult.QuarorioResultFactory.GetErrorFromException(new ArgumentException("Internal Message: Error during ink sequence reordering"));
                }
                usedOrderIndices.Add(channel.ColorDefinition.PrintOrder);
            }

            return QuarorioResult.QuarorioResultFactory.GetSuccess();
        }
    }
}
