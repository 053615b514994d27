/*
 * Holds the optimized-placement settings and converts them to and from an OptimizedPlacement XML
 * element. The user picks either one image per print or a collection of images. Every setter
 * except Plugged and FireChangedEvent stores a new value only when it differs, then raises
 * OptiPlacChangedEvent unless FireChangedEvent is false. LoadFromXML first restores defaults
 * through Reset, then writes the fields directly, so it raises no event per field and signals a
 * single change at the end. SaveToXML always writes both the OnePerPrint and Collection groups
 * whatever Choice says, and LoadFromXML reads both when present, so the settings of the group not
 * chosen survive a save and load.
 */
using QUARORIO.BasicTypes.Definitions;
using QUARORIO.BasicTypes.Types;
using QUARORIO.Tools.XML;
using System;
using System.Diagnostics;
using System.Xml;

namespace QUARORIO.CPTypes.Workflow {
    // --------------------------------------------------------------------
    // Paramter - Clasesz
    // --------------------------------------------------------------------
    public class WorkflowOptiPlacParams : ParamsBase {
        /// <summary>
        /// When false, setters still store values but raise no event, so a caller can change
        /// several settings without one notification per change.
        /// </summary>
        private bool _fireChangedEvent = true;
        /// <summary>
        /// True means one image per print and false means collection; it is saved as the Choice
        /// attribute.
        /// </summary>
        private bool _oneImgPlugged = true;
        /// <summary>
        /// Only written, as the Plugged attribute; neither Reset nor LoadFromXML changes it, and
        /// its setter raises no event.
        /// </summary>
        private bool _plugged;
        private bool _centerImage;
        /// <summary>
        /// Holds a OneImageOrientation member as an int and is saved under that member's name.
        /// </summary>
        private int _oneImageOrientation;
        /// <summary>
        /// These initial values must match those in Reset, because LoadFromXML starts from Reset
        /// and keeps a value whenever its element is missing.
        /// </summary>
        private double _distance = 5;
        private double _minPaperUsage = 60;
        private int _maxImageAge = 120;
        /// <summary>
        /// Treated as 0 or 1: 1 is saved as Roll=true and any other value as false, so a value of 2
        /// reloads as 0.
        /// </summary>
        private int _finishingRule;
        /// <summary>
        /// Holds an ImageOrientation member as an int and is saved under that member's name.
        /// </summary>
        private int _collectOrientation;

        public event ParamsChangedDelegate OptiPlacChangedEvent;

        public bool FireChangedEvent {
            get => _fireChangedEvent;
            set => _fireChangedEvent = value;
        }

        public bool Plugged {
            get => _plugged;
            set => _plugged = value;
        }

        public bool OneImgPlugged {
            get => _oneImgPlugged;
            set {
                // Assigning the value already held returns here, so listeners hear only real
                // changes; the other setters follow the same pattern.
                if (_oneImgPlugged == value) return;
                _oneImgPlugged = value;
                if (!_fireChangedEvent || OptiPlacChangedEvent == null) return;
                OptiPlacChangedEvent(this);
            }
        }

        public bool CenterImage {
            get => _centerImage;
            set {
                if (_centerImage == value) return;
                _centerImage = value;
                if (!_fireChangedEvent || OptiPlacChangedEvent == null) return;
                OptiPlacChangedEvent(this);
            }
        }

        public int OneImageOrientation {
            get => _oneImageOrientation;
            set {
                if (_oneImageOrientation == value) return;
                _oneImageOrientation = value;
                if (!_fireChangedEvent || OptiPlacChangedEvent == null) return;
                OptiPlacChangedEvent(this);
            }
        }

        public double Distance {
            get => _distance;
            set {
                if (_distance == value) return;
                _distance = value;
                if (!_fireChangedEvent || OptiPlacChangedEvent == null) return;
                OptiPlacChangedEvent(this);
            }
        }

        public double MinPaperUsage {
            get => _minPaperUsage;
            set {
                if (_minPaperUsage == value) return;
                _minPaperUsage = value;
                if (!_fireChangedEvent || OptiPlacChangedEvent == null) return;
                OptiPlacChangedEvent(this);
            }
        }

        public int MaxImageAge {
            get => _maxImageAge;
            set {
                if (_maxImageAge == value) return;
                _maxImageAge = value;
                if (!_fireChangedEvent || OptiPlacChangedEvent == null) return;
                OptiPlacChangedEvent(this);
            }
        }

        public int FinishingRule {
            get => _finishingRule;
            set {
                if (_finishingRule == value) return;
                _finishingRule = value;
                if (!_fireChangedEvent || OptiPlacChangedEvent == null) return;
                OptiPlacChangedEvent(this);
            }
        }

        public int CollectOrientation {
            get => _collectOrientation;
            set {
                if (_collectOrientation == value) return;
                _collectOrientation = value;
                if (!_fireChangedEvent || OptiPlacChangedEvent == null) return;
                OptiPlacChangedEvent(this);
            }
        }

        /// <summary>
        /// Returns false only when the text is not well-formed XML; a missing group or element
        /// leaves that setting at its Reset default.
        /// </summary>
        public override bool LoadFromXML(string strXML) {
            Reset();
            var xmlDocDOM = new XmlDocument();
            XmlNode xmlNode;

            try {
                xmlDocDOM.LoadXml(strXML);
                xmlNode = xmlDocDOM.DocumentElement;
                if (xmlNode == null) {
                    Trace.WriteLine($@"{GetType()}: {@"LoadFromXML"}: {@"node is null"}");
                }
                else {
                    var oneOrCollect = XmlTool.ReadXmlNodeAttribute(xmlNode, "", "Choice");
                    // Compares only the first 11 characters and ignores case, so "onePERprint"
                    // gives true while "Collection" gives false.
                    _oneImgPlugged = string.Compare(oneOrCollect, 0, "OnePerPrint", 0,
                        "OnePerPrint".Length, true) == 0;

                    var onePerPrintNode = XmlTool.GetXmlNode(xmlNode, "OnePerPrint");
                    if (onePerPrintNode != null) {
                        _centerImage = XmlTool.ReadXmlNodeBool(onePerPrintNode, "CenterImage", false);
                        var type = XmlTool.ReadXmlNode(onePerPrintNode, "Type");
                        // An empty Type keeps the orientation at the default of 0.
                        if (type != string.Empty) {
                            try {
                                _oneImageOrientation = (int) Enum.Parse(typeof(OneImageOrientation), type);
                            } catch (ArgumentException) {
                                // A name with no matching OneImageOrientation member falls back to
                                // 0 instead of failing the load.
                                _oneImageOrientation = 0;
                            }
                        }
                    }
                    else {
                        // Traces only when the missing group is the chosen one.
                        Trace.WriteLineIf(_oneImgPlugged, $@"{GetType()}: {@"LoadFromXML"}: {@"node is null"}");
                    }

                    var collectNode = XmlTool.GetXmlNode(xmlNode, "Collection");
                    if (collectNode != null) {
                        _distance = XmlTool.ReadXmlNodeDouble(collectNode, "Difference", _distance);
                        _minPaperUsage = XmlTool.ReadXmlNodeDouble(collectNode, "MinFill", _minPaperUsage);
                        _maxImageAge = XmlTool.ReadXmlNodeInt(collectNode, "MaxAge", _maxImageAge);
                        // The bool Roll element is mapped to FinishingRule 1 for true and 0 for
                        // false.
                        _finishingRule =
                            XmlTool.ReadXmlNodeBool(collectNode, "Roll", false)
                                ? 1
                                : 0;

                        var type = XmlTool.ReadXmlNode(collectNode, "Type");
                        if (type != string.Empty) {
                            _collectOrientation = (int) Enum.Parse(typeof(ImageOrientation), type);
                        }
                    }
                    else {
                        Trace.WriteLineIf(!_oneImgPlugged, $@"{GetType()}: {@"LoadFromXML"}: {@"node is null"}");
                    }
                }
            } catch (XmlException e) {
                // Fields read before the exception keep their parsed values, the rest keep
                // defaults, and no event is raised.
                Trace.TraceError($@"{GetType()}: {@"LoadFromXML"}: {e.Message}");
                return false;
            }

            // Raised once after parsing without checking FireChangedEvent, and also when the root
            // element was null.
            OptiPlacChangedEvent?.Invoke(this);

            return true;
        }

        /// <summary>
        /// Writes the root element with the Plugged and Choice attributes and then both groups;
        /// returns false only on an XmlException, leaving strXML unchanged.
        /// </summary>
        public override bool SaveToXML(ref string strXML) {
            try {
                using (var xmlTextDoc = new XmlTextWriterString()) {
                    xmlTextDoc.WriteStartElement("OptimizedPlacement");
                    xmlTextDoc.WriteAttributeString("Plugged", _plugged.ToString());
                    xmlTextDoc.WriteAttributeString("Choice", _oneImgPlugged ? "OnePerPrint" : "Collection");

                    // OnePerPrint
                    xmlTextDoc.WriteStartElement("OnePerPrint");
                    xmlTextDoc.WriteElementString("CenterImage",
                        _centerImage.ToString());
                    // Enum.ToString gives the member name, or the number itself when no member
                    // matches, and Enum.Parse on load accepts both forms.
                    xmlTextDoc.WriteElementString("Type", ((OneImageOrientation) _oneImageOrientation).ToString());
                    xmlTextDoc.WriteEndElement();

                    // Collection
                    xmlTextDoc.WriteStartElement("Collection");
                    xmlTextDoc.WriteElementString("Roll",
                        _finishingRule == 1 ? "true" : "false");
                    // Uses the current culture's number format, which LoadFromXML reads back
                    // through ReadXmlNodeDouble.
                    xmlTextDoc.WriteElementString("MinFill", _minPaperUsage.ToString());
                    xmlTextDoc.WriteElementString("MaxAge", _maxImageAge.ToString());
                    xmlTextDoc.WriteElementString("Type", ((ImageOrientation) _collectOrientation).ToString());
                    xmlTextDoc.WriteElementString("Difference", _distance.ToString());
                    xmlTextDoc.WriteEndElement();

                    xmlTextDoc.WriteEndElement();
                    xmlTextDoc.Close();
                    // The string is taken only after the root element is closed.
                    strXML = xmlTextDoc.GetXml();
                }
            } catch (XmlException e) {
                Trace.TraceError($@"{GetType()}: {@"SaveToXML"}: {e.Message}");
                return false;
            }

            return true;
        }

        /// <summary>
        /// Accepts any combination of values.
        /// </summary>
        public override bool Validate() {
            return true;
        }

        /// <summary>
        /// Restores every setting except Plugged and FireChangedEvent to its initial value, without
        /// raising an event.
        /// </summary>
        void Reset() {
            _oneImgPlugged = true;
            _centerImage = false;
            _oneImageOrientation = 0;
            _distance = 5;
            _minPaperUsage = 60;
            _maxImageAge = 120;
            _finishingRule = 0;
            _collectOrientation = 0;
        }
    }
}
