/*
 * Serializes a list of job elements as a counted sequence of ImageDef elements inside the caller's
 * element. WriteXml counts only the children that are ImageDef, stores that number as
 * SubImagesCount and hands each ImageDef to GenericXmlClassSerializer; children of other types are
 * neither counted nor written. ReadXml turns ImageDef elements back into objects with
 * XmlSerializer and appends them to the list the constructor or Childs exposes, without clearing
 * it first.
 */
using System;
using System.Xml;
using System.Xml.Schema;
using System.Xml.Serialization;
using QUARORIO.Caching.Interfaces;
using System.Collections.Generic;
using QUARORIO.CPTypes.Classes.JobTicket;
using QUARORIO.CPTypes.ColorDefinition;
using QUARORIO.CPTypes.ImageTypes;
using QUARORIO.CPTypes.SpotColors;
using QUARORIO.BasicTypes.Types;
using QUARORIO.Tools.XML;

namespace QUARORIO.Caching.JobElements
{
    public class SubImagesSerializer : IXmlSerializable
    {
        private List<IJobElement> _childs = new List<IJobElement>();

     
        public SubImagesSerializer()
        { 
        
        }
        /// <summary>
        /// Stores the caller's list itself, so elements read later are appended to that same list.
        /// </summary>
        public SubImagesSerializer(List<IJobElement> childs)
        {
            _childs = childs;
        }
        public List<IJobElement> Childs
        {
            get { return _childs; }
        }
        #region IXmlSerializable Members

        public XmlSchema GetSchema()
        {
            return null;
        }

        /// <summary>
        /// Reads up to SubImagesCount ImageDef elements, stopping early at the end of the element. A missing, empty or zero count leaves
        /// Childs unchanged. Any exception is traced and swallowed, so Childs keeps whatever was
        /// read before the failure.
        /// </summary>
        public void ReadXml(XmlReader reader)
        {
            string subImgCntStr = reader.GetAttribute("SubImagesCount");
            if (string.IsNullOrEmpty(subImgCntStr))
            { reader.Skip(); return; }
            int cnt = XmlConvert.ToInt32(subImgCntStr);
            if (cnt == 0) { reader.Skip(); return; }
            try
            {
                reader.ReadStartElement();
                for (int i = 0; i < cnt; i++)
                {
                    
                    // MoveToContent steps over whitespace; reaching the wrapper's end tag or any
                    // other non-element node ends the loop, so fewer elements than the count are
                    // accepted.
                    if (reader.MoveToContent() != XmlNodeType.Element) { break; }
                    XmlSerializer idefSerializer = new XmlSerializer(typeof(ImageDef));
                    // Deserialize consumes the whole ImageDef element and leaves the reader on the
                    // node after it, ready for the next pass.
                    ImageDef par = (ImageDef)idefSerializer.Deserialize(reader);
                    if (par == null) { return; }
                    
                    this._childs.Add(par);
                }
                reader.ReadEndElement();
            }
            catch (Exception exc)
            {
                System.Diagnostics.Trace.TraceError(string.Format("{0}: {1}: {2}",this.GetType().ToString(), "Create", exc.Message));
            }

        }

        public void WriteXml(System.Xml.XmlWriter writer)
        {
            int imgCnt = 0;
            // Example: children [ImageDef, another element type, ImageDef] give SubImagesCount="2"
            // and two written elements.
            foreach (IJobElement c in _childs) { if (c is ImageDef) imgCnt++; }
            writer.WriteAttributeString("SubImagesCount", imgCnt.ToString());
            if (_childs.Count > 0)
            {
                foreach (IJobElement child in _childs)
                {
                    if (child is ImageDef)
                    {
                        // Each write has its own try, so when one ImageDef fails it is traced and
                        // the loop goes on with the next.
                        try
                        {
                            ImageDef idef = child as ImageDef;
                            GenericXmlClassSerializer<ImageDef>.SaveXmlToWriter(idef, writer);
                        }
                        catch (Exception exc)
                        {
                            System.Diagnostics.Trace.TraceError(string.Format("{0}: {1}: {2}", this.GetType().ToString(), "WriteXml",
                                                                              exc.Message));
                        }
                    }
                }
            }
        }

        #endregion
    }
}
