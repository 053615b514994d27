/*
 * Defines the XML shapes used to store a pattern, written as a "combination" element, with its
 * parts, name/value properties and wizard settings. A generic base supplies static Create, which
 * reads an object from an XML string, and GetXml, which writes one without a declaration or
 * namespace attributes. The wizard data keeps handy in-memory lists and exposes flattened array
 * properties for the serializer. Colors packs parallel name and index lists into "name:index"
 * strings and back, and FilesCombination flattens nested file lists into one list and regroups
 * them. Angle brackets in the title are replaced by marker sequences on write and restored on
 * read.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using System.Xml;
using System.Xml.Serialization;
using QUARORIO.CPTypes;

namespace QUARORIO.CP.Patterns
{
    /// <summary>
    /// Class used by serialization to hold pattern part data.
    /// </summary>
    [XmlRoot(ElementName = "part")]
    public class PatternPartData
    {
        private PartTypes _type;
        private String _pattern;
        private PartChannels _channels;
        /// <summary>
        /// Initialised so Properties is a usable empty list on a new part without any extra setup.
        /// </summary>
        private List<PatternProperty> _properties = new List<PatternProperty>();

        [XmlElement(ElementName = "type")]
        public PartTypes Type
        {
            get { return _type; }
            set { _type = value; }
        }

        [XmlElement(ElementName = "pattern")]
        public String Pattern
        {
            get { return _pattern; }
            set { _pattern = value; }
        }

        [XmlElement(ElementName = "channels")]
        public PartChannels Channels
        {
            get { return _channels; }
            set { _channels = value; }
        }

        /// <summary>
        /// Written as a "properties" element that wraps one "property" element per entry.
        /// </summary>
        [XmlArray(ElementName = "properties")]
        [XmlArrayItem(ElementName = "property", Type = typeof(PatternProperty))]
        public List<PatternProperty> Properties
        {
            get { return _properties; }
            set { _properties = value; }
        }
    }

    /// <summary>
    /// Class used by serialization to hold pattern part properties.
    /// </summary>
    [XmlRoot(ElementName = "property")]
    public class PatternProperty
    {
        private String _name;
        private String _value;

        [XmlElement(ElementName = "name")]
        public String Name
        {
            get { return _name; }
            set { _name = value; }
        }

        [XmlElement(ElementName = "value")]
        public String Value
        {
            get { return _value; }
            set { _value = value; }
        }
    }

    /// <summary>
    /// Class used by serialization to hold pattern data.
    /// </summary>
    [XmlRoot(ElementName = "combination")]
    public class PatternData : SerialisableData<PatternData>
    {
        private Guid _id;
        private String _description;
        private List<PatternProperty> _properties = new List<PatternProperty>();
        private List<PatternPartData> _parts = new List<PatternPartData>();
        /// <summary>
        /// A new pattern starts with default wizard settings, so Wizard is not null unless it is
        /// set to null.
        /// </summary>
        private PatternWizardData _wizard = new PatternWizardData();

        [XmlElement(ElementName = "id")]
        public Guid ID
        {
            get { return _id; }
            set { _id = value; }
        }

        [XmlElement(ElementName = "description")]
        public String Description
        {
            get { return _description; }
            set { _description = value; }
        }

        [XmlArray(ElementName = "properties")]
        [XmlArrayItem(ElementName = "property", Type = typeof(PatternProperty))]
        public List<PatternProperty> Properties
        {
            get { return _properties; }
            set { _properties = value; }
        }

        [XmlArray(ElementName = "parts")]
        [XmlArrayItem(ElementName = "part", Type = typeof(PatternPartData))]
        public List<PatternPartData> Parts
        {
            get { return _parts; }
            set { _parts = value; }
        }

        [XmlElement(ElementName = "wizard")]
        public PatternWizardData Wizard
        {
            get { return _wizard; }
            set { _wizard = value; }
        }
    }

    /// <summary>
    /// Used to get defined color indexes
    /// </summary>
    public class Colors
    {
        /// <summary>
        /// Colors are kept only as definition strings. Names and indexes are parsed out of them
        /// again on every read.
        /// </summary>
        List<Color> _colors = new List<Color>();

        public Colors(List<String> names, List<Int32> indexes)
        {
            // Names and indexes are paired by position. The indexes list needs at least as many
            // entries as the names list, or indexing throws; extra indexes are ignored.
            for (int i = 0; i < names.Count; i++)
            {
                _colors.Add(new Color(names[i], indexes[i]));
            }
        }

        public Colors(List<String> colorDefs)
        {
            ColorDefs = colorDefs;
        }

        public List<String> ColorDefs
        {
            get
            {
                // A new list is built on each read, so changing the returned list does not change
                // the stored colors.
                List<String> colors = new List<String>();
                foreach (Color color in _colors)
                    colors.Add(color.Definition);
                return colors;
            }
            set
            {
                // The old colors are dropped first, so null leaves an empty set rather than
                // keeping the previous values.
                _colors = new List<Color>();
                if (value == null)
                    return;
                foreach (String colorDef in value)
                    _colors.Add(new Color(colorDef));
            }
        }

        public List<Int32> Indexes
        {
            get
            {
                List<Int32> indexes = new List<Int32>();
                foreach (Color color in _colors)
                    indexes.Add(color.Index);
                return indexes;
            }
        }

        public List<String> Names
        {
            get
            {
                List<String> names = new List<String>();
                foreach (Color color in _colors)
                    names.Add(color.Name);
                return names;
            }
        }

        private class Color
        {
            String _def;
            public Color() { }
            public Color(String def)
            {
                _def = def;
            }

            public Color(String name, Int32 index)
            {
                // For example, "Red" with index 3 becomes "Red:3".
                _def = name + ":" + index.ToString();
            }

            public String Definition
            {
                get
                {
                    return _def;
                }
                set
                {
                    _def = value;
                }
            }

            public String Name
            {
                get
                {
                    // The definition is split on ":" with empty pieces dropped, and the first
                    // piece is the name, so "Red:3" gives "Red". A name must not contain ":", or
                    // only its first segment comes back.
                    return _def.Split(new String[] { ":" }, StringSplitOptions.RemoveEmptyEntries)[0];
                }
            }

            public Int32 Index
            {
                get
                {
                    // The second piece is parsed as the index, so "Red:3" gives 3. A definition
                    // without a numeric second piece throws on read.
                    return Int32.Parse(_def.Split(new String[] { ":" }, StringSplitOptions.RemoveEmptyEntries)[1]);
                }
            }

            public override string ToString()
            {
                return _def;
            }
        }
    }

    /// <summary>
    /// Converts between a flat file list and file combinations
    /// </summary>
    public class FilesCombination
    {
        public FilesCombination() { }

        public FilesCombination(List<List<String>> filesList)
        {
            // Nested groups are flattened in order. For example, [["a","b"],["c"]] becomes
            // ["a","b","c"].
            foreach (List<String> list in filesList)
                foreach (String file in list)
                    _files.Add(file);
        }

        public FilesCombination(List<String> files)
        {
            // The caller's list is stored itself, not a copy, so later changes on either side are
            // shared.
            _files = files;
        }

        /// <summary>
        /// A single group is rebuilt from the flat list, so the original grouping is not restored.
        /// For example, ["a","b","c"] becomes [["a","b","c"]], and an empty list gives no groups at
        /// all. The inner list is the same object as Files.
        /// </summary>
        public List<List<String>> Combination
        {
            get
            {
                List<List<String>> result = new List<List<String>>();
                if (_files.Count == 0)
                    return result;
                result.Add(_files);
                return result;
            }
        }

        private List<String> _files = new List<String>();

        public List<String> Files
        {
            get
            {
                return _files;
            }
            set
            {
                _files = value;
            }
        }
    }

    /// <summary>
    /// Base class for serialisable data.
    /// </summary>
    [Serializable]
    public class SerialisableData<T>
    {
        /// <summary>
        /// Returns the data deserialised from the given xml.
        /// </summary>
        /// <param name="xml"></param>
        /// <returns></returns>
        public static T Create(String xml)
        {
            // The text is read through an XmlReader by a serializer for T. A null result becomes
            // default(T); a non-null result is cast to T.
            using (StringReader sr = new StringReader(xml))
            using (XmlReader xr = XmlReader.Create(sr))
            {
                XmlSerializer xs = new XmlSerializer(typeof(T));
                object o = xs.Deserialize(xr);
                return o != null ? (T)o : default(T);
            }
        }

        /// <summary>
        /// Returns the serialised xml for the given data.
        /// </summary>
        /// <param name="data"></param>
        /// <returns></returns>
        public static String GetXml(T data)
        {
            StringBuilder sb = new StringBuilder();
            XmlWriterSettings settings = new XmlWriterSettings();
            // No XML declaration is written, so the result can be embedded in other text or stored
            // as a fragment.
            settings.OmitXmlDeclaration = true;

            using (XmlWriter writer = XmlWriter.Create(sb, settings))
            {
                XmlSerializer xs = new XmlSerializer(typeof(T));
                XmlSerializerNamespaces ns = new XmlSerializerNamespaces();
                // Mapping the empty prefix to the empty namespace stops the serializer from adding
                // its default xsi and xsd namespace declarations to the root element.
                ns.Add(String.Empty, String.Empty);
                xs.Serialize(writer, data, ns);
                // The writer is flushed before the builder is read, so buffered output is included
                // in the returned string.
                writer.Flush();
                return sb.ToString();
            }
        }
    }

    /// <summary>
    /// Class used by serialization to hold pattern wizard data.
    /// </summary>
    [XmlRoot(ElementName = "wizard")]
    public class PatternWizardData : SerialisableData<PatternWizardData>
    {
        private int _type;
        private bool _fixed;
        private List<String> _colors = new List<String>();
        private List<Int32> _colorsIndex = new List<Int32>();
        private bool _customColor;
        private List<List<String>> _filesList = new List<List<String>>();
        private String _title = String.Empty;
        /// <summary>
        /// The colors flag starts true and the color position starts at -1 on a new wizard.
        /// </summary>
        private bool _colorsChk = true;
        private Int32 _pos = -1;
        private Int32 _len;

        [XmlElement(ElementName = "type")]
        public Int32 Type
        {
            get { return _type; }
            set { _type = value; }
        }

        [XmlElement(ElementName = "fixed")]
        public bool Fixed
        {
            get { return _fixed; }
            set { _fixed = value; }
        }

        /// <summary>
        /// The colors list and the parallel ColorsIndex list are kept out of the XML. They travel
        /// only through IndexedColors.
        /// </summary>
        [XmlIgnore()]
        public List<String> Colors
        {
            get
            {
                return _colors;
            }
            set
            {
                _colors = value;
            }
        }

        [XmlIgnore()]
        public List<Int32> ColorsIndex
        {
            get
            {
                return _colorsIndex;
            }
            set
            {
                _colorsIndex = value;
            }
        }

        [XmlArray(ElementName = "colorArray")]
        [XmlArrayItem(ElementName = "color")]
        public String[] IndexedColors
        {
            get
            {
                // Names and indexes are packed pairwise. For example, ["Red","Blue"] with [1,4]
                // gives ["Red:1","Blue:4"].
                Colors colors = new Colors(_colors, _colorsIndex);
                return colors.ColorDefs.ToArray();
            }
            set
            {
                // The array is copied into a list and parsed back into two fresh lists, one of
                // names and one of indexes. Each entry must have the "name:index" form.
                Colors colors = new Colors(new List<String>(value));
                _colors = colors.Names;
                _colorsIndex = colors.Indexes;
            }
        }

        [XmlElement(ElementName = "customColor")]
        public bool CustomColor
        {
            get { return _customColor; }
            set { _customColor = value; }
        }

        /// <summary>
        /// The nested file groups are kept out of the XML. They travel flattened through Files.
        /// </summary>
        [XmlIgnore()]
        public List<List<String>> FileCombinations
        {
            get
            {
                return _filesList;
            }
            set
            {
                _filesList = value;
            }
        }

        [XmlArray(ElementName = "files")]
        [XmlArrayItem(ElementName = "file", Type = typeof(String))]
        public String[] Files
        {
            get
            {
                // All groups are joined into one array of file entries.
                FilesCombination filesList = new FilesCombination(_filesList);
                return filesList.Files.ToArray();
            }
            set
            {
                // On read the files come back as at most one group, so any earlier split into
                // several groups is lost.
                FilesCombination filesList = new FilesCombination(new List<String>(value));
                _filesList = filesList.Combination;
            }
        }

        [XmlIgnore()]
        public String Title
        {
            get
            {
                return _title;
            }
            set
            {
                _title = value;
            }
        }

        [XmlElement(ElementName = "title")]
        public String TitleXml
        {
            get
            {
                // Each character is copied, with "<" written as "|-|" and ">" written as "|+|".
                // For example, "<b>" becomes "|-|b|+|", and a null or empty title gives an empty
                // string.
                String value = String.Empty;
                if (String.IsNullOrEmpty(_title))
                    return value;
                foreach (Char c in _title)
                {
                    if (c == '<')
                        value += "|-|";
                    else if (c == '>')
                        value += "|+|";
                    else
                        value += c.ToString();
                }
                return value;
            }

            set
            {
                // The setter undoes the markers, so a title that literally contains "|-|" or "|+|"
                // comes back with angle brackets instead.
                _title = value;
                _title = _title.Replace("|-|", "<");
                _title = _title.Replace("|+|", ">");
            }
        }

        [XmlElement(ElementName = "titleCustom")]
        public bool CustomTitle
        {
            // This value is always the inverse of CustomColor. It has no setter, so reading XML
            // cannot change it.
            get { return !_customColor; }
        }

        [XmlElement(ElementName = "colors")]
        public bool ColorsChk
        {
            get
            {
                return _colorsChk;
            }
            set
            {
                _colorsChk = value;
            }
        }

        [XmlElement(ElementName = "colorPos")]
        public int Position
        {
            get
            {
                return _pos;
            }
            set
            {
                _pos = value;
            }
        }

        [XmlElement(ElementName = "colorLen")]
        public Int32 Length
        {
            get
            {
                return _len;
            }
            set
            {
                _len = value;
            }
        }
        
        [XmlElement(ElementName = "ro")]
        public Boolean Ro
        {
            get
            {
                // The getter is constant false, and there is no setter to store a value.
                return false;
            }
        }
    }
}
