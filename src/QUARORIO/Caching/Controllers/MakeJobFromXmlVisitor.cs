/*
 * Converts a job to an XML string and back. GetXmlFromJobVisitor serializes the job, visits its
 * direct children, and gathers side jobs and layer jobs in two separate writers, then splices
 * those fragments and a version element in before the job's closing tag. MakeJobFromXmlVisitor
 * does the reverse: it deserializes the whole string as a job, then reparses it as a document,
 * rebuilds each side job and layer job from the SideJobs and LayerJobs sections, and attaches them
 * to the job. Both Start methods return failures as result objects instead of throwing.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Xml;

using QUARORIO.Caching.Globals;
using QUARORIO.Caching.Interfaces;
using QUARORIO.Caching.JobElements;
using QUARORIO.CacheStructure.Controllers;

using QUARORIO.Tools.XML;
using QUARORIO.CPTypes.QuarorioResult;
using QUARORIO.CPTypes.ColorDefinition;

using System.Diagnostics;

namespace QUARORIO.Caching.Controllers
{
    /// <summary>
    /// Only Start does work here; the visit methods refuse.
    /// </summary>
    public class MakeJobFromXmlVisitor:IVisitorLauncher<string, IJob>
    {
        # region IVisitorLauncher<string, IJob> Members

        public IQuarorioResult Start(string inParameters, out IJob result)
        {
            Trace.WriteLineIf(CacheGlobal.GeneralTraceSwitch.Level == TraceLevel.Info, ToString() + ".Start()");
            result = null;
            // A null or empty string yields an error result and leaves result null.
            if (String.IsNullOrEmpty(inParameters))
                return QuarorioResultFactory.GetErrorFromException(new NullReferenceException("Input parmeters"));
            try
            {
                // The colour conversion runs once, before both parses, so the deserializer and the
                // XmlDocument below see the same text.
                inParameters = ConvertXml(inParameters);
                // A failed cast or parse lands in the catch below and comes back as an error
                // result.
                result = (IJob)GenericXmlTypeClassSerializer.LoadXmlFromString(inParameters);

                XmlDocument doc = new XmlDocument();
                // With no resolver, external resources referenced by the input are not fetched
                // while loading.
                doc.XmlResolver = null;
                doc.LoadXml(inParameters);

                XmlNode sideJobsXmlNode = XmlTool.GetXmlNode(doc.DocumentElement, "SideJobs");
                XmlNode layerJobsXmlNode;

                //Late change of jobstructure from child of Job to child of JobRoot
                //For transition reasons the correct location is used regardless of the incorrect XML
                if (sideJobsXmlNode != null)
                {
                    foreach (XmlNode sideJobProspectiveXmlNode in sideJobsXmlNode.ChildNodes)
                    {
                        if (sideJobProspectiveXmlNode.Name == "SideJob")  // This is a sidejob xml node
                        {
                            // Childnodes
                            XmlNodeList sideJobSubNodes = sideJobProspectiveXmlNode.ChildNodes;
                            ISideJob sideJob = null;
                            List<IJobElement>   JobChildsList = new List<IJobElement>();

                            // Expected shape, as GetXmlFromJobVisitor writes it: an inner SideJob
                            // element with the serialized side job, then a ChildsList element. If
                            // several inner SideJob elements deserialize, the last one wins.
                            foreach (XmlNode sideJobSubNode in sideJobSubNodes)
                            {

                                if (sideJobSubNode.Name == "SideJob")
                                {
                                    object objectFromXml = GenericXmlTypeClassSerializer.LoadXmlFromString(sideJobSubNode.OuterXml);
                                    // Objects that are not both ISideJob and IComposite are
                                    // skipped.
                                    if (objectFromXml is ISideJob && objectFromXml is IComposite)
                                    {
                                        sideJob = (ISideJob)objectFromXml;
                                    }
                               	}
                                else if (sideJobSubNode.Name == "ChildsList")
                                {
                                   foreach (XmlNode  childNode  in sideJobSubNode.ChildNodes )
                                   {

                                       object objectFromXml = GenericXmlTypeClassSerializer.LoadXmlFromString(childNode.OuterXml);
                                       // Child nodes that do not deserialize to a job element are
                                       // dropped.
                                       if (objectFromXml is IJobElement)
                                       {
                                           JobChildsList.Add((IJobElement)objectFromXml);
                                       }
                                   }
                                }

                            }

                            // If no inner SideJob element deserialized, sideJob is still null
                            // here, the call throws and the catch returns an error result.
                            sideJob.AddChilds(JobChildsList);
                            result.AddChild(sideJob);
                        }
                    }
                }

                layerJobsXmlNode = XmlTool.GetXmlNode(doc.DocumentElement, "LayerJobs");
                if (layerJobsXmlNode != null)
                {
                    foreach (XmlNode layerJobProspectiveXmlNode in layerJobsXmlNode.ChildNodes)
                    {
                        if (layerJobProspectiveXmlNode.Name == "LayerJob")  // This is a layerjob xml node
                        {
                            // Childnodes
                            XmlNodeList layerJobSubNodes = layerJobProspectiveXmlNode.ChildNodes;
                            ILayerJob layerJobDesired = null;
                            
                            // Only inner LayerJob elements are read, and the last one that
                            // deserializes to ILayerJob wins.
                            foreach (XmlNode layerJobSubNode in layerJobSubNodes)
                            {
                                if (layerJobSubNode.Name == "LayerJob")
                                {
                                    ILayerJob layerJob = GenericXmlTypeClassSerializer.LoadXmlFromString(layerJobSubNode.OuterXml) as ILayerJob;
                                    if (layerJob != null)
                                    {
                                        layerJobDesired = layerJob;
                                    }
                                }
                            }
                            // layerJobDesired is null when no inner element deserialized to
                            // ILayerJob, and it is passed on as is.
                            result.AddChild(layerJobDesired);
                        }
                    }
                }

            }                                                   
            catch (Exception e)
            {
                return QuarorioResultFactory.GetErrorFromException(e);
            }
            // Catches a null deserialization of the whole string when no side or layer job had to
            // be attached.
            if (result == null)
                return QuarorioResultFactory.GetErrorFromException(new NullReferenceException("No return value"));
            return QuarorioResultFactory.GetSuccess();
        }

        private string ConvertXml(string xml)
        {
            xml = ColorDefinition.Convert(xml);
            return xml;
        }
        #endregion
        #region IVisitor Members

        /// <summary>
        /// Each visit method reports an InvalidOperationException as an error result; Start never
        /// calls them.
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

        /// <summary>
        /// Unlike the methods above, this one throws instead of returning an error result.
        /// </summary>
        public IQuarorioResult VisitJobRoot(JobRoot jobRoot)
        {
            throw new Exception("The method or operation is not implemented.");
        }

        public IQuarorioResult VisitJobStrip(JobStrip jobStrip)
        {
            throw new Exception("The method or operation is not implemented.");
        }

        #endregion
    }

    /// <summary>
    /// The writers are created in Start and written by the visit methods, so the visits only work
    /// while Start is running; the instance holds the state of one Start call at a time.
    /// </summary>
    public class GetXmlFromJobVisitor:IVisitorLauncher<IJob, string>, IRelatedJobsVisitor, IVisitor
    {
        internal static string s_versionInfoNodeBegin = "<VersionInfo>";
        private static string s_versionInfoNodeEnd = "</VersionInfo>";

        /// <summary>
        /// Replaced in the static constructor by the executing assembly's version in dotted form.
        /// </summary>
        private static string s_versionInfo = "undefinedVersion"; 
            
        static GetXmlFromJobVisitor()
        {
            s_versionInfo = System.Reflection.Assembly.GetExecutingAssembly().GetName().Version.ToString ();
        }



        #region IVisitorLauncher<IJob,string> Members

        /// <summary>
        /// Prefix of a closing tag; its last occurrence in the serialized job marks where the extra
        /// elements are inserted.
        /// </summary>
        private static readonly string _xmlNodeEndFragment = "</";
        private XmlWriter _sideJobsWriter;
        private XmlWriter _layerJobsWriter;
        /// <summary>
        /// Set by VisitSideJob and VisitLayerJob so that an empty SideJobs or LayerJobs wrapper is
        /// not inserted.
        /// </summary>
        private bool _someSideJob = false;
        private bool _someLayerJob = false;

        public IQuarorioResult Start(IJob inParameters, out string result)
        {
            Trace.WriteLineIf(CacheGlobal.GeneralTraceSwitch.Level == TraceLevel.Info, ToString() + ".Start()");
            result = string.Empty;
            if (inParameters == null)
                return QuarorioResultFactory.GetErrorFromException(new NullReferenceException("Input parameters"));
            // Resetting the per-call state lets one instance serialize several jobs in turn.
            _layerOrder.Clear();
            _someSideJob = false;
            _someLayerJob = false;
            try
            {
                result = GenericXmlTypeClassSerializer.SaveXmlToString(inParameters);
 
                string transformed;
                string layerTransformed;

                //sideJobsWriter
                XmlWriterSettings resultSettings = new XmlWriterSettings();
                // The fragments are spliced into another document, where an XML declaration would
                // be invalid.
                resultSettings.OmitXmlDeclaration = true;

                StringBuilder sb = new StringBuilder();

                _sideJobsWriter = XmlWriter.Create(sb, resultSettings);
                _sideJobsWriter.WriteStartElement("SideJobs");

                //layerJobsWriter
                XmlWriterSettings layersXmlWriterSettings = new XmlWriterSettings();
                layersXmlWriterSettings.OmitXmlDeclaration = true;
                StringBuilder layersSb = new StringBuilder();
                _layerJobsWriter = XmlWriter.Create(layersSb, layersXmlWriterSettings);
                _layerJobsWriter.WriteStartElement("LayerJobs");

                //foreach
                foreach (IJobElement childJobElement in inParameters.ChildsList)
                {
                    // Only direct children are visited here; VisitSideJob visits its own children.
                    IQuarorioResult quarorioResult = VisitChildPattern.VisitChild(this, childJobElement);
                    if (!quarorioResult.Succeeded)
                    {
                        // On failure result still holds the plain serialized job from above.
                        _sideJobsWriter.Close();
                        _layerJobsWriter.Close();
                        return quarorioResult;
                    }
                }

                //Ending xml tags
                int i = -1;  //Declaration to be used for various loops 

                _sideJobsWriter.WriteEndElement();
                _sideJobsWriter.Close();
                transformed = sb.ToString();

                if (_someSideJob)
                {
                    // Example: for "<Job><A/></Job>" the last "</" starts "</Job>", so the
                    // fragment becomes the job's last child. If the text has no "</", LastIndexOf
                    // gives -1, Insert throws and the catch returns an error.
                    i = result.LastIndexOf(_xmlNodeEndFragment);
                    result = result.Insert(i, transformed);
                }

                _layerJobsWriter.WriteEndElement();
                _layerJobsWriter.Close();
                layerTransformed = layersSb.ToString();

                if (_someLayerJob)
                {
                    // Searched again after the side-job insert, so LayerJobs lands after SideJobs,
                    // just before the job's closing tag.
                    i = result.LastIndexOf(_xmlNodeEndFragment);
                    result = result.Insert(i, layerTransformed);
                }

                i = result.LastIndexOf(_xmlNodeEndFragment);
                // The version element is always added, last, even when neither fragment was
                // inserted.
                result = result.Insert(i, s_versionInfoNodeBegin + s_versionInfo + s_versionInfoNodeEnd);
            }

            catch (Exception e)
            {
                return QuarorioResultFactory.GetErrorFromException(e);
            }
            return QuarorioResultFactory.GetSuccess();
        }

        #endregion

        #region IVisitor Members

        /// <summary>
        /// Job, frame, image, strip, label, job root and job strip visits write nothing; in this
        /// class only side jobs, layer jobs and cut images add to the extra fragments.
        /// </summary>
        public IQuarorioResult VisitJob(Job job)
        {
            return QuarorioResultFactory.GetSuccess();
        }

        /// <summary>
        /// Writes SideJob, the side job's own XML, then ChildsList holding whatever the child
        /// visits write to the same writer, then closes both elements; this is the shape
        /// MakeJobFromXmlVisitor reads back. The flag is set before any write, so it stays true
        /// even if this visit fails.
        /// </summary>
        public IQuarorioResult VisitSideJob(SideJob SideJob)
        {
            _someSideJob = true;
            _sideJobsWriter.WriteStartElement("SideJob");

            IQuarorioResult saveResult = SaveToSideJobsWriter(SideJob);
            if (!saveResult.Succeeded)
            {
                _sideJobsWriter.Close();
                return saveResult;
            }
            _sideJobsWriter.WriteStartElement("ChildsList");

            foreach (IJobElement childJobElement in SideJob.ChildsList)
            {
                IQuarorioResult quarorioResult = VisitChildPattern.VisitChild(this, childJobElement);
                if (!quarorioResult.Succeeded)
                {
                    _sideJobsWriter.Close();
                    return quarorioResult;
                }
            }

            _sideJobsWriter.WriteEndElement();
            _sideJobsWriter.WriteEndElement();

            return QuarorioResultFactory.GetSuccess();
        }

        /// <summary>
        /// LayerOrder values already written in the current Start call.
        /// </summary>
        List<int> _layerOrder = new List<int>(); 
        public IQuarorioResult VisitLayerJob(LayerJob layerJob)
        {
            _someLayerJob = true;
            IQuarorioResult result = QuarorioResultFactory.GetSuccess();
            // A later layer job with an order already seen is logged and skipped while the visit
            // still succeeds, so only the first per order is written.
            if (!_layerOrder.Contains(layerJob.LayerOrder))
            {
                _layerOrder.Add(layerJob.LayerOrder);
                _layerJobsWriter.WriteStartElement("LayerJob");
                result = SaveToLayerJobsWriter(layerJob);
                _layerJobsWriter.WriteEndElement();
            }
            else
            {
                global::BasicTools.Logging.Logging.LogException(new ArgumentException("Multiple Layers with the same order during write"));
            }
            return result;
        }

        public IQuarorioResult VisitFrame(Frame frame)
        {
            return QuarorioResultFactory.GetSuccess();
        }

        public IQuarorioResult VisitImage(ImageDef image)
        {
           return QuarorioResultFactory.GetSuccess();
        }

        public IQuarorioResult VisitCutImage(CutImage cutImage)
        {
            // Writes at the writer's current position, which is inside the enclosing side job's
            // ChildsList when reached from VisitSideJob.
            return SaveToSideJobsWriter(cutImage);
        }

        public IQuarorioResult VisitStrip(Strip strip)
        {
            return QuarorioResultFactory.GetSuccess();
        }

        public IQuarorioResult VisitLabel(Label label)
        {
            return QuarorioResultFactory.GetSuccess();
        }

        public IQuarorioResult VisitJobRoot(JobRoot jobRoot)
        {
            return QuarorioResultFactory.GetSuccess();
        }

        public IQuarorioResult VisitJobStrip(JobStrip jobStrip)
        {
            return QuarorioResultFactory.GetSuccess();
        }

        #endregion
        /// <summary>
        /// Writes the serialized text raw, without escaping; an empty serialization or any
        /// exception becomes an error result.
        /// </summary>
        private IQuarorioResult SaveToSideJobsWriter(object objectForSerialize)
        {
            try
            {
                string xml = GenericXmlTypeClassSerializer.SaveXmlToStringWithoutBody(objectForSerialize);
                if (String.IsNullOrEmpty(xml))
                    return QuarorioResultFactory.GetErrorFromException(new NullReferenceException("Serialization"));

                _sideJobsWriter.WriteRaw(xml);
            }
            catch (Exception e)
            {
                return QuarorioResultFactory.GetErrorFromException(e);
            }
            return QuarorioResultFactory.GetSuccess();
        }

        /// <summary>
        /// Same steps as SaveToSideJobsWriter, but into the layer-jobs writer.
        /// </summary>
        private IQuarorioResult SaveToLayerJobsWriter(object objectForSerialize)
        {
            try
            {
                string xml = GenericXmlTypeClassSerializer.SaveXmlToStringWithoutBody(objectForSerialize);
                if (String.IsNullOrEmpty(xml))
                    return QuarorioResultFactory.GetErrorFromException(new NullReferenceException("Serialization"));

                _layerJobsWriter.WriteRaw(xml);
            }
            catch (Exception e)
            {
                return QuarorioResultFactory.GetErrorFromException(e);
            }
            return QuarorioResultFactory.GetSuccess();
        }
    }
}
