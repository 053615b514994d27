using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using QUARORIO.Caching.Interfaces;
using QUARORIO.CPTypes.ColorProcessing;
using QUARORIO.CPTypes.Types;

namespace QUARORIO.Tools
{

    /// <summary>
    /// The fixed GUID is the COM class identity; changing it breaks clients bound to the old value.
    /// </summary>
    [Guid("C3F10D47-78B0-4334-8CFF-115FD261FF36")]
    public class FrameTool
    {
        // IColorProcessStandard.ProofType: 0 is a dot proof, 1 a contone proof.
        private const int ProofTypeContone = 1;

        /// <summary>
        /// Check the frame if this is an image frame
        /// </summary>
        /// <param name="frame">frame interface</param>
        /// <returns>true if it is an image frame, false if it is not an image frame</returns>
        public static bool IsImageFrame(IFrame frame)
        {
            // Any child counts, not only the first. GetFrameType looks only at the first child, so
            // the two can disagree.
            foreach (IJobElement jelem in frame.ReadOnlyChildsList)
            {
                if (jelem is IImage)
                {
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// Get the image interface from the frame
        /// </summary>
        /// <param name="frame">frame interface</param>
        /// <returns>returns image interface if found, null if no image found</returns>
        public static IImage TryToGetImage(IFrame frame)
        {
            // Returns the first image child in list order.
            foreach (IJobElement jelem in frame.ReadOnlyChildsList)
            {
                if (jelem is IImage)
                {
                    return jelem as IImage;
                }
            }

            return null;
        }

        /// <summary>
        /// Get the image frames to apply the tone curve(Associate by O-Proof)
        /// </summary>
        /// <param name="frame">The Frame.</param>
        /// <returns></returns>
        public static List<IJobElement> TryToGetImageAndStrips(IFrame frame)
        {
            List<IJobElement> jobElements = new List<IJobElement>(frame.ReadOnlyChildsList);
            // Works on a copy, so the returned list can change without touching the frame's
            // children. The original order is kept.
            return jobElements.FindAll(delegate(IJobElement x) { return x is IImage || x is IStrip; });
        }

        /// <summary>
        /// Classifies by the first child only. A frame with no children, or with another type
        /// first, is Unknown.
        /// </summary>
        public static FrameType GetFrameType(IFrame frame)
        {
            FrameType retval = FrameType.Unknown;

            if (frame.ReadOnlyChildsList.Count > 0)
            {
                if (frame.ReadOnlyChildsList[0] is IImage)
                {
                    retval = FrameType.ImageFrame;
                }
                else if (frame.ReadOnlyChildsList[0] is IJobStrip)
                {
                    retval = FrameType.JobStripFrame;
                }
                else if (frame.ReadOnlyChildsList[0] is ILabel)
                {
                    retval = FrameType.JobLabelFrame;
                }
            }
            return retval;
        }
        #region ##  Added for Color Checker ##

        /// <summary>
        /// Check the frame if this is an image frame
        /// </summary>
        /// <param name="jobElement">jobElement interface</param>
        /// <returns>true if it is an image frame, false if it is not an image frame</returns>
        public static Boolean IsImageFrame(IJobElement jobElement)
        {
            // Null and non-frame elements are not image frames, so callers can pass any job
            // element.
            if (jobElement == null)
            {
                return false;
            }

            if (!(jobElement is IFrame))
            {
                return false;
            }

            return FrameTool.IsImageFrame(jobElement as IFrame);
        }

        /// <summary>
        /// Get the all image frames from the job element
        /// </summary>
        /// <param name="job">job</param>
        /// <returns>returns list of image frames, empty if no image frame found</returns>
        public static List<IJobElement> GetImageFrames(IJob job)
        {
            List<IJobElement> imageFrames = new List<IJobElement>();

            // Only direct children of the job are inspected; frames nested deeper are not found.
            foreach (IJobElement jobElement in job.ReadOnlyChildsList)
            {
                if (FrameTool.IsImageFrame(jobElement))
                {
                    imageFrames.Add(jobElement);
                }
            }

            return imageFrames;
        }

        /// <summary>
        /// Get the image interface from the frame
        /// </summary>
        /// <param name="frame">jobElement interface</param>
        /// <returns>returns image interface if found, null if no image found</returns>
        public static IImage GetImageFromFrame(IJobElement frame)
        {
            if (!FrameTool.IsImageFrame(frame))
            {
                return null;
            }

            foreach (IJobElement jelem in ((IChilds)frame).ReadOnlyChildsList)
            {
                if (jelem is IImage)
                {
                    return jelem as IImage;
                }
            }

            return null;
        }

        public static String GetUsedProfile(IImage image)
        {
            // Mx and Mxn choose by proof type: contone proofs use the contone profile and every
            // other proof type the dot-proof profile. Any other profile type throws.
            ProfileType profileType = image.ColorProcess.TypeOfProfile;

            //if mx, check if contone or dot proof to get the filename 
            switch (profileType)
            {
                case ProfileType.MxProfile:
                    IMX mxProfile = image.ColorProcess.UsedProfile as IMX;

                    if (image.ColorProcess.ProofType != ProofTypeContone)
                    {
                        return mxProfile.DotProofProfile;
                    }
                    else
                    {
                        return mxProfile.ContoneProfile;
                    }
                case ProfileType.ICCProfile:
                    IICC inputProfile = image.ColorProcess.UsedProfile as IICC;

                    return inputProfile.InputProfile;
                case ProfileType.MxnProfile:
                    IMXN mxnProfile = image.ColorProcess.UsedProfile as IMXN;

                    if (image.ColorProcess.ProofType != ProofTypeContone)
                    {
                        return mxnProfile.DotProofProfile;
                    }
                    else
                    {
                        return mxnProfile.ContoneProfile;
                    }
                default:
                    throw new Exception("Unknown profile type");
            }
        }

        #endregion
    }
}
