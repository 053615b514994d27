/*
 * Builds one print mode from an XML node and exposes its identity, processing resolution,
 * calibration type and mirror flag, plus a localized text of its output resolution. All values are
 * read once in the constructor and there are no setters, so a mode does not change after loading.
 */
using System;
using System.Xml;
using QUARORIO.CP.Printer;
using QUARORIO.Localized.Resources.Properties;
using QUARORIO.Tools.XML;
using CaliType = QUARORIO.CP.Printer.CaliType;

namespace QUARORIO.Printers
{
    public sealed class Ex900Printmode
    {
        private const string UNDEFINED	        = "undefined";
		
        private System.Guid _id;
        private string _name                    = UNDEFINED;
		
        private int _resProcessingH;
        private int _resProcessingV;

        private int _resOutputH;
        private int _resOutputV;

        private CP.Printer.CaliType _caliType;

        private int _layerMode;
        
        public Ex900Printmode(XmlNode pmXML)
        {
            // XmlConvert.ToGuid throws a FormatException if the ID text is not a valid GUID, so a
            // node with a bad ID aborts construction.
            _id = XmlConvert.ToGuid(XmlTool.ReadXmlNode(pmXML, "ID"));
            _name = XmlTool.ReadXmlNode(pmXML, "Name");
            _resProcessingH = XmlTool.ReadXmlNodeInt(pmXML, "ResH", 0);
            _resProcessingV = XmlTool.ReadXmlNodeInt(pmXML, "ResV", 0);
            _resOutputH = XmlTool.ReadXmlNodeInt(pmXML, "ResOutputH", 0);
            _resOutputV = XmlTool.ReadXmlNodeInt(pmXML, "ResOutputV", 0);
            _layerMode = XmlTool.ReadXmlNodeInt(pmXML, "LayerMode", 0);

            // Only the exact texts ctMX3, ctMX4 and ctMXC are recognized; any other value,
            // including a different letter case, leaves _caliType at the enum's default value.
            switch (XmlTool.ReadXmlNode(pmXML, "CaliType"))
            {
                case "ctMX3":
                    _caliType = CaliType.ctMX3;
                    break;
                case "ctMX4":
                    _caliType = CaliType.ctMX4;
                    break;
                case "ctMXC":
                    _caliType = CaliType.ctMXC;
                    break;
            }
        }

        public bool HorizontalMirror
        {
            // Any non-zero LayerMode counts as mirrored, for example LayerMode 2 gives true and
            // LayerMode 0 gives false.
            get {   return _layerMode != 0;}
        }
        
        public Guid Id
        {
            get { return _id; }
        }

        public string Name
        {
            get { return _name; }
        }

        public int ResH
        {
            get { return _resProcessingH; }
        }

        public int ResV
        {
            get { return _resProcessingV; }
        }

        public CaliType CaliType
        {
            get { return _caliType; }
        }

        /// <summary>
        /// Convenience function
        /// </summary>
        public string GetLocalizedResolutionString()
        {
            // Uses the output resolution, not the processing resolution that ResH and ResV return:
            // 720 by 1440 picks the two-value format with 720 and 1440, while 720 by 720 picks the
            // single-value format with 720.
            string strRes   = null;

			if (_resOutputH != _resOutputV)
			{
				strRes = string.Format(Resources.Resolution_Format_VertHorDifferent, _resOutputH, _resOutputV); 
			}
			else
			{
				strRes = string.Format(Resources.Resolution_Format_VertHorEqual, _resOutputH);
			}

			return strRes;
        }
    }
}
