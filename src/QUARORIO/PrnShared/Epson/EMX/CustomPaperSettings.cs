/*
 * Holds one custom paper setting that is read from or written to a "cps" XML element. Most values
 * map directly to child elements. The PMI numbers are kept in memory as a list of ints (PmiList),
 * but in XML they appear only as the comma-separated text of AllPmi. Its getter builds that text
 * from the list, and its setter parses the text back into a new list. XmlSerializer therefore
 * fills PmiList only through AllPmi's setter when it reads a document.
 */
using System;
using System.Collections.Generic;
using System.Xml.Serialization;

namespace QUARORIO.PrnShared.Epson.EMX
{
    [XmlRoot(ElementName = "cps")]
    public class CustomPaperSettings
    {
        private int _bankNo;
        [XmlElement(ElementName = "bankNo")]
        public int BankNo
        {
            get { return _bankNo; }
            set { _bankNo = value; }
        }
        private int _id;
        [XmlElement(ElementName = "ID")]
        public int ID
        {
            get { return _id; }
            set { _id = value; }
        }
        private string _timeStamp;
        [XmlElement(ElementName = "TimeStamp")]
        public string TimeStamp
        {
            get { return _timeStamp; }
            set { _timeStamp = value; }
        }

        private string _version;
        [XmlElement(ElementName = "version")]
        public string Version
        {
            get { return _version; }
            set { _version = value; }
        }
        private string _mediaName;
        [XmlElement(ElementName = "MediaName")]
        public string MediaName
        {
            get { return _mediaName; }
            set { _mediaName = value; }
        }
        private string _cpsName;
        [XmlElement(ElementName = "cpsName")]
        public string CpsName
        {
            get { return _cpsName; }
            set { _cpsName = value; }
        }
        /// <summary>
        /// XmlSerializer ignores this property. The same field backs AllPmi, so assigning either
        /// property changes what the other one returns.
        /// </summary>
        private List<int> _allPmi;
        [XmlIgnore()]
        public List<int> PmiList
        {
            get { return _allPmi; }
            set { _allPmi = value; }
        }
        [XmlElement(ElementName = "allPmi")]
        public string AllPmi
        {
            // Example: the list 3, 7 builds "3,7,", and the trailing comma is then cut to give
            // "3,7". An empty list makes Substring receive a length of -1, and a null list makes
            // the foreach throw. Both exceptions are caught, and the result is "".
            get
            {
                try
                {
                    string pmis = "";
                    foreach (int i in _allPmi)
                    {
                        pmis += i + ",";
                    }
                    pmis = pmis.Substring(0, pmis.Length - 1);
                    return pmis;
                }
                catch (Exception ex)
                {
                    string err = ex.Message;
                    return "";
                }
            }
            set
            {
                try
                {
                    // Example: "3,7" splits into "3" and "7" and becomes the list 3, 7. A null
                    // value, an empty piece or a number outside int range throws, and the catch
                    // then leaves the existing list untouched. The field is only assigned after
                    // every piece has parsed, so a partly parsed list is never stored.
                    string[] pmis = value.Split(',');
                    List<int> intPmis = new List<int>();
                    foreach (string pmi in pmis)
                    {
                        intPmis.Add(int.Parse(pmi));
                    }
                    _allPmi = intPmis;
                }
                catch (Exception ex)
                {
                    string err = ex.Message;
                }
            }
        }
        private ModelInfo _modelInfo;
        [XmlElement(ElementName = "ModelInfo")]
        public ModelInfo ModelInfo
        {
            get { return _modelInfo; }
            set { _modelInfo = value; }
        }
        private int _baseMedia;
        [XmlElement(ElementName = "BaseMedia")]
        public int BaseMedia
        {
            get { return _baseMedia; }
            set { _baseMedia = value; }
        }
    }
}
