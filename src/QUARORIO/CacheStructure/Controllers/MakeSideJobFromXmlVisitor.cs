/*
 * Rebuilds a SideJob object from an XML string whose root element is SideJobs. Start parses the
 * text and works through each node under the root. For each one it deserializes the SideJob child
 * through GenericXmlTypeClassSerializer, gathers the job elements deserialized from its ChildsList
 * child, stamps the ID read from SideJobs/SideJob/ID and attaches the gathered children. Parse and
 * deserialization exceptions are caught and returned as error results. Every IVisitor method
 * returns an error result, so visiting a job element with this class yields a failure.
 */
using System;
using System.Collections.Generic;
using System.Xml;

using QUARORIO.Caching.JobElements;
using QUARORIO.Caching;
using QUARORIO.CPTypes.QuarorioResult;
using QUARORIO.Tools.XML;
using QUARORIO.Caching.Interfaces;
using QUARORIO.Tools;

namespace QUARORIO.CacheStructure.Controllers
{
    using Frame = QUARORIO.Caching.JobElements.Frame;
    using Job = QUARORIO.Caching.JobElements.Job;
    using Strip = QUARORIO.Caching.JobElements.Strip;
    public class MakeSideJobFromXmlVisitor : IVisitorLauncher<string, SideJob>, IVisitor
    {
        #region IVisitorLauncher<string, SideJob> Members

        public IQuarorioResult Start(string inParameters, out SideJob result)
        {
            result = null;

            // Null and empty input are both reported as an ArgumentNullException result before any
            // parsing.
            if (string.IsNullOrEmpty(inParameters))
                return QuarorioResultFactory.GetErrorFromException(new ArgumentNullException("inParameters"));

            try
            {
                XmlDocument doc = new XmlDocument();
                doc.LoadXml(inParameters);
                // The ID is read once, from the first SideJob node in the document, and is applied
                // after each node's children are read.
                XmlNode sideJobID = doc.SelectSingleNode("SideJobs/SideJob/ID");
                // With several nodes under SideJobs, result is overwritten per node, so the
                // returned SideJob is the one built from the last node. A missing SideJobs root
                // makes SelectSingleNode return null, and the resulting NullReferenceException is
                // caught below.
                foreach (XmlNode sideJobNode in doc.SelectSingleNode("SideJobs").ChildNodes)
                {
                    XmlNodeList ChildNodes = sideJobNode.ChildNodes;
                    // A fresh list per node, so the children read under one node are only added to
                    // the SideJob that result holds after that node.
                    List<IJobElement> childs = new List<IJobElement>();
                    foreach (XmlNode node in ChildNodes)
                    {
                        if (node.Name == "SideJob")
                        {
                            result = (SideJob)GenericXmlTypeClassSerializer.LoadXmlFromString(node.OuterXml);
                        }
                        else if (node.Name == "ChildsList")
                        {
                            foreach (XmlNode child in node.ChildNodes)
                            {
                                object data = GenericXmlTypeClassSerializer.LoadXmlFromString(child.OuterXml);
                                // Deserialized objects that are not IJobElement are dropped
                                // without an error.
                                if (data is IJobElement)
                                {
                                    childs.Add((IJobElement)data);
                                }
                            }
                        }
                    }
                    if (sideJobID != null && result != null)
                        result.ID = new Guid(sideJobID.InnerText);
                    // If no SideJob has been deserialized yet, result is null here, and the
                    // exception is caught and returned as an error result.
                    result.AddChilds(childs);
                }

            }
            catch (Exception ex)
            {
                return QuarorioResultFactory.GetErrorFromException(ex);
            }
            // Reached when the root has no child nodes, so no SideJob was ever built.
            if (result == null)
                return QuarorioResultFactory.GetErrorFromException(new NullReferenceException("No return value"));
            return QuarorioResultFactory.GetSuccess();
        }
        #endregion

        #region IVisitor Members

        /// <summary>
        /// Returns an error result instead of throwing, so a caller that dispatches job elements to
        /// this class gets a failed result it can check.
        /// </summary>
        public IQuarorioResult VisitJob(Job job)
        {
            return QuarorioResultFactory.GetErrorFromException(new InvalidOperationException("No job visitor"));
        }

        public IQuarorioResult VisitFrame(Frame frame)
        {
            return QuarorioResultFactory.GetErrorFromException(new InvalidOperationException("No frame visitor"));
        }

        public IQuarorioResult VisitImage(ImageDef image)
        {
            return QuarorioResultFactory.GetErrorFromException(new InvalidOperationException("No image visitor"));
        }

        public IQuarorioResult VisitStrip(Strip strip)
        {
            return QuarorioResultFactory.GetErrorFromException(new InvalidOperationException("No strip visitor"));
        }

        public IQuarorioResult VisitLabel(Label label)
        {
            return QuarorioResultFactory.GetErrorFromException(new InvalidOperationException("No label visitor"));
        }

        public IQuarorioResult VisitJobRoot(JobRoot jobRoot)
        {
            return QuarorioResultFactory.GetErrorFromException(new InvalidOperationException("No jobRoot visitor"));
        }

        public IQuarorioResult VisitJobStrip(JobStrip jobStrip)
        {
            return QuarorioResultFactory.GetErrorFromException(new InvalidOperationException("No jobStrip visitor"));
        }

        #endregion
    }
}
