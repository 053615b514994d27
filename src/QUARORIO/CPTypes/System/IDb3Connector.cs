using System.Collections.Generic;

using QUARORIO.Caching.Interfaces;
using QUARORIO.CP.SpotColors;
using QUARORIO.CPInterop;
using QUARORIO.CPTypes.ColorDefinition;
using QUARORIO.BasicTypes.Definitions;

namespace QUARORIO.CPTypes.System
{
    /// <summary>
    /// Provides connector for various database functions of db3 database
    /// </summary>
    /// <remarks>Do not use pools in Administration, only in library</remarks>
    public interface IDb3Connector
    {
        /// <summary>
        /// Gets all dynamic SpotColor colors
        /// </summary>
        /// <param name="item">ColorSet, for which is the color requested</param>
        List<ColorDefinition.ColorDefinition> GetAllColors(ISpotSetItem item);

        /// <summary>
        /// Checks whether the color set in the db3 database is calibrated
        /// </summary>
        /// <param name="dbPath">Path to the Database</param>
        /// <param name="setName">Name of the color set</param>
        /// <param name="calibrated">Outs whether the color set is calibrated</param>
        bool IsSpotSetCalibrated(string dbPath, string setName, out bool calibrated);

        /// <summary>
        /// Gets ColorDefinition from Db3 and makes the necessary counts
        /// </summary>
        /// <param name="colorName">Name of the Color</param>
        /// <param name="item">Color set item</param>
        /// <param name="gamutFile">Path to the gamut file</param>
        /// <returns>Color definition</returns>
        ColorDefinition.ColorDefinition GetColor(string colorName, ISpotSetItem item, string gamutFile);

        /// <summary>
        /// Searches across a list of spot sets, unlike GetColor, which takes a single set item.
        /// </summary>
        ColorDefinition.ColorDefinition SearchColor(string colorName, List<ISpotSetItem> setList,
            IColorDefinitionAdmin cxfColor, string gamutFile);

        /// <summary>
        /// Adds a colour set name to the search key, beside the colour name and the set list.
        /// </summary>
        ColorDefinition.ColorDefinition SearchColor(string colorName, string colorSetName, List<ISpotSetItem> setList,
            IColorDefinitionAdmin cxfColor, string gamutFile);

        /// <summary>
        /// Gets list of color names of specified db3 color set
        /// </summary>
        /// <param name="dbPath">Path to the Database</param>
        /// <param name="setName">Name of the color set</param>
        /// <returns>List of color names</returns>
        List<string> GetColorNames(string dbPath, string setName);

        /// <summary>
        /// Gets list of color names of specified db3 color set
        /// </summary>
        /// <param name="dbPath">Path to the Database</param>
        /// <param name="setName">Name of the color set</param>
        /// <returns>List of color names</returns>
        List<string> TryGetDb3ColorNames(string dbPath, string setName);

        /// <summary>
        /// Gets list of sets, which are in the database
        /// </summary>
        /// <param name="pathDB">Path to the Database</param>
        /// <returns>List of available color sets names</returns>
        List<string> GetExistingSets(string pathDB);

        /// <summary>
        /// Gets the list of set with its type, valid only for auto
        /// </summary>
        List<ISpotSetItem> GetExistingSetsWithTypes(string pathDB);

        /// <summary>
        /// Factory for the interop spot transfer object.
        /// </summary>
        IInteropSpotColorTransfer CreateSpotTransfer();

        /// <summary>
        /// The overload below drops gamutFile and takes only the database path and the paper tint.
        /// </summary>
        IInteropMeasureSpotColor GetSpotMeasure(string dbPath, string gamutFile, CMYK paperTint);

        IInteropMeasureSpotColor GetSpotMeasure(string dbPath, CMYK paperTint);

        /// <summary>
        /// Returns void, so it cannot report failure through a return value.
        /// </summary>
        void SetGradation(string dbPath, string dbSetName, string spotColorName, string gradationFile);

        /// <summary>
        /// Takes the same db3 path, set name and gamut file as the colour lookups above, plus the
        /// colour name.
        /// </summary>
        string SaveSpotColorFulcrumTxtFile(string colorName, string db3FilePath, string spotSetName, string gamutFile);
    }
}
