/*
 * A screen set is a named, identified, ordered list of screen channels. Its methods add, insert
 * and remove channels and set a channel's nominal angle and frequency by index. The copying
 * constructor fills a new list with new ScreenSetChannel objects built from the source's channels.
 * For XML, the plain list property is ignored and the list goes through
 * ScreenChannelCollectionSerialize instead, which wraps it in ScreenSetChannelListSerializer. That
 * wrapper writes a count attribute followed by one ScreenSetChannel element per channel, and on
 * reading it uses the count to know how many channels to read back.
 */
using System;

using System.Collections.Generic;
using System.Xml.Serialization;
using QUARORIO.CP.Proxy;
using QUARORIO.Caching.Interfaces;
using QUARORIO.Caching.JobElements;

using GCore = QUARORIO.Caching.Interfaces;
using CGTypes = QUARORIO.CPTypes.System;
using QUARORIO.CPTypes.StaticFct;
using System.Runtime.InteropServices;

using LRes = QUARORIO.Localized.Resources.Properties;
using System.Xml;
using System.Xml.Schema;
using System.Diagnostics;
using QUARORIO.Tools.XML;

namespace QUARORIO.Workflow
{
    /// <summary>
    /// Screen Sets
    /// </summary>
    [Serializable]
	[ComVisibleAttribute(false)]
	public sealed class ScreenSet : SyncItemBase, QUARORIO.CPTypes.System.IScreenSet
	{
		#region Private Members

        /// <summary>
        /// Every new set gets a fresh ID and the localized default name. The copying constructor
        /// later overwrites both with the source's values.
        /// </summary>
        private Guid _SetID = Guid.NewGuid();
        private string _ScreenSetName = LRes.Resources.NewScreenSetName;
        private List<QUARORIO.Caching.Interfaces.IScreenSetChannel> _ScreenChannelCollection = new List<GCore.IScreenSetChannel>();

		#endregion

		#region C'tors
		/// <summary>
		/// Public default ctor
		/// </summary>
		public ScreenSet() { }

        /// <summary>
        /// Public ctor
        /// </summary>
        public ScreenSet(CGTypes.IScreenSet source)
        {
            // String.Copy makes a separate string instance and throws for a null name, as does a
            // null source.
            this.ScreenSetName = System.String.Copy(source.ScreenSetName);         
            
            // Do Deep Copy
            this._ScreenChannelCollection = new List<QUARORIO.Caching.Interfaces.IScreenSetChannel>();
            // Each source channel is passed to a new ScreenSetChannel, so the new list holds
            // objects built for this set rather than the source's own channel objects.
            foreach(QUARORIO.Caching.Interfaces.IScreenSetChannel tempIScreenSetChannel in source.ScreenChannelList)
            {
                ScreenSetChannel tempScreenSetChannel = new ScreenSetChannel(tempIScreenSetChannel);
			
                this._ScreenChannelCollection.Add(tempScreenSetChannel);
            }
            // The copy takes the source's ID in place of the one generated for the field, so the
            // copy and the source carry the same SetID.
            this.SetID = source.SetID;
        }

		#endregion

		#region IScreenSet implementation

        /// <summary>
        /// Gets / Sets the ScreenSet ID
        /// </summary>
        public Guid SetID
        {
            get { return _SetID; }
            set { _SetID = value; }
        }

        /// <summary>
		/// Gets/Sets the Screen Set Name
		/// </summary>
        public string ScreenSetName
        {
            get { return _ScreenSetName; }
            set { _ScreenSetName = value; }
        }

        /// <summary>
		/// Gets/Sets the Screen Set Channel list
		/// </summary>
        [System.Xml.Serialization.XmlIgnore]
        public List<QUARORIO.Caching.Interfaces.IScreenSetChannel> ScreenChannelList
        {
            // The getter returns the live list, so callers that change it change this set
            // directly.
            get { return _ScreenChannelCollection; }
            set { _ScreenChannelCollection = value; }
        }

        /// <summary>
        /// XmlSerializer writes and reads the channels through this property as the element
        /// ScreenChannelCollection. The getter wraps the live list anew on each call, and the
        /// setter stores whatever list the wrapper filled while reading.
        /// </summary>
        [System.Xml.Serialization.XmlElement("ScreenChannelCollection")]
        [SyncParentIgnore()]
        public ScreenSetChannelListSerializer ScreenChannelCollectionSerialize
        {
            get
            {
                return new ScreenSetChannelListSerializer(this._ScreenChannelCollection);
            }
            set
            {
                this._ScreenChannelCollection = value.ScreenSetChannelList;
            }
        }

        /// <summary>
        /// Add Screen Set Channel to Screen Set
        /// </summary>
        /// <param name="iScreenSetChannel"></param>
        public void AddScreenChannel(QUARORIO.Caching.Interfaces.IScreenSetChannel iScreenSetChannel)
        {
            // Adding does not check for duplicates, unlike InsertScreenChannel.
            this._ScreenChannelCollection.Add(iScreenSetChannel);
        }

        /// <summary>
        /// Inserts Screen Set Channel to Screen Set
        /// </summary>  
        public void InsertScreenChannel(int iIndex, QUARORIO.Caching.Interfaces.IScreenSetChannel iScreenSetChannel)
        {
            // A channel already in the list, by its Equals, is not inserted again. List.Insert
            // throws for an index below 0 or above Count, and an index equal to Count appends the
            // channel.
            if (!_ScreenChannelCollection.Contains(iScreenSetChannel))
                this._ScreenChannelCollection.Insert(iIndex, iScreenSetChannel);
        }

        /// <summary>
        /// Removes Screen Set Channel from Screen Set
        /// </summary>
        /// <param name="iIndex"></param>
        public void RemoveScreenChannel(int iIndex )
        {
            // An index outside 0..Count-1 is ignored without any error.
            if (iIndex >= 0 && iIndex < this._ScreenChannelCollection.Count)
                this._ScreenChannelCollection.RemoveAt(iIndex);
        }

        /// <summary>
        /// Sets the Nominal Screen Angle
        /// </summary>
        /// <param name="iIndex"></param>
        /// <param name="iAngle"></param>
        [MethodSolveProxyLock(true)]
        public void SetNominalScreenAngle(int iIndex, double iAngle)
        {
            // Only the upper bound is checked here. A negative index reaches the List indexer,
            // which throws ArgumentOutOfRangeException, and an index at or past Count is ignored.
            if (iIndex < this._ScreenChannelCollection.Count)
                this._ScreenChannelCollection[iIndex].NominalScreenAngle = iAngle;
        }

        /// <summary>
        /// Sets the Nominal Screen Frequency
        /// </summary>
        /// <param name="iIndex"></param>
        /// <param name="iFequency"></param>
        [MethodSolveProxyLock(true)]
        public void SetNominalScreenFrequency(int iIndex, double iFequency)
        {
            // This method applies the same index rule as SetNominalScreenAngle.
            if (iIndex < this._ScreenChannelCollection.Count)
                this._ScreenChannelCollection[iIndex].NominalScreenFrequency = iFequency;
        }

		#endregion
	}

    /// <summary>
    /// Adapts a channel list to IXmlSerializable. It works on the list reference it was given, so
    /// reading adds channels to that very list.
    /// </summary>
    [ComVisibleAttribute(false)]
    public class ScreenSetChannelListSerializer : IXmlSerializable
    {
        private List<IScreenSetChannel> _ScreenSetChannelList = new List<IScreenSetChannel>();
        public ScreenSetChannelListSerializer()
        { }

        public ScreenSetChannelListSerializer(List<IScreenSetChannel> screenSetChannel)
        {
            _ScreenSetChannelList = screenSetChannel;
        }

        public List<IScreenSetChannel> ScreenSetChannelList
        {
            get { return _ScreenSetChannelList; }
        }

        #region "IXmlSerializable Members"

        public XmlSchema GetSchema()
        {
            return null;
        }

        public void ReadXml(XmlReader reader)
        {

            // A missing attribute or a count of zero skips the whole wrapper element and returns
            // without reading any channel.
            string countStr = reader.GetAttribute("ScreenSetChannelListCount");
            if (string.IsNullOrEmpty(countStr)) { reader.Skip(); return; }

            // XmlConvert.ToInt32 throws on text that is not a number, and because this call is
            // outside the try block, that exception leaves ReadXml.
            int count = XmlConvert.ToInt32(countStr);
            if (count == 0) { reader.Skip(); return; }

            try
            {
                // This enters the wrapper element, and any whitespace is skipped so that the
                // reader stands on the first channel.
                reader.ReadStartElement();
                if (reader.NodeType == System.Xml.XmlNodeType.Whitespace)
                {
                    reader.MoveToContent();
                }
                for (int i = 0; i < count; i++)
                {
                    // Each channel is read into a fresh ScreenSetChannel, and the serializer's
                    // Node is taken as the result rather than the object passed in.
                    IScreenSetChannel channel = new ScreenSetChannel();
                    InterfaceSerializer<IScreenSetChannel> tmpISer = new InterfaceSerializer<IScreenSetChannel>(channel);
                    tmpISer.ReadXml(reader);
                    channel = tmpISer.Node;

                    _ScreenSetChannelList.Add(channel);
                }
                // The end tag is read only after all count channels have been read. An exception
                // is traced and skips this step, and the channels read before it stay in the list.
                reader.ReadEndElement();
            }
            catch(Exception ex)
            {
                Trace.TraceError(string.Format("{0}: {1}: {2}", GetType().ToString(), "ReadXml", ex.Message));
            }
        }

        public void WriteXml(XmlWriter writer)
        {
            // The count goes into an attribute before any child element is written, because
            // attributes must come first, and ReadXml relies on it to know how many channels to
            // read.
            writer.WriteAttributeString("ScreenSetChannelListCount", _ScreenSetChannelList.Count.ToString());
            if (_ScreenSetChannelList.Count > 0)
            {
                foreach (IScreenSetChannel screenSetChannel in _ScreenSetChannelList)
                {
                    // Errors are traced for each channel on its own, and writing goes on with the
                    // next channel.
                    try
                    {
                        writer.WriteStartElement("ScreenSetChannel");
                        InterfaceSerializer<IScreenSetChannel> screenSetChannelSerializer = new InterfaceSerializer<IScreenSetChannel>(screenSetChannel);
                        screenSetChannelSerializer.WriteXml(writer);
                        writer.WriteEndElement();
                    }
                    catch (Exception ex)
                    {
                        Trace.TraceError(string.Format("{0}: {1}: {2}", GetType().ToString(), "WriteXml", ex.Message));
                    }
                }
            }
        }

        #endregion
    }
}
