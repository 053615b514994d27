/*
 * Loads a wedge layout from an XML file into one mutable object: identifiers, overall size, patch
 * grid dimensions, spacing, margins, row and column names, and the ink values of measurement
 * patches and target ID patches. LoadWedge walks every node with an XmlNodeReader and matches
 * elements by name at any depth. For selected elements it stores the value and folds the element's
 * raw text into a running CRC, in document order. After the walk it checks that the required
 * elements were found and that the name counts fit the grid size. Unless told to skip it, it also
 * checks that the CRC equals the file's Checksum element, and then it derives the right and bottom
 * margins. The properties read and write the same fields that LoadWedge fills, except
 * ReadChecksum, which only LoadWedge sets.
 */
using System;
using System.Xml;
using System.Collections.Generic;
using BasicTypes = QUARORIO.BasicTypes;
using CRC = QUARORIO.Tools.CRC;


namespace QUARORIO.CPTypes.Strip
{
    /// <summary>
    /// The public setters and LoadWedge write the same fields, so a load overwrites values set
    /// earlier through the properties wherever the file supplies them, and values set afterwards
    /// replace loaded ones.
    /// </summary>
    public class WedgeProofControlWrapper
    {        
        #region ---------- Constants ----------

        /// <summary>
        /// Element names compared with reader.Name in LoadWedge; the comparison is ordinal string
        /// equality, so a file must use exactly these spellings and case.
        /// </summary>
        private class WedgeConstants
        {
            // precision of double values, needed to reproduce checksum in the checking tool
            public const string Wedge_WriteFormat = "{0:0.00}";
            public const string Wedge_WriteCulture = "en-US";

            public const string Wedge_StartElement = "Wedge";
            public const string Wedge_GUID = "GUID";
            public const string Wedge_Name = "Name";
            public const string Wedge_MeasureDeviceGUID = "MeasureDeviceGUID";
            public const string Wedge_Size = "WedgeSize";
                public const string Wedge_X = "x";
                public const string Wedge_Y = "y";
            public const string Wedge_PatchSize = "PatchSize";
                // x
                  // y
            public const string Wedge_RowsPerPage = "RowsPerWedge";
            /// <summary>
            /// Its value must equal the number of ColName elements read, just as RowsPerWedge must
            /// equal the number of RowName elements, or LoadWedge returns false.
            /// </summary>
            public const string Wedge_PatchesPerRow = "PatchesPerRow";
            /// <summary>
            /// Distance, Offset and both icColor bar sizes are read but never added to the
            /// checksum, so changing them in a file leaves its Checksum valid.
            /// </summary>
            public const string Wedge_Distance = "Distance";
                //x
                //y
            public const string Wedge_Offset = "Offset";
                // x
                // y
            public const string Wedge_IcColorUpperBar = "icColorUpperBar";
                // x
                // y
            public const string Wedge_IcColorLowerBar = "icColorLowerBar";
                // x
                // y
            public const string Wedge_ReferencePoint = "ReferencePoint";
            /// <summary>
            /// Must be read with a nonzero value before the first TargetIDPatch element, or
            /// LoadWedge stops parsing at that patch.
            /// </summary>
            public const string Wedge_NoTargetIDPatches = "noTargetIDPatches";
            public const string Wedge_TargetIDPatch = "TargetIDPatch";
                /// <summary>
                /// Wrapper for a Patch's channel values; inside TargetIDPatch the channel elements
                /// are read directly, without this wrapper.
                /// </summary>
                public const string Wedge_Ink = "Ink";
                    public const string Wedge_Patch = "Patch";
                    public const string Wedge_Cyan = "C";
                    public const string Wedge_Magenta = "M";
                    public const string Wedge_Yellow = "Y";
                    public const string Wedge_Black = "K";
                    /// <summary>
                    /// Channels 5 to 8 are stored with ChannelType.Generic_Color and this element
                    /// name passed along to SetInkValue.
                    /// </summary>
                    public const string Wedge_Channel5 = "Channel_5";
                    public const string Wedge_Channel6 = "Channel_6";
                    public const string Wedge_Channel7 = "Channel_7";
                    public const string Wedge_Channel8 = "Channel_8";
            // Patch
            //   Ink
            public const string Wedge_RowName = "RowName";
            public const string Wedge_ColName = "ColName";
            /// <summary>
            /// The checksum element's text is parsed as an unsigned 32-bit decimal and is not
            /// itself hashed.
            /// </summary>
            public const string Wedge_CheckSum = "Checksum";
        }
        #endregion

        /// <summary>
        /// Replaced by a fresh random GUID in the constructor and by the GUID element's value when
        /// a file is loaded.
        /// </summary>
        private Guid _guid;
        private string _name;
        private string _filename;
        private Guid _measureDeviceGuid;
        /// <summary>
        /// -1 until set; LoadWedge compares it with the number of RowName elements read in the same
        /// call.
        /// </summary>
        private int _rowsPerWedge;
        private int _patchesPerRow;
        private double _patchSizeX;
        private double _patchSizeY;
        private double _wedgeSizeX;
        private double _wedgeSizeY;
        private double _distanceX;
        private double _distanceY;
        private double _offsetX;
        private double _offsetY;
        /// <summary>
        /// Not read from the file: LoadWedge computes both from wedge size, offset, distance and
        /// patch size after parsing.
        /// </summary>
        private double _offsetRight;
        private double _offsetBottom;
        /// <summary>
        /// Filled from the ReferencePoint element as plain strings, with no conversion and no
        /// checksum update.
        /// </summary>
        private string _reference1;
        private string _reference2;
        private string _reference3;
        private double _icColorUpperBarSizeX;
        private double _icColorUpperBarSizeY;
        private double _icColorLowerBarSizeX;
        private double _icColorLowerBarSizeY;

        /// <summary>
        /// LoadWedge appends to these lists and does not clear them first.
        /// </summary>
        private List<string> _rowNames;
        private List<string> _colNames;

        // were not part of original wedge
        private int _numberOfPatches;
        /// <summary>
        /// Only patches that carried four to eight channel values and a name are added here.
        /// </summary>
        private List<PatchOfWedge> _patches;

        private int _numberOfTargetIdPatches;
        /// <summary>
        /// Only target ID patches that carried exactly four channel values and a name are added
        /// here.
        /// </summary>
        private List<PatchOfWedge> _targetIdPatches;

        /// <summary>
        /// Value of the file's Checksum element; if a file has none it keeps its previous value,
        /// zero on a new object.
        /// </summary>
        private uint _readChecksum;

        /// <summary>
        /// The grid counts start at -1; the Patch branch in LoadWedge stops only on zero, so these
        /// initial values do not stop patch parsing.
        /// </summary>
        public WedgeProofControlWrapper()
        {
            _guid = Guid.NewGuid();

            _rowsPerWedge = -1;
            _patchesPerRow = -1;
            _patchSizeX = 0;
            _patchSizeY = 0;
            _wedgeSizeX = 0;
            _wedgeSizeY = 0;
            _numberOfTargetIdPatches = 0;
            _rowNames = new List<string>();
            _colNames = new List<string>();

            _patches = new List<PatchOfWedge>();
            _targetIdPatches = new List<PatchOfWedge>();
        }

        #region ---------- Properties ----------        

        public Guid GUID
        {
            get { return _guid; }
            set { _guid = value; }
        }

        public string Name
        {
            get { return _name; }
            set { _name = value; }
        }

        public string Filename
        {
            get { return _filename; }
            set { _filename = value; }
        }

        /// <summary>
        /// -1 means not yet set by a caller or by LoadWedge.
        /// </summary>
        public int RowsPerWedge
        {
            get { return _rowsPerWedge; }
            set { _rowsPerWedge = value; }
        }

        public int PatchesPerRow
        {
            get { return _patchesPerRow; }
            set { _patchesPerRow = value; }
        }

        public double PatchWidth
        {
            get { return _patchSizeX; }
            set { _patchSizeX = value; }
        }

        public double PatchHeight
        {
            get { return _patchSizeY; }
            set { _patchSizeY = value; }
        }

        public double WedgeWidth
        {
            get { return _wedgeSizeX; }
            set { _wedgeSizeX = value; }
        }

        public double WedgeHeight
        {
            get { return _wedgeSizeY; }
            set { _wedgeSizeY = value; }
        }

        public double OffsetX
        {
            get { return _offsetX; }
            set { _offsetX = value; }
        }

        public double OffsetY
        {
            get { return _offsetY; }
            set { _offsetY = value; }
        }

        public int NoPatches
        {
            get { return _numberOfPatches; }
            set { _numberOfPatches = value; }
        }

        /// <summary>
        /// Assigning a new list replaces the one LoadWedge appends loaded patches to.
        /// </summary>
        public List<PatchOfWedge> Patches
        {
            get { return _patches; }
            set { _patches = value; }
        }

        public int NumberOfTargetIdPatches
        {
            get { return _numberOfTargetIdPatches; }
            set { _numberOfTargetIdPatches = value; }
        }

        /// <summary>
        /// Assigning a new list replaces the one LoadWedge appends loaded target ID patches to.
        /// </summary>
        public List<PatchOfWedge> TargetIdPatches
        {
            get { return _targetIdPatches; }
            set { _targetIdPatches = value; }
        }

        public Guid MeasureDeviceGuid
        {
            get { return _measureDeviceGuid; }
            set { _measureDeviceGuid = value; }
        }

        public List<string> RowNames
        {
            get { return _rowNames; }
            set { _rowNames = value; }
        }

        public List<string> ColNames
        {
            get { return _colNames; }
            set { _colNames = value; }
        }

        public double DistanceX
        {
            get
            { return _distanceX; }
            set
            { _distanceX = value; }
        }

        public double DistanceY
        {
            get { return _distanceY; }
            set { _distanceY = value; }
        }

        /// <summary>
        /// Overwritten at the end of every LoadWedge call, so a value set here lasts only until the
        /// next load.
        /// </summary>
        public double OffsetRight
        {
            get { return _offsetRight; }
            set { _offsetRight = value; }
        }

        /// <summary>
        /// Overwritten at the end of every LoadWedge call, like OffsetRight.
        /// </summary>
        public double OffsetBottom
        {
            get { return _offsetBottom; }
            set { _offsetBottom = value; }
        }

        public string Reference1
        {
            get { return _reference1; }
            set { _reference1 = value; }
        }

        public string Reference2
        {
            get { return _reference2; }
            set { _reference2 = value; }
        }

        public string Reference3
        {
            get { return _reference3; }
            set { _reference3 = value; }
        }

        public double IcColorUpperBarSizeX
        {
            get { return _icColorUpperBarSizeX; }
            set { _icColorUpperBarSizeX = value; }
        }

        public double IcColorUpperBarSizeY
        {
            get { return _icColorUpperBarSizeY; }
            set { _icColorUpperBarSizeY = value; }
        }

        public double IcColorLowerBarSizeX
        {
            get { return _icColorLowerBarSizeX; }
            set { _icColorLowerBarSizeX = value; }
        }

        public double IcColorLowerBarSizeY
        {
            get { return _icColorLowerBarSizeY; }
            set { _icColorLowerBarSizeY = value; }
        }

        /// <summary>
        /// Holds the value stored in the file, not the CRC computed during the load; only LoadWedge
        /// sets it.
        /// </summary>
        public uint ReadChecksum
        {
            get { return _readChecksum; }
        }
        #endregion ----- Properties -----

        /// <summary>
        /// Returns true only when all required elements were found, the name counts match the grid,
        /// and either ignoreChecksum is true or the computed CRC equals the Checksum element. When
        /// a check fails, errorMessage stays empty; on an exception it carries the exception's
        /// message, and fields written before the exception keep their new values.
        /// </summary>
        public bool LoadWedge(string filename, out string errorMessage, bool ignoreChecksum)
        {
            bool retVal = true;
            errorMessage = String.Empty;

            try
            {
                // Seed for the running CRC; each GetCRCChecksum call receives the previous result
                // and returns the next one, so texts are fed in the order they appear in the file.
                uint checksum=uint.MaxValue;

                // loading result values
                bool guidLoaded = false;
                // The checks after the loop return false at the first of these flags that is still
                // false.
                bool measureDeviceLoaded = false;
                bool wedgeNameLoaded = false;
                bool wedgeSizeLoaded = false; 
                bool patchSizeLoaded = false;
                bool rowsPerWedgeLoaded = false;
                bool patchesPerRowLoaded = false;

                // Counted per call, so validation ignores names that earlier loads left in the
                // lists.
                int noLoadedRowNames = 0;
                int noLoadedColumnNames = 0;
                // Only these three fields are reset; every other field keeps its previous value
                // unless the file supplies a new one.
                _numberOfPatches = 0; // reset
                _offsetRight = 0.0;
                _offsetBottom = 0.0;

                XmlDocument document = new XmlDocument();
                // With no resolver, external DTDs or entities referenced by the file are not
                // fetched.
                document.XmlResolver = null;
                // Default whitespace handling drops whitespace-only text between elements, which
                // the fixed Read sequences below rely on: after a start tag the next node is its
                // text or its first child element.
                document.Load(filename);
                // The first Read lands on the root element, whose name is not checked; after that
                // every node is visited in document order.
                XmlNodeReader reader = new XmlNodeReader(document.DocumentElement);

                // Each branch consumes its element's text and end tag, and this Read then moves to
                // the following node; when the document is exhausted Read returns false and the
                // checks run.
                while (reader.Read())
                {
                    if ((reader.Name == WedgeConstants.Wedge_GUID) && (reader.NodeType == XmlNodeType.Element))
                    {
                        // read GUID
                        reader.Read();
                        // Simple elements follow one pattern: Read to the text node, use Value,
                        // Read to the end tag. Malformed GUID text makes XmlConvert.ToGuid throw
                        // FormatException, which ends the load in the catch.
                        _guid = XmlConvert.ToGuid(reader.Value);
                        // The raw text is hashed, not the parsed GUID, so two spellings of one
                        // GUID, such as upper and lower case hex, are hashed as different texts.
                        checksum = CRC.CRC.GetCRCChecksum(checksum, reader.Value.ToCharArray(), (uint)reader.Value.Length);
                        guidLoaded = true;
                        reader.Read();
                    }
                    else if ((reader.Name == WedgeConstants.Wedge_Name) && (reader.NodeType == XmlNodeType.Element))
                    {
                        // Any Name element outside Patch and TargetIDPatch reaches this branch, at
                        // whatever depth; the last one read wins.
                        reader.Read();
                        _name = reader.Value;
                        checksum = CRC.CRC.GetCRCChecksum(checksum, reader.Value.ToCharArray(), (uint)reader.Value.Length);
                        wedgeNameLoaded = true;
                        reader.Read();
                    }
                    else if ((reader.Name == WedgeConstants.Wedge_MeasureDeviceGUID) && (reader.NodeType == XmlNodeType.Element))
                    {
                        reader.Read();
                        _measureDeviceGuid = XmlConvert.ToGuid(reader.Value);
                        checksum = CRC.CRC.GetCRCChecksum(checksum, reader.Value.ToCharArray(), (uint)reader.Value.Length);
                        measureDeviceLoaded = true;
                        reader.Read();
                    }
                    else if ((reader.Name == WedgeConstants.Wedge_Size) && (reader.NodeType == XmlNodeType.Element))
                    {
                        // Expects x as the first child. The reads then step through x start, x
                        // text, x end, y start, y text, y end and WedgeSize's end tag; if x is not
                        // first, nothing is read and wedgeSizeLoaded stays false.
                        reader.Read();
                        if ((reader.Name == WedgeConstants.Wedge_X) && (reader.NodeType == XmlNodeType.Element))
                        {
                            reader.Read();
                            _wedgeSizeX = XmlConvert.ToDouble(reader.Value);
                            checksum = CRC.CRC.GetCRCChecksum(checksum, reader.Value.ToCharArray(), (uint)reader.Value.Length);
                            // The first Read reaches x's end tag, the second moves to the next
                            // sibling, which must be y.
                            reader.Read();
                            reader.Read();
                            if ((reader.Name == WedgeConstants.Wedge_Y) && (reader.NodeType == XmlNodeType.Element))
                            {
                                reader.Read();
                                _wedgeSizeY = XmlConvert.ToDouble(reader.Value);
                                checksum = CRC.CRC.GetCRCChecksum(checksum, reader.Value.ToCharArray(), (uint)reader.Value.Length);
                                // Set only when both x and y were read, so a missing y fails the
                                // load.
                                wedgeSizeLoaded = true;
                                reader.Read();
                            }
                            // Moves from y's end tag to WedgeSize's end tag; if y was absent it
                            // still moves exactly one node onward.
                            reader.Read();
                        }
                    }
                    else if ((reader.Name == WedgeConstants.Wedge_PatchSize) && (reader.NodeType == XmlNodeType.Element))
                    {
                        // Same x then y stepping as WedgeSize, with both coordinate texts hashed.
                        reader.Read();
                        if ((reader.Name == WedgeConstants.Wedge_X) && (reader.NodeType == XmlNodeType.Element))
                        {
                            reader.Read();
                            _patchSizeX = XmlConvert.ToDouble(reader.Value);
                            checksum = CRC.CRC.GetCRCChecksum(checksum, reader.Value.ToCharArray(), (uint)reader.Value.Length);
                            reader.Read();
                            reader.Read();
                            if ((reader.Name == WedgeConstants.Wedge_Y) && (reader.NodeType == XmlNodeType.Element))
                            {
                                reader.Read();
                                _patchSizeY = XmlConvert.ToDouble(reader.Value);
                                checksum = CRC.CRC.GetCRCChecksum(checksum, reader.Value.ToCharArray(), (uint)reader.Value.Length);
                                patchSizeLoaded = true;
                                reader.Read();
                            }
                            reader.Read();
                        }
                    }
                    else if ((reader.Name == WedgeConstants.Wedge_RowsPerPage) && (reader.NodeType == XmlNodeType.Element))
                    {
                        reader.Read();
                        // Convert.ToInt32 uses the current culture and throws on text such as 3.0,
                        // which ends the load in the catch.
                        _rowsPerWedge = Convert.ToInt32(reader.Value);
                        checksum = CRC.CRC.GetCRCChecksum(checksum, reader.Value.ToCharArray(), (uint)reader.Value.Length);
                        rowsPerWedgeLoaded = true;
                        reader.Read();
                    }
                    else if ((reader.Name == WedgeConstants.Wedge_PatchesPerRow) && (reader.NodeType == XmlNodeType.Element))
                    {
                        reader.Read();
                        _patchesPerRow = Convert.ToInt32(reader.Value);
                        checksum = CRC.CRC.GetCRCChecksum(checksum, reader.Value.ToCharArray(), (uint)reader.Value.Length);
                        patchesPerRowLoaded = true;
                        reader.Read();
                    }
                    else if ((reader.Name == WedgeConstants.Wedge_Distance) && (reader.NodeType == XmlNodeType.Element))
                    {
                        // Distance, Offset and both icColor bars use the same x then y stepping
                        // but set no loaded flag and add nothing to the checksum; if x is not
                        // first, their fields keep their previous values.
                        reader.Read();
                        if ((reader.Name == WedgeConstants.Wedge_X) && (reader.NodeType == XmlNodeType.Element))
                        {
                            reader.Read();
                            _distanceX = XmlConvert.ToDouble(reader.Value);
                            reader.Read();
                            reader.Read();
                            if ((reader.Name == WedgeConstants.Wedge_Y) && (reader.NodeType == XmlNodeType.Element))
                            {
                                reader.Read();
                                _distanceY = XmlConvert.ToDouble(reader.Value);
                                reader.Read();
                            }
                            reader.Read();
                        }
                    }
                    else if ((reader.Name == WedgeConstants.Wedge_Offset) && (reader.NodeType == XmlNodeType.Element))
                    {
                        // OffsetX and OffsetY are the left and top margins used by the OffsetRight
                        // and OffsetBottom formulas after the loop.
                        reader.Read();
                        if ((reader.Name == WedgeConstants.Wedge_X) && (reader.NodeType == XmlNodeType.Element))
                        {
                            reader.Read();
                            _offsetX = XmlConvert.ToDouble(reader.Value);
                            reader.Read();
                            reader.Read();
                            if ((reader.Name == WedgeConstants.Wedge_Y) && (reader.NodeType == XmlNodeType.Element))
                            {
                                reader.Read();
                                _offsetY = XmlConvert.ToDouble(reader.Value);
                                reader.Read();
                            }
                            reader.Read();
                        }
                    }
                    else if ((reader.Name == WedgeConstants.Wedge_IcColorUpperBar) && (reader.NodeType == XmlNodeType.Element))
                    {
                        reader.Read();
                        if ((reader.Name == WedgeConstants.Wedge_X) && (reader.NodeType == XmlNodeType.Element))
                        {
                            reader.Read();
                            _icColorUpperBarSizeX = XmlConvert.ToDouble(reader.Value);
                            reader.Read();
                            reader.Read();
                            if ((reader.Name == WedgeConstants.Wedge_Y) && (reader.NodeType == XmlNodeType.Element))
                            {
                                reader.Read();
                                _icColorUpperBarSizeY = XmlConvert.ToDouble(reader.Value);
                                reader.Read();
                            }
                            reader.Read();
                        }
                    }
                    else if ((reader.Name == WedgeConstants.Wedge_IcColorLowerBar) && (reader.NodeType == XmlNodeType.Element))
                    {
                        reader.Read();
                        if ((reader.Name == WedgeConstants.Wedge_X) && (reader.NodeType == XmlNodeType.Element))
                        {
                            reader.Read();
                            _icColorLowerBarSizeX = XmlConvert.ToDouble(reader.Value);
                            reader.Read();
                            reader.Read();
                            if ((reader.Name == WedgeConstants.Wedge_Y) && (reader.NodeType == XmlNodeType.Element))
                            {
                                reader.Read();
                                _icColorLowerBarSizeY = XmlConvert.ToDouble(reader.Value);
                                reader.Read();
                            }
                            reader.Read();
                        }
                    }
                    else if ((reader.Name == WedgeConstants.Wedge_ReferencePoint) && (reader.NodeType == XmlNodeType.Element))
                    {
                        // Takes the Value of the node right after ReferencePoint's start tag and
                        // of every second node after it, three times; those nodes are not checked
                        // for name or type.
                        reader.Read();
                        _reference1 = reader.Value;
                        reader.Read();
                        reader.Read();
                        _reference2 = reader.Value;
                        reader.Read();
                        reader.Read();
                        _reference3 = reader.Value;
                        reader.Read();
                    }

                    else if ((reader.Name == WedgeConstants.Wedge_NoTargetIDPatches) && (reader.NodeType == XmlNodeType.Element))
                    {
                        // This count only gates the TargetIDPatch branch; it is never compared
                        // with the number of target ID patches actually added.
                        reader.Read();
                        _numberOfTargetIdPatches = Convert.ToInt32(reader.Value);
                        checksum = CRC.CRC.GetCRCChecksum(checksum, reader.Value.ToCharArray(), (uint)reader.Value.Length);
                        reader.Read();
                    }
                    else if ((reader.Name == WedgeConstants.Wedge_TargetIDPatch) && (reader.NodeType == XmlNodeType.Element))
                    {
                        // inkCount counts channel elements, not distinct channels: C, C, M and Y
                        // also reach 4.
                        int inkCount = 0;
                        bool patchNameLoaded = false;

                        // break leaves the outer read loop, so elements after this point, such as
                        // RowName, ColName or Checksum, are not parsed, and the checks below run
                        // on what was read so far.
                        if (_numberOfTargetIdPatches == 0)
                        {
                            // should not happen
                            break;
                        }

                        // Its texts are hashed whether or not the patch passes the check after the
                        // loop.
                        PatchOfWedge loadedPatch = new PatchOfWedge();

                        reader.Read();
                        // Walks the patch's children until its end tag; the channel elements sit
                        // directly under TargetIDPatch.
                        while ((reader.Name != WedgeConstants.Wedge_TargetIDPatch) || (reader.NodeType != XmlNodeType.EndElement))
                        {
                            // NodeType None means the reader ran past the end of the document,
                            // which ends this loop if the end tag never appears.
                            if (reader.NodeType == XmlNodeType.None) break;

                            if ((reader.Name == WedgeConstants.Wedge_Cyan) && (reader.NodeType == XmlNodeType.Element)) // cyan
                            {
                                reader.Read();
                                loadedPatch.Ink.SetInkValue(BasicTypes.Types.ChannelType.Cyan, XmlConvert.ToDouble(reader.Value));
                                checksum = CRC.CRC.GetCRCChecksum(checksum, reader.Value.ToCharArray(), (uint)reader.Value.Length);
                                reader.Read();
                                inkCount++;
                            }
                            else if ((reader.Name == WedgeConstants.Wedge_Magenta) && (reader.NodeType == XmlNodeType.Element)) // magenta
                            {
                                reader.Read();
                                loadedPatch.Ink.SetInkValue(BasicTypes.Types.ChannelType.Magenta, XmlConvert.ToDouble(reader.Value));
                                checksum = CRC.CRC.GetCRCChecksum(checksum, reader.Value.ToCharArray(), (uint)reader.Value.Length);
                                reader.Read();
                                inkCount++;
                            }
                            else if ((reader.Name == WedgeConstants.Wedge_Yellow) && (reader.NodeType == XmlNodeType.Element)) // yellow
                            {
                                reader.Read();
                                loadedPatch.Ink.SetInkValue(BasicTypes.Types.ChannelType.Yellow, XmlConvert.ToDouble(reader.Value));
                                checksum = CRC.CRC.GetCRCChecksum(checksum, reader.Value.ToCharArray(), (uint)reader.Value.Length);
                                reader.Read();
                                inkCount++;
                            }
                            else if ((reader.Name == WedgeConstants.Wedge_Black) && (reader.NodeType == XmlNodeType.Element)) // black
                            {
                                reader.Read();
                                loadedPatch.Ink.SetInkValue(BasicTypes.Types.ChannelType.Black, XmlConvert.ToDouble(reader.Value));
                                checksum = CRC.CRC.GetCRCChecksum(checksum, reader.Value.ToCharArray(), (uint)reader.Value.Length);
                                reader.Read();
                                inkCount++;
                            }
                            else if ((reader.Name == WedgeConstants.Wedge_Channel5) && (reader.NodeType == XmlNodeType.Element)) // Channel5
                            {
                                reader.Read();
                                loadedPatch.Ink.SetInkValue(BasicTypes.Types.ChannelType.Generic_Color, WedgeConstants.Wedge_Channel5, XmlConvert.ToDouble(reader.Value));
                                checksum = CRC.CRC.GetCRCChecksum(checksum, reader.Value.ToCharArray(), (uint)reader.Value.Length);
                                reader.Read();
                                inkCount++;
                            }
                            else if ((reader.Name == WedgeConstants.Wedge_Channel6) && (reader.NodeType == XmlNodeType.Element)) // Channel6
                            {
                                reader.Read();
                                loadedPatch.Ink.SetInkValue(BasicTypes.Types.ChannelType.Generic_Color, WedgeConstants.Wedge_Channel6, XmlConvert.ToDouble(reader.Value));
                                checksum = CRC.CRC.GetCRCChecksum(checksum, reader.Value.ToCharArray(), (uint)reader.Value.Length);
                                reader.Read();
                                inkCount++;
                            }
                            else if ((reader.Name == WedgeConstants.Wedge_Channel7) && (reader.NodeType == XmlNodeType.Element)) // Channel7
                            {
                                reader.Read();
                                loadedPatch.Ink.SetInkValue(BasicTypes.Types.ChannelType.Generic_Color, WedgeConstants.Wedge_Channel7, XmlConvert.ToDouble(reader.Value));
                                checksum = CRC.CRC.GetCRCChecksum(checksum, reader.Value.ToCharArray(), (uint)reader.Value.Length);
                                reader.Read();
                                inkCount++;
                            }
                            else if ((reader.Name == WedgeConstants.Wedge_Channel8) && (reader.NodeType == XmlNodeType.Element)) // Channel8
                            {
                                reader.Read();
                                loadedPatch.Ink.SetInkValue(BasicTypes.Types.ChannelType.Generic_Color, WedgeConstants.Wedge_Channel8, XmlConvert.ToDouble(reader.Value));
                                checksum = CRC.CRC.GetCRCChecksum(checksum, reader.Value.ToCharArray(), (uint)reader.Value.Length);
                                reader.Read();
                                inkCount++;
                            }
                            else if ((reader.Name == WedgeConstants.Wedge_Name) && (reader.NodeType == XmlNodeType.Element)) // Name
                            {
                                reader.Read();
                                loadedPatch.Name = reader.Value;
                                // The patch name is hashed together with the channel texts, in
                                // file order.
                                checksum = CRC.CRC.GetCRCChecksum(checksum, reader.Value.ToCharArray(), (uint)reader.Value.Length);
                                reader.Read();
                                patchNameLoaded = true;
                            }

                            // Moves off the end tag just reached, or past a node that no branch
                            // matched.
                            reader.Read();

                        }
                        // Exactly four channel values are required: a target ID patch with C, M,
                        // Y, K and Channel_5 counts 5 and is dropped.
                        if ((inkCount == 4) & patchNameLoaded == true)
                        {
                            _targetIdPatches.Add(loadedPatch);
                        }
                    }

                    else if ((reader.Name == WedgeConstants.Wedge_RowName) && (reader.NodeType == XmlNodeType.Element))
                    {
                        // Row names are kept in file order; only this call's count takes part in
                        // validation.
                        reader.Read();
                        noLoadedRowNames++;
                        _rowNames.Add(reader.Value);
                        checksum = CRC.CRC.GetCRCChecksum(checksum, reader.Value.ToCharArray(), (uint)reader.Value.Length);
                        reader.Read();
                    }
                    else if ((reader.Name == WedgeConstants.Wedge_ColName) && (reader.NodeType == XmlNodeType.Element))
                    {
                        // Column names are kept in file order and must total PatchesPerRow for the
                        // load to succeed.
                        reader.Read();
                        noLoadedColumnNames++;
                        _colNames.Add(reader.Value);
                        checksum = CRC.CRC.GetCRCChecksum(checksum, reader.Value.ToCharArray(), (uint)reader.Value.Length);
                        reader.Read();
                    }

                    else if ((reader.Name == WedgeConstants.Wedge_Patch) && (reader.NodeType == XmlNodeType.Element))
                    {
                        int inkCount = 0;
                        bool patchNameLoaded = false;

                        // Stops the whole parse only when a grid count was read as zero; with the
                        // constructor's -1, Patch elements placed before RowsPerWedge or
                        // PatchesPerRow are still read.
                        if ((_patchesPerRow == 0) || (_rowsPerWedge == 0))
                        {
                            // should not happen
                            break;
                        }

                        PatchOfWedge loadedPatch = new PatchOfWedge();

                        reader.Read();
                        // Walks the Patch children until the Patch end tag; the inner loop below
                        // walks the Ink children until the Ink end tag.
                        while ((reader.Name != WedgeConstants.Wedge_Patch) || (reader.NodeType != XmlNodeType.EndElement))
                        {
                            if (reader.NodeType == XmlNodeType.None) break;

                            if ((reader.Name == WedgeConstants.Wedge_Ink) && (reader.NodeType == XmlNodeType.Element))
                            {
                                reader.Read();
                                // Channel values are accepted only here inside Ink, and several
                                // Ink elements in one patch add to the same inkCount.
                                while ((reader.Name != WedgeConstants.Wedge_Ink) || (reader.NodeType != XmlNodeType.EndElement))
                                {
                                    if (reader.NodeType == XmlNodeType.None) break;

                                    if ((reader.Name == WedgeConstants.Wedge_Cyan) && (reader.NodeType == XmlNodeType.Element)) // cyan
                                    {
                                        reader.Read();
                                        loadedPatch.Ink.SetInkValue(BasicTypes.Types.ChannelType.Cyan, XmlConvert.ToDouble(reader.Value));
                                        checksum = CRC.CRC.GetCRCChecksum(checksum, reader.Value.ToCharArray(), (uint)reader.Value.Length);
                                        reader.Read();
                                        inkCount++;
                                    }
                                    else if ((reader.Name == WedgeConstants.Wedge_Magenta) && (reader.NodeType == XmlNodeType.Element)) // magenta
                                    {
                                        reader.Read();
                                        loadedPatch.Ink.SetInkValue(BasicTypes.Types.ChannelType.Magenta, XmlConvert.ToDouble(reader.Value));
                                        checksum = CRC.CRC.GetCRCChecksum(checksum, reader.Value.ToCharArray(), (uint)reader.Value.Length);
                                        reader.Read();
                                        inkCount++;
                                    }
                                    else if ((reader.Name == WedgeConstants.Wedge_Yellow) && (reader.NodeType == XmlNodeType.Element)) // yellow
                                    {
                                        reader.Read();
                                        loadedPatch.Ink.SetInkValue(BasicTypes.Types.ChannelType.Yellow, XmlConvert.ToDouble(reader.Value));
                                        checksum = CRC.CRC.GetCRCChecksum(checksum, reader.Value.ToCharArray(), (uint)reader.Value.Length);
                                        reader.Read();
                                        inkCount++;
                                    }
                                    else if ((reader.Name == WedgeConstants.Wedge_Black) && (reader.NodeType == XmlNodeType.Element)) // black
                                    {
                                        reader.Read();
                                        loadedPatch.Ink.SetInkValue(BasicTypes.Types.ChannelType.Black, XmlConvert.ToDouble(reader.Value));
                                        checksum = CRC.CRC.GetCRCChecksum(checksum, reader.Value.ToCharArray(), (uint)reader.Value.Length);
                                        reader.Read();
                                        inkCount++;
                                    }
                                    else if ((reader.Name == WedgeConstants.Wedge_Channel5) && (reader.NodeType == XmlNodeType.Element)) // Channel5
                                    {
                                        reader.Read();
                                        loadedPatch.Ink.SetInkValue(BasicTypes.Types.ChannelType.Generic_Color, WedgeConstants.Wedge_Channel5, XmlConvert.ToDouble(reader.Value));
                                        checksum = CRC.CRC.GetCRCChecksum(checksum, reader.Value.ToCharArray(), (uint)reader.Value.Length);
                                        reader.Read();
                                        inkCount++;
                                    }
                                    else if ((reader.Name == WedgeConstants.Wedge_Channel6) && (reader.NodeType == XmlNodeType.Element)) // Channel6
                                    {
                                        reader.Read();
                                        loadedPatch.Ink.SetInkValue(BasicTypes.Types.ChannelType.Generic_Color, WedgeConstants.Wedge_Channel6, XmlConvert.ToDouble(reader.Value));
                                        checksum = CRC.CRC.GetCRCChecksum(checksum, reader.Value.ToCharArray(), (uint)reader.Value.Length);
                                        reader.Read();
                                        inkCount++;
                                    }
                                    else if ((reader.Name == WedgeConstants.Wedge_Channel7) && (reader.NodeType == XmlNodeType.Element)) // Channel7
                                    {
                                        reader.Read();
                                        loadedPatch.Ink.SetInkValue(BasicTypes.Types.ChannelType.Generic_Color, WedgeConstants.Wedge_Channel7, XmlConvert.ToDouble(reader.Value));
                                        checksum = CRC.CRC.GetCRCChecksum(checksum, reader.Value.ToCharArray(), (uint)reader.Value.Length);
                                        reader.Read();
                                        inkCount++;
                                    }
                                    else if ((reader.Name == WedgeConstants.Wedge_Channel8) && (reader.NodeType == XmlNodeType.Element)) // Channel8
                                    {
                                        reader.Read();
                                        loadedPatch.Ink.SetInkValue(BasicTypes.Types.ChannelType.Generic_Color, WedgeConstants.Wedge_Channel8, XmlConvert.ToDouble(reader.Value));
                                        checksum = CRC.CRC.GetCRCChecksum(checksum, reader.Value.ToCharArray(), (uint)reader.Value.Length);
                                        reader.Read();
                                        inkCount++;
                                    }
                                    // Moves past a channel's end tag or over an unmatched node; on
                                    // reaching the Ink end tag the loop ends and the Read below
                                    // moves past it.
                                    reader.Read();
                                }
                            }
                            else if ((reader.Name == WedgeConstants.Wedge_Name) && (reader.NodeType == XmlNodeType.Element)) // Name
                            {
                                reader.Read();
                                // Name is matched only directly under Patch; a Name inside Ink is
                                // skipped by the inner loop.
                                loadedPatch.Name = reader.Value;
                                checksum = CRC.CRC.GetCRCChecksum(checksum, reader.Value.ToCharArray(), (uint)reader.Value.Length);
                                reader.Read();
                                patchNameLoaded = true;
                            }

                            reader.Read();

                        }
                        // Accepts four to eight channel values: C, M, Y, K, Channel_5 and
                        // Channel_6 give 6 and are kept, while 3 or 9 are dropped. The single &
                        // evaluates every operand but gives the same result as &&.
                        if (inkCount >= 4 & inkCount <= 8 & patchNameLoaded == true)
                        {
                            _patches.Add(loadedPatch);
                        }
                    }
                    else if ((reader.Name == WedgeConstants.Wedge_CheckSum) && (reader.NodeType == XmlNodeType.Element)) // Checksum
                    {
                        reader.Read();
                        // Convert.ToUInt32 accepts decimal 0 to 4294967295; larger or negative
                        // values throw OverflowException and fail the load.
                        _readChecksum = Convert.ToUInt32(reader.Value);
                        reader.Read();
                    }
                }

                // The checks run in this order and stop at the first failure. Absent Distance,
                // Offset, bar sizes, reference points or patches do not fail the load. Name counts
                // are compared with values from this call: RowsPerWedge 3 passes with three
                // RowName elements and fails with two. With ignoreChecksum true, a mismatch or a
                // missing Checksum element is accepted, although the CRC is still computed.
                if (!guidLoaded) retVal = false;
                else if (!measureDeviceLoaded) retVal = false;
                else if (!wedgeNameLoaded) retVal = false;
                else if (!wedgeSizeLoaded) retVal = false;
                else if (!patchSizeLoaded) retVal = false;
                else if (!rowsPerWedgeLoaded) retVal = false;
                else if (!patchesPerRowLoaded) retVal = false;
                else if (noLoadedRowNames != _rowsPerWedge) retVal = false;
                else if (noLoadedColumnNames != _patchesPerRow) retVal = false;
                else if ((checksum != _readChecksum) && (!ignoreChecksum)) retVal = false;

                // Runs even when a check above failed. Example: width 100, OffsetX 5, 10 patches
                // per row, DistanceX 1 and PatchWidth 8 give 100 - 5 - 10 * (1 + 8) = 5; a
                // distance is subtracted after every patch, including the last.
                _offsetRight = _wedgeSizeX - _offsetX - (_patchesPerRow * (_distanceX + _patchSizeX));
                // Same rule vertically: WedgeSize y 30, OffsetY 2, 3 rows, DistanceY 1 and
                // PatchHeight 6 give 30 - 2 - 3 * (1 + 6) = 7.
                _offsetBottom = _wedgeSizeY - _offsetY - (_rowsPerWedge * (_distanceY + _patchSizeY));
            }
            catch (Exception ex)
            {
                // File, XML, format and overflow errors are all handled here alike, and only the
                // message is kept; the margin formulas above are skipped in this case.
                errorMessage = ex.Message;
                retVal = false;
            }
            return retVal;
        }
    }
}
