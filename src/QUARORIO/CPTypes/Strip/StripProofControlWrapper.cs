/*
 * Loads a wedge description from an XML file and checks it. LoadWedge walks the document forward
 * with one XmlNodeReader and picks out elements by name. It folds chosen text values into a
 * running CRC and records the IDs, the row and column counts, and one ink entry per extra channel
 * or named additional ink of a patch. After the walk, it returns true only if all required
 * elements were seen, the counted RowName and ColName elements match RowsPerWedge and
 * PatchesPerRow, and the computed CRC equals the Checksum element. StripProofControlWrapperInk is
 * the small record stored in WrapperInks. IsPatchRowEqual compares patch names by their first
 * character.
 */
using System;
using System.Xml;
using System.Collections.Generic;
using QUARORIO.Tools.CRC;

namespace QUARORIO.CPTypes.Strip
{
    /// <summary>
    /// LoadWedge never clears WrapperInks, so a second load on the same instance adds to the
    /// entries left by the first.
    /// </summary>
    public class StripProofControlWrapper
    {
        private const string Wedge_WriteFormat = "{0:F2}";

        private const string Wedge_WriteCulture = "en-US";

        private const string Wedge_StartElement = "Wedge";

        private const string Wedge_GUID = "GUID";

        private const string Wedge_Name = "Name";

        private const string Wedge_MeasureDeviceGUID = "MeasureDeviceGUID";

        private const string Wedge_Size = "WedgeSize";

        /// <summary>
        /// Child element names expected inside WedgeSize, PatchSize, Distance, Offset and the two
        /// colour bars, with x first and y second.
        /// </summary>
        private const string Wedge_X = "x";

        private const string Wedge_Y = "y";

        private const string Wedge_PatchSize = "PatchSize";

        private const string Wedge_RowsPerPage = "RowsPerWedge";

        private const string Wedge_PatchesPerRow = "PatchesPerRow";

        private const string Wedge_Distance = "Distance";

        private const string Wedge_Offset = "Offset";

        private const string Wedge_IcColorUpperBar = "icColorUpperBar";

        private const string Wedge_IcColorLowerBar = "icColorLowerBar";

        private const string Wedge_ReferencePoint = "ReferencePoint";

        private const string Wedge_NoTargetIDPatches = "noTargetIDPatches";

        private const string Wedge_TargetIDPatch = "TargetIDPatch";

        private const string Wedge_Ink = "Ink";

        private const string Wedge_Patch = "Patch";

        /// <summary>
        /// The C, M, Y and K element names are matched both inside TargetIDPatch and inside a
        /// patch's Ink element.
        /// </summary>
        private const string Wedge_Cyan = "C";

        private const string Wedge_Magenta = "M";

        private const string Wedge_Yellow = "Y";

        private const string Wedge_Black = "K";

        /// <summary>
        /// Channels five to eight. Within an Ink element, these only add to the channel count, and
        /// a patch's extra WrapperInks entries take these names in order.
        /// </summary>
        private const string Wedge_Channel5 = "Channel_5";

        private const string Wedge_Channel6 = "Channel_6";

        private const string Wedge_Channel7 = "Channel_7";

        private const string Wedge_Channel8 = "Channel_8";

        private const string Wedge_RowName = "RowName";

        private const string Wedge_ColName = "ColName";

        private const string Wedge_CheckSum = "Checksum";

        private const string Wedge_Tint = "Tint";

        private const string Wedge_PatchIndexChannel = "PatchIndexChannel";

        private Guid _id;

        private Guid _measureDeviceGUID;

        private string _debugWedgeXml = string.Empty;

        /// <summary>
        /// -1 until a RowsPerWedge element has been read. The RowName count is later checked
        /// against it.
        /// </summary>
        private int _rowsPerWedge;

        /// <summary>
        /// Counts patches that had at least four channel values and a name. Reset to 0 at the start
        /// of each load.
        /// </summary>
        private int _noPatches;

        private int _patchesPerRow;

        /// <summary>
        /// Holds the number parsed from the Checksum element. It stays at its previous value (0 on
        /// a new instance) if that element is missing.
        /// </summary>
        private uint _readChecksum;

        private List<StripProofControlWrapperInk> _wrapperInks;

        /// <summary>
        /// Taken from the PatchIndexChannel element. LoadWedge resets it to 0, so a file without
        /// that element leaves 0 rather than the constructor's -1.
        /// </summary>
        private int _patchIndexChannel;

        public List<StripProofControlWrapperInk> WrapperInks
        {
            get
            {
                return _wrapperInks;
            }
        }

        public int PatchIndexChannel
        {
            get
            {
                return _patchIndexChannel;
            }
            set
            {
                _patchIndexChannel = value;
            }
        }

        public string WedgeXml
        {
            get
            {
                return _debugWedgeXml;
            }
        }

        public int RowsPerWedge
        {
            get
            {
                return _rowsPerWedge;
            }
            set
            {
                _rowsPerWedge = value;
            }
        }

        public Guid WedgeID
        {
            get
            {
                return _id;
            }
            set
            {
                _id = value;
            }
        }

        /// <summary>
        /// Compare this with TmpChecksum to see whether a failed load was caused by the checksum.
        /// </summary>
        public uint ReadChecksum
        {
            get
            {
                return _readChecksum;
            }
        }

        public Guid MeasureDeviceGUID
        {
            get
            {
                return _measureDeviceGUID;
            }
            set
            {
                _measureDeviceGUID = value;
            }
        }

        /// <summary>
        /// -1 in the counts means nothing has been loaded yet. A successful load always replaces
        /// both with the file's values.
        /// </summary>
        public StripProofControlWrapper()
        {
            _rowsPerWedge = -1;
            _patchesPerRow = -1;
            _patchIndexChannel = -1;
            _wrapperInks = new List<StripProofControlWrapperInk>();
        }

        /// <summary>
        /// Returns true only when the whole file passes validation. errorMessage is set only when
        /// an exception occurs, so a plain validation failure returns false with an empty message.
        /// Fields are written as they are read, so a failed load can leave some of them updated.
        /// </summary>
        public bool LoadWedge(string filename, out string errorMessage)
        {
            errorMessage = string.Empty;
            try
            {
                // The CRC starts from all bits set. Each value is chained onto the previous
                // result, so the order in which values appear in the file affects the final
                // checksum.
                uint uiCRCInitVal = uint.MaxValue;
                bool hasStartElement = false;
                bool hasGUID = false;
                bool hasMeasureDeviceGUID = false;
                bool hasName = false;
                bool hasSizeY = false;
                bool hasPatchSizeY = false;
                bool hasRowsPerWedge = false;
                bool hasPatchesPerRow = false;

                int rowCount = 0;
                int colCount = 0;
                _patchIndexChannel = 0;
                _noPatches = 0;

                XmlDocument wedgeXml = new XmlDocument();
                // With a null resolver, no external DTDs or entities are fetched while the file
                // loads.
                wedgeXml.XmlResolver = null;
                wedgeXml.Load(filename);
                // Reading starts at the root element and moves one node at a time: element start,
                // its text, element end, and so on.
                XmlNodeReader xmlNodeReader = new XmlNodeReader(wedgeXml.DocumentElement);
                while (xmlNodeReader.Read())
                {
                    // There is no continue here, so the Wedge element still goes through the other
                    // name checks. None of them match it.
                    if (xmlNodeReader.Name == Wedge_StartElement && xmlNodeReader.NodeType == XmlNodeType.Element)
                    {
                        hasStartElement = true;
                    }
                    if (((xmlNodeReader.Name == Wedge_GUID) && (xmlNodeReader.NodeType == XmlNodeType.Element)))
                    {
                        // Each leaf follows the same pattern. The first Read moves to the text
                        // node, and the second moves to the end tag, which the outer loop's Read
                        // then steps past. For example, in <GUID>x</GUID>, Value is x. A malformed
                        // GUID throws FormatException, which becomes a false result with a
                        // message.
                        xmlNodeReader.Read();
                        _id = new Guid(xmlNodeReader.Value);
                        // The checksum covers the text exactly as written, so any change in
                        // whitespace or letter case inside the value changes the CRC.
                        uiCRCInitVal = CRC.GetCRCChecksum(uiCRCInitVal, xmlNodeReader.Value.ToCharArray(), (uint)xmlNodeReader.Value.Length);
                        hasGUID = true;
                        xmlNodeReader.Read();
                        continue;
                    }
                    if (((xmlNodeReader.Name == Wedge_Name) && (xmlNodeReader.NodeType == XmlNodeType.Element)))
                    {
                        xmlNodeReader.Read();
                        uiCRCInitVal = CRC.GetCRCChecksum(uiCRCInitVal, xmlNodeReader.Value.ToCharArray(), (uint)xmlNodeReader.Value.Length);
                        hasName = true;
                        xmlNodeReader.Read();
                        continue;
                    }
                    if (((xmlNodeReader.Name == Wedge_MeasureDeviceGUID) && (xmlNodeReader.NodeType == XmlNodeType.Element)))
                    {
                        xmlNodeReader.Read();
                        _measureDeviceGUID = new Guid(xmlNodeReader.Value);
                        uiCRCInitVal = CRC.GetCRCChecksum(uiCRCInitVal, xmlNodeReader.Value.ToCharArray(), (uint)xmlNodeReader.Value.Length);
                        hasMeasureDeviceGUID = true;
                        xmlNodeReader.Read();
                        continue;
                    }
                    if (((xmlNodeReader.Name == Wedge_Size) && (xmlNodeReader.NodeType == XmlNodeType.Element)))
                    {
                        // Expects x to be the first child element. If it is not, nothing is
                        // hashed, hasSizeY stays false, and the load fails.
                        xmlNodeReader.Read();
                        if (xmlNodeReader.Name == Wedge_X && xmlNodeReader.NodeType == XmlNodeType.Element)
                        {
                            xmlNodeReader.Read();
                            uiCRCInitVal = CRC.GetCRCChecksum(uiCRCInitVal, xmlNodeReader.Value.ToCharArray(), (uint)xmlNodeReader.Value.Length);
                            xmlNodeReader.Read();
                            // These two reads step over the end tag of x and land on the start of
                            // y. That only works when x holds plain text and y directly follows
                            // it.
                            xmlNodeReader.Read();
                            if (xmlNodeReader.Name == Wedge_Y && xmlNodeReader.NodeType == XmlNodeType.Element)
                            {
                                xmlNodeReader.Read();
                                uiCRCInitVal = CRC.GetCRCChecksum(uiCRCInitVal, xmlNodeReader.Value.ToCharArray(), (uint)xmlNodeReader.Value.Length);
                                // Only y sets the flag, but x is hashed too whenever it is
                                // present.
                                hasSizeY = true;
                                xmlNodeReader.Read();
                            }
                            // Moves onto the closing WedgeSize tag, so the outer loop's next Read
                            // continues after the element.
                            xmlNodeReader.Read();
                        }
                        continue;
                    }
                    if (((xmlNodeReader.Name == Wedge_PatchSize) && (xmlNodeReader.NodeType == XmlNodeType.Element)))
                    {
                        xmlNodeReader.Read();
                        if (xmlNodeReader.Name == Wedge_X && xmlNodeReader.NodeType == XmlNodeType.Element)
                        {
                            xmlNodeReader.Read();
                            uiCRCInitVal = CRC.GetCRCChecksum(uiCRCInitVal, xmlNodeReader.Value.ToCharArray(), (uint)xmlNodeReader.Value.Length);
                            xmlNodeReader.Read();
                            xmlNodeReader.Read();
                            if (xmlNodeReader.Name == Wedge_Y && xmlNodeReader.NodeType == XmlNodeType.Element)
                            {
                                xmlNodeReader.Read();
                                uiCRCInitVal = CRC.GetCRCChecksum(uiCRCInitVal, xmlNodeReader.Value.ToCharArray(), (uint)xmlNodeReader.Value.Length);
                                hasPatchSizeY = true;
                                xmlNodeReader.Read();
                            }
                            xmlNodeReader.Read();
                        }
                        continue;
                    }
                    if (((xmlNodeReader.Name == Wedge_RowsPerPage) && (xmlNodeReader.NodeType == XmlNodeType.Element)))
                    {
                        xmlNodeReader.Read();
                        _rowsPerWedge = Convert.ToInt32(xmlNodeReader.Value);
                        uiCRCInitVal = CRC.GetCRCChecksum(uiCRCInitVal, xmlNodeReader.Value.ToCharArray(), (uint)xmlNodeReader.Value.Length);
                        hasRowsPerWedge = true;
                        xmlNodeReader.Read();
                        continue;
                    }
                    if (((xmlNodeReader.Name == Wedge_PatchesPerRow) && (xmlNodeReader.NodeType == XmlNodeType.Element)))
                    {
                        xmlNodeReader.Read();
                        _patchesPerRow = Convert.ToInt32(xmlNodeReader.Value);
                        uiCRCInitVal = CRC.GetCRCChecksum(uiCRCInitVal, xmlNodeReader.Value.ToCharArray(), (uint)xmlNodeReader.Value.Length);
                        hasPatchesPerRow = true;
                        xmlNodeReader.Read();
                        continue;
                    }
                    // Distance, Offset and the two colour bars have the same x and y shape. They
                    // are stepped over without hashing, so their values lie outside the checksum.
                    if (((xmlNodeReader.Name == Wedge_Distance) && (xmlNodeReader.NodeType == XmlNodeType.Element)))
                    {
                        xmlNodeReader.Read();
                        if (xmlNodeReader.Name == Wedge_X && xmlNodeReader.NodeType == XmlNodeType.Element)
                        {
                            xmlNodeReader.Read();
                            xmlNodeReader.Read();
                            xmlNodeReader.Read();
                            if (xmlNodeReader.Name == Wedge_Y && xmlNodeReader.NodeType == XmlNodeType.Element)
                            {
                                xmlNodeReader.Read();
                                xmlNodeReader.Read();
                            }
                            xmlNodeReader.Read();
                        }
                        continue;
                    }
                    if (((xmlNodeReader.Name == Wedge_Offset) && (xmlNodeReader.NodeType == XmlNodeType.Element)))
                    {
                        xmlNodeReader.Read();
                        if (xmlNodeReader.Name == Wedge_X && xmlNodeReader.NodeType == XmlNodeType.Element)
                        {
                            xmlNodeReader.Read();
                            xmlNodeReader.Read();
                            xmlNodeReader.Read();
                            if (xmlNodeReader.Name == Wedge_Y && xmlNodeReader.NodeType == XmlNodeType.Element)
                            {
                                xmlNodeReader.Read();
                                xmlNodeReader.Read();
                            }
                            xmlNodeReader.Read();
                        }
                        continue;
                    }
                    if (((xmlNodeReader.Name == Wedge_IcColorUpperBar) && (xmlNodeReader.NodeType == XmlNodeType.Element)))
                    {
                        xmlNodeReader.Read();
                        if (xmlNodeReader.Name == Wedge_X && xmlNodeReader.NodeType == XmlNodeType.Element)
                        {
                            xmlNodeReader.Read();
                            xmlNodeReader.Read();
                            xmlNodeReader.Read();
                            if (xmlNodeReader.Name == Wedge_Y && xmlNodeReader.NodeType == XmlNodeType.Element)
                            {
                                xmlNodeReader.Read();
                                xmlNodeReader.Read();
                            }
                            xmlNodeReader.Read();
                        }
                        continue;
                    }
                    if (((xmlNodeReader.Name == Wedge_IcColorLowerBar) && (xmlNodeReader.NodeType == XmlNodeType.Element)))
                    {
                        xmlNodeReader.Read();
                        if (xmlNodeReader.Name == Wedge_X && xmlNodeReader.NodeType == XmlNodeType.Element)
                        {
                            xmlNodeReader.Read();
                            xmlNodeReader.Read();
                            xmlNodeReader.Read();
                            if (xmlNodeReader.Name == Wedge_Y && xmlNodeReader.NodeType == XmlNodeType.Element)
                            {
                                xmlNodeReader.Read();
                                xmlNodeReader.Read();
                            }
                            xmlNodeReader.Read();
                        }
                        continue;
                    }
                    if (((xmlNodeReader.Name == Wedge_ReferencePoint) && (xmlNodeReader.NodeType == XmlNodeType.Element)))
                    {
                        // Skips exactly six nodes, which fits a ReferencePoint with two text-only
                        // children. Its values are neither stored nor hashed.
                        xmlNodeReader.Read();
                        xmlNodeReader.Read();
                        xmlNodeReader.Read();
                        xmlNodeReader.Read();
                        xmlNodeReader.Read();
                        xmlNodeReader.Read();
                        continue;
                    }
                    if (((xmlNodeReader.Name == Wedge_NoTargetIDPatches) && (xmlNodeReader.NodeType == XmlNodeType.Element)))
                    {
                        // The value is hashed but not stored anywhere.
                        xmlNodeReader.Read();
                        uiCRCInitVal = CRC.GetCRCChecksum(uiCRCInitVal, xmlNodeReader.Value.ToCharArray(), (uint)xmlNodeReader.Value.Length);
                        xmlNodeReader.Read();
                        continue;
                    }
                    if (((xmlNodeReader.Name == Wedge_TargetIDPatch) && (xmlNodeReader.NodeType == XmlNodeType.Element)))
                    {
                        // Reads until the matching TargetIDPatch end tag. Every channel value and
                        // Name inside it is hashed, and any other node is stepped over by the Read
                        // at the bottom of the loop.
                        xmlNodeReader.Read(); // read element
                        while (xmlNodeReader.Name != Wedge_TargetIDPatch ||
                            xmlNodeReader.NodeType != XmlNodeType.EndElement)
                        {
                            // NodeType None marks the end of input. Leaving here avoids an endless
                            // loop when the end tag is missing.
                            if (xmlNodeReader.NodeType == XmlNodeType.None)
                            {
                                break;
                            }
                            if (((xmlNodeReader.Name == Wedge_Cyan) && (xmlNodeReader.NodeType == XmlNodeType.Element)))
                            {
                                xmlNodeReader.Read();
                                uiCRCInitVal = CRC.GetCRCChecksum(uiCRCInitVal, xmlNodeReader.Value.ToCharArray(), (uint)xmlNodeReader.Value.Length);
                                xmlNodeReader.Read();
                            }
                            else if (((xmlNodeReader.Name == Wedge_Magenta) && (xmlNodeReader.NodeType == XmlNodeType.Element)))
                            {
                                xmlNodeReader.Read();
                                uiCRCInitVal = CRC.GetCRCChecksum(uiCRCInitVal, xmlNodeReader.Value.ToCharArray(), (uint)xmlNodeReader.Value.Length);
                                xmlNodeReader.Read();
                            }
                            else if (((xmlNodeReader.Name == Wedge_Yellow) && (xmlNodeReader.NodeType == XmlNodeType.Element)))
                            {
                                xmlNodeReader.Read();
                                uiCRCInitVal = CRC.GetCRCChecksum(uiCRCInitVal, xmlNodeReader.Value.ToCharArray(), (uint)xmlNodeReader.Value.Length);
                                xmlNodeReader.Read();
                            }
                            else if (((xmlNodeReader.Name == Wedge_Black) && (xmlNodeReader.NodeType == XmlNodeType.Element)))
                            {
                                xmlNodeReader.Read();
                                uiCRCInitVal = CRC.GetCRCChecksum(uiCRCInitVal, xmlNodeReader.Value.ToCharArray(), (uint)xmlNodeReader.Value.Length);
                                xmlNodeReader.Read();
                            }
                            else if (((xmlNodeReader.Name == Wedge_Channel5) && (xmlNodeReader.NodeType == XmlNodeType.Element)))
                            {
                                xmlNodeReader.Read();
                                uiCRCInitVal = CRC.GetCRCChecksum(uiCRCInitVal, xmlNodeReader.Value.ToCharArray(), (uint)xmlNodeReader.Value.Length);
                                xmlNodeReader.Read();
                            }
                            else if (((xmlNodeReader.Name == Wedge_Channel6) && (xmlNodeReader.NodeType == XmlNodeType.Element)))
                            {
                                xmlNodeReader.Read();
                                uiCRCInitVal = CRC.GetCRCChecksum(uiCRCInitVal, xmlNodeReader.Value.ToCharArray(), (uint)xmlNodeReader.Value.Length);
                                xmlNodeReader.Read();
                            }
                            else if (((xmlNodeReader.Name == Wedge_Channel7) && (xmlNodeReader.NodeType == XmlNodeType.Element)))
                            {
                                xmlNodeReader.Read();
                                uiCRCInitVal = CRC.GetCRCChecksum(uiCRCInitVal, xmlNodeReader.Value.ToCharArray(), (uint)xmlNodeReader.Value.Length);
                                xmlNodeReader.Read();
                            }
                            else if (((xmlNodeReader.Name == Wedge_Channel8) && (xmlNodeReader.NodeType == XmlNodeType.Element)))
                            {
                                xmlNodeReader.Read();
                                uiCRCInitVal = CRC.GetCRCChecksum(uiCRCInitVal, xmlNodeReader.Value.ToCharArray(), (uint)xmlNodeReader.Value.Length);
                                xmlNodeReader.Read();
                            }
                            else if (((xmlNodeReader.Name == Wedge_Name) && (xmlNodeReader.NodeType == XmlNodeType.Element)))
                            {
                                xmlNodeReader.Read();
                                uiCRCInitVal = CRC.GetCRCChecksum(uiCRCInitVal, xmlNodeReader.Value.ToCharArray(), (uint)xmlNodeReader.Value.Length);
                                xmlNodeReader.Read();
                            }

                            xmlNodeReader.Read();
                        }
                        continue;
                    }
                    if (((xmlNodeReader.Name == Wedge_RowName) && (xmlNodeReader.NodeType == XmlNodeType.Element)))
                    {
                        xmlNodeReader.Read();
                        // Every RowName anywhere in the file adds one, and the total must equal
                        // RowsPerWedge at the end.
                        rowCount++; //+1 row
                        uiCRCInitVal = CRC.GetCRCChecksum(uiCRCInitVal, xmlNodeReader.Value.ToCharArray(), (uint)xmlNodeReader.Value.Length);
                        xmlNodeReader.Read();
                        continue;
                    }
                    if (((xmlNodeReader.Name == Wedge_ColName) && (xmlNodeReader.NodeType == XmlNodeType.Element)))
                    {
                        xmlNodeReader.Read();
                        // Every ColName adds one, and the total must equal PatchesPerRow at the
                        // end.
                        colCount++;	//+1 col
                        uiCRCInitVal = CRC.GetCRCChecksum(uiCRCInitVal, xmlNodeReader.Value.ToCharArray(), (uint)xmlNodeReader.Value.Length);
                        xmlNodeReader.Read();
                        continue;
                    }
                    if (((xmlNodeReader.Name == Wedge_PatchIndexChannel) && (xmlNodeReader.NodeType == XmlNodeType.Element)))
                    {
                        xmlNodeReader.Read();
                        // int.Parse throws on non-numeric text, which turns the load into a false
                        // result. This value is not hashed.
                        _patchIndexChannel = int.Parse(xmlNodeReader.Value);
                        xmlNodeReader.Read();
                        continue;
                    }
                    if (((xmlNodeReader.Name == Wedge_Patch) && (xmlNodeReader.NodeType == XmlNodeType.Element)))
                    {
                        int noInks = 0;
                        bool hasPatchName = false;
                        string additionalInkName = null;
                        float? additionalInkTint = null;
                        string patchName = string.Empty;

                        // A zero count stops the whole walk, not just this patch, so later
                        // elements such as Checksum are never read. A count of -1, meaning not yet
                        // read, does not stop it.
                        if (_patchesPerRow == 0 || _rowsPerWedge == 0)
                        {
                            break;
                        }

                        xmlNodeReader.Read();
                        // Walks the patch's children until its end tag. Ink elements and the patch
                        // Name are handled here, and anything else is skipped.
                        while (((xmlNodeReader.Name != Wedge_Patch) || (xmlNodeReader.NodeType != XmlNodeType.EndElement)))
                        {
                            if (xmlNodeReader.NodeType == XmlNodeType.None)
                            {
                                break;
                            }
                            // Each channel element inside Ink adds one to noInks, and its text is
                            // hashed. A Name and Tint inside Ink describe an additional ink, which
                            // is neither counted nor hashed.
                            if (((xmlNodeReader.Name == Wedge_Ink) && (xmlNodeReader.NodeType == XmlNodeType.Element)))
                            {
                                xmlNodeReader.Read();

                                while (((xmlNodeReader.Name != Wedge_Ink) || (xmlNodeReader.NodeType != XmlNodeType.EndElement)))
                                {
                                    if (xmlNodeReader.NodeType == XmlNodeType.None)
                                    {
                                        break;
                                    }
                                    if (((xmlNodeReader.Name == Wedge_Cyan) && (xmlNodeReader.NodeType == XmlNodeType.Element)))
                                    {
                                        xmlNodeReader.Read();
                                        uiCRCInitVal = CRC.GetCRCChecksum(uiCRCInitVal, xmlNodeReader.Value.ToCharArray(), (uint)xmlNodeReader.Value.Length);
                                        xmlNodeReader.Read();
                                        // The count is by occurrences, so a repeated channel
                                        // element is counted twice.
                                        noInks++;
                                    }
                                    else if (((xmlNodeReader.Name == Wedge_Magenta) && (xmlNodeReader.NodeType == XmlNodeType.Element)))
                                    {
                                        xmlNodeReader.Read();
                                        uiCRCInitVal = CRC.GetCRCChecksum(uiCRCInitVal, xmlNodeReader.Value.ToCharArray(), (uint)xmlNodeReader.Value.Length);
                                        xmlNodeReader.Read();
                                        noInks++;
                                    }
                                    else if (((xmlNodeReader.Name == Wedge_Yellow) && (xmlNodeReader.NodeType == XmlNodeType.Element)))
                                    {
                                        xmlNodeReader.Read();
                                        uiCRCInitVal = CRC.GetCRCChecksum(uiCRCInitVal, xmlNodeReader.Value.ToCharArray(), (uint)xmlNodeReader.Value.Length);
                                        xmlNodeReader.Read();
                                        noInks++;
                                    }
                                    else if (((xmlNodeReader.Name == Wedge_Black) && (xmlNodeReader.NodeType == XmlNodeType.Element)))
                                    {
                                        xmlNodeReader.Read();
                                        uiCRCInitVal = CRC.GetCRCChecksum(uiCRCInitVal, xmlNodeReader.Value.ToCharArray(), (uint)xmlNodeReader.Value.Length);
                                        xmlNodeReader.Read();
                                        noInks++;
                                    }
                                    else if (((xmlNodeReader.Name == Wedge_Channel5) && (xmlNodeReader.NodeType == XmlNodeType.Element)))
                                    {
                                        xmlNodeReader.Read();
                                        uiCRCInitVal = CRC.GetCRCChecksum(uiCRCInitVal, xmlNodeReader.Value.ToCharArray(), (uint)xmlNodeReader.Value.Length);
                                        xmlNodeReader.Read();
                                        noInks++;
                                    }
                                    else if (((xmlNodeReader.Name == Wedge_Channel6) && (xmlNodeReader.NodeType == XmlNodeType.Element)))
                                    {
                                        xmlNodeReader.Read();
                                        uiCRCInitVal = CRC.GetCRCChecksum(uiCRCInitVal, xmlNodeReader.Value.ToCharArray(), (uint)xmlNodeReader.Value.Length);
                                        xmlNodeReader.Read();
                                        noInks++;
                                    }
                                    else if (((xmlNodeReader.Name == Wedge_Channel7) && (xmlNodeReader.NodeType == XmlNodeType.Element)))
                                    {
                                        xmlNodeReader.Read();
                                        uiCRCInitVal = CRC.GetCRCChecksum(uiCRCInitVal, xmlNodeReader.Value.ToCharArray(), (uint)xmlNodeReader.Value.Length);
                                        xmlNodeReader.Read();
                                        noInks++;
                                    }
                                    else if (((xmlNodeReader.Name == Wedge_Channel8) && (xmlNodeReader.NodeType == XmlNodeType.Element)))
                                    {
                                        xmlNodeReader.Read();
                                        uiCRCInitVal = CRC.GetCRCChecksum(uiCRCInitVal, xmlNodeReader.Value.ToCharArray(), (uint)xmlNodeReader.Value.Length);
                                        xmlNodeReader.Read();
                                        noInks++;
                                    }
                                    else if (((xmlNodeReader.Name == Wedge_Name) && (xmlNodeReader.NodeType == XmlNodeType.Element)))
                                    {
                                        xmlNodeReader.Read();
                                        // Several Ink elements with a Name in the same patch
                                        // overwrite each other, so only the last name is kept.
                                        additionalInkName = xmlNodeReader.Value;
                                        xmlNodeReader.Read();
                                    }
                                    else if (((xmlNodeReader.Name == Wedge_Tint) && (xmlNodeReader.NodeType == XmlNodeType.Element)))
                                    {
                                        xmlNodeReader.Read();
                                        // XmlConvert reads culture-independent XML number text,
                                        // for example "50.5" gives 50.5.
                                        additionalInkTint = (float)XmlConvert.ToDouble(xmlNodeReader.Value);
                                        xmlNodeReader.Read();
                                    }

                                    // Steps past the current node, which is usually the end tag of
                                    // the channel element just read.
                                    xmlNodeReader.Read();
                                }
                            }
                            else if (((xmlNodeReader.Name == Wedge_Name) && (xmlNodeReader.NodeType == XmlNodeType.Element)))
                            {
                                // A Name placed directly under Patch is the patch name. It is
                                // hashed, and it labels every WrapperInks entry made for this
                                // patch.
                                xmlNodeReader.Read();
                                patchName = xmlNodeReader.Value;
                                uiCRCInitVal = CRC.GetCRCChecksum(uiCRCInitVal, xmlNodeReader.Value.ToCharArray(), (uint)xmlNodeReader.Value.Length);
                                xmlNodeReader.Read();
                                hasPatchName = true;
                            }

                            xmlNodeReader.Read();
                        }
                        // Entries are made only for channels beyond the fourth, each with tint
                        // 100. For example, noInks 6 adds Channel_5 and Channel_6, while noInks 4
                        // adds nothing but still counts the patch.
                        if (((noInks >= 4)) && hasPatchName)
                        {
                            if (noInks > 4)
                            {
                                StripProofControlWrapperInk WrapperInk = new StripProofControlWrapperInk(Wedge_Channel5, 100);
                                WrapperInk.PatchName = patchName;
                                _wrapperInks.Add(WrapperInk);
                            }
                            if (noInks > 5)
                            {
                                StripProofControlWrapperInk WrapperInk = new StripProofControlWrapperInk(Wedge_Channel6, 100);
                                WrapperInk.PatchName = patchName;
                                _wrapperInks.Add(WrapperInk);
                            }
                            if (noInks > 6)
                            {
                                StripProofControlWrapperInk WrapperInk = new StripProofControlWrapperInk(Wedge_Channel7, 100);
                                WrapperInk.PatchName = patchName;
                                _wrapperInks.Add(WrapperInk);
                            }
                            if (noInks > 7)
                            {
                                StripProofControlWrapperInk WrapperInk = new StripProofControlWrapperInk(Wedge_Channel8, 100);
                                WrapperInk.PatchName = patchName;
                                _wrapperInks.Add(WrapperInk);
                            }
                            _noPatches++;
                        }
                        // The additional ink is added even when the channel check above failed, as
                        // long as both its Name and its Tint were found in this patch.
                        if (additionalInkName != null && additionalInkTint != null)
                        {
                            StripProofControlWrapperInk WrapperInk = new StripProofControlWrapperInk(additionalInkName, (float)additionalInkTint);
                            WrapperInk.PatchName = patchName;
                            _wrapperInks.Add(WrapperInk);
                        }
                        continue;
                    }
                    if (((xmlNodeReader.Name == Wedge_CheckSum) && (xmlNodeReader.NodeType == XmlNodeType.Element)))
                    {
                        xmlNodeReader.Read();
                        // Convert.ToUInt32 parses decimal text. The checksum value itself is not
                        // folded into the CRC.
                        _readChecksum = Convert.ToUInt32(xmlNodeReader.Value);
                        xmlNodeReader.Read();
                        continue;
                    }
                }
                // Set before the checks below, so the computed CRC can still be read after a
                // validation failure. It is not set when an exception is thrown.
                TmpChecksum = uiCRCInitVal;
                // The checks run in a fixed order, and the first one that fails returns false
                // without setting a message.
                if (!hasStartElement)
                {
                    return false;
                }
                if ((!hasGUID || !hasMeasureDeviceGUID))
                {
                    return false;
                }
                if (!hasName)
                {
                    return false;
                }
                if (!hasSizeY)
                {
                    return false;
                }
                if (!hasPatchSizeY)
                {
                    return false;
                }
                if (!hasRowsPerWedge)
                {
                    return false;
                }
                if (!hasPatchesPerRow)
                {
                    return false;
                }
                // For example, RowsPerWedge 3 needs exactly three RowName elements. Two or four of
                // them fail the load even when the checksum matches.
                if (rowCount != _rowsPerWedge)
                {
                    return false;
                }
                if (colCount != _patchesPerRow)
                {
                    return false;
                }
                // Last check, so a checksum mismatch is reported only when the structure is
                // otherwise complete.
                if (uiCRCInitVal != _readChecksum)
                {
                    return false;
                }

                return true;
            }
            catch (Exception ex)
            {
                // Exception text from loading or parsing, such as a malformed GUID or number, is
                // passed back to the caller.
                errorMessage = ex.Message;
                return false;
            }

        }

        /// <summary>
        /// The CRC computed by the most recent load that finished walking the file, whether or not
        /// it passed validation.
        /// </summary>
        public uint TmpChecksum { get; set; }

        /// <summary>
        /// Compares only the first character, ignoring case. "A1" and "a12" match, "A1" and "B1" do
        /// not, and "AA1" and "AB1" match. A null or empty name on either side gives false.
        /// </summary>
        public static bool IsPatchRowEqual(string patchName1, string patchName2)
        { // patch names have format: RowNameColName; e.g. A1, B4 etc.
            if (string.IsNullOrEmpty(patchName1))
            {
                return false;
            }
            if (string.IsNullOrEmpty(patchName2))
            {
                return false;
            }

            return patchName1.Substring(0, 1).ToLower() == (string)patchName2.Substring(0, 1).ToLower();
        }
    }

    /// <summary>
    /// One ink entry of a patch. For extra channels, Name holds the channel element name and Tint
    /// is 100. For an additional ink, both come from the Ink element.
    /// </summary>
    public class StripProofControlWrapperInk
    {
        private string _name;

        private float _tint;

        private string _patchName;

        public string PatchName
        {
            get
            {
                return _patchName;
            }
            set
            {
                _patchName = value;
            }
        }

        public string Name
        {
            get
            {
                return _name;
            }
            set
            {
                _name = value;
            }
        }

        public float Tint
        {
            get
            {
                return _tint;
            }
            set
            {
                _tint = value;
            }
        }

        /// <summary>
        /// PatchName is not set here. LoadWedge assigns it right after construction.
        /// </summary>
        public StripProofControlWrapperInk(string name, float tint)
        {
            _name = name;
            _tint = tint;
        }
    }
}
