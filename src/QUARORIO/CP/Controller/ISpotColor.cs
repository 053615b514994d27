/*
 * Declares the contract for a spot color controller that also serves as a calibration-set and
 * dialog controller. It exposes the spot color being edited, a source copy and an imported one,
 * each with its detail, together with new and duplicated flags, license checks, default paths, a
 * cache and a spot set tool. It also offers name lookups, uniqueness checks, validation and
 * removal of a detail.
 */
using System.Collections.Generic;
using QUARORIO.CP.Dialogs.Interfaces;
using QUARORIO.CP.SpotColors;
using QUARORIO.CPTypes.SpotColors;

namespace QUARORIO.CP.Controller
{
    public interface ISpotColor : ICaliSetCtrlController, IDialogController
    {
        string DefaultGamutFile { get; }
        string DefaultSpotColorPath { get; }
        string EskoSpotColorsFolder { get; }

        List<string> GetNameForSpotColorSet(string inputPath);
        List<string> GetNameForSpotColorSet2(string spotSet, SpotDbType spotSetType);

        bool HasEskoLicense { get; }

        bool HasSunLicense { get; }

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

        QUARORIO.CPTypes.System.ISpotColorCache SpotColorCache { get; }

        SpotColorDetail SpotColorDetail { get; set; }

        ISpotSetTool SpotSetTool { get; }

        bool RemoveSpotColor(SpotColorDetail detail);
    }
}
