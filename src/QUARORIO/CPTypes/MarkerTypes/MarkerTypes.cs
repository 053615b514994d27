/*
 * Defines a marker line's look: which side it appears on, a line flag, a line type and a list of
 * color channel values, all of which can be stored as XML. The base class Marker holds these
 * values. MiddleMarker adds a mark position, NettoMarker adds four side offsets and BruttoMarker
 * adds nothing. Each copy constructor rebuilds the color list from new ColorVal objects, so a copy
 * and its source never share color entries. After reading, AfterDeserialization gives a marker
 * with no colors a black default, while both serialization hooks do nothing.
 */
using System;
using System.Collections.Generic;
using System.Xml;
using System.Xml.Serialization;
using BasicTools;
using QUARORIO.BasicTypes.Types;
using QUARORIO.CP.Proxy;
using QUARORIO.CPTypes.ColorDefinition;
using QUARORIO.CPTypes.System;
using QUARORIO.CPTypes.Types;
using QUARORIO.Util;
using QUARORIO.Util.Interfaces;
using QUARORIO.Caching.Interfaces;

namespace QUARORIO.CPTypes.MarkerTypes
{
	#region MarkerClass
	/// <summary>
	/// Provides a single marker line to draw in different style and color.
	/// </summary>
    [Serializable()]
    public class Marker : SyncItemBase, ISerializeEventProvider, IMarker
    {
        #region member
        /// <summary>
        /// These defaults apply when a marker is built or deserialized without these values.
        /// </summary>
        protected MarkerType _appear = MarkerType.markBoth;
        protected bool _isLine = true;
        protected MarkerLineType _lineType;
        /// <summary>
        /// The parameterless Marker constructor sets this to an empty list. Subclass copy
        /// constructors run that constructor first and then replace the list with their own copy.
        /// </summary>
        protected List<ColorVal> _colorVal;
        #endregion

        #region properties


        /// <summary>
        /// The XML element is named Appearance rather than the property name, and Color is written
        /// as a Colors array. Renaming either attribute changes which elements are read back.
        /// </summary>
        [XmlElement("Appearance")]
        public MarkerType Appear
        {
            get
            {
                return _appear;
            }
            set
            {
                _appear = value;
            }
        }

        public bool IsLine
        {
            get
            {
                return _isLine;
            }
            set
            {
                _isLine = value;
            }
        }

        public MarkerLineType LineType
        {
            get
            {
                return _lineType;
            }
            set
            {
                _lineType = value;
            }
        }

        [XmlArray("Colors")]
        public List<ColorVal> Color
        {
            get
            {
                // Returns the live list, so a caller that adds or removes entries changes this
                // marker directly.
                return _colorVal; 
            }
            set
            {
                // Stores the caller's list itself rather than a copy, so later edits to that list
                // show through this marker.
                _colorVal = value;
            }
        }

        #endregion

        #region ctor
        /// <summary>
        /// The colors start empty so that deserialization can fill them. If nothing is added,
        /// AfterDeserialization supplies the black default.
        /// </summary>
        public Marker()
        {
            _colorVal = new List<ColorVal>();
        }

        /// <summary>
        /// Deep copy of the colors. Only channel type, value and spot color name are carried into
        /// each new ColorVal. defaultMarker.Color must not be null.
        /// </summary>
        public Marker(Marker defaultMarker)
        {
            Appear = defaultMarker.Appear;
            IsLine = defaultMarker.IsLine;
            LineType = defaultMarker.LineType;
            _colorVal = new List<ColorVal>();
            foreach (ColorVal cv in defaultMarker.Color)
            {
                // A new ColorVal is built instead of adding cv, so later edits to either marker's
                // colors do not reach the other. Any ColorVal state besides the three copied
                // values starts fresh.
                ColorVal copy = new ColorVal(cv.ChType, cv.ChannelValue);
                copy.SpotcolorName = cv.SpotcolorName;
                _colorVal.Add(copy);
                
            }
        }

        #endregion

        #region Methods
        public void AfterDeserialization()
        {
            // A marker read without colors falls back to pure black: C 0, M 0, Y 0, K 100.
            if (_colorVal.Count == 0)
            {
                _colorVal.Add(new ColorVal(ChannelType.Cyan, 0.0));
                _colorVal.Add(new ColorVal(ChannelType.Magenta, 0.0));
                _colorVal.Add(new ColorVal(ChannelType.Yellow, 0.0));
                _colorVal.Add(new ColorVal(ChannelType.Black, 100.0));

            }
        }

        /// <summary>
        /// Writing needs no preparation or cleanup. Only the read side, AfterDeserialization, fills
        /// in defaults.
        /// </summary>
        public void AfterSerialization()
        {
        }

        public void BeforeSerialization()
        {
        }
        #endregion
    }
    #endregion

    #region Middle Marker class
    /// <summary>
    /// XmlSerializer uses XmlRoot only when a MiddleMarker is the document root. As a member of
    /// another object, the containing property's element name applies instead.
    /// </summary>
    [Serializable()]
    [XmlRoot("MiddleMark")]
    public class MiddleMarker : Marker, QUARORIO.Caching.Interfaces.IMiddleMarker, IMarker
    {
        #region members

        /// <summary>
        /// Center is used whenever a middle marker is built or read without a position.
        /// </summary>
        protected QUARORIO.BasicTypes.Types.MarkPos _markPos = MarkPos.Center;

        #endregion
        #region properties

        public QUARORIO.BasicTypes.Types.MarkPos MarkPos
        {
            get { return _markPos; }
            set { _markPos = value; }
        }
        #endregion
        #region ctor
        /// <summary>
        /// Implicitly runs Marker(), so the colors start as an empty list and the position stays
        /// Center.
        /// </summary>
        public MiddleMarker()
        {
        }

        /// <summary>
        /// Same copy rule as the Marker copy constructor, plus the mark position.
        /// </summary>
        public MiddleMarker(QUARORIO.Caching.Interfaces.IMiddleMarker defaultMarker)
        {
            // The source is typed by interface, so any IMiddleMarker can be copied. Its Color
            // entries are read as ColorVal, and its Color list must not be null.
            MarkPos = defaultMarker.MarkPos;
            Appear = defaultMarker.Appear;
            IsLine = defaultMarker.IsLine;
            LineType = defaultMarker.LineType;
            _colorVal = new List<ColorVal>();
            foreach (ColorVal cv in defaultMarker.Color)
            {
                ColorVal copy = new ColorVal(cv.ChType, cv.ChannelValue);
                copy.SpotcolorName = cv.SpotcolorName;
                _colorVal.Add(copy);
            }
        }

        #endregion
    }
    #endregion

    #region Brutto Marker Class

    [Serializable()]
    [XmlRoot("BruttoMark")]
    public class BruttoMarker : Marker
    {
        public BruttoMarker()
        {
        }

        /// <summary>
        /// Accepts any IMarker. Only the base marker fields and colors are copied.
        /// </summary>
        public BruttoMarker(IMarker defaultMarker)
        {
            // Because any IMarker is accepted, copying from a MiddleMarker or NettoMarker gives a
            // BruttoMarker with the same look but without the position or offsets.
            Appear = defaultMarker.Appear;
            IsLine = defaultMarker.IsLine;
            LineType = defaultMarker.LineType;
            _colorVal = new List<ColorVal>();
            foreach (ColorVal cv in defaultMarker.Color)
            {
                ColorVal copy = new ColorVal(cv.ChType, cv.ChannelValue);
                copy.SpotcolorName = cv.SpotcolorName;
                _colorVal.Add(copy);
            }
        }
    }
    #endregion

    #region Netto Marker class
    [Serializable()]
    [XmlRoot("NettoMark")]
    public class NettoMarker : Marker, QUARORIO.Caching.Interfaces.INettoMarker, IMarker
    {
        #region members

        /// <summary>
        /// Offsets default to 0 on every side.
        /// </summary>
        protected double _left = 0;
        protected double _right = 0;
        protected double _top = 0;
        protected double _bottom = 0;

        #endregion

        #region properties
        public double Left
        {
            get
            {
                return _left;
            }

            set
            {
                _left = value;
            }
        }

        public double Right
        {
            get
            {
                return _right;
            }

            set
            {
                _right = value;
            }
        }

        public double Top
        {
            get
            {
                return _top;
            }

            set
            {
                _top = value;
            }
        }

        public double Bottom
        {
            get
            {
                return _bottom;
            }

            set
            {
                _bottom = value;
            }
        }

        #endregion

        #region ctor
        /// <summary>
        /// All four offsets stay 0 and the colors stay empty until they are set or read from XML.
        /// </summary>
        public NettoMarker()
        {
        }

        /// <summary>
        /// Copies the four offsets, then the base fields and colors as the Marker copy constructor
        /// does.
        /// </summary>
        public NettoMarker(QUARORIO.Caching.Interfaces.INettoMarker defaultMarker)
        {
            // The offsets are plain copies with no checks, so negative or inverted values pass
            // through unchanged.
            Left = defaultMarker.Left;
            Right = defaultMarker.Right;
            Top = defaultMarker.Top;
            Bottom = defaultMarker.Bottom;
            Appear = defaultMarker.Appear;
            IsLine = defaultMarker.IsLine;
            LineType = defaultMarker.LineType;
            _colorVal = new List<ColorVal>();
            foreach (ColorVal cv in defaultMarker.Color)
            {
                ColorVal copy = new ColorVal(cv.ChType, cv.ChannelValue);
                copy.SpotcolorName = cv.SpotcolorName;
                _colorVal.Add(copy);
            }
        }
        #endregion
    }
    #endregion
}
