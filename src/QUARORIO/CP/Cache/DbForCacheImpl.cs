/*
 * Gives the cache access to the system's GUI and common databases and keeps two lookup tables,
 * length-unit signs and type names, parsed from XML returned by the common database. The tables
 * are filled lazily by CheckDB, which runs only when one of the two database properties is read.
 * Until then, or while the common database is unavailable, GetUnitLength returns an empty string
 * and GetTypeName returns "unknown". Each table is built once and not reloaded. FormatLength turns
 * a length into display text with a fixed count of decimals and the matching unit sign.
 */
using System;
using System.Collections.Generic;
using System.Xml;
using QUARORIO.CPTypes.System;
using QUARORIO.Tools.XML;
using QUARORIO.Caching.Interfaces;

namespace QUARORIO.CP.Cache
{
    internal class DbForCacheImpl : QUARORIO.Caching.Interfaces.IDbForCache
    {
        private ICPDatabase _sysDB;
        /// <summary>
        /// Extra type key added to the type table after the database types, mapped to a localized
        /// combination label.
        /// </summary>
        private readonly Guid _combinationID = new Guid("934352AE-EB53-424B-93DA-240DFF5685B6");

        /// <summary>
        /// Unit ID to length sign; stays null until CheckUnits loads it.
        /// </summary>
        private Dictionary<Guid, string> _units;
        /// <summary>
        /// Type ID to name; stays null until CheckTypes loads it.
        /// </summary>
        private Dictionary<Guid, string> _types;
        private ICPSystem _cpSystem;

        public DbForCacheImpl(ICPSystem cpSystem)
        {
            _cpSystem = cpSystem;
            _sysDB = _cpSystem.SystemDB;
        }

        #region IDbForCache Members

        /// <summary>
        /// Reading this property, or the next one, is what triggers loading of the lookup tables.
        /// </summary>
        public QUARORIO.Db.IDbGUI DbForCache
        {
            get
            {
                CheckDB();
                return _sysDB.DBGUI;
            }
        }

        public QUARORIO.Db.IDbCommon DbCommonForCache
        {
            get
            {
                CheckDB();
                return _sysDB.DBCommon;
            }
        }

        /// <summary>
        /// An empty ID, an unknown ID and a not-yet-loaded table all give an empty string, which
        /// FormatLength treats as no unit.
        /// </summary>
        public string GetUnitLength(Guid unitID)
        {
            if (_units == null || unitID == Guid.Empty) { return string.Empty; }
            if (!_units.ContainsKey(unitID)) { return string.Empty; }
            return _units[unitID];
        }
        public string GetTypeName(Guid typeID)
        {
            // Falls back to "unknown" for the same three cases.
            if (_types == null || typeID == Guid.Empty) { return "unknown"; }
            if (!_types.ContainsKey(typeID)) { return "unknown"; }
            return _types[typeID];
        }
        /// <summary>
        /// Builds the integer part, the decimal separator, the fractional digits and the unit.
        /// Lengths of zero or below give "---". Fractional digits are truncated, not rounded: for
        /// 1.0625 with 3 places, the fraction 0.0625 * 1000 = 62.5 is cut to 62 and padded with one
        /// leading zero, giving "1.062" with a period separator.
        /// </summary>
        public string FormatLength(double length, int places, Guid unit, string unitSeparator)
        {
            if (length <= 0)
            {
                return "---";
            }
            else
            {

                /* vor kommasteleni
                 */
                int intLength = (int)length;
                string lengthString = intLength.ToString();
                string retStr;

                // With places of zero or below, only the integer part is kept, without a
                // separator.
                if (places > 0)
                {
                    /* Komma
                     */
                    lengthString += System.Globalization.NumberFormatInfo.CurrentInfo.NumberDecimalSeparator;

                    /* nach stellen
                     */
                    double doubleTmpLength = length - intLength;
                    doubleTmpLength = doubleTmpLength * Math.Pow(10, places);
                    intLength = (int)doubleTmpLength;
                    string tmpString = intLength.ToString();
                    int lenTmpString = tmpString.Length;

                    // Pads with leading zeros so a small fraction keeps its position after the
                    // separator.
                    if (lenTmpString < places)
                    {
                        for (int i = lenTmpString; i < places; i++)
                        {
                            lengthString += "0";
                        }
                    }
                    lengthString += tmpString;
                }

                /* Lengeneinheit  holen
                 */
                retStr = GetUnitLength(unit);

                // The separator and unit are appended only when the unit is known; a null
                // separator puts the sign right after the digits.
                if (retStr != string.Empty)
                {
                    if (unitSeparator != null)
                    {
                        lengthString += unitSeparator;
                    }
                    lengthString += retStr;
                }
                return lengthString;
            }
        }
        #endregion

        /// <summary>
        /// Each table loads independently, so one can succeed while the other stays null and is
        /// retried on the next property read.
        /// </summary>
        private void CheckDB()
        {
            CheckUnits();
            CheckTypes();
        }

        private void CheckUnits()
        {
            if (_units != null) { return; }
            // Leaves _units null so a later read tries again.
            if (_sysDB.DBCommon == null) { return; }

            /* LengthUnits holen
             */
            string retStr = string.Empty;
            if (!_sysDB.DBCommon.GetUnits(ref retStr)) { return; }
            // Created only after the query succeeds; the capacity is just an initial size.
            _units = new Dictionary<Guid, string>(2);

            XmlDocument xDoc = new XmlDocument();
            xDoc.LoadXml(retStr);

            /* TopNode liste   */
            XmlNode node = xDoc.DocumentElement;

            /* erste Nodeelemt  */
            XmlNode nodeElement = node.FirstChild;

            Guid unitID = Guid.Empty;
            string unitString = string.Empty;

            XmlNode nodeContent = null;

            // Each child of the root element is one unit, with ID and LengthSign child elements.
            while (nodeElement != null)
            {
                nodeContent = XmlTool.SelectSingleNode(nodeElement, "child::ID");
                if (nodeContent != null)
                {
                    if (!string.IsNullOrEmpty(nodeContent.InnerText))
                    {
                        // A non-empty ID must be a valid GUID string, or the Guid constructor
                        // throws.
                        unitID = new Guid(nodeContent.InnerText);
                    }
                }

                nodeContent = XmlTool.SelectSingleNode(nodeElement, "child::LengthSign");
                if (nodeContent != null)
                {
                    if (!string.IsNullOrEmpty(nodeContent.InnerText))
                    {
                        unitString = nodeContent.InnerText;
                    }
                }

                // Entries missing either field are skipped.
                if (unitID != Guid.Empty && unitString != string.Empty)
                {
                    _units.Add(unitID, unitString);
                }

                // Reset so that a field missing in one element does not take the previous
                // element's value.
                unitID = Guid.Empty;
                unitString = string.Empty;

                /* nächsten Eintrag holen
                 */
                nodeElement = nodeElement.NextSibling;
            }
        }

        private void CheckTypes()
        {
            if (_types != null) { return; }
            // Leaves _types null when the common database is unavailable, so a later call tries again.
            if (_sysDB == null || _sysDB.DBCommon == null) { return; }

            string retStr = string.Empty;
            if (!_sysDB.DBCommon.GetAllTypes(ref retStr)) { return; }
            // The XML has the same shape as the unit XML, with Name in place of LengthSign.
            _types = new Dictionary<Guid, string>(10);

            XmlDocument xDoc = new XmlDocument();
            xDoc.LoadXml(retStr);

            /* TopNode holen
             */
            XmlNode node = xDoc.DocumentElement;

            /* erste Nodeelemt  holen
             */
            XmlNode nodeElement = node.FirstChild;

            Guid typeID = Guid.Empty;
            string typeString = string.Empty;

            /* Knoten "Name" Inhalt zuweisen
             */
            XmlNode nodeContent = null;


            while (nodeElement != null)
            {
                nodeContent = XmlTool.SelectSingleNode(nodeElement, "child::ID");
                if (nodeContent != null)
                {
                    if (!string.IsNullOrEmpty(nodeContent.InnerText))
                    {
                        typeID = new Guid(nodeContent.InnerText);
                    }
                }

                nodeContent = XmlTool.SelectSingleNode(nodeElement, "child::Name");
                if (nodeContent != null)
                {
                    if (!string.IsNullOrEmpty(nodeContent.InnerText))
                    {
                        typeString = nodeContent.InnerText;
                    }
                }

                // For a repeated type ID the first name wins, and later duplicates are ignored.
                if (typeID != Guid.Empty && typeString != string.Empty && !_types.ContainsKey(typeID))
                {
                    _types.Add(typeID, typeString);
                }

                typeID = Guid.Empty;
                typeString = string.Empty;

                /* nächsten Eintrag holen
                 */
                nodeElement = nodeElement.NextSibling;
            }

            // Added after all database types have been read.
            _types.Add(_combinationID, QUARORIO.Localized.Resources.Properties.Resources.MainCache_Combination);
        }
    }
}
