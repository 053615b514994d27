using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Xml;

using QUARORIO.BasicTypes.Definitions;
using QUARORIO.Caching.Interfaces;
using QUARORIO.CP.SpotColors;
using QUARORIO.CPInterop;
using QUARORIO.CPTypes.System;
using QUARORIO.Tools.XML;

using ColorDefinition = QUARORIO.CPTypes.ColorDefinition.ColorDefinition;

namespace QUARORIO.Db
{
    /// <summary>
    /// Access to the spot colour databases (db3 files) through the spot colour engine of the
    /// interop: sets, their colours as ColorDefinition, measurement, transfer and gradation.
    /// Colours come from the engine as ColorDefinition XML.
    /// </summary>
    internal sealed class SpotDb3Connector : IDb3Connector
    {
        private readonly IInterop _interop;

        private SpotDb3Connector(IInterop interop)
        {
            _interop = interop;
        }

        public static IDb3Connector Create(IInterop interop)
        {
            return new SpotDb3Connector(interop);
        }

        private IInteropSpotColor Engine
        {
            get { return _interop.SpotColorDB; }
        }

        public List<ColorDefinition> GetAllColors(ISpotSetItem item)
        {
            return ReadColors(Engine.SearchColors(SpotAccessDescriptor.CreateRegular(item.SpotDBSource), item.InternalSetName));
        }

        public bool IsSpotSetCalibrated(string dbPath, string setName, out bool calibrated)
        {
            calibrated = false;
            foreach (ISpotSetItem set in Engine.GetSpotSetsWithType(SpotAccessDescriptor.CreateRegular(dbPath)) ?? new List<ISpotSetItem>())
            {
                if (set.InternalSetName == setName || set.Name == setName)
                {
                    calibrated = set.Calibrated;
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// The colour of the set, or null when the set has no colour of that name.
        /// </summary>
        public ColorDefinition GetColor(string colorName, ISpotSetItem item, string gamutFile)
        {
            List<ColorDefinition> colors = ReadColors(Engine.GetSpotColor(SpotAccessDescriptor.CreateRegular(item.SpotDBSource), item.InternalSetName, gamutFile, colorName));
            return colors.Count > 0 ? colors[0] : null;
        }

        /// <summary>
        /// The colour from the first set in the list that has it; null when none has.
        /// </summary>
        public ColorDefinition SearchColor(string colorName, List<ISpotSetItem> setList, IColorDefinitionAdmin cxfColor, string gamutFile)
        {
            foreach (ISpotSetItem set in setList ?? new List<ISpotSetItem>())
            {
                ColorDefinition color = GetColor(colorName, set, gamutFile);
                if (color != null)
                    return color;
            }
            return null;
        }

        /// <summary>
        /// As above, but the sets named colorSetName are searched first.
        /// </summary>
        public ColorDefinition SearchColor(string colorName, string colorSetName, List<ISpotSetItem> setList, IColorDefinitionAdmin cxfColor, string gamutFile)
        {
            var ordered = new List<ISpotSetItem>();
            foreach (ISpotSetItem set in setList ?? new List<ISpotSetItem>())
            {
                if (set.Name == colorSetName || set.InternalSetName == colorSetName)
                    ordered.Insert(0, set);
                else
                    ordered.Add(set);
            }
            return SearchColor(colorName, ordered, cxfColor, gamutFile);
        }

        public List<string> GetColorNames(string dbPath, string setName)
        {
            var names = new List<string>();
            foreach (ColorDefinition color in ReadColors(Engine.SearchColors(SpotAccessDescriptor.CreateRegular(dbPath), setName)))
                names.Add(color.ColorName);
            return names;
        }

        /// <summary>
        /// Like GetColorNames; a database that cannot be read gives an empty list.
        /// </summary>
        public List<string> TryGetDb3ColorNames(string dbPath, string setName)
        {
            try
            {
                return GetColorNames(dbPath, setName);
            }
            catch (Exception ex)
            {
                global::BasicTools.Logging.Logging.LogException(ex);
                return new List<string>();
            }
        }

        public List<string> GetExistingSets(string pathDB)
        {
            List<string> sets;
            Engine.GetSpotSets(pathDB, out sets);
            return sets ?? new List<string>();
        }

        public List<ISpotSetItem> GetExistingSetsWithTypes(string pathDB)
        {
            return Engine.GetSpotSetsWithType(SpotAccessDescriptor.CreateRegular(pathDB)) ?? new List<ISpotSetItem>();
        }

        public IInteropSpotColorTransfer CreateSpotTransfer()
        {
            return Engine.CreateTransferInterop();
        }

        public IInteropMeasureSpotColor GetSpotMeasure(string dbPath, string gamutFile, CMYK paperTint)
        {
            return Engine.GetSpotMeasure(dbPath, gamutFile, paperTint, false);
        }

        public IInteropMeasureSpotColor GetSpotMeasure(string dbPath, CMYK paperTint)
        {
            return Engine.GetSpotMeasure(dbPath, string.Empty, paperTint, false);
        }

        public void SetGradation(string dbPath, string dbSetName, string spotColorName, string gradationFile)
        {
            Engine.SetGradation(SpotAccessDescriptor.CreateForGradation(dbPath), dbSetName, spotColorName, gradationFile);
        }

        /// <summary>
        /// Writes the colour's target Lab values as a text file (name, L, a, b separated by tabs)
        /// in the temporary folder and gives its path; empty when the colour is not in the set.
        /// </summary>
        public string SaveSpotColorFulcrumTxtFile(string colorName, string db3FilePath, string spotSetName, string gamutFile)
        {
            List<ColorDefinition> colors = ReadColors(Engine.GetSpotColor(SpotAccessDescriptor.CreateRegular(db3FilePath), spotSetName, gamutFile, colorName));
            if (colors.Count == 0)
                return string.Empty;

            Lab lab = colors[0].GetTargetLab();
            string fileName = string.Join("_", colorName.Split(Path.GetInvalidFileNameChars()));
            string filePath = Path.Combine(Path.GetTempPath(), fileName + ".txt");
            File.WriteAllText(filePath, string.Join("\t", colorName,
                lab.L.ToString(CultureInfo.InvariantCulture), lab.a.ToString(CultureInfo.InvariantCulture), lab.b.ToString(CultureInfo.InvariantCulture)) + Environment.NewLine);
            return filePath;
        }

        /// <summary>
        /// Every ColorDefinition element of the engine's XML; empty XML gives an empty list.
        /// </summary>
        private static List<ColorDefinition> ReadColors(string colorsXml)
        {
            var colors = new List<ColorDefinition>();
            if (string.IsNullOrEmpty(colorsXml))
                return colors;

            var doc = new XmlDocument();
            doc.LoadXml(ColorDefinition.Convert(colorsXml));
            XmlNodeList nodes = doc.DocumentElement.Name == "ColorDefinition"
                ? doc.SelectNodes("/ColorDefinition")
                : doc.DocumentElement.SelectNodes(".//ColorDefinition");
            foreach (XmlNode node in nodes)
            {
                var color = GenericXmlTypeClassSerializer.LoadXmlFromNode(node) as ColorDefinition;
                if (color != null)
                    colors.Add(color);
            }
            return colors;
        }
    }
}
