/*
 * Implements IWorkflowAccessor mostly by delegation. Bundling goes to WorkflowTreeBundler, unit
 * changes to WorkflowUnitVisitor, default file filters to WorkflowFileFilterVisitor, and element
 * XML conversion in both directions to WorkflowStructureFactory. GetDefaultElementsXml has its own
 * logic: it serializes a workflow's prerequisite default job elements into one JobElementDefaults
 * document and inserts each serialized piece raw. The paper tint pieces first pass through
 * ModifySubXml to rename their root. The class has no access modifier and is therefore internal;
 * WorkflowAccessorFactory returns instances of it.
 */
using System.Collections.Generic;
using System.Text;
using System.Xml;
using QUARORIO.BasicTypes.Types;
using QUARORIO.CP.Validation.Interfaces;
using QUARORIO.CPTypes.QuarorioResult;
using QUARORIO.CPTypes.System;
using QUARORIO.Caching.Interfaces;
using QUARORIO.Types;
using QUARORIO.Workflow;
using QUARORIO.Workflow.Interfaces;

namespace QUARORIO.WorkflowStructure.Controllers
{
    class WorkflowAccessor : IWorkflowAccessor
    {
        public IBundler<IWorkflowElement> GetWorkflowBundler(ICPSystem cpSystem) 
        {
            return new WorkflowTreeBundler(cpSystem);
        }

        public IQuarorioResult  ChangeUnit(ScreenSizeUnit screenUnit, LengthUnit unit, Dictionary<LengthUnit, System.Guid> unitList, IWorkflowElement wfElement)
        {
            // A new unit visitor is built per call from the screen unit, length unit and unit
            // list, started on the element, and its result returned unchanged.
            return new WorkflowUnitVisitor(screenUnit, unit, unitList).Start(wfElement);
        }

        public IQuarorioResult SetDefaultFileTypes(IWorkflowElement element)
        {
            //set default filter only for Hotfolders!
            if (element as IHotfolder == null)
            {
                // Elements that are not hotfolders return success without running a visitor, so
                // callers may pass any workflow element.
                return QuarorioResultFactory.GetSuccess(); //nothing to do
            }

            return new WorkflowFileFilterVisitor(null).Start(element);
        }

        public IQuarorioResult GetWorkflowElement(string interfaceType, string xml, out IWorkflowElement element)
        {
            return WorkflowStructureFactory.Create(interfaceType, xml, out element);
        }

        public IQuarorioResult GetWorkflowElementXml(string interfaceType, IWorkflowElement element, out string xml)
        {
            return WorkflowStructureFactory.GetXml(interfaceType, element, out xml);
        }

        public bool GetDefaultElementsXml(IWorkflow workflowInst, out string defJobElementsXml)
        {
            defJobElementsXml = string.Empty;
            // A null workflow leaves the out string empty and returns false; otherwise the method
            // returns true once the document is finished.
            if (workflowInst == null)
                return false;

            string defXml = string.Empty;
            QUARORIO.Tools.XML.XmlTextWriterString tw = new QUARORIO.Tools.XML.XmlTextWriterString();
            tw.WriteStartDocument();
            tw.WriteStartElement("JobElementDefaults");

            #region Strips
            //uparams strip
            foreach (IStrip strip in workflowInst.PrerequisiteJobElements.DefaultStripList)
            {
                defXml = QUARORIO.Tools.XML.GenericXmlTypeClassSerializer.SaveXmlToStringWithoutBody(strip);
                // Pieces that serialize to an empty string are left out rather than written as
                // empty elements; the same check guards every piece below.
                if (!string.IsNullOrEmpty(defXml))
                {
                    // WriteRaw inserts the text unchanged and unchecked, so each fragment must
                    // already be well-formed XML.
                    tw.WriteRaw(defXml);
                }
            }

            //imageLabel strip
            defXml = QUARORIO.Tools.XML.GenericXmlTypeClassSerializer.SaveXmlToStringWithoutBody(workflowInst.PrerequisiteJobElements.DefaultImageLabel);
            if (!string.IsNullOrEmpty(defXml))
            {
                tw.WriteRaw(defXml);
            }

            //markframe strip
            tw.WriteStartElement("Marker");

            // The mark description goes directly under Marker, ahead of the Marks element opened
            // next.
            defXml = QUARORIO.Tools.XML.GenericXmlTypeClassSerializer.SaveXmlToStringWithoutBody(workflowInst.PrerequisiteJobElements.DefaultImageFrame.MarkDescription);
            if (!string.IsNullOrEmpty(defXml))
            {
                tw.WriteRaw(defXml);
            }

            tw.WriteStartElement("Marks");
            
            // bool.ToString gives the text True, so Plugged is always written as True.
            tw.WriteElementString("Plugged", true.ToString());

            //paper tint
            tw.WriteStartElement("PaperTint");
            defXml = QUARORIO.Tools.XML.GenericXmlTypeClassSerializer.SaveXmlToStringWithoutBody(workflowInst.PrerequisiteJobElements.DefaultImageFrame.PaperTintArea);
            if (!string.IsNullOrEmpty(defXml))
            {
                // ModifySubXml replaces the serializer's root element name with PaperTintArea; the
                // color below gets PaperTintColor the same way.
                this.ModifySubXml(ref defXml, "PaperTintArea");
                tw.WriteRaw(defXml);
            }
            defXml = QUARORIO.Tools.XML.GenericXmlTypeClassSerializer.SaveXmlToStringWithoutBody(workflowInst.PrerequisiteJobElements.DefaultImageFrame.PaperTintColor);
            if (!string.IsNullOrEmpty(defXml))
            {
                this.ModifySubXml(ref defXml, "PaperTintColor");
                tw.WriteRaw(defXml);
            }
            tw.WriteEndElement(); // PaperTint

            //mark types (a default frame without marks gets them when its frames are built)
            defXml = workflowInst.PrerequisiteJobElements.DefaultImageFrame.BruttoMark == null ? string.Empty : QUARORIO.Tools.XML.GenericXmlTypeClassSerializer.SaveXmlToStringWithoutBody(workflowInst.PrerequisiteJobElements.DefaultImageFrame.BruttoMark);
            // A null mark yields an empty string and is omitted, just like a mark that serializes
            // to nothing.
            if (!string.IsNullOrEmpty(defXml))
            {
                tw.WriteRaw(defXml);
            }
            defXml = workflowInst.PrerequisiteJobElements.DefaultImageFrame.NettoMark == null ? string.Empty : QUARORIO.Tools.XML.GenericXmlTypeClassSerializer.SaveXmlToStringWithoutBody(workflowInst.PrerequisiteJobElements.DefaultImageFrame.NettoMark);
            if (!string.IsNullOrEmpty(defXml))
            {
                tw.WriteRaw(defXml);
            }
            defXml = workflowInst.PrerequisiteJobElements.DefaultImageFrame.MiddleMark == null ? string.Empty : QUARORIO.Tools.XML.GenericXmlTypeClassSerializer.SaveXmlToStringWithoutBody(workflowInst.PrerequisiteJobElements.DefaultImageFrame.MiddleMark);
            if (!string.IsNullOrEmpty(defXml))
            {
                tw.WriteRaw(defXml);
            }

            // Closes Marks, then Marker, in reverse order of opening; PaperTint was closed
            // earlier, and JobElementDefaults is closed last.
            tw.WriteEndElement(); // Marks
            tw.WriteEndElement(); // Marker

            #endregion
            tw.WriteEndElement(); // JobElementDefaults
            tw.WriteEndDocument();

            // The text is read only after WriteEndDocument, so every element opened above has been
            // closed by then.
            defJobElementsXml = tw.GetXml();
            return true;
        }

        /// <summary>
        /// Renames the root of an XML fragment. The original root's child content, but not its
        /// attributes, is copied under a new element named subHeader. The result is reparsed, and
        /// subXml receives that element's OuterXml. Example: &lt;A x='1'&gt;&lt;B/&gt;&lt;/A&gt;
        /// with subHeader PaperTintArea becomes &lt;PaperTintArea&gt;&lt;B
        /// /&gt;&lt;/PaperTintArea&gt;.
        /// </summary>
        private void ModifySubXml(ref string subXml, string subHeader)
        {
            //add a header for serialization
            StringBuilder tempBuilder = new StringBuilder();
            XmlWriter tempWriter = XmlWriter.Create(tempBuilder);
            
            tempWriter.WriteStartElement(subHeader);
            XmlDocument doc = new XmlDocument();
            // LoadXml throws XmlException if the fragment is not a single well-formed element.
            doc.LoadXml(subXml);
            // WriteContentTo writes only the children of the original root, which drops the root's
            // own name and attributes.
            doc.DocumentElement.WriteContentTo(tempWriter);
            tempWriter.WriteEndElement();
            
            // Close flushes the writer so the StringBuilder holds the complete element before it
            // is parsed again.
            tempWriter.Close();

            //load the modified xml
            doc.LoadXml(tempBuilder.ToString());

            //remove the header for object serialization in caching, because in deserialization the Reader of ElementBase expect the non stripped xml;
            subXml = doc.DocumentElement.OuterXml;

        }
    }
}
