/*
 * Static helpers for cutting blades. GetStringForBlade resolves a blade's display name from
 * CuttingPrinterDefaults.xml under the suite's app data path and falls back to built-in names.
 * GetDefaultList lists every BladeType value. IsImageChannelAKnifeChannel tells whether an image
 * channel name marks cut data, using a list that the static constructor fills with the single name
 * CutContour.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Xml;
using QUARORIO.BasicTools;

namespace QUARORIO.CPTypes.Printer.Cutting
{
    public static class Blades
    {

        /// <summary>
        /// this will be used to know what sort of colors we'll look for, for cutting commands, when building XPS file
        /// </summary>
        private static IList<string> s_channelNamesForKnifeChannels;
        
        #region initialize

        static Blades()
        {
            s_channelNamesForKnifeChannels = new List<string>();
            s_channelNamesForKnifeChannels.Add("CutContour");
        }

        #endregion

        #region Public Methods

        /// <summary>
        /// Reads blade names from the defaults file such as creasing tool
        /// </summary>
        public static string GetStringForBlade(this BladeType blade)
        {
            String result = String.Empty;
            // The enum member name, for example blade3, is matched against the CurrentBlade child
            // text in the XML.
            string bladeItemName = blade.ToString(); // blade1

            String defaultsFileLocation = Path.Combine(SoftwareSuiteEnvironment.GetAppDataPathForSuite(), @"PrinterSettings\CuttingPrinterDefaults.xml");

            // The file is read on every call. A missing file or malformed XML throws here or in
            // LoadXml, so the built-in names below are not reached.
            string printerDefaultsContents = File.ReadAllText(defaultsFileLocation);

            XmlDocument xmlDoc = new XmlDocument();
            xmlDoc.LoadXml(printerDefaultsContents);

            // Selects the first defaults entry whose CurrentBlade equals the member name; its
            // CurrentBladeName text becomes the result when present and non-empty.
            String xPath = "/Printers/Defaults/InterfaceSerializerOfIcpCuttingSettings[CurrentBlade = '" + bladeItemName + "']";
            XmlNode node = xmlDoc.SelectSingleNode(xPath);

            xPath = "CurrentBladeName";
            XmlNode valueNode = node != null ? node.SelectSingleNode(xPath) : null;

            if (valueNode != null && !String.IsNullOrEmpty(valueNode.InnerText))
            {
                result = valueNode.InnerText;
            }
            else
            {
                // default values, if file is corrupt or something
                switch (blade)
                {
                    // Only blade1 to blade10 have fallback names; Soft and Roland_AutomaticBlade
                    // return an empty string when the file gives no name.
                    case BladeType.blade1:
                        result = "Creasing Tool";
                        break;
                    case BladeType.blade2:
                        result = "Carbide Cutting Blade";
                        break;
                    case BladeType.blade3:
                        result = "45°/.25 Offset Blade";
                        break;
                    case BladeType.blade4:
                        result = "60°/.50 Offset Blade";
                        break;
                    case BladeType.blade5:
                        result = "Perforation";
                        break;
                    case BladeType.blade6:
                        result = "Custom 2";
                        break;
                    case BladeType.blade7:
                        result = "Custom 3";
                        break;
                    case BladeType.blade8:
                        result = "Custom 4";
                        break;
                    case BladeType.blade9:
                        result = "Custom 5";
                        break;
                    case BladeType.blade10:
                        result = "Custom 6";
                        break;
                }
            }

            return result;
        }

        /// <summary>
        /// Gets default list of blades
        /// </summary>
        public static IList<BladeType> GetDefaultList()
        {
            // Enum.GetValues returns the values sorted by value, so the list runs from blade1 (1)
            // to Roland_AutomaticBlade (12), twelve entries in all.
            Array bladeTypeList = Enum.GetValues(typeof(BladeType));

            IList<BladeType> bladeList = new List<BladeType>();

            for (int i = 0; i < bladeTypeList.GetLength(0); i++)
            {
                bladeList.Add((BladeType)bladeTypeList.GetValue(i));
            }

            return bladeList;
        }

        #region Proof Pipeline Related - Hardcoded for cut for now

        public static bool IsImageChannelAKnifeChannel(string channelName)
        {
            // An exact, case-sensitive match, so "cutcontour" or a null name gives false.
            if (s_channelNamesForKnifeChannels.Contains(channelName))
            {
                return true;
            }

            return false;
        }

        #endregion
        
        #endregion

        #region Types

        /// <summary>
        /// Members are numbered 1 to 12 with no zero member, so default(BladeType) matches no XML
        /// name and gets no fallback text.
        /// </summary>
        public enum BladeType
        {
            blade1 = 1,
            blade2 = 2,
            blade3 = 3,
            blade4 = 4,
            blade5 = 5,
            blade6 = 6,
            blade7 = 7,
            blade8 = 8,
            blade9 = 9,
            blade10 = 10,
            Soft = 11,
            Roland_AutomaticBlade = 12
        }

        #endregion
    }
}
