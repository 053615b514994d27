/*
 * Describes one chart page: its layout values (paper width, StartX/StartY, DeltaX/DeltaY, spacing,
 * patch counts), its template path, wedge and database ids, chart type and areas without paper
 * tint. It also moves that data to and from a "chart" XML element. CreateFromXMLElement reads each
 * child element through the ReadFromXML overloads straight into the fields. Add2XMLElement writes
 * the same names back through WriteFromXML and formats doubles with XmlConvert, so both directions
 * agree. SystemPath and Template together locate the template file, which the ChartTemplate
 * property loads lazily and caches.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Xml;
using BasicTools.Logging;
using QUARORIO.CP.Printer;
using QUARORIO.CPTypes.System;
using QUARORIO.Shared.Measurement;

namespace QUARORIO.CPTypes.CustomStrip4PrinterMeasureDevice
{
    [global::System.Runtime.InteropServices.Guid("B45E0C33-28CA-48d4-BE74-9B90D9CB05AF")]
    public class ChartDataXMLEntry : IDetailedChartPage
    {
        #region Fields (32)
        /// <summary>
        /// Nullable, so an entry can have no id. HasValidId reports whether one is set.
        /// </summary>
        private int? _Id = null;
        private string _manufacturer = string.Empty;
        private string _name = string.Empty;
        private string _filePath = string.Empty;
        private int? _pageNumber = null;
        /// <summary>
        /// These initializers hold only for entries built in code. CreateFromXMLElement replaces
        /// each field with default(T) when its element is missing, because ReadFromXML assigns its
        /// out value before any check. Numbers then become 0, the true flags become false and
        /// strings become null.
        /// </summary>
        private double _paperWidth = 17f;
        private double _startX = 5f;
        private double _startY = 5f;
        private double _deltaX = 10f;
        private double _deltaY = 10f;
        private double _spacing;
        private int _patchCount = 1;
        private int _patchesPerRow = 1;
        private string _template = string.Empty;

        private bool _isWedge = true;
        private Guid _wedgeID = Guid.Empty;
        private Guid _databaseID = Guid.Empty;
        private bool _isActive = true;
        private bool _hexagonal;
        private string _patches;
        private bool _measured;
        /// <summary>
        /// Starts empty, so Add2XMLElement can enumerate it without a null check unless a caller
        /// assigns null.
        /// </summary>
        private List<PointPair> _noPaperTintArea = new List<PointPair>();
        private string _systemPath = null;
        private int _channelNumber = -1;
        private string _targetType = "Default";
        /// <summary>
        /// Kept as text and parsed on every ChartType read, so an unknown name coming from XML does
        /// not fail at load time.
        /// </summary>
        private string _chartTypeStr = ChartType.chart_none.ToString();

        private double _noPaperTintThreshold;

        private bool _proofControlInlineFlg = false;
        #endregion


        #region Constructors (6)
        public ChartDataXMLEntry()
        {
        }

        /// <summary>
        /// A null source leaves every default in place. NoPaperTintAreas assigns the same list
        /// instance, so later changes to that list show in both entries. ChartFileName writes the
        /// same field as FilePath, so it repeats the previous assignment.
        /// </summary>
        public ChartDataXMLEntry(ChartDataXMLEntry orgEntry)
        {
            if (orgEntry == null)
                return;
            ID = orgEntry.ID;
            Manufacturer = orgEntry.Manufacturer;
            Name = orgEntry.Name;
            PageNumber = orgEntry.PageNumber;
            FilePath = orgEntry.FilePath;
            ChartFileName = orgEntry.ChartFileName;
            SystemPath = orgEntry.SystemPath;
            PaperWidth = orgEntry.PaperWidth;
            StartX = orgEntry.StartX;
            StartY = orgEntry.StartY;
            DeltaX = orgEntry.DeltaX;
            DeltaY = orgEntry.DeltaY;
            Spacing = orgEntry.Spacing;
            PatchCount = orgEntry.PatchCount;
            PatchesPerRow = orgEntry.PatchesPerRow;
            Hexagonal = orgEntry.Hexagonal;
            Template = orgEntry.Template;
            IsWedge = orgEntry.IsWedge;
            WedgeID = orgEntry.WedgeID;
            DatabaseID = orgEntry.DatabaseID;
            Measured = orgEntry.Measured;
            ChartType = orgEntry.ChartType;
            ChannelNumber = orgEntry.ChannelNumber;
            ProofControlInlineFlg = orgEntry.ProofControlInlineFlg;
            NoPaperTintAreas = orgEntry.NoPaperTintAreas;
            NoPaperTintThreshold = orgEntry.NoPaperTintThreshold;
        }
        #endregion

        #region Class Members

        /// <summary>
        /// Reference type, so entries that share the NoPaperTintAreas list also share these Point
        /// instances.
        /// </summary>
        public class Point
        {
            public double X;
            public double Y;

            public Point(double x, double y)
            {
                X = x;
                Y = y;
            }
        }

        /// <summary>
        /// Value type that holds two Point references. Copying a PointPair copies the references,
        /// not the coordinates.
        /// </summary>
        public struct PointPair
        {
            public Point TopLeft;
            public Point BottomRight;

            public PointPair(Point topLeft, Point bottomRight)
            {
                TopLeft = topLeft;
                BottomRight = bottomRight;
            }
        }


        #endregion

        #region IChartData Members
        /// <summary>
        /// True for any value, including 0, which a missing id element produces.
        /// </summary>
        public bool HasValidId => ID.HasValue;

        public int? ID { get { return _Id; } set { _Id = value; } }
        public string Manufacturer { get { return _manufacturer; } set { _manufacturer = value; } }
        public string Name { get { return _name; } set { _name = value; } }
        public int? PageNumber { get { return _pageNumber; } set { _pageNumber = value; } }

        public int ChannelNumber
        {
            get { return _channelNumber; }
            set { _channelNumber = value; }
        }
        public bool ProofControlInlineFlg
        {
            get { return _proofControlInlineFlg; }
            set { _proofControlInlineFlg = value; }
        }
        public string TargetType
        {
            get { return _targetType; }
            set { _targetType = value; }
        }

        public string FilePath
        {
            get { return _filePath; }
            set { _filePath = value; }
        }

        /// <summary>
        /// Alias of FilePath: both properties read and write _filePath.
        /// </summary>
        public string ChartFileName
        {
            get { return _filePath; }
            set { _filePath = value; }
        }

        public bool IsActive => _isActive;

        /// <summary>
        /// Plain concatenation that relies on the SystemPath setter's trailing separator. Example:
        /// SystemPath "charts" with FilePath "a.xml" gives "charts\a.xml" on Windows. A null or
        /// empty SystemPath gives an empty string rather than the relative FilePath.
        /// </summary>
        public virtual string AbsoluteChartFileName
        {
            get
            {
                if (string.IsNullOrEmpty(_systemPath))
                    return string.Empty;
                else
                    return _systemPath + _filePath;
            }
        }

        public string SystemPath
        {
            get { return _systemPath; }
            // Appends a directory separator when one is missing, so AbsoluteChartFileName can
            // simply concatenate. Null and empty values are stored unchanged.
            set
            {
                _systemPath = value;
                if (!string.IsNullOrEmpty(_systemPath))
                {
                    if (!_systemPath.EndsWith(Path.DirectorySeparatorChar.ToString()))
                        _systemPath = _systemPath + Path.DirectorySeparatorChar;
                }
            }
        }

        public double PaperWidth { get { return _paperWidth; } set { _paperWidth = value; } }
        public double StartX { get { return _startX; } set { _startX = value; } }
        public double StartY { get { return _startY; } set { _startY = value; } }
        public double DeltaX { get { return _deltaX; } set { _deltaX = value; } }
        public double DeltaY { get { return _deltaY; } set { _deltaY = value; } }
        public double Spacing { get { return _spacing; } set { _spacing = value; } }
        public int PatchCount { get { return _patchCount; } set { _patchCount = value; } }
        public int PatchesPerRow { get { return _patchesPerRow; } set { _patchesPerRow = value; } }
        public bool Hexagonal { get { return _hexagonal; } set { _hexagonal = value; } }
        public string Template
        {
            // Strips leading separators and keeps the stripped value in the field. Path.Combine
            // returns its second argument alone when that argument is rooted, so "\t.xml" would
            // otherwise make ChartTemplate ignore SystemPath. Add2XMLElement also writes this
            // stripped form.
            get
            {
                while (_template.StartsWith(Path.DirectorySeparatorChar.ToString()))
                    _template = _template.Remove(0, 1);

                return _template;
            }
            set { _template = value; }
        }

        ChartTemplate _tpl = null;
        public ChartTemplate ChartTemplate
        {
            // Creates a new ChartTemplate and calls Init when none is cached or the cached one's
            // FileName differs from the combined path. Changing SystemPath or Template therefore
            // reloads the template on the next read. Any exception, including Path.Combine
            // rejecting a null SystemPath, is logged, clears the cache and yields null.
            get
            {
                string path = string.Empty;
                try
                {
                    path = Path.Combine(SystemPath, Template);
                    if (_tpl == null || _tpl.FileName != path)
                    {
                        _tpl = new ChartTemplate();
                        _tpl.Init(path);
                    }

                    return _tpl;
                }
                catch (Exception ex)
                {
                    Logging.Log(ex, ColorProofProductThread.None, path);
                    _tpl = null;
                    return null;
                }
            }
        }

        public bool IsWedge { get { return _isWedge; } set { _isWedge = value; } }
        public Guid WedgeID { get { return _wedgeID; } set { _wedgeID = value; } }
        public Guid DatabaseID { get { return _databaseID; } set { _databaseID = value; } }

        public string MeasureXml
        {
            get { return _patches; }
            set { _patches = value; }
        }

        public bool Measured { get { return _measured; } set { _measured = value; } }
        /// <summary>
        /// Parses case-insensitively. Text that names no member is logged and read as chart_none,
        /// and Add2XMLElement writes that value back.
        /// </summary>
        public ChartType ChartType
        {
            get
            {
                try
                {
                    return (ChartType)Enum.Parse(typeof(ChartType), _chartTypeStr, true);
                }
                catch (Exception ex)
                {
                    Logging.Log(ex);
                    return ChartType.chart_none;
                }
            }
            set
            {
                _chartTypeStr = value.ToString();
            }
        }

        public List<PointPair> NoPaperTintAreas
        {
            get { return _noPaperTintArea; }
            set { _noPaperTintArea = value; }
        }

        public double NoPaperTintThreshold
        {
            get { return _noPaperTintThreshold; }
            set { _noPaperTintThreshold = value; }
        }
        #endregion

        #region Methods (1)

        #region Public Members

        public static bool ReadFromXML<T>(
          XmlElement theXmlElementParent, string tagName, out T t)
        {
            t = default(T);
            if (theXmlElementParent == null)
                return false;
            if (string.IsNullOrEmpty(tagName))
                return false;
            XmlNode theXmlNode = theXmlElementParent.SelectSingleNode(tagName);
            if (theXmlNode == null)
                return false;
            XmlElement theXmlElement = theXmlNode as XmlElement;
            if (theXmlElement == null)
                return false;
            if (typeof(T) != typeof(double))
                t = (T)Convert.ChangeType((object)theXmlElement.InnerText, typeof(T));
            else
                t = (T)(object)XmlConvert.ToDouble(theXmlElement.InnerText);
            return true;
        }

        /// <summary>
        /// Appends a new child element holding the given text. The parent must belong to a
        /// document. Always returns true.
        /// </summary>
        public static bool WriteFromXML(XmlElement theXmlElementParent, string tagName, string text)
        {
            XmlElement element = theXmlElementParent.OwnerDocument.CreateElement(tagName);
            element.InnerText = text;

            theXmlElementParent.AppendChild(element);

            return true;
        }

        /// <summary>
        /// Non-generic overload, which the compiler picks over the generic one for Guid outs. It
        /// returns false with Guid.Empty in the same cases. Text that is present but malformed or
        /// empty makes the Guid constructor throw FormatException.
        /// </summary>
        public static bool ReadFromXML(XmlElement theXmlElementParent, string tagName, out Guid t)
        {
            t = new Guid();
            if (theXmlElementParent == null)
                return false;
            if (string.IsNullOrEmpty(tagName))
                return false;
            XmlNode node = theXmlElementParent.SelectSingleNode(tagName);
            if (node == null)
                return false;
            XmlElement element = node as XmlElement;
            if (element == null)
                return false;
            t = new Guid(element.InnerText);
            return true;
        }

        /// <summary>
        /// Returns null unless the element exists and is named "chart". Any exception thrown while
        /// reading is logged, and the entry already created is still returned with the fields read
        /// up to that point.
        /// </summary>
        public static ChartDataXMLEntry CreateFromXMLElement(XmlElement theXmlElement)
        {
            ChartDataXMLEntry retVal = null;

            try
            {
                if (theXmlElement != null && theXmlElement.Name == "chart")
                {
                    retVal = new ChartDataXMLEntry();

                    int id;
                    // A missing id element gives 0, so ID is then 0 rather than null and
                    // HasValidId is true. An empty id element leaves ID null.
                    string idText;
                    // The string is read first only to tell an empty element apart. Non-numeric
                    // text throws from the int read that follows.
                    if (!ReadFromXML(theXmlElement, "id", out idText) || idText.Length > 0)
                    {
                        ReadFromXML(theXmlElement, "id", out id);
                        retVal.ID = id;
                    }

                    ReadFromXML(theXmlElement, "manufacturer", out retVal._manufacturer);
                    ReadFromXML(theXmlElement, "name", out retVal._name);
                    // The initial 1 never survives. A missing element makes the int read set page
                    // to 0, giving PageNumber 0. An empty element skips both reads and leaves
                    // PageNumber null.
                    int page = 1;
                    string pageText;
                    if (!ReadFromXML(theXmlElement, "pageNumber", out pageText) || pageText.Length > 0)
                    {
                        ReadFromXML(theXmlElement, "pageNumber", out page);
                        retVal.PageNumber = page;
                    }

                    ReadFromXML(theXmlElement, "filepath", out retVal._filePath);
                    ReadFromXML(theXmlElement, "paperWidth", out retVal._paperWidth);
                    ReadFromXML(theXmlElement, "startX", out retVal._startX);
                    ReadFromXML(theXmlElement, "startY", out retVal._startY);
                    ReadFromXML(theXmlElement, "deltaX", out retVal._deltaX);
                    ReadFromXML(theXmlElement, "deltaY", out retVal._deltaY);
                    ReadFromXML(theXmlElement, "spacing", out retVal._spacing);
                    ReadFromXML(theXmlElement, "patchCount", out retVal._patchCount);
                    ReadFromXML(theXmlElement, "patchesPerRow", out retVal._patchesPerRow);
                    ReadFromXML(theXmlElement, "hexagonal", out retVal._hexagonal);
                    ReadFromXML(theXmlElement, "template", out retVal._template);


                    ReadFromXML(theXmlElement, "isWedge", out retVal._isWedge);
                    ReadFromXML(theXmlElement, "wedgeId", out retVal._wedgeID);
                    ReadFromXML(theXmlElement, "stripDatabaseID", out retVal._databaseID);
                    ReadFromXML(theXmlElement, "isActive", out retVal._isActive);
                    ReadFromXML(theXmlElement, "chartType", out retVal._chartTypeStr);
                    // A missing chartType element sets the field to null through the out
                    // parameter. This line restores the chart_none text the field starts with.
                    if (string.IsNullOrEmpty(retVal._chartTypeStr))
                        retVal._chartTypeStr = ChartType.chart_none.ToString();
                    ReadFromXML(theXmlElement, "channelNumber", out retVal._channelNumber);
                    ReadFromXML(theXmlElement, "targetType", out retVal._targetType);
                    ReadFromXML(theXmlElement, "ProofControlInline", out retVal._proofControlInlineFlg);

                    ReadFromXML(theXmlElement, "NoPaperTintThreshold", out retVal._noPaperTintThreshold);
                    var noPaperTintAreaOM = theXmlElement.SelectNodes("NoPaperTintArea");
                    retVal._noPaperTintArea.Clear();
                    // Each NoPaperTintArea child becomes one PointPair. A missing left, right, top
                    // or bottom reads as 0. Left and top form TopLeft, and right and bottom form
                    // BottomRight, matching the write side.
                    foreach (XmlNode noPaperXMLNode in noPaperTintAreaOM)
                    {
                        var noPaperTintAreaXmlElement = noPaperXMLNode as XmlElement;
                        if (noPaperTintAreaXmlElement != null)
                        {
                            double left;
                            ReadFromXML(noPaperTintAreaXmlElement, "left", out left);
                            double right;
                            ReadFromXML(noPaperTintAreaXmlElement, "right", out right);
                            double top;
                            ReadFromXML(noPaperTintAreaXmlElement, "top", out top);
                            double bottom;
                            ReadFromXML(noPaperTintAreaXmlElement, "bottom", out bottom);
                            Point tl = new Point(left, top);
                            Point br = new Point(right, bottom);
                            var pointPair = new PointPair(tl, br);
                            retVal._noPaperTintArea.Add(pointPair);
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                Logging.Log(ex);
            }

            return retVal;
        }

        /// <summary>
        /// Returns false without writing when either argument is null. Otherwise it appends exactly
        /// one chart element. A null ID or PageNumber writes an empty element, because Nullable
        /// ToString gives an empty string, and CreateFromXMLElement reads that back as null.
        /// </summary>
        public static bool Add2XMLElement(XmlElement theXmlElementParent, ChartDataXMLEntry theChartDataXMLEntry)
        {
            if ((theChartDataXMLEntry == null) || (theXmlElementParent == null))
                return false;
            XmlElement xmlElement = theXmlElementParent.OwnerDocument.CreateElement("chart");

            WriteFromXML(xmlElement, "id", theChartDataXMLEntry.ID.ToString());
            WriteFromXML(xmlElement, "manufacturer", theChartDataXMLEntry.Manufacturer);
            WriteFromXML(xmlElement, "name", theChartDataXMLEntry.Name);

            WriteFromXML(xmlElement, "pageNumber", theChartDataXMLEntry.PageNumber.ToString());

            WriteFromXML(xmlElement, "filepath", theChartDataXMLEntry.FilePath);
            WriteFromXML(xmlElement, "paperWidth", XmlConvert.ToString(theChartDataXMLEntry.PaperWidth));
            WriteFromXML(xmlElement, "startX", XmlConvert.ToString(theChartDataXMLEntry.StartX));
            WriteFromXML(xmlElement, "startY", XmlConvert.ToString(theChartDataXMLEntry.StartY));
            WriteFromXML(xmlElement, "deltaX", XmlConvert.ToString(theChartDataXMLEntry.DeltaX));
            WriteFromXML(xmlElement, "deltaY", XmlConvert.ToString(theChartDataXMLEntry.DeltaY));
            WriteFromXML(xmlElement, "spacing", XmlConvert.ToString(theChartDataXMLEntry.Spacing));

            WriteFromXML(xmlElement, "patchCount", theChartDataXMLEntry.PatchCount.ToString());
            WriteFromXML(xmlElement, "patchesPerRow", theChartDataXMLEntry.PatchesPerRow.ToString());
            WriteFromXML(xmlElement, "hexagonal", theChartDataXMLEntry.Hexagonal.ToString());
            WriteFromXML(xmlElement, "template", theChartDataXMLEntry.Template);

            // Measured, MeasureXml and SystemPath are not part of the element, so an entry read
            // back has their defaults.
            WriteFromXML(xmlElement, "isWedge", theChartDataXMLEntry.IsWedge.ToString());
            WriteFromXML(xmlElement, "wedgeId", theChartDataXMLEntry.WedgeID.ToString());
            WriteFromXML(xmlElement, "stripDatabaseID", theChartDataXMLEntry.DatabaseID.ToString());
            WriteFromXML(xmlElement, "isActive", theChartDataXMLEntry.IsActive.ToString());
            WriteFromXML(xmlElement, "chartType", theChartDataXMLEntry.ChartType.ToString());
            WriteFromXML(xmlElement, "channelNumber", theChartDataXMLEntry.ChannelNumber.ToString());
            WriteFromXML(xmlElement, "ProofControlInline", theChartDataXMLEntry.ProofControlInlineFlg.ToString());
            WriteFromXML(xmlElement, "NoPaperTintThreshold", XmlConvert.ToString(theChartDataXMLEntry.NoPaperTintThreshold));

            // Areas are added inside the chart element in list order, after all the scalar values.
            foreach (var paperTintArea in theChartDataXMLEntry.NoPaperTintAreas)
            {
                XmlElement noPaperTintArea = theXmlElementParent.OwnerDocument.CreateElement("NoPaperTintArea");
                WriteFromXML(noPaperTintArea, "left", XmlConvert.ToString(paperTintArea.TopLeft.X));
                WriteFromXML(noPaperTintArea, "top", XmlConvert.ToString(paperTintArea.TopLeft.Y));
                WriteFromXML(noPaperTintArea, "right", XmlConvert.ToString(paperTintArea.BottomRight.X));
                WriteFromXML(noPaperTintArea, "bottom", XmlConvert.ToString(paperTintArea.BottomRight.Y));
                xmlElement.AppendChild(noPaperTintArea);
            }


            // The chart element is attached to the parent only once it is complete.
            theXmlElementParent.AppendChild(xmlElement);
            return true;
        }
        #endregion

        #endregion
    }
}
