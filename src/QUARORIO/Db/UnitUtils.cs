/*
 * Reads length-unit information from the database and from layout XML: the Guid the database
 * assigns to each LengthUnit, the database's default unit, and its screen-size unit. The defaults
 * come from the Defaults section of the database info through DbUtil.ReadInfo. The two mismatch
 * checks compare that stored unit ID as text against an ID taken from a layout or passed in, and a
 * missing default counts as no mismatch.
 */
using System;
using System.Collections.Generic;

using QUARORIO.BasicTypes.Types;
using QUARORIO.CPTypes.StaticFct;
using QUARORIO.CPTypes.QuarorioResult;
using QUARORIO.Tools.XML;

namespace QUARORIO.Db
{
    /// <summary>
    /// Utility class for Unit handling in DB
    /// </summary>
    public class UnitUtils
    {
        /// <summary>
        /// Get the DB-registered private unit dictionary (ID + LengthSign provided by DB)
        /// </summary>
        /// <param name="idb"></param>
        /// <returns></returns>
        public static Dictionary<LengthUnit, Guid> GetUnitsDictionary(IDbCommon idb)
        {
            Dictionary<LengthUnit, Guid> unitDictionary = new Dictionary<LengthUnit, Guid>();
            string unitXml = string.Empty;

            // Returns null rather than an empty dictionary when the unit XML can't be read or is
            // empty.
            if (!idb.GetUnits(ref unitXml) || string.IsNullOrEmpty(unitXml))
            {
                return null;
            }

            var doc = new System.Xml.XmlDocument();
            doc.LoadXml(unitXml);

            // Retrieve (translate) all enums
            System.Xml.XmlNode xn = XmlTool.GetXmlNode(doc.DocumentElement, "Unit");
            // Walks siblings from the first Unit node and stops at the first sibling with a
            // different name, so the Unit entries must be contiguous.
            while (xn != null && xn.Name == "Unit")
            {
                // ID
                string strID = XmlTool.ReadXmlNode(xn, "ID");
                Guid ID = System.Xml.XmlConvert.ToGuid(strID);

                // LengthSign
                string strSign = XmlTool.ReadXmlNode(xn, "LengthSign");
                // LengthSign is matched case-insensitively. An unknown name makes Enum.Parse
                // throw, and a repeated sign makes Dictionary.Add throw; neither exception is
                // caught here.
                LengthUnit sign = (LengthUnit)Enum.Parse(typeof(LengthUnit), strSign, true);

                unitDictionary.Add(sign, ID);

                // next unit
                xn = xn.NextSibling;
            } // while

            return unitDictionary;
        }

        private static string GetDBUnitFromLayout(string layoutXml)
        {
            var doc = new System.Xml.XmlDocument();
            doc.LoadXml(layoutXml);

            System.Xml.XmlNode xn = doc.DocumentElement;

            // Accepts either a document whose root is Layout or one with a Layout node somewhere
            // below the root.
            if (xn.Name != "Layout")
            {
                xn = XmlTool.GetXmlNode(xn, "Layout");
            }

            // UnitID
            return XmlTool.ReadXmlNode(xn, "UnitID");
        }

        private static string GetTargetDbUnit(IDbReadonly selector)
        {
            // Returns null when the Defaults/UnitID entry can't be read; otherwise it returns the
            // stored text, which may itself be empty.
            string currentDbUnitId;

            // Determine unit from current target DB
            if (!DbUtil.ReadInfo(selector, null /*lang not used*/, "Defaults", "UnitID", out currentDbUnitId))
            {
                return null;
            }

            return currentDbUnitId;
        }

        /// <summary>
        /// Compare the current DB unit with the LayoutPreview/Layout.xml file unit
        /// </summary>
        /// <param name="selector"></param>
        /// <param name="layoutXml">Layout.xml of LP/Preview of 'this' job from DB</param>
        /// <returns></returns>
        public static bool IsDBUnitMismatchInLayout(IDbReadonly selector, string layoutXml)
        {
            string currentDbUnitId = GetTargetDbUnit(selector);

            // With no stored default unit there is nothing to compare against, so no mismatch is
            // reported.
            if (string.IsNullOrEmpty(currentDbUnitId))
            {
                return false;
            }

            string unitIdFromLayout = GetDBUnitFromLayout(layoutXml);
            // The != operator compares strings ordinally and case-sensitively, so the same Guid
            // written in a different letter case counts as a mismatch.
            return currentDbUnitId != unitIdFromLayout;
        }

        /// <summary>
        /// Examine if the given unit id differs from the current unit in DB
        /// </summary>
        public static bool IsDBUnitMismatch(IDbReadonly selector, string unitId)
        {
            string currentDbUnitId = GetTargetDbUnit(selector);

            return !string.IsNullOrEmpty(currentDbUnitId) && currentDbUnitId != unitId;
        }

        public static ScreenSizeUnit GetScreenSizeUnit(IDbReadonly selector)
        {
            string screenSizeUnitString;

            if (DbUtil.ReadInfo(selector, null /*lang not used*/, "Defaults", "ScreenUnit", out screenSizeUnitString) &&
                !string.IsNullOrEmpty(screenSizeUnitString))
            {
                // Unlike the LengthSign parsing above, this Enum.Parse is case-sensitive, and an
                // unrecognised name throws to the caller. When no value is stored, the result is
                // lpi.
                return (ScreenSizeUnit)Enum.Parse(typeof(ScreenSizeUnit), screenSizeUnitString);
            }
            else
            {
                return ScreenSizeUnit.lpi;
            }
        }

        public static IQuarorioResult GetUnit(IDbReadonly selector, DbUnit unitHlp, out LengthUnit unit,
                                        out Dictionary<LengthUnit, Guid> unitList)
        {
            // Both outputs are set before the try, so callers always get a dictionary and a unit.
            // On the error path the dictionary may hold only some of the entries.
            unitList = new Dictionary<LengthUnit, Guid>();
            unit = default(LengthUnit);
            try
            {
                foreach (UnitEntry unitEntry in unitHlp.AllUnits)
                {
                    unitList.Add(unitEntry.LengthSign, unitEntry.ID);
                }

                string unitIDStr;
                if (DbUtil.ReadInfo(selector, null, "Defaults", "UnitID", out unitIDStr) && !string.IsNullOrEmpty(unitIDStr))
                {
                    Guid unitID = System.Xml.XmlConvert.ToGuid(unitIDStr);
                    // unit stays default(LengthUnit) when no UnitID is stored. A malformed Guid,
                    // or a duplicate LengthSign in AllUnits, is returned as an error result
                    // instead of escaping as an exception.
                    unit = UnitConverter.GetUnitFromID(unitID, unitList);
                }
            }
            catch (Exception e)
            {
                return QuarorioResultFactory.GetErrorFromException(e);
            }
            return QuarorioResultFactory.GetSuccess();
        }
    }
}
