/*
 * Represents a named pattern with an expression and three raw XML fragments (parts, properties,
 * wizard), and converts it to and from one Pattern XML document through the XML property. Reading
 * parses the text with XmlDocument and copies each known child element into a field; writing
 * always rebuilds id, name, description, userdefined and expression from the fields and appends
 * the fragments unchanged. Static helpers check a pattern document: each part must carry a
 * parsable type and channels and a non-empty pattern whose '/' and '|' counts are even. The copy
 * constructor relies on this XML round trip to copy the expression and fragments.
 */
using System;
using QUARORIO.Caching.Interfaces;
using QUARORIO.BasicTypes.Types;
using QUARORIO.Tools.XML;
using System.Xml;
using System.Diagnostics;

namespace QUARORIO.Types
{
    public sealed class Pattern : IElement
    {
        #region Fields

        private Guid _ID = Guid.Empty;
        private string _Name = string.Empty;
        private string _Description = string.Empty;
        private string _Expression = string.Empty;
        /// <summary>
        /// Defaults to true, and SetPatternXml keeps the current value when userdefined is missing
        /// or not an integer.
        /// </summary>
        private bool _UserDefined = true;

        /// <summary>
        /// Each fragment holds an element's full outer XML, tags included, and is written raw into
        /// the Pattern element, so it must be empty or well-formed XML.
        /// </summary>
        private string _PropertiesXml = string.Empty;
        private string _PartsXml = string.Empty;
        private string _WizardXml = string.Empty;

        #endregion

        #region Properties

        public Guid ID
        {
            get
            {
                return _ID;
            }
            set
            {
                _ID = value;
            }
        }

        public string Name
        {
            get
            {
                return _Name;
            }
            set
            {
                _Name = value;
            }
        }

        public string Description
        {
            get
            {
                return _Description;
            }
            set
            {
                _Description = value;
            }
        }

        public string Expression
        {
            get
            {
                return _Expression;
            }
            set
            {
                _Expression = value;
            }
        }

        public bool UserDefined
        {
            get
            {
                return _UserDefined;
            }
            set
            {
                _UserDefined = value;
            }
        }

        public string PropertiesXml
        {
            get
            {
                return _PropertiesXml;
            }
            set
            {
                _PropertiesXml = value;
            }
        }

        public string PartsXml
        {
            get
            {
                return _PartsXml;
            }
            set
            {
                _PartsXml = value;
            }
        }
        
        public string WizardXml
        {
            get
            {
                return _WizardXml;
            }
            set
            {
                _WizardXml = value;
            }
        }	

	    /// <summary>
	    /// The getter builds a new document on each call. The setter throws XmlException on
	    /// malformed text and overwrites only the fields whose elements are present, so the others
	    /// keep their values.
	    /// </summary>
	    public string XML
	    {
		    get
		    {
			    return GetPatternXml();
		    }
		    set
		    {
				SetPatternXml(value);
		    }
	    }

	    #endregion

        #region Contructors
        /// <summary>
        /// default constructor
        /// </summary>
        public Pattern()
        { 
        }

	    /// <summary>
	    /// copy constructor
	    /// </summary>
        /// <param name="iOriginal"></param>
        public Pattern(Pattern iOriginal)
	    {
		    // These four are set directly and then again by the XML round trip; that round trip
		    // writes the expression through ReadablePattern, so an original Expression of
		    // "<expression>a/b/</expression>" arrives in the copy as "a/b/".
		    this.ID = iOriginal.ID;
		    this.Name = iOriginal.Name;
		    this.Description = iOriginal.Description;
		    this.UserDefined = iOriginal.UserDefined;
		    this.XML = iOriginal.XML;
	    } 
	    #endregion

        #region (Auxiliary) Methods

        /// <summary>
        /// Expression must not be null here; GetPatternXml checks that before calling. The wrapper
        /// is removed by position, taking 12 characters from the start and 13 from the end, so it
        /// must enclose the whole text.
        /// </summary>
        public string ReadablePattern
        {
            get
            {
                // The expression may hold escaped angle brackets and ampersands, so they are turned
                // back into <, > and & (the ampersand last) before the wrapper is removed.
                string pattern = this.Expression.Replace("&lt;", "<");
                pattern = pattern.Replace("&gt;", ">");
                pattern = pattern.Replace("&amp;", "&");
                // An expression without the wrapper is returned only unescaped, for example
                // "a&amp;b" gives "a&b".
                if (pattern.Contains("<expression>"))
                {
                    pattern = pattern.Remove(0, "<expression>".Length);
                    pattern = pattern.Remove(pattern.Length - "</expression>".Length);
                }
                return pattern;
            }
        }

        /// <summary>
        /// method that is used to validate patterns 
        /// parts defined in xml
        /// </summary>
        /// <param name="patternXML"></param>
        /// <param name="nameCouldBeEmpty"></param>
        /// <returns>true if the xml is valid, false otherwise</returns>
        public static bool IsValidPatternXml(string patternXML, bool nameCouldBeEmpty)
        {
            string xmlS = patternXML;
            XmlDocument xDoc = null;
            try
            {
                xDoc = new XmlDocument();
                xDoc.LoadXml(xmlS);
            }
            catch (XmlException)
            {
                // Malformed text yields false instead of passing the exception on.
                return false;
            }

            XmlElement xRootElem = xDoc.DocumentElement;
            if (xRootElem == null)
            {
                return false;
            }

            // A missing or empty name rejects the document only when nameCouldBeEmpty is false.
            string name = XmlTool.ReadXmlNode(xRootElem, "name");
            if (!nameCouldBeEmpty && string.IsNullOrEmpty(name))
            {
                return false;
            }			
	        
            // The loop walks siblings while they are named part and stops at the first node with
            // another name, such as a comment, so parts after it are not checked; if the lookup
            // returns null, no part is checked and the document passes.
            XmlNode xNode = XmlTool.GetXmlNode(xRootElem, "parts|part");
            for (; (xNode != null) && (xNode.Name == "part"); xNode = xNode.NextSibling)
            {
                string partDescription = string.Empty;
                HFPatternPartType partType = new HFPatternPartType();
                string partValue = string.Empty;
                HFPatternPartChannel partChannels = new HFPatternPartChannel();
                // These starting values are discarded, since ReadPatternParts assigns every out
                // parameter and always sets the image type to null.
                Guid? partImageType = Guid.NewGuid();
                if (!ReadPatternParts(xNode, out partDescription, out partType, out partValue, out partChannels, out partImageType))
                {
                    return false;
                }

                //check the pattern for unbalanced separators ( / and | )
                if (Pattern.PatternPartRegexValidation(partValue))
                {
                    // PatternPartRegexValidation returns true for an invalid part, so true here
                    // rejects the whole document.
                    return false;
                }

            }
            return true;
        }

        /// <summary>
        /// validates the pattern xml; the name must not be empty
        /// </summary>
        /// <param name="patternXML"></param>
        /// <returns></returns>
        public static bool IsValidPatternXml(string patternXML)
        {
            // Equivalent to the two-argument overload with an empty name not allowed.
            return IsValidPatternXml(patternXML, false);
        }


        /// <summary>
        /// checks the pattern part for an odd number of '/' or '|' separators
        /// </summary>
        /// <param name="partValue"></param>
        /// <returns>true if the pattern part is invalid</returns>
        public static bool PatternPartRegexValidation(string partValue)
        {
            // Counts of zero or any even number pass; "a/b" (one slash) or "a|b|c|" (three bars)
            // is invalid. Both checks always run, so a part failing both writes two trace lines. A
            // null value throws from Count.
            int nrSlash = 0;
            int nrVerticalSlash = 0;
            nrSlash = Pattern.Count(partValue, '/');
            nrVerticalSlash = Pattern.Count(partValue, '|');
            bool result = false;
            if (nrSlash > 0 && nrSlash % 2 != 0)
            {
                Trace.WriteLine("internal message: invalid pattern part");
                result = true;
            }
            if (nrVerticalSlash > 0 && nrVerticalSlash % 2 != 0)
            {
                Trace.WriteLine("internal message: invalid pattern part");
                result = true;
            }
            return result;
        }

        /// <summary>
        /// Every field is read before the result is decided, so all out parameters hold their
        /// parsed values even on false. A missing or unparsable type or channels gives false, and
        /// so does an empty pattern. Enum.Parse is case-sensitive and also accepts numeric strings.
        /// </summary>
        public static bool ReadPatternParts(XmlNode node, out string partDescription, out HFPatternPartType partType, out string partValue, out HFPatternPartChannel partChannels, out Guid? partImageType)
        {
            partType = new HFPatternPartType();
            partChannels = new HFPatternPartChannel();

            bool valid = true;

            partDescription = XmlTool.ReadXmlNode(node, "description");

            string s = XmlTool.ReadXmlNode(node, "type");
            if (string.IsNullOrEmpty(s))
            {
                valid = false;
            }
            else
            {
                try
                {
                    partType = (HFPatternPartType)Enum.Parse(typeof(HFPatternPartType), s);
                }
                catch (Exception)
                {
                    valid = false;
                }
            }

            partValue = XmlTool.ReadXmlNode(node, "pattern");

            s = XmlTool.ReadXmlNode(node, "channels");
            if (string.IsNullOrEmpty(s))
            {
                valid = false;
            }
            else
            {
                try
                {
                    partChannels = (HFPatternPartChannel)Enum.Parse(typeof(HFPatternPartChannel), s);
                }
                catch (Exception)
                {
                    valid = false;
                }
            }
            
            partImageType = null;
            // Checked last, so description, type and channels are still filled for the caller when
            // the pattern is empty.
            if (string.IsNullOrEmpty(partValue))
            {
                return false;
            }
            return valid;
        }       

        /// <summary>
        /// Linear scan; a null src throws NullReferenceException.
        /// </summary>
        internal static int Count(string src, char find)
        {
            int count = 0;

            foreach (char c in src)
            {
                if (c == find)
                    count++;
            }

            return count;

        }

        /// <summary>
        /// creates the xml according to the current properties
        /// </summary>
        /// <returns></returns>
        private string GetPatternXml()
        {
            XmlTextWriterString xWrite = new XmlTextWriterString();
            xWrite.WriteStartDocument();

            // start <Pattern>
            xWrite.WriteStartElement("Pattern");
            // Written in the default Guid format, which the Guid constructor in SetPatternXml
            // parses back.
            xWrite.WriteElementString("id", this._ID.ToString());
            xWrite.WriteElementString("name", this._Name);
            xWrite.WriteElementString("description", this._Description);
            // Stored as 1 or 0; reading converts back so that any non-zero integer means true.
            xWrite.WriteElementString("userdefined", Convert.ToInt32(this._UserDefined).ToString());
            // An expression read from the database still holds its stored element; it is written
            // without it, so each store keeps the same text; a null expression is an empty element.
            xWrite.WriteElementString("expression", this._Expression == null ? null : this.ReadablePattern);
            // Fragments follow in a fixed order, parts, properties, wizard; empty strings add
            // nothing.
            xWrite.WriteRaw(this._PartsXml);
            xWrite.WriteRaw(this._PropertiesXml);
            xWrite.WriteRaw(this._WizardXml);
            // end </Pattern>
            xWrite.WriteEndElement();

            xWrite.WriteEndDocument();
            return xWrite.GetXml();
        }

        /// <summary>
        /// sets the values of each field according to the xml received as parameter
        /// </summary>
        /// <param name="iPatternXml"></param>
        private void SetPatternXml(string iPatternXml)
        {
            // create a new xml document
            XmlDocument xDoc = new XmlDocument();

            // load our xml document
            xDoc.LoadXml(iPatternXml);

            //get the <pattern> node
            XmlElement xRootElem = xDoc.DocumentElement;
            XmlNode xNode = null;

            if (xRootElem != null)
            {
                // read pattern id
                xNode = XmlTool.GetXmlNode(xRootElem, "id");
                if (xNode != null)
                {
                    // A malformed id throws FormatException that is not caught; because id is read
                    // first, no field has changed when that happens.
                    _ID = new Guid(xNode.InnerXml);
                }
            
                // read pattern name
                xNode = XmlTool.GetXmlNode(xRootElem, "name");
                if (xNode != null)
                {
                    // Name and description are taken as InnerText, which unescapes characters,
                    // as the expression below does.
                    _Name = xNode.InnerText;
                }

                // read pattern description
                xNode = XmlTool.GetXmlNode(xRootElem, "description");
                if (xNode != null)
                {
                    _Description = xNode.InnerText;
                }

                // read pattern userdefined
                xNode = XmlTool.GetXmlNode(xRootElem, "userdefined");
                if (xNode != null)
                {
                    try
                    {
                        int i = Convert.ToInt32(xNode.InnerXml);
                        // For example "2" becomes 2 and then true, while "abc" throws inside the
                        // try and leaves the earlier value.
                        _UserDefined = Convert.ToBoolean(i);
                    }
                    catch (Exception) {}
                }

                // read pattern expression
                xNode = XmlTool.GetXmlNode(xRootElem, "expression");
                if (xNode != null)
                {
                    _Expression = xNode.InnerText;
                }

                // read <parts> node 
                xNode = XmlTool.GetXmlNode(xRootElem, "parts");
                if (xNode != null)
                {
                    // OuterXml keeps the element's own tags, so GetPatternXml can write the
                    // fragment back as the same element.
                    _PartsXml = xNode.OuterXml;
                }

                // read <properties> node 
                xNode = XmlTool.GetXmlNode(xRootElem, "properties");
                if (xNode != null)
                {
                    _PropertiesXml = xNode.OuterXml;
                }

                // read <wizard> node 
                xNode = XmlTool.GetXmlNode(xRootElem, "wizard");
                if (xNode != null)
                {
                    _WizardXml = xNode.OuterXml;
                }

            }
		}
		#endregion

    }
}
