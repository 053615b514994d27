/*
 * Groups an in-use flag, two automatic search settings and a one-bit screen set into a syncable
 * item. Each search setting is a use flag plus an HFSearchMode, one pair for process colors and
 * one for spot colors. The screen set has an XmlIgnore interface property for code and an
 * InterfaceSerializer wrapper property that XmlSerializer writes and reads under the name
 * ScreenSet. The copy constructor copies flags and modes by value and builds a new ScreenSet from
 * the source's.
 */
using QUARORIO.BasicTypes.Types;
using System;
using System.Xml.Serialization;
using QUARORIO.CP.Proxy;
using QUARORIO.Tools.XML;
using QUARORIO.CPTypes.System;

namespace QUARORIO.Types
{
    [Serializable, System.Runtime.InteropServices.ComVisible(false)]
    public sealed class OneBitSearchModes : SyncItemBase, IOneBitSearchModes
    {
        private bool _inUse;
        /// <summary>
        /// Both use flags default to true, while both modes keep the enum's default value until
        /// they are set.
        /// </summary>
        private bool _UseAutoSearchMode = true;
        private HFSearchMode _AutoSearchMode;
        private bool _UseAutoSearchModeSpotcolor = true;
        private HFSearchMode _AutoSearchModeSpotcolor;
        private IScreenSet _ScreenSetOneBit = new Workflow.ScreenSet();

        public OneBitSearchModes()
        {
        }

		/// <summary>
		/// <para>Copy constructor.</para>
		/// <para>Performs a 'Deep' copy on 
		/// <see cref="IOneBitSearchModes"/> source.</para></summary>
		/// <param name="source">Valid instance of one bit 
		/// search modes class.</param>
		public OneBitSearchModes(IOneBitSearchModes source) : this()
		{
			// source must not be null: it is dereferenced at once, and a null throws
			// NullReferenceException.
			this.InUse = source.InUse;
			//serializing
			this.UseAutoSearchMode = source.UseAutoSearchMode;
            this.AutoSearchMode = source.AutoSearchMode;
            this.UseAutoSearchModeSpotcolor = source.UseAutoSearchModeSpotcolor;
            this.AutoSearchModeSpotcolor = source.AutoSearchModeSpotcolor;
            // A new ScreenSet is constructed from the source's, so the copy holds its own screen
            // set object rather than the source's reference.
            this.ScreenSetOneBit = new Workflow.ScreenSet(source.ScreenSetOneBit);
		}

        public bool InUse
        {
            get { return _inUse; }
            set { _inUse = value; }
        }

        public bool UseAutoSearchMode
        {
            get
            {
                return _UseAutoSearchMode;
            }
            set
            {
                _UseAutoSearchMode = value;
            }
        }

        public HFSearchMode AutoSearchMode
        {
            get
            {
                return _AutoSearchMode;
            }
            set
            {
                _AutoSearchMode = value;
            }
        }

        public bool UseAutoSearchModeSpotcolor
        {
            get
            {
                return _UseAutoSearchModeSpotcolor;
            }
            set
            {
                _UseAutoSearchModeSpotcolor = value;
            }
        }

        public HFSearchMode AutoSearchModeSpotcolor
        {
            get
            {
                return _AutoSearchModeSpotcolor;
            }
            set
            {
                _AutoSearchModeSpotcolor = value;
            }
        }

        #region ScreenSetOneBit

        [XmlIgnore]
        public IScreenSet ScreenSetOneBit
        {
            get { return _ScreenSetOneBit; }
            set { _ScreenSetOneBit = value; }
        }

        /// <summary>
        /// The getter wraps the current field in a fresh InterfaceSerializer on each call. The
        /// setter takes the deserialized Node back, so assigning a null wrapper throws.
        /// </summary>
        [XmlElement("ScreenSet", typeof(InterfaceSerializer<IScreenSet>))]
        [SyncParentIgnore]
        public InterfaceSerializer<IScreenSet> ScreenSetOneBitSerialize
        {
            get
            {
                return new InterfaceSerializer<IScreenSet>(_ScreenSetOneBit);
            }
            set
            {
                this._ScreenSetOneBit = value.Node;
            }
        }
        #endregion
    }
}
