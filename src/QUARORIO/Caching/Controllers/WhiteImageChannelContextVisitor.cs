/*
 * Walks a job element tree and, for each image with a channel whose color values include a white
 * layer ink, calls ImageTreeBuilder.UpdatePrintOrder on that image. Start hands the root to
 * VisitChildPattern.VisitChild, which dispatches back into the Visit methods. Jobs, frames and
 * images pass each child through the same call, while strips, labels, job roots and job strips
 * return at once without visiting anything beneath them. Every Visit method returns success, and
 * the results of child visits are discarded.
 */
using System.Collections.Generic;
using System.Diagnostics;
using QUARORIO.CPTypes.ColorDefinition;
using QUARORIO.Caching.Interfaces;
using QUARORIO.Caching.JobElements;
using QUARORIO.CacheStructure.Controllers;
using Global = QUARORIO.Caching.Globals.CacheGlobal;

namespace QUARORIO.Caching.Controllers
{
    /// <summary>
    /// Updates the print order of the channels of an image if 
    /// the color value description of one of its channels contains white.
    /// </summary>
    class WhiteImageChannelContextVisitor : IVisitorLauncher<IJobElement>, IVisitor
    {
        #region Fields
        private IJobElement _additionalJobElement = null;
        #endregion

        #region Properties

        public IJobElement AdditionalJobElement
        {
            get
            {
                IJobElement temp = null;
                _additionalJobElement = null;
                return temp;
            }
            set
            {
                _additionalJobElement = value;
            }
        }
        #endregion Properties
        #region methods

        public WhiteImageChannelContextVisitor()
        {
        }
        /// <summary>
        /// Start the visiting pattern
        /// </summary>
        public CPTypes.QuarorioResult.IQuarorioResult Start(IJobElement jobRoot)
        {
            // The trace line is written only when the switch level equals Info exactly, so a
            // Verbose level suppresses it even though it is more detailed. The same test guards
            // every Visit method.
            System.Diagnostics.Trace.WriteLineIf(Global.GeneralTraceSwitch.Level == System.Diagnostics.TraceLevel.Info, ToString() + ".Start()");

            return VisitChildPattern.VisitChild(this, jobRoot);
        }


        public CPTypes.QuarorioResult.IQuarorioResult VisitJob(Job job)
        {
            System.Diagnostics.Trace.WriteLineIf(Global.GeneralTraceSwitch.Level == System.Diagnostics.TraceLevel.Info, ToString() + ".VisitJob()");
            
            // Child results are ignored, so a failed result from one subtree neither stops the
            // siblings nor changes this method's success result.
            foreach (IJobElement childItem in job.ChildsList)
            {
                VisitChildPattern.VisitChild(this, childItem);
            }

            return CPTypes.QuarorioResult.QuarorioResultFactory.GetSuccess();
        }

        public CPTypes.QuarorioResult.IQuarorioResult VisitFrame(Frame frame)
        {
            System.Diagnostics.Trace.WriteLineIf(Global.GeneralTraceSwitch.Level == System.Diagnostics.TraceLevel.Info, ToString() + ".VisitFrame()");

            CPTypes.QuarorioResult.IQuarorioResult frameResult = CPTypes.QuarorioResult.QuarorioResultFactory.GetSuccess();

            foreach (IJobElement childItem in frame.ChildsList)
            {
                VisitChildPattern.VisitChild(this, childItem);
            }

            return CPTypes.QuarorioResult.QuarorioResultFactory.GetSuccess();
        }

        public CPTypes.QuarorioResult.IQuarorioResult VisitImage(QUARORIO.Caching.JobElements.ImageDef image)
        {
            System.Diagnostics.Trace.WriteLineIf(Global.GeneralTraceSwitch.Level == System.Diagnostics.TraceLevel.Info, ToString() + ".VisitImage()");

            CPTypes.QuarorioResult.IQuarorioResult imageResult = CPTypes.QuarorioResult.QuarorioResultFactory.GetSuccess();

            // The check runs on this image's own channels before its child elements are visited.
            // An image without a white channel keeps its print order.
            if (ContainsSomeTintedWhite(image.Channels))
            {
                // So white has always the highest print order. 
                ImageTreeBuilder.UpdatePrintOrder(image, true);
            }

            foreach (IJobElement childItem in image.ChildsList)
            {
                VisitChildPattern.VisitChild(this, childItem);
            }

            return CPTypes.QuarorioResult.QuarorioResultFactory.GetSuccess();
        }

        public CPTypes.QuarorioResult.IQuarorioResult VisitStrip(Strip strip)
        {
            System.Diagnostics.Trace.WriteLineIf(Global.GeneralTraceSwitch.Level == System.Diagnostics.TraceLevel.Info, ToString() + ".VisitStrip()");

            return CPTypes.QuarorioResult.QuarorioResultFactory.GetSuccess();
        }

        public CPTypes.QuarorioResult.IQuarorioResult VisitLabel(Label label)
        {
            System.Diagnostics.Trace.WriteLineIf(Global.GeneralTraceSwitch.Level == System.Diagnostics.TraceLevel.Info, ToString() + ".VisitLabel()");

            return CPTypes.QuarorioResult.QuarorioResultFactory.GetSuccess();
        }

        /// <summary>
        /// The job root is not descended into here, so reaching a JobRoot through VisitChild ends
        /// the walk on that branch.
        /// </summary>
        public CPTypes.QuarorioResult.IQuarorioResult VisitJobRoot(JobRoot jobRoot)
        {
            System.Diagnostics.Trace.WriteLineIf(Global.GeneralTraceSwitch.Level == System.Diagnostics.TraceLevel.Info, ToString() + ".VisitJobRoot()");

            return CPTypes.QuarorioResult.QuarorioResultFactory.GetSuccess();
        }

        public CPTypes.QuarorioResult.IQuarorioResult VisitJobStrip(JobStrip jobStrip)
        {
            System.Diagnostics.Trace.WriteLineIf(Global.GeneralTraceSwitch.Level == System.Diagnostics.TraceLevel.Info, ToString() + ".VisitJobStrip()");

            return CPTypes.QuarorioResult.QuarorioResultFactory.GetSuccess();
        }


        /// <summary>
        /// Determine if the color value of one of the channels contains white
        /// </summary>
        private bool ContainsSomeTintedWhite(IEnumerable<IChannel> channels)
        {
            // A null channel list counts as having no white. Channels with no color definition or
            // no color values are skipped, and the first channel found with white ends the search.
            if (channels == null)
            {
                return false;
            }

            foreach (IChannel item in channels)
            {
                if (item.ColorDefinition != null && item.ColorDefinition.ColorVal != null)
                {
                    if (ContainsProcessWhite(item.ColorDefinition.ColorVal))
                    {
                        return true;
                    }
                }
            }

            return false;
        }


        /// <summary>
        /// Checks if the color values contain a white layer ink
        /// </summary>
        /// <param name="iList">the color values of a channel</param>
        /// <returns>true if white found</returns>
        private static bool ContainsProcessWhite(IList<ColorVal> iList)
        {
            // The white detection itself is done by ColorContextTool.HasWhiteLayerInk; this
            // wrapper only turns a null list into false.
            if (iList == null)
            {
                return false;
            }

            return ColorContextTool.HasWhiteLayerInk(iList);
        }

        #endregion
    }
}
