/*
 * Supplies the shared chain-of-responsibility logic for combined-image post-processors.
 * PostprocessCombinedImage wraps the file group in a parameter object and asks IsResponsible. It
 * then either runs the subclass's ModifyImagesProperties or hands the same image and group to
 * NextPostProcessor; if the chain ends with no responsible processor, the call returns success.
 * Static helpers let subclasses copy parsed channel data onto file infos, and child screen
 * settings onto the combined image's channels.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using QUARORIO.Caching.Attributes;
using QUARORIO.Caching.Interfaces;
using QUARORIO.Caching.Globals;
using QUARORIO.CP;
using QUARORIO.CPTypes.QuarorioResult;

namespace QUARORIO.Caching.Controllers
{
	internal abstract class CombinedImagePostProcessorBase : ICombinedImagePostProcessor
	{
		/// <summary>
		/// Default ID compared in IsResponsible; subclasses overwrite it in their constructors to
		/// claim their own group type.
		/// </summary>
		protected Guid _responsibleID = new Guid("96bd8f49-7857-432e-8955-2068bf821d1a");

		/// <summary>
		/// Null ends the chain; set through NextPostProcessor.
		/// </summary>
		protected ICombinedImagePostProcessor _nextPostProcessor;

		protected abstract IQuarorioResult ModifyImagesProperties(IImage combinedImage, ImageFileGroup imageFileGroup);
        
		/// <summary>
		/// Gets or sets the next chained post-processor:
		/// Execution will be chained when the current post-processor is not responsible
		/// </summary>
		public ICombinedImagePostProcessor NextPostProcessor
		{
			get
			{
				return this._nextPostProcessor;
			}
			set
			{
				this._nextPostProcessor = value;
			}
		}

		#region ICombinedImagePostProcessor Members

		/// <summary>
		/// Defines the template method for all combined-image post-processors:
		/// Subclasses must implement ModifyImageProperties to modify pre-created image properties
		/// </summary>
		/// <param name="imageFileGroup"></param>
		/// <returns></returns>
		public virtual IQuarorioResult PostprocessCombinedImage(IImage combinedImage, ImageFileGroup imageFileGroup)
		{
            Trace.WriteLineIf(CacheGlobal.GeneralTraceSwitch.Level == TraceLevel.Info, this.ToString() + ".PostprocessCombinedImage()");

		    IQuarorioResult result = QuarorioResultFactory.GetError(QuarorioResultType.Unexpected);

			// create new parameter object for checking responsibility
			CombinedImagePostProcessorParams parameterObject =
				new CombinedImagePostProcessorParams(imageFileGroup);

			// do really the job when the current post-processor is responsible
			if (this.IsResponsible(parameterObject))
			{
                // Only the responsible processor changes the image; later links are not consulted,
                // and an error result is passed back unchanged.
                result = this.ModifyImagesProperties(combinedImage, imageFileGroup);
                if (!result.Succeeded)
                {
                    return result;
                }
			}
			else
			{
                // chain execution when current post-processor is not responsible
			    if (NextPostProcessor != null)
			    {
			        // A failure further down the chain is returned unchanged to the caller.
			        result = NextPostProcessor.PostprocessCombinedImage(combinedImage, imageFileGroup);
                    if (!result.Succeeded)
                    {
                        return result;
                    }
			    }
				else // no post-processor is responsible: nothing to do
				{
				    return QuarorioResultFactory.GetSuccess();
				}
			}

		    return QuarorioResultFactory.GetSuccess();
		}

		#endregion


		/// <summary>
		/// Default-implementation of responsibility logic: Ask parameter-object only
		/// </summary>
		/// <param name="imgParams"></param>
		/// <returns></returns>
		protected virtual bool IsResponsible(CombinedImagePostProcessorParams imgParams)
		{
			Trace.WriteLineIf(CacheGlobal.GeneralTraceSwitch.Level == TraceLevel.Info, this.ToString() + ".IsResponsible()");

            // All three must hold: TypeId equal to _responsibleID, and both HasOneFile and
            // MultiChannel equal to 0; otherwise the call is forwarded.
            if (imgParams.TypeId == _responsibleID && imgParams.HasOneFile == 0 && imgParams.MultiChannel == 0)
			{
				return true;
			}

			return false;
		}

		#region helper methods

        /// <summary>
        /// Assigns channelTypeList[i] to every existing file info i, but the colour name only for
        /// Spot entries, so other entries keep theirs. Both lists need at least FileInfoList.Count
        /// entries, or indexing throws ArgumentOutOfRangeException.
        /// </summary>
        protected static void CompleteFileInfoList(IImage combinedImage, List<BasicTypes.Types.ChannelType> channelTypeList,
                                                   List<String> colorNameList)
        {
            for (Int32 i = 0; i < combinedImage.SourceImageDescription.FileInfoList.Count; i++)
            {
                IFileInfo tmpFileInfo = combinedImage.SourceImageDescription.FileInfoList[i];
                tmpFileInfo.ChannelType = channelTypeList[i];

                if (channelTypeList[i] == BasicTypes.Types.ChannelType.Spot)
                {
                    tmpFileInfo.ColorName = colorNameList[i];
                }
            }
        }

        /// <summary>
        /// Gives each parent channel that has no screen info the frequency unit, frequency and
        /// angle of the first child channel with the same name (case-insensitive) that has screen
        /// info, in child and channel order. Once filled, a parent channel is skipped by later
        /// matches, because its ScreenInfo is no longer null.
        /// </summary>
        protected static void MapScreenInfo(IImage combinedImage)
        {
            foreach (IJobElement child in combinedImage.ChildsList)
            {
                foreach (IChannel childChannel in child.Channels)
                {
                    foreach (IChannel parentChannel in combinedImage.Channels)
                    {
                        if (String.Compare(childChannel.ChannelName, parentChannel.ChannelName, true) == 0 && parentChannel.ScreenInfo == null
                            && childChannel.ScreenInfo != null)
                        {
                            //AddScreenInfo
                            parentChannel.AddScreenInfo();
                            parentChannel.ScreenInfo.FreqUnit = childChannel.ScreenInfo.FreqUnit;
                            parentChannel.ScreenInfo.ScreenFreq = childChannel.ScreenInfo.ScreenFreq;
                            parentChannel.ScreenInfo.ScreenAngle = childChannel.ScreenInfo.ScreenAngle;
                            // Screen type and search mode are fixed values, not copied from the
                            // child.
                            parentChannel.ScreenInfo.ScreenType = QUARORIO.CPTypes.Types.ScreenState.Stochastic;
                            parentChannel.ScreenInfo.ModeOfLastSearch = BasicTypes.Types.SearchMode.SearchInHalftoneCell;
                        }
                    }
                }
            }
        }
        #endregion
	}
}
