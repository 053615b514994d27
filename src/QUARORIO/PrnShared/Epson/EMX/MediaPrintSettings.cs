/*
 * Maps a MediaPrintSettings XML element for XmlSerializer. Version, timestamp, manufacturer, IDs
 * and names are stored as plain values, alongside repeated ModeInfo elements and a single
 * ModelInfo. The PMI numbers live in PmiList but are written and read only through the
 * comma-separated AllPmi text. AllPmi builds and parses that text with the same steps as
 * CustomPaperSettings, so both classes accept and produce identical text for the same list.
 */
using System;
using System.Collections.Generic;
using System.Xml.Serialization;

namespace QUARORIO.PrnShared.Epson.EMX
{
    [XmlRoot(ElementName = "MediaPrintSettings")]
    public class MediaPrintSettings
    {
        private string _version;
        [XmlElement(ElementName = "version")]
        public string Version
        {
            get { return _version; }
            set { _version = value; }
        }
        private string _timeStamp;
        [XmlElement(ElementName = "TimeStamp")]
        public string TimeStamp
        {
            get { return _timeStamp; }
            set { _timeStamp = value; }
        }
        private string _manufacturer;
        [XmlElement(ElementName = "Manufacturer")]
        public string Manufacturer
        {
            get { return _manufacturer; }
            set { _manufacturer = value; }
        }
        private int _id;
        [XmlElement(ElementName = "ID")]
        public int ID
        {
            get { return _id; }
            set { _id = value; }
        }
        private int _bankNo;
        [XmlElement(ElementName = "bankNo")]
        public int BankNo
        {
            get { return _bankNo; }
            set { _bankNo = value; }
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
        /// XmlSerializer skips this list. It shares its field with AllPmi, so replacing PmiList
        /// changes the text AllPmi produces, and setting AllPmi replaces this list.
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
            get
            {
                // Each number is appended with a trailing comma, and the last character is then
                // removed. Example: 12, 5, 40 gives "12,5,40,", which becomes "12,5,40". An empty
                // or null list throws inside the try, and "" is returned instead.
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
                // Example: "12,5,40" becomes the list 12, 5, 40. If the value is null or any piece
                // fails int.Parse, for instance "" or "a,1", the exception is caught and the
                // previous list is kept. The field is assigned only after every piece has parsed.
                try
                {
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
        /// <summary>
        /// Each ModeInfo is written as a repeated "ModeInfo" element directly inside
        /// MediaPrintSettings, without a wrapper element.
        /// </summary>
        private ModeInfo[] _modeInfo;
        [XmlElement(ElementName = "ModeInfo")]
        public ModeInfo[] ModeInfo
        {
            get { return _modeInfo; }
            set { _modeInfo = value; }
        }
        private ModelInfo _modelInfo;
        [XmlElement(ElementName = "ModelInfo")]
        public ModelInfo ModelInfo
        {
            get { return _modelInfo; }
            set { _modelInfo = value; }
        }
    }
}
