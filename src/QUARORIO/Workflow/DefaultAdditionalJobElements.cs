/*
 * Holds the default frame, label and strip list that a workflow adds to jobs, all built through
 * the job element factory. The frame and label use XML wrapper properties like the other workflow
 * settings. The strip list goes through DefaultStripListSerializer, which writes a count attribute
 * followed by one Strip element per strip and reads them back by that count. When writing, the
 * owner and the serializer share the same list instance.
 */
using System;
using System.Collections.Generic;
using System.Xml.Serialization;
using System.Xml;
using System.Diagnostics;

using QUARORIO.CP.Proxy;
using QUARORIO.Caching.Interfaces;
using QUARORIO.Caching.JobElements;
using QUARORIO.Caching.Factories;
using System.Runtime.InteropServices;
 

namespace QUARORIO.Workflow
{
    [Serializable]
    [ComVisible(false)]
    public class DefaultAdditionalJobElements : SyncItemBase, QUARORIO.Types.IDefaultAdditionalJobElements
    {
        #region Public Properties

        [XmlIgnore]
        public IFrame DefaultImageFrame
        {
            get { return _DefaultImageFrame; }
            set { _DefaultImageFrame = value; }
        }

        [XmlElement("Frame")]
        [SyncParentIgnore()]
        public QUARORIO.Tools.XML.InterfaceSerializer<IFrame> DefaultImageFrameSerialize
        {
            get { return new QUARORIO.Tools.XML.InterfaceSerializer<IFrame>(_DefaultImageFrame); }
            set { _DefaultImageFrame = value.Node; }
        }

        [XmlIgnore]
        public IList<IStrip> DefaultStripList
        {
            get { return _DefaultStripList; }
            set { _DefaultStripList = value; }
        }

        /// <summary>
        /// Reading XML creates the owner with its two default strips; this setter then replaces the
        /// whole list with the one read, so the defaults do not pile up alongside the stored
        /// strips.
        /// </summary>
        [XmlElement("StripList")]
        [SyncParentIgnore()]
        public DefaultStripListSerializer DefaultStripListSerialize
        {
            get { return new DefaultStripListSerializer(_DefaultStripList); }
            set { _DefaultStripList = value.DefaultStripList; }
        }

        [XmlIgnore]
        public ILabel DefaultImageLabel
        {
            get { return _DefaultImageLabel; }
            set { _DefaultImageLabel = value; }
        }

        [XmlElement("Label")]
        [SyncParentIgnore()]
        public QUARORIO.Tools.XML.InterfaceSerializer<ILabel> DefaultImageLabelSerialize
        {
            get { return new QUARORIO.Tools.XML.InterfaceSerializer<ILabel>(_DefaultImageLabel); }
            set { _DefaultImageLabel = value.Node; }
        }

        #endregion

        #region Private members
        
        IFrame _DefaultImageFrame;
        ILabel _DefaultImageLabel;
            
        /// <summary>
        /// Kept out of binary serialization; only the elements it builds are stored.
        /// </summary>
        [NonSerialized]
        JobElementFactory _JobElementFactory = new JobElementFactory();
        
        IList<IStrip> _DefaultStripList = new List<IStrip>();

        #endregion

        #region Constructors

        /// <summary>
        /// A fresh instance starts with two strips, one frame and a label from GetLabel(false).
        /// </summary>
        public DefaultAdditionalJobElements()
        {
            _DefaultStripList.Add(_JobElementFactory.GetStrip());
            _DefaultStripList.Add(_JobElementFactory.GetStrip());
            _DefaultImageFrame = _JobElementFactory.GetFrame();
            _DefaultImageLabel = _JobElementFactory.GetLabel(false);
        }

        /// <summary>
        /// After this() builds the defaults, the strip list is cleared and refilled with one
        /// factory copy per source strip, and the frame is always replaced. The label is replaced
        /// only when the source has one; otherwise the default label stays. A source with no strips
        /// leaves the list empty.
        /// </summary>
        public DefaultAdditionalJobElements(QUARORIO.Types.IDefaultAdditionalJobElements source)
            : this()
        {
            _DefaultStripList.Clear();
            foreach (IStrip i in source.DefaultStripList)
                _DefaultStripList.Add(this._JobElementFactory.GetStrip(i));

            _DefaultImageFrame = this._JobElementFactory.GetFrame(source.DefaultImageFrame);
            if (source.DefaultImageLabel != null)
                _DefaultImageLabel = this._JobElementFactory.GetLabel(source.DefaultImageLabel);
        }

        #endregion
    }

    [ComVisible(false)]
    public class DefaultStripListSerializer : IXmlSerializable
    {
        #region Properties

        public IList<IStrip> DefaultStripList
        {
            get { return _DefaultStripList; }
        }

        #endregion

        #region Private member
        
        IList<IStrip> _DefaultStripList = new List<IStrip>();

        #endregion

        #region Constructors
        
        public DefaultStripListSerializer()
        {
        }

        /// <summary>
        /// Keeps the caller's list reference rather than copying it, so WriteXml writes the owner's
        /// current strips.
        /// </summary>
        public DefaultStripListSerializer(IList<IStrip> defaultStripList)
        {
            _DefaultStripList = defaultStripList;
        }

        #endregion

        #region IXmlSerializable Members

        public System.Xml.Schema.XmlSchema GetSchema()
        {
            return null;
        }

        public void ReadXml(XmlReader reader)
        {
            // A missing or zero count leaves the list empty and the reader is moved past
            // the element.
            string AND_Items_Count = reader.GetAttribute("DefaultStripListCount");

            if (String.IsNullOrEmpty(AND_Items_Count))
            {
                reader.Skip();
                return;
            }

            // Parsed outside the try, so a count that is not an integer makes XmlConvert throw to
            // the caller.
            Int32 count = XmlConvert.ToInt32(AND_Items_Count);
            if (count == 0)
            {
                reader.Skip();
                return;
            }

            try
            {
                // Example: a count of 3 enters the element, deserializes three Strip children in
                // order and reads the end tag. An exception partway through is only traced, and
                // the strips added before it stay in the list.
                reader.ReadStartElement();
                for (int i = 0; i < count; i++)
                {
                    XmlSerializer xs = new XmlSerializer(typeof(Strip));
                    Strip strip = (Strip)xs.Deserialize(reader);
                    if (strip == null)
                        return;
                    _DefaultStripList.Add(strip);
                }
                reader.ReadEndElement();
            }
            catch (Exception ex)
            {
                Trace.TraceError(String.Format("{0}: {1}: {2}", GetType().ToString(), "ReadXml", ex.Message));
            }

        }

        public void WriteXml(XmlWriter writer)
        {
            // The count goes first as an attribute because ReadXml uses it to know how many Strip
            // elements follow; an empty list writes only the count.
            writer.WriteAttributeString("DefaultStripListCount", _DefaultStripList.Count.ToString());

            if (_DefaultStripList.Count > 0)
            {
                foreach (IStrip strip in _DefaultStripList)
                {
                    // Each strip is cast to Strip and saved on its own; one that fails is traced,
                    // and the loop goes on with the next.
                    try
                    {
                        QUARORIO.Tools.XML.GenericXmlClassSerializer<Strip>.SaveXmlToWriter((Strip)strip, writer);
                    }
                    catch (Exception ex)
                    {
                        Trace.TraceError(String.Format("{0}: {1}: {2}", GetType().ToString(), "WriteXml", ex.Message));
                    }
                }
            }
        }

        #endregion
    }
}
