/*
 * Declares the controller behind the spot color dialog. It holds the spot color, its detail, a
 * source color and imported copies. It checks names and uniqueness, reads spot color set names,
 * and removes a detail. Through ICaliSetCtrlController it also carries the related CaliContainers.
 */
using System;
using System.Collections.Generic;

using QUARORIO.CP.Dialogs.Interfaces;
using QUARORIO.CP.SpotColors;
using QUARORIO.CPTypes.System;

namespace QUARORIO.CP.Controller
{
    public interface ISpotColorDialogController : IDialogController, ICaliSetCtrlController
    {
        string DefaultGamutFile { get; }
        string DefaultSpotColorPath { get; }
        List<string> GetNameForSpotColorSet(string inputPath);
        /// <summary>
        /// This variant takes a set name and SpotDbType instead of an input path.
        /// </summary>
        List<String> GetNameForSpotColorSet2(String spotSet, CPTypes.SpotColors.SpotDbType spotSetType);
        bool HasDuplicateSpotColorDetail(string spotSetName, string spotSetVersion);
        SpotColor ImportedSpotColor { get; set; }
        SpotColorDetail ImportedSpotColorDetail { get; set; }
        bool IsDb3Path(string inputPath);
        bool IsDuplicated { get; set; }
        bool IsNew { get; set; }
        bool IsSpotColorUnique();
        bool IsUniqueSpotColorName();
        bool Validate();
        SpotColor SourceSpotColor { get; set; }
        SpotColor SpotColor { get; set; }
        ISpotColorCache SpotColorCache { get; }
        SpotColorDetail SpotColorDetail { get; set; }
        ISpotSetTool SpotSetTool { get; }

        bool RemoveSpotColor(SpotColorDetail detail);
    }
}
