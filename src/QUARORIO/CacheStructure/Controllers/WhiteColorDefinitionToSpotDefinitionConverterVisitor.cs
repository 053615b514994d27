using System.Collections.Generic;
using System.Diagnostics;
using QUARORIO.BasicTypes.States;
using QUARORIO.BasicTypes.Types;
using QUARORIO.Caching.Globals;
using QUARORIO.Caching.Interfaces;
using QUARORIO.Caching.JobElements;
using QUARORIO.CP.Validation;
using QUARORIO.CP.Validation.Interfaces;
using QUARORIO.CPTypes.ColorDefinition;
using QUARORIO.CPTypes.QuarorioResult;
using QUARORIO.CPTypes.Interfaces;
using PrintJobPurpose = QUARORIO.CPTypes.PrintJobPurpose;

namespace QUARORIO.CacheStructure.Controllers
{
    using Frame = QUARORIO.Caching.JobElements.Frame;
    using Job = QUARORIO.Caching.JobElements.Job;
    using Strip = QUARORIO.Caching.JobElements.Strip;
    /// <summary>
    /// This class converts jobs that have spotcolor definitions for white based on the old format into jobs
    /// that use mixed cmyk/spot colors for the internal definition of white. This is necessary because jobs
    /// created in older engine versions may have white definitions in the old format which is no longer supported
    /// by the engine. This converter must be started at Job level.
    /// </summary>
    /// <remarks>
    /// Ensure this visitor is used after jobs are created from db. White spot definition in Db remains unchanged.
    /// If background is in spot and cmyk mix mode, remove background spot ink definition, 
    /// if background is only spot, add spotcolorval D (devu::white) in backgroundproperties spotchannel.
    /// For DevU spot color devu::white Process colorVal shall be C0 M0 Y0 K0.
    /// Following changes made to convert background spot channel definition
    /// - Spot background mixed in cmyk ->remove background channels
    /// - Spot background -> remove process cmyk of grp channels and remain with spot ink devu::white
    /// </remarks>
    [System.Runtime.InteropServices.ComVisible(false)]
    public class WhiteColorDefinitionToSpotDefinitionConverterVisitor : IVisitorLauncher<IJobElement>, IVisitor
    {
        /// <summary>
        /// Taken from the root job in Create and overwritten by each visited Job, so the background
        /// conversion uses the purpose of the enclosing job.
        /// </summary>
        QUARORIO.CPTypes.PrintJobPurpose _jobPurpose;

        /// <summary>
        /// Instantiate a WhiteColorDefinitionToSpotDefinitionConverterVisitor.
        /// Ensure this visitor is used after jobs are created from db. White spot definition in Db remains unchanged.
        /// If background is in spot and cmyk mix mode, remove background spot ink definition, 
        /// if background is only spot, add spotcolorval D (white) in backgroundproperties spotchannel.
        /// For DevU spot color white Process colorVal shall be C0 M0 Y0 K0.
        /// </summary>
        private WhiteColorDefinitionToSpotDefinitionConverterVisitor()
        {
        }

        /// <summary>
        /// Creates a WhiteColorDefinitionToSpotDefinitionConverterVisitor.
        /// Ensure this visitor is used after jobs are created from db. White spot definition in Db remains unchanged.
        /// If background is in spot and cmyk mix mode, remove background spot ink definition, 
        /// if background is only spot, add spotcolorval D (white) in backgroundproperties spotchannel.
        /// For DevU spot color white Process colorVal shall be C0 M0 Y0 K0.
        /// </summary>
        /// <returns></returns>
        public static IVisitorLauncher<IJobElement> Create(IJob rootJob)
        {
            // Create is the only way in, because the constructor is private; it makes sure the
            // purpose is set before Start.
            WhiteColorDefinitionToSpotDefinitionConverterVisitor spotVst = new WhiteColorDefinitionToSpotDefinitionConverterVisitor();
            spotVst._jobPurpose = rootJob.Purpose;
            return spotVst;
        }

        /// <summary>
        /// will start this Static Visitor.
        /// </summary>
        /// <seealso cref="VisitChildPattern"/>
        /// <param name="jobElement">must be a son of the JobRoot</param>
        /// <returns></returns>
        public IQuarorioResult Start(IJobElement jobElement)
        {
            Trace.WriteLineIf(CacheGlobal.GeneralTraceSwitch.Level == TraceLevel.Info,
            this.ToString() + ".Start()");
            // A null start element is treated as nothing to convert, not as an error.
            if (jobElement == null)
            {
                return QuarorioResultFactory.GetSuccess();
            }
            return VisitChildPattern.VisitChild(this, jobElement);
        }


        #region IVisitor Member

        public IQuarorioResult VisitJobRoot(JobRoot jobRoot)
        {
            return IterateChilds(jobRoot);
        }

        public IQuarorioResult VisitJob(Job job)
        {
            // Updated before ConvertChannels and the children, so backgrounds below this job are
            // checked against its own purpose.
            _jobPurpose = job.Purpose;
            ConvertChannels(job);
            return IterateChilds(job);
        }

        public IQuarorioResult VisitFrame(Frame frame)
        {
            ConvertChannels(frame);
            return IterateChilds(frame);
        }

        /// <summary>
        /// The image's regular channels are converted before its background channels.
        /// </summary>
        public IQuarorioResult VisitImage(ImageDef image)
        {
            ConvertChannels(image);
            ConvertBackGroundChannels(image.BackgroundChannels);
            return IterateChilds(image);
        }

        /// <summary>
        /// Strips and labels have no channels of their own to convert here; only their children are
        /// walked.
        /// </summary>
        public IQuarorioResult VisitStrip(Strip strip)
        {
            return IterateChilds(strip);
        }

        public IQuarorioResult VisitJobStrip(JobStrip jobStrip)
        {
            ConvertBackGroundChannels(jobStrip.BackgroundChannels);
            return IterateChilds(jobStrip);
        }

        public IQuarorioResult VisitLabel(Label label)
        {
            return IterateChilds(label);
        }

        #endregion

        #region private methods
        private void ConvertChannels(IJobElement jobElement)
        {
            if (jobElement != null && jobElement.Channels != null)
            {
                foreach (IChannel channel in jobElement.Channels)
                {
                    ConvertChannel(channel);
                }
            }
        }

        /// <summary>
        /// bgChannels itself is dereferenced without a check; only its Channels list may be null.
        /// </summary>
        private void ConvertBackGroundChannels(IBackgroundChannels bgChannels)
        {

            if (bgChannels.Channels != null)
            {
                bool DoConvertBGSpotwhite = false;

                // Only proof jobs are validated. For every other purpose the background channels
                // just go through the normal white conversion.
                if (_jobPurpose == PrintJobPurpose.Proof) // NOTE: applies only to proof job
                {
                    IList<IValidatorResult<IElement>> listBgChannelErrors = new List<IValidatorResult<IElement>>();
                    // This requires the background object to implement IValidator<IElement>;
                    // otherwise the cast gives null and the call throws.
                    IQuarorioResult iBackgroundValidateResult = (bgChannels as IValidator<IElement>).Validate((IElement)bgChannels, ref listBgChannelErrors);

                    // Conversion runs only when validation succeeded but still reported errors,
                    // and the intensity is positive; an intensity of zero skips it.
                    if ((iBackgroundValidateResult.Succeeded == true) && (listBgChannelErrors.Count > 0) && bgChannels.Intensity > 0)
                    {
                        if (BasicTypes.Types.BackgroundModeType.Spot == bgChannels.BackgroundMode || BasicTypes.Types.BackgroundModeType.SpecialInkSpot == bgChannels.BackgroundMode)
                        {
                            // Prepare bg/wg chnages to new spot model
                            DoConvertBGSpotwhite = true;
                        }
                    }
                }

                // In spot mode the per-channel conversion is skipped completely, and only the
                // devu::white spot value is added.
                if (DoConvertBGSpotwhite == true)
                {
                    bgChannels.AddSpotColorVal("devu::white");
                }
                else
                {
                    foreach (IChannel channel in bgChannels.Channels)
                    {
                        ConvertChannel(channel);
                    }
                }
            }
        }

        private void ConvertChannel(IChannel cur)
        {
            if (HasOldWhiteColorDefinition(cur.ColorDefinition))
            {
                ConvertWhiteColorDefinition(cur.ColorDefinition);
            }
        }

        /// <summary>
        /// First the channel type is changed to spot, then the first white value is swapped for a
        /// layered devu::white value. Its channel value is kept and its layer order is 0.
        /// </summary>
        private void ConvertWhiteColorDefinition(IColorDefinitionAdmin colorDefinition)
        {
            if (colorDefinition.ChannelColor == ChannelType.eLet
                || colorDefinition.ChannelColor == ChannelType.eWhite)
            {
                // white and letter are not defined in EditDev, they are catched from cit8 files
                // with possible undercolor specification, so treat them as normal spot color
                colorDefinition.ChannelColor = ChannelType.eSpot;
            }

            // Value remains same
            if (colorDefinition.ColorVal != null)
            {
                ColorVal whiteColorVal = null;
                foreach (ColorVal cur in colorDefinition.ColorVal)
                {
                    // As in HasOldWhiteColorDefinition, a letter or white typed value is taken.
                    if (cur.ChType == ChannelType.eLet
                        || cur.ChType == ChannelType.eWhite)
                    {
                        // we found the whit colorVal, stop searching, keep value!
                        whiteColorVal = cur;
                        break;
                    }
                }
                if (whiteColorVal != null)
                {
                    ColorValForLayer newWhite = new ColorValForLayer(whiteColorVal.ChType, whiteColorVal.ChannelValue);
                    newWhite.LayerOrder = 0;
                    newWhite.Ink = "devu::white";
                    // Only the first matching value is replaced; it is removed and the new one is
                    // added at the end of the list.
                    colorDefinition.ColorVal.Remove(whiteColorVal);
                    colorDefinition.ColorVal.Add(newWhite);
                }
            }
        }

        /// <summary>
        /// A definition counts as old if either the definition itself or any one of its color
        /// values is typed as letter or white.
        /// </summary>
        private bool HasOldWhiteColorDefinition(IColorDefinitionAdmin colorDefinition)
        {
            bool res = false;
            if (colorDefinition.ChannelColor == ChannelType.eLet
                || colorDefinition.ChannelColor == ChannelType.eWhite)
            {
                res = true;
            }
            else if (colorDefinition.ColorVal != null)
            {
                foreach (ColorVal cur in colorDefinition.ColorVal)
                {
                    if (cur.ChType == ChannelType.eLet
                        || cur.ChType == ChannelType.eWhite)
                    {
                        res = true;
                        break;
                    }
                }
            }
            return res;
        }

        /// <summary>
        /// Depth-first walk that stops at the first child that fails and returns that child's
        /// result.
        /// </summary>
        private IQuarorioResult IterateChilds(IJobElement jobElement)
        {
            if (jobElement is IChilds)
            {
                foreach (IJobElement curChild in ((IChilds)jobElement).ReadOnlyChildsList)
                {
                    IQuarorioResult result = VisitChildPattern.VisitChild(this, curChild);
                    if (result.Succeeded == false)
                        return result;
                }
            }
            return QuarorioResultFactory.GetSuccess();
        }
        #endregion

    }
}
