/*
 * Serializes a SideJob to XML and splices the XML of its child elements, wrapped in a ChildsList
 * element, in front of the root's closing tag. Start serializes the root itself, then hands each
 * child with this visitor to VisitChildPattern.VisitChild, and the Visit methods here write into
 * the shared _writer. A nested SideJob is written as its own SideJob element with a nested
 * ChildsList. A CutImage is written as its serialized form without body, and every other element
 * kind writes nothing. _writer is assigned only inside Start, so the Visit methods depend on being
 * reached through it.
 */
using System;
using QUARORIO.Caching.Interfaces;
using QUARORIO.Caching.JobElements;
using QUARORIO.CPTypes.QuarorioResult;
using QUARORIO.Tools.XML;
using System.IO;
using System.Xml;
using System.Text;
using QUARORIO.Caching.Controllers;


namespace QUARORIO.CacheStructure.Controllers

{
    public class GetXmlFromSideJobVisitor : IVisitorLauncher<SideJob, string>, IVisitor, IRelatedJobsVisitor
    {
        #region private fields

        /// <summary>
        /// Shared by Start and every Visit method; it is created and disposed by the using block in
        /// Start.
        /// </summary>
        private XmlWriter _writer;

        #endregion

        #region IVisitorLauncher<SideJob,string> Members

        public IQuarorioResult Start(SideJob inParameters, out string result)
        {
            // Null input returns an error with result left empty.
            result = string.Empty;
            if (inParameters == null)
            {
                return QuarorioResultFactory.GetErrorFromException(new ArgumentNullException("inParameters"));
            }
            try
            {
                // xml from SideJobElement
                result = GenericXmlTypeClassSerializer.SaveXmlToString(inParameters);
                string childs;
                XmlWriterSettings settings = new XmlWriterSettings();
                // Without the XML declaration the children's text is a fragment that can be
                // inserted into the root's XML string.
                settings.OmitXmlDeclaration = true;
                StringBuilder sb = new StringBuilder();

                using (_writer = XmlWriter.Create(sb, settings))
                {

                    // Opens the ChildsList element that holds the XML written by the children.
                    _writer.WriteStartElement("ChildsList");

                    foreach (IJobElement job in inParameters.ChildsList)
                    {
                        IQuarorioResult res = VisitChildPattern.VisitChild(this, job);
                        if (!res.Succeeded)
                        {
                            // On a child failure result still holds the root XML without any
                            // children, and the using block disposes the writer.
                            return res;
                        }
                    }
                    // Closes the ChildsList element opened above.
                    _writer.WriteEndElement();
                    _writer.Flush();
                    // xml from childs
                    childs = sb.ToString();

                    // combine xml from childs with xmlSideJob
                    int pos = result.LastIndexOf("</");
                    result = result.Insert(pos, childs);
                }
            }
            catch (Exception ex)
            {
                return QuarorioResultFactory.GetErrorFromException(ex);
            }

            return QuarorioResultFactory.GetSuccess();
        }

        public IQuarorioResult VisitSideJob(SideJob sideJob)
        {
            // Writes, in this order: the SideJob start tag, the serialized SideJob without body, a
            // ChildsList holding each child, then closes both elements.
            _writer.WriteStartElement("SideJob");

            SaveToWriter(sideJob);

            _writer.WriteStartElement("ChildsList");
            foreach (IJobElement job in sideJob.ChildsList)
            {
                IQuarorioResult res = VisitChildPattern.VisitChild(this, job);
                if (!res.Succeeded)
                {
                    // The writer is closed before the failure travels back up to Start, which
                    // stops its own loop on the same result.
                    _writer.Close();
                    return res;
                }
            }
            _writer.WriteEndElement();

            _writer.WriteEndElement();

            return QuarorioResultFactory.GetSuccess();
        }

        /// <summary>
        /// Writes the serialized object as raw text, so the writer neither escapes nor checks it;
        /// an empty serialization is reported as an error and nothing is written.
        /// </summary>
        private IQuarorioResult SaveToWriter(object objectForSerialize)
        {
            try
            {
                string xml = GenericXmlTypeClassSerializer.SaveXmlToStringWithoutBody(objectForSerialize);
                if (string.IsNullOrEmpty(xml))
                {
                    return QuarorioResultFactory.GetErrorFromException(new NullReferenceException("Serialization"));
                }

                _writer.WriteRaw(xml);
            }
            catch (Exception exc)
            {
                return QuarorioResultFactory.GetErrorFromException(exc);
            }

            return QuarorioResultFactory.GetSuccess();
        }

        /// <summary>
        /// These element kinds report success without writing, so they do not appear in ChildsList.
        /// </summary>
        public IQuarorioResult VisitJob(QUARORIO.Caching.JobElements.Job job)
        {
            return QuarorioResultFactory.GetSuccess();
        }

        public IQuarorioResult VisitFrame(QUARORIO.Caching.JobElements.Frame frame)
        {
            return QuarorioResultFactory.GetSuccess();
        }

        public IQuarorioResult VisitImage(QUARORIO.Caching.JobElements.ImageDef image)
        {
            return QuarorioResultFactory.GetSuccess();
        }

        public IQuarorioResult VisitCutImage(CutImage cutImage)
        {
            // CutImage is the only leaf kind whose XML reaches the output.
            return SaveToWriter(cutImage);           
        }

        public IQuarorioResult VisitStrip(QUARORIO.Caching.JobElements.Strip strip)
        {
            return QuarorioResultFactory.GetSuccess();
        }

        public IQuarorioResult VisitLabel(QUARORIO.Caching.JobElements.Label label)
        {
            return QuarorioResultFactory.GetSuccess();
        }

        public IQuarorioResult VisitJobRoot(QUARORIO.Caching.JobElements.JobRoot jobRoot)
        {
            return QuarorioResultFactory.GetSuccess();
        }

        public IQuarorioResult VisitJobStrip(JobStrip jobStrip)
        {
            return QuarorioResultFactory.GetSuccess();
        }

        public IQuarorioResult VisitLayerJob(LayerJob layerJob)
        {
            return QuarorioResultFactory.GetSuccess();
        }
        #endregion
    }
}
