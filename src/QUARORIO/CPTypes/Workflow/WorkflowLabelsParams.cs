/*
 * Holds the label, colour strip and mark settings of a workflow and converts them to and from one
 * XML string. Each property setter stores a value and, unless FireChangedEvent is off, notifies
 * LabelsChangedEvent subscribers; ExternalChanged lets callers notify once after a batch of
 * changes. LoadFromXML first calls Reset and then writes the fields directly without going through
 * the setters, so no per-field events fire and a single event follows the whole load. SaveToXML
 * writes the layout that LoadFromXML reads, so element names in the two methods must change
 * together. Validate checks only that a strip that is switched on has a type.
 */
using System;
using System.Drawing;
using System.Xml;

using BasicTools.Font;
using QUARORIO.Tools.XML;
using QUARORIO.BasicTypes.Types;

namespace QUARORIO.CPTypes.Workflow
{
    /// <summary>
    /// Derived classes can assign the protected fields directly, which bypasses the setters and so
    /// raises no LabelsChangedEvent; only _plugged and _fireChangedEvent are private.
    /// </summary>
    public class WorkflowLabelsParams : QUARORIO.BasicTypes.Definitions.ParamsBase
    {
        #region Protected attribute
        /// <summary>
        /// PluggedLabel and PluggedStrip are saved as the Plugged attributes of the Labels and
        /// Strip elements; _pluggedMarker has no place in the XML layout.
        /// </summary>
        protected bool _pluggedLabel;
        protected bool _pluggedStrip;
        protected bool _pluggedMarker;
        /// <summary>
        /// Both positions are saved by enum member name, labelPos inside Labels and Position inside
        /// Strip.
        /// </summary>
        protected QUARORIO.BasicTypes.Types.LabelStripPosition _textPosition;
        /// <summary>
        /// Saved as noOfLines; any int, including 0 or a negative count, is stored without a check.
        /// </summary>
        protected int _linesNr;
        protected QUARORIO.BasicTypes.Types.LabelStripPosition _stripPosition;
        protected string _comment;
        /// <summary>
        /// Each display flag is saved as True or False inside Labels. Six use other element names:
        /// PinterCali as Calibration, ICC as IccSettings, OwnerName as UserName, OrigFormat as
        /// OriginalFormat, CutFormat as NettoFormat and ImageFormat as BruttoFormat.
        /// </summary>
        protected bool _bPinterCali;
        protected bool _bICC;
        protected bool _bOwnerName;
        protected bool _bOrigFormat;
        protected bool _bCutFormat;
        protected bool _bImageFormat;
        protected bool _bScale;
        protected bool _bTime;
        protected bool _bDate;
        protected bool _bChecksum;
        protected bool _bColorProfile;
        protected bool _bImageName;
        /// <summary>
        /// Guid.Empty stands for no strip chosen; Validate fails while the strip is on and this is
        /// still empty.
        /// </summary>
        protected Guid _stripType;
        /// <summary>
        /// Created by the constructor and replaced by Reset, which disposes the previous instance
        /// first.
        /// </summary>
        protected Font _textFont;
        /// <summary>
        /// Label colour channels, stored as ints with no range check and saved as lColorBlack,
        /// lColorYellow, lColorMagenta and lColorCyan.
        /// </summary>
        protected int _labelBlack;
        protected int _labelYellow;
        protected int _labelMagenta;
        protected int _labelCyan;

        /// <summary>
        /// Raw XML text exposed as MarkDescription; SaveToXML copies it into Marks unescaped, and
        /// LoadFromXML takes it from the MarkDescription child of Marks.
        /// </summary>
        protected string _frameDescriptionNode;

        /// <summary>
        /// Image-format mark: its on flag is saved as bBruttoFrame, and its colours, isLine and
        /// markPos inside bruttoMarks.
        /// </summary>
        protected bool _hasImgFormat;
        protected int _imgFormatBlack;
        protected int _imgFormatYellow;
        protected int _imgFormatMagenta;
        protected int _imgFormatCyan;
        protected bool _imgFormatIsLine;
        protected MarkerType _imgFormatMarkPos;

        /// <summary>
        /// Cut-format mark: its flag is bNettoFrame and its values sit inside nettoMarks, the only
        /// mark element that also carries four margins, stored as doubles.
        /// </summary>
        protected bool _hasCutFormat;
        protected double _cutFormatMarginBottom;
        protected double _cutFormatMarginTop;
        protected double _cutFormatMarginRight;
        protected double _cutFormatMarginLeft;
        protected int _cutFormatMagenta;
        protected int _cutFormatCyan;
        protected int _cutFormatYellow;
        protected int _cutFormatBlack;
        protected bool _cutFormatIsLine;
        protected MarkerType _cutFormatMarkPos;

        /// <summary>
        /// Middle line: its flag is bMiddleLine and its values sit inside middleMarks.
        /// </summary>
        protected bool _hasMidLineFormat;
        protected int _midLineBlack;
        protected int _midLineYellow;
        protected int _midLineMagenta;
        protected int _midLineCyan;
        protected bool _midLineIsLine;
        protected MarkerType _midLineMarkPos;

        /// <summary>
        /// Paper tint: its flag is bPaperTint; the margins sit in PaperTint/PaperTintArea as x0 to
        /// y1, and the colour channels, doubles unlike the int mark channels, in
        /// PaperTint/PaperTintColor.
        /// </summary>
        protected bool _hasPaperTintArea;
        protected double _papTintFormatMarginBottom;
        protected double _papTintFormatMarginTop;
        protected double _papTintFormatMarginRight;
        protected double _papTintFormatMarginLeft;
        protected double _papTintColorCyan;
        protected double _papTintColorMagenta;
        protected double _papTintColorYellow;
        protected double _papTintColorBlack;
        #endregion

        /// <summary>
        /// Backs Plugged, a plain field with no change event, written as the Plugged attribute of
        /// the LabelMarker root.
        /// </summary>
        private bool _plugged;
        /// <summary>
        /// True by default; every setter and ExternalChanged read it, LoadFromXML does not.
        /// </summary>
        private bool _fireChangedEvent = true;

        /// <summary>
        /// The defaults are: labels, strip and marker off; text and strip both at Top; one text
        /// line; Tahoma 9; label colour 100 black with the other channels 0; and each mark drawn as
        /// a line at TopRight.
        /// </summary>
        public WorkflowLabelsParams()
        {
            // Fields are assigned directly, so construction raises no event, and no subscriber
            // could exist yet anyway.
            _pluggedLabel = false;
            _pluggedStrip = false;
            _pluggedMarker = false;
            _textPosition = QUARORIO.BasicTypes.Types.LabelStripPosition.Top;
            _linesNr = 1;
            _stripPosition = QUARORIO.BasicTypes.Types.LabelStripPosition.Top;
            _comment = string.Empty;
            _bPinterCali = false;
            _bICC = false;
            _bOwnerName = false;
            _bOrigFormat = false;
            _bCutFormat = false;
            _bImageFormat = false;
            _bScale = false;
            _bTime = false;
            _bDate = false;
            _bChecksum = false;
            _bColorProfile = false;
            _bImageName = false;
            _stripType = Guid.Empty;
            // This object creates and owns this Font. Reset disposes it before making a new one.
            _textFont = new Font("Tahoma", 9f);
            _labelBlack = 100;
            _labelYellow = 0;
            _labelMagenta = 0;
            _labelCyan = 0;

            _frameDescriptionNode = string.Empty;

            _imgFormatBlack = 0;
            _imgFormatYellow = 0;
            _imgFormatMagenta = 0;
            _imgFormatCyan = 0;
            _imgFormatIsLine = true;
            _imgFormatMarkPos = MarkerType.TopRight;

            _cutFormatMarginBottom = 0;
            _cutFormatMarginTop = 0;
            _cutFormatMarginRight = 0;
            _cutFormatMarginLeft = 0;
            _cutFormatMagenta = 0;
            _cutFormatCyan = 0;
            _cutFormatYellow = 0;
            _cutFormatBlack = 0;
            _cutFormatIsLine = true;
            _cutFormatMarkPos = MarkerType.TopRight;

            _midLineBlack = 0;
            _midLineYellow = 0;
            _midLineMagenta = 0;
            _midLineCyan = 0;
            _midLineIsLine = true;
            _midLineMarkPos = MarkerType.TopRight;

            _papTintFormatMarginBottom = 0;
            _papTintFormatMarginTop = 0;
            _papTintFormatMarginRight = 0;
            _papTintFormatMarginLeft = 0;
            _papTintColorCyan = 0;
            _papTintColorMagenta = 0;
            _papTintColorYellow = 0;
            _papTintColorBlack = 0;

            // No mark and no paper tint is switched on by default, whatever values the colour and
            // margin fields hold.
            _hasImgFormat = false;
            _hasCutFormat = false;
            _hasMidLineFormat = false;
            _hasPaperTintArea = false;
        }

        /// <summary>
        /// This event passes this instance. It is raised after a setter actually changes a value,
        /// from ExternalChanged, and after every successful LoadFromXML.
        /// </summary>
        public event ParamsChangedDelegate LabelsChangedEvent;

        #region Setters & Getters
        /// <summary>
        /// Every setter below follows the same pattern. If the new value equals the stored one, it
        /// returns without notifying. Otherwise it stores the value and raises LabelsChangedEvent,
        /// unless FireChangedEvent is false or there are no subscribers.
        /// </summary>
        public bool PluggedLabel
        {
            get { return _pluggedLabel; }
            set
            {
                // Switching true and then false raises two events; setting the current value again
                // raises none.
                if (_pluggedLabel == value)
                    return;

                _pluggedLabel = value;
                if (_fireChangedEvent && LabelsChangedEvent != null)
                    LabelsChangedEvent(this);
            }
        }

        public bool PluggedStrip
        {
            get { return _pluggedStrip; }
            set
            {
                // Validate rejects a strip that is on while StripType is Guid.Empty; this setter
                // does not check that itself.
                if (_pluggedStrip == value)
                    return;

                _pluggedStrip = value;
                if (_fireChangedEvent && LabelsChangedEvent != null)
                    LabelsChangedEvent(this);
            }
        }

        public bool PluggedMarker
        {
            get { return _pluggedMarker; }
            set
            {
                // Only this setter and the constructor assign this flag; neither SaveToXML nor
                // LoadFromXML touches it.
                if (_pluggedMarker == value)
                    return;

                _pluggedMarker = value;
                if (_fireChangedEvent && LabelsChangedEvent != null)
                    LabelsChangedEvent(this);
            }
        }

        public QUARORIO.BasicTypes.Types.LabelStripPosition TextPosition
        {
            get { return _textPosition; }
            set
            {
                // LoadFromXML parses labelPos with Enum.Parse, which in this form is
                // case-sensitive and also accepts a numeric string, even one that names no member.
                if (_textPosition == value)
                    return;

                _textPosition = value;
                if (_fireChangedEvent && LabelsChangedEvent != null)
                    LabelsChangedEvent(this);
            }
        }

        public int LinesNr
        {
            get { return _linesNr; }
            set
            {
                if (_linesNr == value)
                    return;

                _linesNr = value;
                if (_fireChangedEvent && LabelsChangedEvent != null)
                    LabelsChangedEvent(this);
            }
        }

        public QUARORIO.BasicTypes.Types.LabelStripPosition StripPosition
        {
            get { return _stripPosition; }
            set
            {
                // Uses the same LabelStripPosition type as TextPosition but is stored separately,
                // under Strip.
                if (_stripPosition == value)
                    return;

                _stripPosition = value;
                if (_fireChangedEvent && LabelsChangedEvent != null)
                    LabelsChangedEvent(this);
            }
        }

        /// <summary>
        /// Saved as the ImageComment element; WriteElementString escapes markup, so a comment
        /// a&lt;b is written as a&amp;lt;b.
        /// </summary>
        public string Comment
        {
            get { return _comment; }
            set
            {
                // The string == compares content, so assigning an equal string from another
                // instance raises nothing.
                if (_comment == value)
                    return;

                _comment = value;
                if (_fireChangedEvent && LabelsChangedEvent != null)
                    LabelsChangedEvent(this);
            }
        }

        public bool PinterCali
        {
            get { return _bPinterCali; }
            set
            {
                // Saved under the element name Calibration.
                if (_bPinterCali == value)
                    return;

                _bPinterCali = value;
                if (_fireChangedEvent && LabelsChangedEvent != null)
                    LabelsChangedEvent(this);
            }
        }

        public bool ICC
        {
            get { return _bICC; }
            set
            {
                // Saved under the element name IccSettings.
                if (_bICC == value)
                    return;

                _bICC = value;
                if (_fireChangedEvent && LabelsChangedEvent != null)
                    LabelsChangedEvent(this);
            }
        }

        public bool OwnerName
        {
            get { return _bOwnerName; }
            set
            {
                // Saved under the element name UserName.
                if (_bOwnerName == value)
                    return;

                _bOwnerName = value;
                if (_fireChangedEvent && LabelsChangedEvent != null)
                    LabelsChangedEvent(this);
            }
        }

        public bool OrigFormat
        {
            get { return _bOrigFormat; }
            set
            {
                // Saved under the element name OriginalFormat.
                if (_bOrigFormat == value)
                    return;

                _bOrigFormat = value;
                if (_fireChangedEvent && LabelsChangedEvent != null)
                    LabelsChangedEvent(this);
            }
        }

        public bool CutFormat
        {
            get { return _bCutFormat; }
            set
            {
                // Saved as NettoFormat inside Labels; this is unrelated to HasCutFormat, which is
                // the bNettoFrame flag inside Marks.
                if (_bCutFormat == value)
                    return;

                _bCutFormat = value;
                if (_fireChangedEvent && LabelsChangedEvent != null)
                    LabelsChangedEvent(this);
            }
        }

        public bool ImageFormat
        {
            get { return _bImageFormat; }
            set
            {
                // Saved as BruttoFormat inside Labels; this is unrelated to HasImgFormat, which is
                // the bBruttoFrame flag inside Marks.
                if (_bImageFormat == value)
                    return;

                _bImageFormat = value;
                if (_fireChangedEvent && LabelsChangedEvent != null)
                    LabelsChangedEvent(this);
            }
        }

        public bool Scale
        {
            get { return _bScale; }
            set
            {
                // Scale, Time, Date, Checksum, ColorProfile and ImageName keep their own names as
                // elements inside Labels.
                if (_bScale == value)
                    return;

                _bScale = value;
                if (_fireChangedEvent && LabelsChangedEvent != null)
                    LabelsChangedEvent(this);
            }
        }

        public bool Time
        {
            get { return _bTime; }
            set
            {
                if (_bTime == value)
                    return;

                _bTime = value;
                if (_fireChangedEvent && LabelsChangedEvent != null)
                    LabelsChangedEvent(this);
            }
        }

        public bool Date
        {
            get { return _bDate; }
            set
            {
                if (_bDate == value)
                    return;

                _bDate = value;
                if (_fireChangedEvent && LabelsChangedEvent != null)
                    LabelsChangedEvent(this);
            }
        }

        public bool Checksum
        {
            get { return _bChecksum; }
            set
            {
                if (_bChecksum == value)
                    return;

                _bChecksum = value;
                if (_fireChangedEvent && LabelsChangedEvent != null)
                    LabelsChangedEvent(this);
            }
        }

        public bool ColorProfile
        {
            get { return _bColorProfile; }
            set
            {
                if (_bColorProfile == value)
                    return;

                _bColorProfile = value;
                if (_fireChangedEvent && LabelsChangedEvent != null)
                    LabelsChangedEvent(this);
            }
        }

        public bool ImageName
        {
            get { return _bImageName; }
            set
            {
                if (_bImageName == value)
                    return;

                _bImageName = value;
                if (_fireChangedEvent && LabelsChangedEvent != null)
                    LabelsChangedEvent(this);
            }
        }

        /// <summary>
        /// Saved as the ID element of Strip in the 36-character hyphenated form and read back with
        /// XmlConvert.ToGuid.
        /// </summary>
        public global::System.Guid StripType
        {
            get { return _stripType; }
            set
            {
                // Guid compares by value, so an equal Guid from another instance raises nothing.
                if (_stripType == value)
                    return;

                _stripType = value;
                if (_fireChangedEvent && LabelsChangedEvent != null)
                    LabelsChangedEvent(this);
            }
        }

        /// <summary>
        /// Saved by LogFontSerializer inside Labels, where LoadFromXML looks for a Font element.
        /// </summary>
        public Font TextFont
        {
            get { return _textFont; }
            set
            {
                // Font does not overload ==, so this compares references. A different Font
                // instance with equal settings still counts as a change and raises the event.
                if (_textFont == value)
                    return;

                _textFont = value;
                if (_fireChangedEvent && LabelsChangedEvent != null)
                    LabelsChangedEvent(this);
            }
        }

        public int LabelBlack
        {
            get { return _labelBlack; }
            set
            {
                // The four label channels are separate properties, so setting a complete colour
                // can raise up to four events.
                if (_labelBlack == value)
                    return;

                _labelBlack = value;
                if (_fireChangedEvent && LabelsChangedEvent != null)
                    LabelsChangedEvent(this);
            }
        }

        public int LabelYellow
        {
            get { return _labelYellow; }
            set
            {
                // Saved as lColorYellow.
                if (_labelYellow == value)
                    return;

                _labelYellow = value;
                if (_fireChangedEvent && LabelsChangedEvent != null)
                    LabelsChangedEvent(this);
            }
        }

        public int LabelMagenta
        {
            get { return _labelMagenta; }
            set
            {
                // Saved as lColorMagenta.
                if (_labelMagenta == value)
                    return;

                _labelMagenta = value;
                if (_fireChangedEvent && LabelsChangedEvent != null)
                    LabelsChangedEvent(this);
            }
        }

        public int LabelCyan
        {
            get { return _labelCyan; }
            set
            {
                // Saved as lColorCyan.
                if (_labelCyan == value)
                    return;

                _labelCyan = value;
                if (_fireChangedEvent && LabelsChangedEvent != null)
                    LabelsChangedEvent(this);
            }
        }

        public string MarkDescription
        {
            get { return _frameDescriptionNode; }
            set
            {
                // Compared as string content; the new text is not checked for well-formed XML when
                // it is set.
                if (_frameDescriptionNode == value)
                    return;

                _frameDescriptionNode = value;
                if (_fireChangedEvent && LabelsChangedEvent != null)
                    LabelsChangedEvent(this);
            }
        }

        /// <summary>
        /// Saved as black inside bruttoMarks; the writer orders the channels cyan, magenta, yellow,
        /// black.
        /// </summary>
        public int ImgFormatBlack
        {
            get { return _imgFormatBlack; }
            set
            {
                if (_imgFormatBlack == value)
                    return;

                _imgFormatBlack = value;
                if (_fireChangedEvent && LabelsChangedEvent != null)
                    LabelsChangedEvent(this);
            }
        }

        public int ImgFormatYellow
        {
            get { return _imgFormatYellow; }
            set
            {
                // Saved as yellow inside bruttoMarks.
                if (_imgFormatYellow == value)
                    return;

                _imgFormatYellow = value;
                if (_fireChangedEvent && LabelsChangedEvent != null)
                    LabelsChangedEvent(this);
            }

        }

        public int ImgFormatMagenta
        {
            get { return _imgFormatMagenta; }
            set
            {
                // Saved as magenta inside bruttoMarks.
                if (_imgFormatMagenta == value)
                    return;

                _imgFormatMagenta = value;
                if (_fireChangedEvent && LabelsChangedEvent != null)
                    LabelsChangedEvent(this);
            }
        }

        public int ImgFormatCyan
        {
            get { return _imgFormatCyan; }
            set
            {
                // Saved as cyan inside bruttoMarks.
                if (_imgFormatCyan == value)
                    return;

                _imgFormatCyan = value;
                if (_fireChangedEvent && LabelsChangedEvent != null)
                    LabelsChangedEvent(this);
            }
        }

        public bool ImgFormatIsLine
        {
            get { return _imgFormatIsLine; }
            set
            {
                // isLine and markPos exist separately for the image-format, cut-format and
                // middle-line marks.
                if (_imgFormatIsLine == value)
                    return;

                _imgFormatIsLine = value;
                if (_fireChangedEvent && LabelsChangedEvent != null)
                    LabelsChangedEvent(this);
            }
        }

        public MarkerType ImgFormatMarkType
        {
            get { return _imgFormatMarkPos; }
            set
            {
                // LoadFromXML assigns this only when markPos is non-empty, so an empty markPos
                // element keeps whatever value the object held before the load.
                if (_imgFormatMarkPos == value)
                    return;

                _imgFormatMarkPos = value;
                if (_fireChangedEvent && LabelsChangedEvent != null)
                    LabelsChangedEvent(this);
            }
        }

        /// <summary>
        /// The four cut-format margins are doubles written with XmlConvert.ToString, which ignores
        /// the current culture, so 2.5 is always written as 2.5.
        /// </summary>
        public double CutFormatMarginBottom
        {
            get { return _cutFormatMarginBottom; }
            set
            {
                // When a double is compared with ==, NaN is never equal to itself. Assigning NaN
                // therefore raises the event every time, even if the stored value is already NaN.
                if (_cutFormatMarginBottom == value)
                    return;

                _cutFormatMarginBottom = value;
                if (_fireChangedEvent && LabelsChangedEvent != null)
                    LabelsChangedEvent(this);
            }
        }

        public double CutFormatMarginTop
        {
            get { return _cutFormatMarginTop; }
            set
            {
                // Saved as marginTop inside nettoMarks.
                if (_cutFormatMarginTop == value)
                    return;

                _cutFormatMarginTop = value;
                if (_fireChangedEvent && LabelsChangedEvent != null)
                    LabelsChangedEvent(this);
            }
        }

        public double CutFormatMarginRight
        {
            get { return _cutFormatMarginRight; }
            set
            {
                // Saved as marginRight inside nettoMarks.
                if (_cutFormatMarginRight == value)
                    return;

                _cutFormatMarginRight = value;
                if (_fireChangedEvent && LabelsChangedEvent != null)
                    LabelsChangedEvent(this);
            }
        }

        public double CutFormatMarginLeft
        {
            get { return _cutFormatMarginLeft; }
            set
            {
                // Saved as marginLeft inside nettoMarks; the writer puts left, right, top and
                // bottom in that order.
                if (_cutFormatMarginLeft == value)
                    return;

                _cutFormatMarginLeft = value;
                if (_fireChangedEvent && LabelsChangedEvent != null)
                    LabelsChangedEvent(this);
            }

        }

        public int CutFormatMagenta
        {
            get { return _cutFormatMagenta; }
            set
            {
                // The cut-format channels are ints, like the image-format ones, and are saved
                // inside nettoMarks.
                if (_cutFormatMagenta == value)
                    return;

                _cutFormatMagenta = value;
                if (_fireChangedEvent && LabelsChangedEvent != null)
                    LabelsChangedEvent(this);
            }
        }

        public int CutFormatCyan
        {
            get { return _cutFormatCyan; }
            set
            {
                // Saved as cyan inside nettoMarks.
                if (_cutFormatCyan == value)
                    return;

                _cutFormatCyan = value;
                if (_fireChangedEvent && LabelsChangedEvent != null)
                    LabelsChangedEvent(this);
            }
        }

        public int CutFormatYellow
        {
            get { return _cutFormatYellow; }
            set
            {
                // Saved as yellow inside nettoMarks.
                if (_cutFormatYellow == value)
                    return;

                _cutFormatYellow = value;
                if (_fireChangedEvent && LabelsChangedEvent != null)
                    LabelsChangedEvent(this);
            }
        }

        public int CutFormatBlack
        {
            get { return _cutFormatBlack; }
            set
            {
                // Saved as black inside nettoMarks.
                if (_cutFormatBlack == value)
                    return;

                _cutFormatBlack = value;
                if (_fireChangedEvent && LabelsChangedEvent != null)
                    LabelsChangedEvent(this);
            }
        }

        public bool CutFormatIsLine
        {
            get { return _cutFormatIsLine; }
            set
            {
                // A missing nettoMarks isLine element reads as true on load.
                if (_cutFormatIsLine == value)
                    return;

                _cutFormatIsLine = value;
                if (_fireChangedEvent && LabelsChangedEvent != null)
                    LabelsChangedEvent(this);
            }
        }

        public MarkerType CutFormatMarkType
        {
            get { return _cutFormatMarkPos; }
            set
            {
                // Like the other markPos values, this keeps its value through a load whose markPos
                // text is empty.
                if (_cutFormatMarkPos == value)
                    return;

                _cutFormatMarkPos = value;
                if (_fireChangedEvent && LabelsChangedEvent != null)
                    LabelsChangedEvent(this);
            }
        }

        public int MidLineBlack
        {
            get { return _midLineBlack; }
            set
            {
                // The middle-line channels go into middleMarks, which has no margins.
                if (_midLineBlack == value)
                    return;

                _midLineBlack = value;
                if (_fireChangedEvent && LabelsChangedEvent != null)
                    LabelsChangedEvent(this);
            }
        }

        public int MidLineYellow
        {
            get { return _midLineYellow; }
            set
            {
                // Saved as yellow inside middleMarks.
                if (_midLineYellow == value)
                    return;

                _midLineYellow = value;
                if (_fireChangedEvent && LabelsChangedEvent != null)
                    LabelsChangedEvent(this);
            }
        }

        public int MidLineMagenta
        {
            get { return _midLineMagenta; }
            set
            {
                // Saved as magenta inside middleMarks.
                if (_midLineMagenta == value)
                    return;

                _midLineMagenta = value;
                if (_fireChangedEvent && LabelsChangedEvent != null)
                    LabelsChangedEvent(this);
            }
        }

        public int MidLineCyan
        {
            get { return _midLineCyan; }
            set
            {
                // Saved as cyan inside middleMarks.
                if (_midLineCyan == value)
                    return;

                _midLineCyan = value;
                if (_fireChangedEvent && LabelsChangedEvent != null)
                    LabelsChangedEvent(this);
            }
        }

        public bool MidLineIsLine
        {
            get { return _midLineIsLine; }
            set
            {
                if (_midLineIsLine == value)
                    return;

                _midLineIsLine = value;
                if (_fireChangedEvent && LabelsChangedEvent != null)
                    LabelsChangedEvent(this);
            }
        }

        public MarkerType MidLineMarkType
        {
            get { return _midLineMarkPos; }
            set
            {
                // Saved as markPos inside middleMarks by member name, for example TopRight.
                if (_midLineMarkPos == value)
                    return;

                _midLineMarkPos = value;
                if (_fireChangedEvent && LabelsChangedEvent != null)
                    LabelsChangedEvent(this);
            }
        }

        public double PapTintFormatMarginBottom
        {
            get { return _papTintFormatMarginBottom; }
            set
            {
                // Saved as y1 of PaperTintArea.
                if (_papTintFormatMarginBottom == value)
                    return;

                _papTintFormatMarginBottom = value;
                if (_fireChangedEvent && LabelsChangedEvent != null)
                    LabelsChangedEvent(this);
            }
        }

        public double PapTintFormatMarginTop
        {
            get { return _papTintFormatMarginTop; }
            set
            {
                // Saved as y0 of PaperTintArea.
                if (_papTintFormatMarginTop == value)
                    return;

                _papTintFormatMarginTop = value;
                if (_fireChangedEvent && LabelsChangedEvent != null)
                    LabelsChangedEvent(this);
            }
        }

        public double PapTintFormatMarginRight
        {
            get { return _papTintFormatMarginRight; }
            set
            {
                // Saved as x1 of PaperTintArea.
                if (_papTintFormatMarginRight == value)
                    return;

                _papTintFormatMarginRight = value;
                if (_fireChangedEvent && LabelsChangedEvent != null)
                    LabelsChangedEvent(this);
            }
        }

        public double PapTintFormatMarginLeft
        {
            get { return _papTintFormatMarginLeft; }
            set
            {
                // Saved as x0 of PaperTintArea.
                if (_papTintFormatMarginLeft == value)
                    return;

                _papTintFormatMarginLeft = value;
                if (_fireChangedEvent && LabelsChangedEvent != null)
                    LabelsChangedEvent(this);
            }
        }

        public double PapTintColorCyan
        {
            get { return _papTintColorCyan; }
            set
            {
                // Paper-tint channels are doubles written culture-independently by
                // XmlConvert.ToString inside PaperTintColor; for example, 12.5 is written as 12.5.
                if (_papTintColorCyan == value)
                    return;

                _papTintColorCyan = value;
                if (_fireChangedEvent && LabelsChangedEvent != null)
                    LabelsChangedEvent(this);
            }
        }

        public double PapTintColorMagenta
        {
            get { return _papTintColorMagenta; }
            set
            {
                if (_papTintColorMagenta == value)
                    return;

                _papTintColorMagenta = value;
                if (_fireChangedEvent && LabelsChangedEvent != null)
                    LabelsChangedEvent(this);
            }
        }

        public double PapTintColorYellow
        {
            get { return _papTintColorYellow; }
            set
            {
                if (_papTintColorYellow == value)
                    return;

                _papTintColorYellow = value;
                if (_fireChangedEvent && LabelsChangedEvent != null)
                    LabelsChangedEvent(this);
            }
        }

        public double PapTintColorBlack
        {
            get { return _papTintColorBlack; }
            set
            {
                if (_papTintColorBlack == value)
                    return;

                _papTintColorBlack = value;
                if (_fireChangedEvent && LabelsChangedEvent != null)
                    LabelsChangedEvent(this);
            }
        }

        public bool HasImgFormat
        {
            get { return _hasImgFormat; }
            set
            {
                // Saved as bBruttoFrame inside Marks.
                if (_hasImgFormat == value)
                    return;

                _hasImgFormat = value;
                if (_fireChangedEvent && LabelsChangedEvent != null)
                    LabelsChangedEvent(this);
            }
        }

        public bool HasCutFormat
        {
            get { return _hasCutFormat; }
            set
            {
                // Saved as bNettoFrame inside Marks.
                if (_hasCutFormat == value)
                    return;
                _hasCutFormat = value;
                if (_fireChangedEvent && LabelsChangedEvent != null)
                    LabelsChangedEvent(this);
            }
        }

        public bool HasMidLineFormat
        {
            get { return _hasMidLineFormat; }
            set
            {
                // Saved as bMiddleLine inside Marks.
                if (_hasMidLineFormat == value)
                    return;

                _hasMidLineFormat = value;
                if (_fireChangedEvent && LabelsChangedEvent != null)
                    LabelsChangedEvent(this);
            }
        }

        public bool HasPaperTintArea
        {
            get { return _hasPaperTintArea; }
            set
            {
                // Saved as bPaperTint inside Marks; the margins and colours are saved whether or
                // not this flag is on.
                if (_hasPaperTintArea == value)
                    return;

                _hasPaperTintArea = value;
                if (_fireChangedEvent && LabelsChangedEvent != null)
                    LabelsChangedEvent(this);
            }
        }

        /// <summary>
        /// With the help of this function you can control
        /// if the fire events has to be fired
        /// </summary>
        public bool FireChangedEvent
        {
            // LoadFromXML ignores this flag and always notifies after a successful load.
            get { return _fireChangedEvent; }
            // Switching the flag back on raises nothing for changes made while it was off.
            set { _fireChangedEvent = value; }
        }

        /// <summary>
        /// This parameter is for local observer
        /// if this parameter is true then local observer
        /// deactivate labels and strip
        /// </summary>
        public bool Plugged
        {
            get { return _plugged; }
            // No event and no equality check: every assignment just stores the value.
            set { _plugged = value; }
        }
        #endregion

        /// <summary>
        /// This replaces the settings from XML laid out as SaveToXML writes it. Elements that are
        /// absent keep Reset's value or the reader's default. It returns false only for malformed
        /// XML; other parse errors propagate.
        /// </summary>
        public override bool LoadFromXML(string strXML)
        {
            // Reset runs before parsing. If parsing throws partway, the object holds defaults plus
            // whatever was read before the failure.
            Reset();

            var p = new XmlDocument();
            XmlNode n = null;
            try
            {
                // Malformed text makes LoadXml throw XmlException, which the handler below turns
                // into a false result.
                p.LoadXml(strXML);
                // The root's name is not checked, so any root with Labels and Strip children loads
                // the same way.
                n = p.DocumentElement;

                // This reads the Plugged attribute of the Labels child, not of the root element.
                _pluggedLabel = XmlTool.ReadXmlNodeAttributeBool(n, "Labels", "Plugged", false);
                // Without a Labels element nothing more is read, yet the method still notifies and
                // returns true; for example, <LabelMarker/> leaves every field at Reset's value.
                var lp = XmlTool.GetXmlNode(n, "Labels");
                if (lp != null)
                {
                    // An empty labelPos keeps the Top set by Reset. A name that is not a
                    // LabelStripPosition member makes Enum.Parse throw ArgumentException, which
                    // the XmlException handler below does not catch, so it reaches the caller.
                    var tmp = XmlTool.ReadXmlNode(lp, "labelPos");
                    if (tmp != string.Empty)
                        _textPosition = (QUARORIO.BasicTypes.Types.LabelStripPosition)(Enum.Parse(typeof(QUARORIO.BasicTypes.Types.LabelStripPosition), tmp));
                    // A missing noOfLines gives 1, the same as the constructor default.
                    _linesNr = XmlTool.ReadXmlNodeInt(lp, "noOfLines", 1);

                    _comment = XmlTool.ReadXmlNode(lp, "ImageComment");
                    // The display flags are read under the same element names that SaveToXML
                    // writes, and each defaults to false.
                    _bPinterCali = XmlTool.ReadXmlNodeBool(lp, "Calibration", false);
                    _bICC = XmlTool.ReadXmlNodeBool(lp, "IccSettings", false);
                    _bOwnerName = XmlTool.ReadXmlNodeBool(lp, "UserName", false);
                    _bOrigFormat = XmlTool.ReadXmlNodeBool(lp, "OriginalFormat", false);
                    _bCutFormat = XmlTool.ReadXmlNodeBool(lp, "NettoFormat", false);
                    _bImageFormat = XmlTool.ReadXmlNodeBool(lp, "BruttoFormat", false);
                    _bScale = XmlTool.ReadXmlNodeBool(lp, "Scale", false);
                    _bTime = XmlTool.ReadXmlNodeBool(lp, "Time", false);
                    _bDate = XmlTool.ReadXmlNodeBool(lp, "Date", false);
                    _bChecksum = XmlTool.ReadXmlNodeBool(lp, "Checksum", false);
                    _bColorProfile = XmlTool.ReadXmlNodeBool(lp, "ColorProfile", false);
                    _bImageName = XmlTool.ReadXmlNodeBool(lp, "ImageName", false);

                    // A missing element yields 0 here, not the 100 black that the constructor and
                    // Reset set.
                    _labelBlack = XmlTool.ReadXmlNodeInt(lp, "lColorBlack", 0);
                    _labelYellow = XmlTool.ReadXmlNodeInt(lp, "lColorYellow", 0);
                    _labelMagenta = XmlTool.ReadXmlNodeInt(lp, "lColorMagenta", 0);
                    _labelCyan = XmlTool.ReadXmlNodeInt(lp, "lColorCyan", 0);

                    // font
                    var xndFont = XmlTool.GetXmlNode(lp, "Font");
                    // The font is replaced only when a Font element exists. Otherwise the Tahoma 9
                    // created by Reset stays.
                    if (xndFont != null)
                        _textFont = LogFontSerializer.ReadFontFromNode(xndFont);

                    // Marks is looked up inside Labels, which is where SaveToXML nests it.
                    var mp = XmlTool.GetXmlNode(lp, "Marks");
                    // When Marks is absent, none of the mark, frame or paper-tint fields are read,
                    // and they keep what Reset left.
                    if (mp != null)
                    {
                        _frameDescriptionNode = XmlTool.ReadXmlNode(mp, "MarkDescription");

                        // The on flags default to false when absent, so a Marks element without
                        // them leaves every mark switched off.
                        _hasImgFormat = XmlTool.ReadXmlNodeBool(mp, "bBruttoFrame", false);
                        // The "a|b" paths name elements nested as SaveToXML writes them.
                        // bruttoMarks holds the image-format mark, nettoMarks the cut-format mark,
                        // and middleMarks the middle line.
                        _imgFormatBlack = XmlTool.ReadXmlNodeInt(mp, "bruttoMarks|black", 0);
                        _imgFormatYellow = XmlTool.ReadXmlNodeInt(mp, "bruttoMarks|yellow", 0);
                        _imgFormatMagenta = XmlTool.ReadXmlNodeInt(mp, "bruttoMarks|magenta", 0);
                        _imgFormatCyan = XmlTool.ReadXmlNodeInt(mp, "bruttoMarks|cyan", 0);
                        // A missing isLine element defaults to true, the same as the constructor
                        // default.
                        _imgFormatIsLine = XmlTool.ReadXmlNodeBool(mp, "bruttoMarks|isLine", true);
                        tmp = XmlTool.ReadXmlNode(mp, "bruttoMarks|markPos");
                        if (tmp != string.Empty)
                            _imgFormatMarkPos = (MarkerType)Enum.Parse(typeof(MarkerType), tmp);

                        // The cut-format block follows the image-format block and adds the four
                        // margins.
                        _hasCutFormat = XmlTool.ReadXmlNodeBool(mp, "bNettoFrame", false);
                        _cutFormatMagenta = XmlTool.ReadXmlNodeInt(mp, "nettoMarks|magenta", 0);
                        _cutFormatCyan = XmlTool.ReadXmlNodeInt(mp, "nettoMarks|cyan", 0);
                        _cutFormatYellow = XmlTool.ReadXmlNodeInt(mp, "nettoMarks|yellow", 0);
                        _cutFormatBlack = XmlTool.ReadXmlNodeInt(mp, "nettoMarks|black", 0);
                        _cutFormatIsLine = XmlTool.ReadXmlNodeBool(mp, "nettoMarks|isLine", true);
                        tmp = XmlTool.ReadXmlNode(mp, "nettoMarks|markPos");
                        if (tmp != string.Empty)
                            _cutFormatMarkPos = (MarkerType)Enum.Parse(typeof(MarkerType), tmp);
                        // Each margin defaults to 0 when its element is missing.
                        _cutFormatMarginBottom = XmlTool.ReadXmlNodeDouble(mp, "nettoMarks|marginBottom", 0);
                        _cutFormatMarginTop = XmlTool.ReadXmlNodeDouble(mp, "nettoMarks|marginTop", 0);
                        _cutFormatMarginRight = XmlTool.ReadXmlNodeDouble(mp, "nettoMarks|marginRight", 0);
                        _cutFormatMarginLeft = XmlTool.ReadXmlNodeDouble(mp, "nettoMarks|marginLeft", 0);

                        _hasMidLineFormat = XmlTool.ReadXmlNodeBool(mp, "bMiddleLine", false);
                        _midLineBlack = XmlTool.ReadXmlNodeInt(mp, "middleMarks|black", 0);
                        _midLineYellow = XmlTool.ReadXmlNodeInt(mp, "middleMarks|yellow", 0);
                        _midLineMagenta = XmlTool.ReadXmlNodeInt(mp, "middleMarks|magenta", 0);
                        _midLineCyan = XmlTool.ReadXmlNodeInt(mp, "middleMarks|cyan", 0);
                        _midLineIsLine = XmlTool.ReadXmlNodeBool(mp, "middleMarks|isLine", true);
                        tmp = XmlTool.ReadXmlNode(mp, "middleMarks|markPos");
                        if (tmp != string.Empty)
                            _midLineMarkPos = (MarkerType)Enum.Parse(typeof(MarkerType), tmp);

                        // PaperTint sits inside Marks, so its values are read only when Marks
                        // exists.
                        _hasPaperTintArea = XmlTool.ReadXmlNodeBool(mp, "bPaperTint", false);
                        // The paper-tint margins are stored as a rectangle: y1 is bottom, y0 is
                        // top, x1 is right, x0 is left. SaveToXML writes the same mapping, for
                        // example a left margin of 5 goes out as x0 = 5 and comes back into the
                        // left margin.
                        _papTintFormatMarginBottom = XmlTool.ReadXmlNodeDouble(mp, "PaperTint|PaperTintArea|y1", 0);
                        _papTintFormatMarginTop = XmlTool.ReadXmlNodeDouble(mp, "PaperTint|PaperTintArea|y0", 0);
                        _papTintFormatMarginRight = XmlTool.ReadXmlNodeDouble(mp, "PaperTint|PaperTintArea|x1", 0);
                        _papTintFormatMarginLeft = XmlTool.ReadXmlNodeDouble(mp, "PaperTint|PaperTintArea|x0", 0);
                        _papTintColorCyan = XmlTool.ReadXmlNodeDouble(mp, "PaperTint|PaperTintColor|cyan", 0);
                        _papTintColorMagenta = XmlTool.ReadXmlNodeDouble(mp, "PaperTint|PaperTintColor|magenta", 0);
                        _papTintColorYellow = XmlTool.ReadXmlNodeDouble(mp, "PaperTint|PaperTintColor|yellow", 0);
                        _papTintColorBlack = XmlTool.ReadXmlNodeDouble(mp, "PaperTint|PaperTintColor|black", 0);
                    }

                    // Strip is a child of the root element, beside Labels, not inside it. Because
                    // this sits inside the Labels block, the strip is read only when a Labels
                    // element exists.
                    _pluggedStrip = XmlTool.ReadXmlNodeAttributeBool(n, "Strip", "Plugged", false);
                    var sp = XmlTool.GetXmlNode(n, "Strip");
                    if (sp != null)
                    {
                        // An empty ID keeps Guid.Empty, which Validate rejects when the strip is
                        // on.
                        tmp = XmlTool.ReadXmlNode(sp, "ID");
                        // XmlConvert.ToGuid throws FormatException on text that is not a GUID.
                        // That is not an XmlException, so it is not caught here.
                        if (tmp != string.Empty)
                            _stripType = XmlConvert.ToGuid(tmp);
                        // An empty Position keeps the Top set by Reset; an unknown name throws
                        // ArgumentException out of the method.
                        tmp = XmlTool.ReadXmlNode(sp, "Position");
                        if (tmp != string.Empty)
                            _stripPosition = (QUARORIO.BasicTypes.Types.LabelStripPosition)(Enum.Parse(typeof(QUARORIO.BasicTypes.Types.LabelStripPosition), tmp));
                    }
                }
            }
            catch (XmlException xmlEx)
            {
                // The trace line reads type, method and message separated by colons, for example
                // QUARORIO.CPTypes.Workflow.WorkflowLabelsParams: LoadFromXML: followed by the
                // parser's text.
                global::System.Diagnostics.Trace.TraceError(string.Format("{0}: {1}: {2}", GetType().ToString(), "LoadFromXML", xmlEx.Message));
                // No event is raised on this path.
                return false;
            }
            // This raises the event even when FireChangedEvent is false, unlike the property
            // setters and ExternalChanged.
            if (LabelsChangedEvent != null)
                LabelsChangedEvent(this);

            // Reaching this line means the whole parse finished, since any other exception leaves
            // the method and XmlException returns false above.
            return true;
        }

        /// <summary>
        /// The layout is a LabelMarker root holding Labels (with Font and Marks inside it) and
        /// Strip. The paths read by LoadFromXML must match these element names.
        /// </summary>
        public override bool SaveToXML(ref string strXML)
        {
            try
            {
                // The using block disposes the writer whether or not writing succeeds.
                using (var xmlStringWriter = new XmlTextWriterString())
                {
                    // Every other element is nested under this root, which is closed just before
                    // the writer itself.
                    xmlStringWriter.WriteStartElement("LabelMarker");
                    // The root attribute carries _plugged. The Labels and Strip elements each
                    // carry their own Plugged attribute.
                    xmlStringWriter.WriteAttributeString("Plugged", _plugged.ToString());

                    // Labels
                    xmlStringWriter.WriteStartElement("Labels");
                    // PluggedLabel goes on Labels itself, where LoadFromXML reads it back as an
                    // attribute.
                    xmlStringWriter.WriteAttributeString("Plugged", _pluggedLabel.ToString());

                    // Enums are written by member name, and ints and bools with ToString, so a
                    // bool appears as True or False.
                    xmlStringWriter.WriteElementString("labelPos", _textPosition.ToString());
                    xmlStringWriter.WriteElementString("noOfLines", _linesNr.ToString());
                    xmlStringWriter.WriteElementString("ImageComment", _comment.ToString());
                    xmlStringWriter.WriteElementString("Calibration", _bPinterCali.ToString());
                    xmlStringWriter.WriteElementString("IccSettings", _bICC.ToString());
                    xmlStringWriter.WriteElementString("UserName", _bOwnerName.ToString());
                    xmlStringWriter.WriteElementString("OriginalFormat", _bOrigFormat.ToString());
                    xmlStringWriter.WriteElementString("NettoFormat", _bCutFormat.ToString());
                    xmlStringWriter.WriteElementString("BruttoFormat", _bImageFormat.ToString());
                    xmlStringWriter.WriteElementString("Scale", _bScale.ToString());
                    xmlStringWriter.WriteElementString("Time", _bTime.ToString());
                    xmlStringWriter.WriteElementString("Date", _bDate.ToString());
                    xmlStringWriter.WriteElementString("Checksum", _bChecksum.ToString());
                    xmlStringWriter.WriteElementString("ColorProfile", _bColorProfile.ToString());
                    xmlStringWriter.WriteElementString("ImageName", _bImageName.ToString());
                    xmlStringWriter.WriteElementString("lColorBlack", _labelBlack.ToString());
                    xmlStringWriter.WriteElementString("lColorYellow", _labelYellow.ToString());
                    xmlStringWriter.WriteElementString("lColorMagenta", _labelMagenta.ToString());
                    xmlStringWriter.WriteElementString("lColorCyan", _labelCyan.ToString());

                    // font
                    LogFontSerializer.WriteFont(_textFont, xmlStringWriter);

                    // Marks opens inside Labels and stays open until the end-element calls after
                    // the paper tint.
                    xmlStringWriter.WriteStartElement("Marks");

                    // The four on flags come first, then the raw description, then the three mark
                    // blocks and the paper tint.
                    xmlStringWriter.WriteElementString("bBruttoFrame", _hasImgFormat.ToString());
                    xmlStringWriter.WriteElementString("bNettoFrame", _hasCutFormat.ToString());
                    xmlStringWriter.WriteElementString("bMiddleLine", _hasMidLineFormat.ToString());
                    xmlStringWriter.WriteElementString("bPaperTint", _hasPaperTintArea.ToString());

                    // This string is written unescaped, so it must be well-formed XML that fits
                    // inside Marks. An empty string writes nothing.
                    xmlStringWriter.WriteRaw(_frameDescriptionNode);

                    // bruttoMarks holds the image-format mark: the channels in the order cyan,
                    // magenta, yellow, black, then isLine and markPos.
                    xmlStringWriter.WriteStartElement("bruttoMarks");
                    xmlStringWriter.WriteElementString("cyan", _imgFormatCyan.ToString());
                    xmlStringWriter.WriteElementString("magenta", _imgFormatMagenta.ToString());
                    xmlStringWriter.WriteElementString("yellow", _imgFormatYellow.ToString());
                    xmlStringWriter.WriteElementString("black", _imgFormatBlack.ToString());
                    xmlStringWriter.WriteElementString("isLine", _imgFormatIsLine.ToString());
                    xmlStringWriter.WriteElementString("markPos", _imgFormatMarkPos.ToString());
                    xmlStringWriter.WriteEndElement();

                    // Only nettoMarks carries margins, written after markPos.
                    xmlStringWriter.WriteStartElement("nettoMarks");
                    xmlStringWriter.WriteElementString("cyan", _cutFormatCyan.ToString());
                    xmlStringWriter.WriteElementString("magenta", _cutFormatMagenta.ToString());
                    xmlStringWriter.WriteElementString("yellow", _cutFormatYellow.ToString());
                    xmlStringWriter.WriteElementString("black", _cutFormatBlack.ToString());
                    xmlStringWriter.WriteElementString("isLine", _cutFormatIsLine.ToString());
                    xmlStringWriter.WriteElementString("markPos", _cutFormatMarkPos.ToString());
                    // XmlConvert.ToString writes doubles in invariant form; for example, 0.75 is
                    // written as 0.75 whatever the current culture.
                    xmlStringWriter.WriteElementString("marginLeft", XmlConvert.ToString(_cutFormatMarginLeft));
                    xmlStringWriter.WriteElementString("marginRight", XmlConvert.ToString(_cutFormatMarginRight));
                    xmlStringWriter.WriteElementString("marginTop", XmlConvert.ToString(_cutFormatMarginTop));
                    xmlStringWriter.WriteElementString("marginBottom", XmlConvert.ToString(_cutFormatMarginBottom));
                    xmlStringWriter.WriteEndElement();

                    // middleMarks repeats the bruttoMarks layout for the middle line.
                    xmlStringWriter.WriteStartElement("middleMarks");
                    xmlStringWriter.WriteElementString("cyan", _midLineCyan.ToString());
                    xmlStringWriter.WriteElementString("magenta", _midLineMagenta.ToString());
                    xmlStringWriter.WriteElementString("yellow", _midLineYellow.ToString());
                    xmlStringWriter.WriteElementString("black", _midLineBlack.ToString());
                    xmlStringWriter.WriteElementString("isLine", _midLineIsLine.ToString());
                    xmlStringWriter.WriteElementString("markPos", _midLineMarkPos.ToString());
                    xmlStringWriter.WriteEndElement();

                    // PaperTint holds PaperTintArea and PaperTintColor.
                    xmlStringWriter.WriteStartElement("PaperTint");
                    xmlStringWriter.WriteStartElement("PaperTintArea");
                    // This must stay in step with the reader: x0 = left, x1 = right, y0 = top, y1
                    // = bottom.
                    xmlStringWriter.WriteElementString("x0", XmlConvert.ToString(_papTintFormatMarginLeft));
                    xmlStringWriter.WriteElementString("x1", XmlConvert.ToString(_papTintFormatMarginRight));
                    xmlStringWriter.WriteElementString("y0", XmlConvert.ToString(_papTintFormatMarginTop));
                    xmlStringWriter.WriteElementString("y1", XmlConvert.ToString(_papTintFormatMarginBottom));
                    xmlStringWriter.WriteEndElement();

                    // The colour channels follow the same cyan, magenta, yellow, black order as
                    // the marks.
                    xmlStringWriter.WriteStartElement("PaperTintColor");
                    xmlStringWriter.WriteElementString("cyan", XmlConvert.ToString(_papTintColorCyan));
                    xmlStringWriter.WriteElementString("magenta", XmlConvert.ToString(_papTintColorMagenta));
                    xmlStringWriter.WriteElementString("yellow", XmlConvert.ToString(_papTintColorYellow));
                    xmlStringWriter.WriteElementString("black", XmlConvert.ToString(_papTintColorBlack));
                    xmlStringWriter.WriteEndElement();
                    xmlStringWriter.WriteStartElement("PaperTintColor");
                    xmlStringWriter.WriteEndElement();
                    // These three calls close PaperTint, Marks and Labels, in that order. The
                    // Strip element that follows therefore sits directly under LabelMarker.
                    xmlStringWriter.WriteEndElement();
                    xmlStringWriter.WriteEndElement();
                    xmlStringWriter.WriteEndElement();

                    // Strip
                    xmlStringWriter.WriteStartElement("Strip");
                    // Strip carries its own Plugged attribute, followed by the strip type and
                    // position.
                    xmlStringWriter.WriteAttributeString("Plugged", _pluggedStrip.ToString());

                    // Guid.ToString gives the 36-character hyphenated form, which
                    // XmlConvert.ToGuid accepts on load.
                    xmlStringWriter.WriteElementString("ID", _stripType.ToString());
                    xmlStringWriter.WriteElementString("Position", _stripPosition.ToString());
                    xmlStringWriter.WriteEndElement();
                    // This closes the LabelMarker root.
                    xmlStringWriter.WriteEndElement();

                    // Close flushes the writer, so GetXml below sees the complete document.
                    xmlStringWriter.Close();

                    // strXML is assigned only after the document is complete, so on any exception
                    // it keeps the caller's value.
                    strXML = xmlStringWriter.GetXml();
                }
            }
            catch (XmlException xmlEx)
            {
                // Only XmlException turns into a false result; other exceptions reach the caller.
                global::System.Diagnostics.Trace.TraceError(string.Format("{0}: {1}: {2}", GetType().ToString(), "SaveToXML", xmlEx.Message));
                return false;
            }

            return true;
        }

        /// <summary>
        /// A strip that is switched on needs a chosen type. Guid.Empty means no strip has been
        /// selected.
        /// </summary>
        public override bool Validate()
        {
            // Labels are not checked
            // check strip
            if (PluggedStrip)
                if (_stripType == Guid.Empty)
                    return false;

            // Reached when the strip is off or has a type; marks and paper tint are not checked
            // either.
            return true;
        }

        /// <summary>
        /// Reset returns settings to their defaults before a load. It leaves _plugged,
        /// _fireChangedEvent and event subscribers untouched, and raises no event itself.
        /// </summary>
        private void Reset()
        {
            // labels
            _pluggedLabel = false;
            // Fields are assigned directly, so no event fires during the reset.
            _pluggedStrip = false;
            _textPosition = QUARORIO.BasicTypes.Types.LabelStripPosition.Top;
            _linesNr = 1;
            _stripPosition = QUARORIO.BasicTypes.Types.LabelStripPosition.Top;
            _comment = string.Empty;
            _bPinterCali = false;
            _bICC = false;
            _bOwnerName = false;
            _bOrigFormat = false;
            _bCutFormat = false;
            _bImageFormat = false;
            _bScale = false;
            _bTime = false;
            _bDate = false;
            _bChecksum = false;
            _bColorProfile = false;
            _bImageName = false;
            // strip
            _stripType = Guid.Empty;
            // Disposing here means any Font passed to TextFont is disposed on the next
            // LoadFromXML. A caller must not keep using or sharing a Font after handing it to this
            // object.
            _textFont.Dispose();
            _textFont = new Font("Tahoma", 9f);
            _labelBlack = 100;
            _labelYellow = 0;
            _labelMagenta = 0;
            _labelCyan = 0;

            // marks
            _imgFormatBlack = 0;
            _imgFormatYellow = 0;
            _imgFormatMagenta = 0;
            _imgFormatCyan = 0;

            _cutFormatMarginBottom = 0;
            _cutFormatMarginTop = 0;
            _cutFormatMarginRight = 0;
            _cutFormatMarginLeft = 0;
            _cutFormatMagenta = 0;
            _cutFormatCyan = 0;
            _cutFormatYellow = 0;
            _cutFormatBlack = 0;

            _midLineBlack = 0;
            _midLineYellow = 0;
            _midLineMagenta = 0;
            _midLineCyan = 0;

            // All four on flags go back to false, so a load without Marks leaves every mark and
            // the paper tint switched off.
            _hasImgFormat = false;
            _hasCutFormat = false;
            _hasMidLineFormat = false;
            _hasPaperTintArea = false;

            _papTintFormatMarginBottom = 0;
            _papTintFormatMarginTop = 0;
            _papTintFormatMarginRight = 0;
            _papTintFormatMarginLeft = 0;
        }

        /// <summary>
        /// This function is called when change is made externally (from workflow)
        /// </summary>
        public void ExternalChanged()
        {
            // This honours FireChangedEvent, so callers can batch changes and then notify once
            // with this call.
            if (_fireChangedEvent && LabelsChangedEvent != null)
                LabelsChangedEvent(this);
        }

    }

}
