/*
 * Moves a fixed list of spot color .db3 databases, spread over several vendor and printer folders
 * under the AppDataDir root, to backup names tagged with the database version. All the work is
 * done by BackupChangedFiles.ExecuteInternal: it resolves the placeholder in each path, skips
 * absent files, renames present ones with File.Move and logs them to the setup status. The first
 * exception ends the run with false. No database rows are read or changed here; only files on disk
 * move.
 */
using DbSetup.ScriptEngine;
using System.Collections.Generic;

namespace DbSetup.Scripts
{
    /// <summary>
    /// Derives from BackupChangedFiles to reach its protected ExecuteInternal; the list below is an
    /// instance field, built each time the class is created.
    /// </summary>
    internal class BackupChangedSpotColorDb3 : BackupChangedFiles, ISriptMethodExecution
    {
        /// <summary>
        /// Each path begins with the *FileSystem* placeholder and uses backslash separators,
        /// because the resolved string goes straight to File.Exists and File.Move. Every entry ends
        /// in .db3, so Path.GetExtension returns ".db3" and the backup name puts the version tag
        /// before it. With DBVERSION "5.9.0", a file ending _coated_V1.db3 becomes
        /// _coated_V1_590.db3, or _coated_V1_590_1.db3 when that name is taken. Entries are handled
        /// in list order, so after a failure the files above it are already moved and those below
        /// it are untouched. A path listed twice would be moved on its first occurrence and skipped
        /// as missing on the second.
        /// </summary>
        List<string> db3files = new List<string>() { 
            @"*FileSystem*\SpotColors\Canon\iPFx300Sx400S\GMGsemimatte250\Canon_iPFx300Sx400S_2400x1200dpi7c_GMGsemimatte250_Pantone-PLUS-coated_V1.db3", 
            @"*FileSystem*\SpotColors\Canon\iPFx300Sx400S\GMGsemimatte250\Canon_iPFx300Sx400S_2400x1200dpi7c_GMGsemimatte250_Pantone-PLUS-uncoated_V1.db3", 
            @"*FileSystem*\SpotColors\Canon\iPFx3x0\GMGmatte140\Canon_iPFx3x0_2400x1200dpi11c_GMGmatte140_Pantone-PLUS-uncoated_V1.db3", 
            @"*FileSystem*\SpotColors\Canon\iPFx3x0\GMGsemimatte250\Canon_iPFx3x0_2400x1200dpi11c_GMGsemimatte250_Pantone-PLUS-coated_V1.db3", 
            @"*FileSystem*\SpotColors\Canon\iPFx3x0\GMGsemimatte250\Canon_iPFx3x0_2400x1200dpi11c_GMGsemimatte250_Pantone-PLUS-uncoated_V1.db3", 
            @"*FileSystem*\SpotColors\Canon\iPFx3x0S\GMGsemimatte250\Canon_iPFx3x0S_2400x1200dpi7c_GMGsemimatte250_Pantone-PLUS-coated_V1.db3", 
            @"*FileSystem*\SpotColors\Canon\iPFx3x0S\GMGsemimatte250\Canon_iPFx3x0S_2400x1200dpi7c_GMGsemimatte250_Pantone-PLUS-uncoated_V1.db3", 
            @"*FileSystem*\SpotColors\Canon\iPFx4x0\GMGmatte140\Canon_iPFx4x0_2400x1200dpi11c_GMGmatte140_Pantone-PLUS-uncoated_V1.db3", 
            @"*FileSystem*\SpotColors\Canon\iPFx4x0\GMGsemimatte250\Canon_iPFx4x0_2400x1200dpi11c_GMGsemimatte250_Pantone-PLUS-coated_V1.db3", 
            @"*FileSystem*\SpotColors\Canon\iPFx4x0\GMGsemimatte250\Canon_iPFx4x0_2400x1200dpi11c_GMGsemimatte250_Pantone-PLUS-uncoated_V1.db3", 
            @"*FileSystem*\SpotColors\Epson\WT7900\EpsonClearProofFilm\Epson_WT7900_720x1440dpi6c+OG_EpsonClearProofFilm_Reverse_Pantone-PLUS-coated_V1.db3", 
            @"*FileSystem*\SpotColors\Epson\WT7900\EpsonClearProofThinFilm\Epson_WT7900_720x1440dpi6c+OG_EpsonClearProofThinFilm_Reverse_Pantone-PLUS-coated_V1.db3", 
            @"*FileSystem*\SpotColors\Epson\WT7900\EpsonCrystalClearFilm\Epson_WT7900_720x1440dpi6c+OG_EpsonCrystalClearFilm_Reverse_Pantone-PLUS-coated_V1.db3", 
            @"*FileSystem*\SpotColors\Epson\WT7900\EpsonMetallicProofFilm\Epson_WT7900_720x1440dpi6c+OG_EpsonMetallicProofFilm_Front_Pantone-PLUS-coated_V1.db3", 
            @"*FileSystem*\SpotColors\Epson\WT7900\GMGsemimatte250\Epson_WT7900_720x1440dpi6c+OG_GMGsemimatte250_Pantone-PLUS-coated_V1.db3", 
            @"*FileSystem*\SpotColors\Epson\WT7900\GMGsemimatte250\Epson_WT7900_720x1440dpi6c+OG_GMGsemimatte250_Pantone-PLUS-uncoated_V1.db3", 
            @"*FileSystem*\SpotColors\Epson\x880\GMGmatte140\Epson_x880_720dpi8c_GMGmatte140_Pantone-PLUS-uncoated_V2.db3", 
            @"*FileSystem*\SpotColors\Epson\x880\GMGsemimatte250\Epson_x880_720dpi8c_GMGsemimatte250_Pantone-PLUS-coated_V2.db3", 
            @"*FileSystem*\SpotColors\Epson\x880\GMGsemimatte250\Epson_x880_720dpi8c_GMGsemimatte250_Pantone-PLUS-uncoated_V2.db3", 
            @"*FileSystem*\SpotColors\Epson\x890\GMGmatte140\Epson_x890_720dpi8c_GMGmatte140_Pantone-PLUS-uncoated_V2.db3", 
            @"*FileSystem*\SpotColors\Epson\x890\GMGsemimatte250-OBA\Epson_x890_720x1440dpi8c_GMGsemimatte250-OBA_Pantone-PLUS-coated_V1.db3", 
            @"*FileSystem*\SpotColors\Epson\x890\GMGsemimatte250-OBA\Epson_x890_720x1440dpi8c_GMGsemimatte250-OBA_Pantone-PLUS-uncoated_V1.db3", 
            @"*FileSystem*\SpotColors\Epson\x890\GMGsemimatte250\Epson_x890_720dpi8c_GMGsemimatte250_Pantone-PLUS-coated_V2.db3", 
            @"*FileSystem*\SpotColors\Epson\x890\GMGsemimatte250\Epson_x890_720dpi8c_GMGsemimatte250_Pantone-PLUS-uncoated_V2.db3", 
            @"*FileSystem*\SpotColors\Epson\x900\GMGmatte140\Epson_x900_720dpi8cPhotoBlack_GMGmatte140_Pantone-PLUS-uncoated_V2.db3", 
            @"*FileSystem*\SpotColors\Epson\x900\GMGmatte140\Epson_x900_720x1440dpi10cMatteBlack_GMGmatte140_Pantone-PLUS-uncoated_V2.db3", 
            @"*FileSystem*\SpotColors\Epson\x900\GMGsemimatte250-OBA\Epson_x900_720x1440dpi10c_GMGsemimatte250-OBA_Pantone-PLUS-coated_V1.db3", 
            @"*FileSystem*\SpotColors\Epson\x900\GMGsemimatte250-OBA\Epson_x900_720x1440dpi10c_GMGsemimatte250-OBA_Pantone-PLUS-uncoated_V1.db3", 
            @"*FileSystem*\SpotColors\Epson\x900\GMGsemimatte250-OBA\Epson_x900_720x1440dpi8c_GMGsemimatte250-OBA_Pantone-PLUS-coated_V1.db3", 
            @"*FileSystem*\SpotColors\Epson\x900\GMGsemimatte250-OBA\Epson_x900_720x1440dpi8c_GMGsemimatte250-OBA_Pantone-PLUS-uncoated_V1.db3", 
            @"*FileSystem*\SpotColors\Epson\x900\GMGsemimatte250\Epson_x900_720dpi8c_GMGsemimatte250_Pantone-PLUS-coated_V2.db3", 
            @"*FileSystem*\SpotColors\Epson\x900\GMGsemimatte250\Epson_x900_720dpi8c_GMGsemimatte250_Pantone-PLUS-uncoated_V2.db3", 
            @"*FileSystem*\SpotColors\Epson\x900\GMGsemimatte250\Epson_x900_720x1440dpi_Epsondriver_GMGsemimatte250_Pantone-PLUS-coated_V2.db3", 
            @"*FileSystem*\SpotColors\Epson\x900\GMGsemimatte250\Epson_x900_720x1440dpi_Epsondriver_GMGsemimatte250_Pantone-PLUS-uncoated_V2.db3", 
            @"*FileSystem*\SpotColors\Epson\x900\GMGsemimatte250\Epson_x900_720x1440dpi10c_GMGsemimatte250_Pantone-PLUS-coated_V2.db3", 
            @"*FileSystem*\SpotColors\Epson\x900\GMGsemimatte250\Epson_x900_720x1440dpi10c_GMGsemimatte250_Pantone-PLUS-uncoated_V2.db3", 
            @"*FileSystem*\SpotColors\HP\Z2100\GMGmatte140\HP_Z2100_1200dpi8cMatteBlack_GMGmatte140_Pantone-PLUS-uncoated_V2.db3", 
            @"*FileSystem*\SpotColors\HP\Z2100\GMGsemimatte250\HP_Z2100_1200dpi8c_GMGsemimatte250_Pantone-PLUS-coated_V2.db3", 
            @"*FileSystem*\SpotColors\HP\Z2100\GMGsemimatte250\HP_Z2100_1200dpi8c_GMGsemimatte250_Pantone-PLUS-uncoated_V2.db3", 
            @"*FileSystem*\SpotColors\HP\Z3200\GMGmatte140\HP_Z3200_1200dpi10cMatteBlack_GMGmatte140_Pantone-PLUS-uncoated_V2.db3", 
            @"*FileSystem*\SpotColors\HP\Z3200\GMGsemimatte250\HP_Z3200_1200dpi10c_GMGsemimatte250_Pantone-PLUS-coated_V2.db3", 
            @"*FileSystem*\SpotColors\HP\Z3200\GMGsemimatte250\HP_Z3200_1200dpi10c_GMGsemimatte250_Pantone-PLUS-uncoated_V2.db3", 
            @"*FileSystem*\SpotColors\HP\Z5200\GMGmatte140\HP_Z5200_1200dpi8cMatteBlack_GMGmatte140_Pantone-PLUS-uncoated_V2.db3", 
            @"*FileSystem*\SpotColors\HP\Z5200\GMGsemimatte250\HP_Z5200_1200dpi8c_GMGsemimatte250_Pantone-PLUS-coated_V2.db3", 
            @"*FileSystem*\SpotColors\HP\Z5200\GMGsemimatte250\HP_Z5200_1200dpi8c_GMGsemimatte250_Pantone-PLUS-uncoated_V2.db3", 
            @"*FileSystem*\SpotColors\HP\Z6200\GMGsemimatte250\HP_Z6200_HP-Driver_1200dpi_GMGsemimatte250_Pantone-PLUS-coated_V1.db3", 
            @"*FileSystem*\SpotColors\HP\Z6200\GMGsemimatte250\HP_Z6200_HP-Driver_1200dpi_GMGsemimatte250_Pantone-PLUS-uncoated_V1.db3", 
            @"*FileSystem*\SpotColors\Mimaki\UJF706\FolajetWhiteFoil\Mimaki_UJF706_1200dpiCMYKlclm_FolajetWOUV_Front_Pantone-PLUS-coated_V1.db3", 
            @"*FileSystem*\SpotColors\Mimaki\UJF706\FolajetWhiteFoil\Mimaki_UJF706_1200dpiCMYKlclm_FolajetWOUV_Front_Pantone-PLUS-uncoated_V1.db3", 
            @"*FileSystem*\SpotColors\Mimaki\UJF706\LuminorClearFoil\Mimaki_UJF706_1200dpiCMYKlclmWhite_Luminor_Reverse_Pantone-PLUS-coated_V1.db3", 
            @"*FileSystem*\SpotColors\Mimaki\UJF706\LuminorClearFoil\Mimaki_UJF706_1200dpiCMYKlclmWhite_Luminor_Reverse_Pantone-PLUS-uncoated_V1.db3", 
            @"*FileSystem*\SpotColors\Mimaki\UJF706\LuminorClearFoil\Mimaki_UJF706_1200dpiWhiteCMYKlclm_Luminor_Front_Pantone-PLUS-coated_V1.db3", 
            @"*FileSystem*\SpotColors\Mimaki\UJF706\LuminorClearFoil\Mimaki_UJF706_1200dpiWhiteCMYKlclm_Luminor_Front_Pantone-PLUS-uncoated_V1.db3", 
            @"*FileSystem*\SpotColors\Roland\LEC330\RolandGPPG\Roland_LEC330_1440dpiCMYK_RolandGPPG_Front_Pantone-PLUS-coated_V1.db3", 
            @"*FileSystem*\SpotColors\Roland\LEC330\RolandGPPG\Roland_LEC330_1440dpiCMYK_RolandGPPG_Front_Pantone-PLUS-uncoated_V1.db3", 
            @"*FileSystem*\SpotColors\Roland\LEC330\RolandUVCLP\Roland_LEC330_1440dpiCMYKW_RolandUVCLP_Front_Pantone-PLUS-coated_V1.db3", 
            @"*FileSystem*\SpotColors\Roland\LEC330\RolandUVCLP\Roland_LEC330_1440dpiCMYKW_RolandUVCLP_Front_Pantone-PLUS-uncoated_V1.db3", 
            @"*FileSystem*\SpotColors\Roland\LEC330\RolandUVCLP\Roland_LEC330_1440dpiCMYKW_RolandUVCLP_Reverse_Pantone-PLUS-coated_V1.db3", 
            @"*FileSystem*\SpotColors\Roland\LEC330\RolandUVCLP\Roland_LEC330_1440dpiCMYKW_RolandUVCLP_Reverse_Pantone-PLUS-uncoated_V1.db3", 
            @"*FileSystem*\SpotColors\Roland\VS300-420-540-640\RolandGVWG\Roland_VS_1440x720dpiCMYKlclm_SCM-GVWG_Front_Pantone-PLUS-coated_V1.db3", 
            @"*FileSystem*\SpotColors\Roland\VS300-420-540-640\RolandGVWG\Roland_VS_1440x720dpiCMYKlclm_SCM-GVWG_Front_Pantone-PLUS-uncoated_V1.db3", 
            @"*FileSystem*\SpotColors\Roland\VS300-420-540-640\SolventClearFilm\Roland_VS_1440x720dpiCMYKlclmW_SolventClearFilm_Reverse_Pantone-PLUS-coated_V1.db3", 
            @"*FileSystem*\SpotColors\Roland\VS300-420-540-640\SolventClearFilm\Roland_VS_1440x720dpiCMYKlclmW_SolventClearFilm_Reverse_Pantone-PLUS-uncoated_V1.db3", 
            @"*FileSystem*\SpotColors\Roland\VS300-420-540-640\TriSolvPaper3684\Roland_VS_1440x720dpiCMYKlclm_TriSolvPaper3684_Front_Pantone-PLUS-coated_V1.db3", 
            @"*FileSystem*\SpotColors\Roland\VS300-420-540-640\TriSolvPaper3684\Roland_VS_1440x720dpiCMYKlclm_TriSolvPaper3684_Front_Pantone-PLUS-uncoated_V1.db3" 
        };
        /// <summary>
        /// Called through ISriptMethodExecution with the current script and a status object. The
        /// script's variables supply AppDataDir and DBVERSION, and the status collects one
        /// "created" line per moved file.
        /// </summary>
        public bool Execute(Script theScript, SetupStatus status)
        {
            // Returns false without touching any file when DBVERSION is empty, and false after
            // logging the exception when a check or move throws. True means every listed file was
            // either moved or not present. Running the script again finds the original names gone
            // and does nothing, unless new files were placed there; those would get the next free
            // suffix.
            return ExecuteInternal(theScript, status, db3files);
        }
    }
}
