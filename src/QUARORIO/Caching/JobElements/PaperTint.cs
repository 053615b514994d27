/*
 * Describes a paper tint as an area (a Clip) and a list of per-channel color values, both mapped
 * to named XML elements. The ISerializeEventProvider hooks let the serialization code complete the
 * object after reading: an empty color list is replaced by zero-valued cyan, magenta, yellow and
 * black entries.
 */
using QUARORIO.CP.Proxy;
using QUARORIO.Caching.Interfaces;
using QUARORIO.CPTypes;
using QUARORIO.CPTypes.ColorDefinition;
using System;
using System.Collections.Generic;
using System.Xml.Serialization;
using QUARORIO.Tools.XML;
using QUARORIO.BasicTypes;
using QUARORIO.Util.Interfaces;
using QUARORIO.BasicTypes.Types;

namespace QUARORIO.Caching.JobElements
{
    [Serializable]
    public class PaperTint : SyncItemBase, ISerializeEventProvider
    {
        #region <private members>
        private Clip _clip;

        /// <summary>
        /// Protected so derived classes reach the list directly; the PaperTintColor setter can swap
        /// in another list instance.
        /// </summary>
        protected List<ColorVal> _paperTint;
        #endregion

        public PaperTint()
        {
            _clip = new Clip();
            _paperTint = new List<ColorVal>();
        }


        #region <public properties>
        [XmlElement("PaperTintArea")]
        public Clip PaperTintArea
        {
            get { return _clip; }
            set { _clip = value; }
        }

        [XmlArray("PaperTintColor")]
        public List<ColorVal> PaperTintColor
        {
            get { return _paperTint; }
            set { _paperTint = value; }
        }
        #endregion
        #region <ISerializeEventProvider>
        /// <summary>
        /// Only an empty list is filled. Inserting at indexes 0 to 3 into an empty list gives the
        /// order C, M, Y, K. A list read back with any entries, even a single one, is left
        /// unchanged.
        /// </summary>
        public void AfterDeserialization()
        {
            if (_paperTint.Count == 0)
            {
                _paperTint.Insert(0, new ColorVal(ChannelType.CT_CYAN, 0.0));
                _paperTint.Insert(1, new ColorVal(ChannelType.CT_MAGENTA, 0.0));
                _paperTint.Insert(2, new ColorVal(ChannelType.CT_YELLOW, 0.0));
                _paperTint.Insert(3, new ColorVal(ChannelType.CT_BLACK, 0.0));
            }
        }

        public void AfterSerialization()
        {
            
        }

        public void BeforeSerialization()
        {
            
        }
        #endregion
    }
}
