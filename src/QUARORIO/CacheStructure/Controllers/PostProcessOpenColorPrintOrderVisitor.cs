using System;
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
    class PostProcessOpenColorPrintOrderVisitor : IVisitorLauncher<IJobElement>, IVisitor
    {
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
            // Unlike the first pass, there is no image frame filter here, so every child of every
            // frame is visited.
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
            // Child images are not visited from here, so only images reached directly from a frame
            // are updated. The result is always success.
            ImageTreeBuilder.PostUpdateOpenColorPrintOrder(image);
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
            // Strips, job strips and labels carry no print order for this pass. They are accepted
            // without visiting anything.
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
    }
}
