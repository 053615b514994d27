/*
 * Extends the channel reorder visitor for channels tied to a multi-colorant profile. A selected
 * MultiICC channel is moved only among directly neighboring MultiICC channels, by swapping print
 * order values, and then profile creation restarts for the image. Any other channel is handled by
 * the base reorder. The constraint gathering is widened so that the highest proof-profile print
 * order also counts MultiICC channels.
 */
namespace QUARORIO.CacheStructure.Controllers.Channels
{
    #region Using Directives

    using System.Collections.Generic;
    using QUARORIO.BasicTypes;
    using QUARORIO.BasicTypes.Types;
    using QUARORIO.Caching.Factories;
    using QUARORIO.Caching.Interfaces;
    using QUARORIO.Caching.JobElements;
    using QUARORIO.CP.Channels.Model;
    using QUARORIO.CPTypes;
    using QUARORIO.CPTypes.Classes;
    using QUARORIO.CPTypes.QuarorioResult;
    using QUARORIO.CPTypes.System;
    using QUARORIO.CPTypes.ColorProcessing;

    #endregion

    internal class OpenColorChannelsReorderVisitor : ChannelsReorderVisitor
    {
        ICPSystem _iSystem;

        internal OpenColorChannelsReorderVisitor(ICPSystem cpSystem)
        {
            this._iSystem = cpSystem;
        }

        public override QUARORIO.CPTypes.QuarorioResult.IQuarorioResult VisitImage(ImageDef image)
        {
            // Stays success for the MultiICC path; only the base call can return a different
            // result.
            IQuarorioResult returnValue = QuarorioResultFactory.GetSuccess();

            // get the selected channel
            // we will receive mc channel
            var changedUIChannel = ExtractRelatedChannel(image);
            var changeChannelOrderFlag = false;

            // Only MultiICC channels take this path; a null or other channel goes to the base
            // reorder.
            if (changedUIChannel != null &&  changedUIChannel.IsMultiICC)
            {
                switch (_printOrderMoveRequest)
                {
                    case PrintOrderChangeRequest.Top:
                        // Top repeats single swaps until the channel before it is missing or not
                        // MultiICC, so it reaches the lowest order of its contiguous block. Bottom
                        // works the same way in the other direction.
                        while (MoveUp(image, changedUIChannel))
                        {
                        }

                        // Set even when no swap happened, so profile creation still restarts.
                        changeChannelOrderFlag = true;
                        break;

                    case PrintOrderChangeRequest.Bottom:
                        while (MoveDown(image, changedUIChannel))
                        {
                        }

                        changeChannelOrderFlag = true;
                        break;

                    case PrintOrderChangeRequest.Up:
                        MoveUp(image, changedUIChannel);
                        changeChannelOrderFlag = true;
                        break;

                    case PrintOrderChangeRequest.Down:
                        MoveDown(image, changedUIChannel);
                        changeChannelOrderFlag = true;
                        break;

                    default:
                        break;
                }

                if (changeChannelOrderFlag)
                {
                    // The profile is regenerated because the color order of the MultiICC channels
                    // has changed.
                    _iSystem.OpenColorService.StartProfileCreatorsForImage(_startNodeJobElement as IJob, image, image.LastChannelOrderCreationMethod, true, null);
                }
            }
            else
            {
                // call base !!!
                returnValue = base.VisitImage(image);
            }
                        
            return returnValue;
        }

        internal override void GatherConstraintsEx( QUARORIO.CPTypes.ColorProcessing.IColorProcessStandard colorProcessStandard, IEnumerable<IChannel> Channelss, int oldPrintOrder, ref int highestProofProfileFileChannelPrintOrder, ref int highestPrintOrder, ref IList<IChannel> channelsWithNoProofProfileFileRelation, ref IList<IChannel> channelsSpotAfter, ref int csaLower, ref int csaUpper, ref IList<IChannel> channelsWithProofProfileFileRelation, ref int cwppLower, ref int cwppUpper, ref IList<IChannel> channelsSpotBeforeProcess, ref int csbpLower, ref int csbpUpper, ref IList<IChannel> channelsWhiteBeforeProcess, ref int cwbLower, ref int cwbUpper)
        {
              // call Base
            base.GatherConstraintsEx(colorProcessStandard, Channelss, oldPrintOrder,
                ref highestProofProfileFileChannelPrintOrder,
                ref highestPrintOrder,
                ref channelsWithNoProofProfileFileRelation,
                ref channelsSpotAfter,
                ref csaLower,
                ref csaUpper,
                ref channelsWithProofProfileFileRelation,
                ref cwppLower,
                ref cwppUpper,
                ref channelsSpotBeforeProcess,
                ref csbpLower,
                ref csbpUpper,
                ref channelsWhiteBeforeProcess,
                ref cwbLower,
                ref cwbUpper);

            // After the base values are computed, each bound can only be raised. One is raised to
            // the highest MultiICC print order, the other to the highest print order of any
            // channel.
            foreach (IChannel channel in Channelss)
            {
                if (channel.IsMultiICC)
                {
                    if (channel.ColorDefinition.PrintOrder > highestProofProfileFileChannelPrintOrder)
                    {
                        highestProofProfileFileChannelPrintOrder = channel.ColorDefinition.PrintOrder;
                    }
                }

                if (channel.ColorDefinition.PrintOrder > highestPrintOrder)
                {
                    highestPrintOrder = channel.ColorDefinition.PrintOrder;
                }
            }
        }

        /// <summary>
        /// Swaps print orders with the MultiICC channel at order + 1; e.g. channel 3 and neighbor 4
        /// become 4 and 3. Returns false when there is no such neighbor.
        /// </summary>
        private bool MoveDown(ImageDef image, IChannel changedUIChannel)
        {
            var returnBoolean = false;

            var next = GetChannelByPrintOrder(image.Channels, changedUIChannel.ColorDefinition.PrintOrder + 1);
            if (next != null && next.IsMultiICC)
            {
                next.ColorDefinition.PrintOrder--;
                changedUIChannel.ColorDefinition.PrintOrder++;
                returnBoolean = true;
            }

            return returnBoolean;
        }

        /// <summary>
        /// Mirror of MoveDown: swaps with a MultiICC channel at order - 1 and returns false when
        /// there is none.
        /// </summary>
        private bool MoveUp(ImageDef image, IChannel changedUIChannel)
        {
            var returnBoolean = false;

            var prev = GetChannelByPrintOrder(image.Channels, changedUIChannel.ColorDefinition.PrintOrder - 1);
            if (prev != null && prev.IsMultiICC)
            {
                prev.ColorDefinition.PrintOrder++;
                changedUIChannel.ColorDefinition.PrintOrder--;
                returnBoolean = true;
            }

            return returnBoolean;
        }

        /// <summary>
        /// Returns the first channel with exactly this print order, or null if none has it.
        /// </summary>
        private IChannel GetChannelByPrintOrder(IEnumerable<IChannel> channels, int printOrder)
        {
            IChannel foundChannel = null;
            foreach (var channel in channels)
            {
                if (channel.ColorDefinition.PrintOrder == printOrder)
                {
                    foundChannel = channel;
                    break;
                }
            }

            return foundChannel;
        }
    }
}
