/*
 * Holds the settings of one label: its visibility, name, type, group, text or image, value range,
 * format and priority. It can be built empty, copied from any ILabelElement, wrapped around a
 * LabelType, or built from a LabelElementConst. The Text and ImagePathName setters clear each
 * other, so a label shows either text or an image. XML attributes decide which properties survive
 * serialization.
 */
using System;
using QUARORIO.BasicTypes.Types;
using QUARORIO.CPTypes.Label;
using System.Xml.Serialization;
using QUARORIO.Caching.Interfaces;
using QUARORIO.CP.Proxy;

namespace QUARORIO.Caching.JobElements 
{
	[Serializable]
	public class LabelElement : SyncItemBase, ILabelElement
	{
        /// <summary>
        /// Fields not given a starting value here default to false, 0 or null; _visible starts true
        /// and _text starts empty.
        /// </summary>
        bool _visible = true;
        bool _enabled;
		string _name; //name of the object
        LabelType _type = new LabelType();
        string _text = string.Empty;
		string _group;
		string _imagePathName;
        bool _isDynamic;
        int _priority;
        int _minValue;
        int _maxValue;
        string _format;
		LabelContentType _contentType = LabelContentType.Undefined; // what is in the label
		LabelShowType _showType;

		/// <summary>
		/// The XmlSerializer needs this public parameterless constructor; it leaves the field
		/// defaults in place.
		/// </summary>
		public LabelElement()
		{			
		}

        /// <summary>
        /// Type gets a new LabelType built from the source's, not the source's own instance. Text
        /// is set before ImagePathName, so if the source has both non-empty, the image path wins
        /// and Text ends empty.
        /// </summary>
        public LabelElement(ILabelElement source)
	    {
            Enabled = source.Enabled;
            Visible = source.Visible;
	        Name = source.Name;
            Type = new LabelType(source.Type);
            GroupName = source.GroupName;
            Text = source.Text;
            ImagePathName = source.ImagePathName;
            IsDynamic = source.IsDynamic;
	        ContentType = source.ContentType;
	        ShowType = source.ShowType;
	        Priority = source.Priority;
	        MaxValue = source.MaxValue;
	        MinValue = source.MinValue;
	        Format = source.Format;
	    }

        /// <summary>
        /// Keeps the given reference itself, so later changes to that LabelType show through here;
        /// all other fields keep their defaults.
        /// </summary>
        public LabelElement(LabelType labelType)
        {
            _type = labelType;
        }

	    /// <summary>
	    /// Enabled, Text and ImagePathName keep their defaults. The constant's show and content
	    /// values go both into the new LabelType and into ShowType and ContentType.
	    /// </summary>
	    public LabelElement(LabelElementConst c)
	    {
            Visible = c.Visible;
            Name = c.Name;
            Type = new LabelType(c.Show, c.Content, c.Group, c.Category);
            GroupName = c.GroupName;
            IsDynamic = c.IsDynamic;
	        ContentType = c.Content;
	        ShowType = c.Show;
	        Priority = c.Priority;
	        MaxValue = c.MaxValue;
	        MinValue = c.MinValue;
	        Format = c.Format;
	    }

        /// <summary>
        /// Written to XML under the element name "Enable", not the property name.
        /// </summary>
        [XmlElement("Enable")]
        public bool Enabled
        {
            get { return _enabled; }
            set { _enabled = value; }
        }

	    public bool Visible
	    {
	        get { return _visible; }
            set { _visible = value; }
	    }

	    public string Name
	    {
            get {return _name;}
            set {_name = value;}
	    }

        [XmlElement("LabelType")]
        public LabelType Type
	    {
	        get { return _type; }
            set { _type = value; }
	    }

        /// <summary>
        /// This and the other XmlIgnore properties are left out of XML, so after deserialization
        /// they hold defaults.
        /// </summary>
        [XmlIgnore]
	    public string GroupName
	    {
            get { return _group; }
            set { _group = value; }
	    }

		[XmlElement("Text")]
		public string Text
		{
            get { return _text; }
            // A non-empty value clears the image path, e.g. "OK" sets _imagePathName to empty;
            // null or "" leaves it unchanged.
            set { 
                _text = value;
                if (!string.IsNullOrEmpty(_text))
                    _imagePathName = string.Empty;
            }
		}

	    public string ImagePathName
	    {
            get { return _imagePathName; }
            // Mirrors Text: a non-empty path clears the text, while null or "" leaves the text as
            // it was.
            set { 
                _imagePathName = value;
                if (!string.IsNullOrEmpty(_imagePathName))
                    _text = string.Empty;
            }
	    }

        [XmlIgnore]
	    public bool IsDynamic
	    {
            get { return _isDynamic; }
            set { _isDynamic = value; }
	    }

        [XmlIgnore]
        public LabelContentType ContentType
        {
            get { return _contentType; }
            set { _contentType = value; }
        }

	    public int Priority
	    {
            get { return _priority; }
            set { _priority = value; }
	    }

        public int MinValue
	    {
            get { return _minValue; }
            set { _minValue = value; }
	    }

        public int MaxValue
	    {
            get { return _maxValue; }
            set { _maxValue = value; }
	    }

        public string Format
	    {
            get { return _format; }
            set { _format = value; }
	    }

        [XmlIgnore]
        public LabelShowType ShowType
        {
            get { return _showType; }
            set { _showType = value; }
        }
	}
}
