/*
 * Backs up a fixed set of spot color database files by handing a hard-coded path list to the
 * inherited ExecuteInternal routine. The class has no logic of its own beyond choosing the list.
 * The script engine calls Execute through the ISriptMethodExecution interface, and control passes
 * straight to the base class with the script, its status object and the list. Adding or removing a
 * file means editing only the list; the execution path stays the same.
 */
using System.Collections.Generic;
using DbSetup.ScriptEngine;

namespace DbSetup.Scripts
{
    // Backups the spot color database files which changed.
    class BackupChangedSpotColorDbNew122 : BackupChangedFiles, ISriptMethodExecution
    {
        /// <summary>
        /// Holds 88 entries. Each one starts with the *FileSystem* token and a backslash, then
        /// forward-slash separated vendor, model and media folders, and ends in a file name with
        /// the .db3 extension. New entries should follow this exact form, mixed separators
        /// included, so they match the existing ones. Several folders list paired files that differ
        /// only in a version suffix such as _V1 and _V2; both are listed, so each is handled as its
        /// own item. The list is a per-instance field built when the object is created and is not
        /// changed in this class.
        /// </summary>
        List<string> db3files = new List<string>
        {          
                @"*FileSystem*\SpotColors/Canon/iPFx300Sx400S/GMGsemimatte250/Canon_iPFx300Sx400S_2400x1200dpi7c_GMGsemimatte250_Pantone-PLUS-coated_V1.db3",
                @"*FileSystem*\SpotColors/Canon/iPFx300Sx400S/GMGsemimatte250/Canon_iPFx300Sx400S_2400x1200dpi7c_GMGsemimatte250_Pantone-PLUS-uncoated_V1.db3",
                @"*FileSystem*\SpotColors/Canon/iPFx3x0/GMGmatte140/Canon_iPFx3x0_2400x1200dpi11c_GMGmatte140_Pantone-PLUS-uncoated_V1.db3",
                @"*FileSystem*\SpotColors/Canon/iPFx3x0/GMGsemimatte250/Canon_iPFx3x0_2400x1200dpi11c_GMGsemimatte250_Pantone-PLUS-coated_V1.db3",
                @"*FileSystem*\SpotColors/Canon/iPFx3x0/GMGsemimatte250/Canon_iPFx3x0_2400x1200dpi11c_GMGsemimatte250_Pantone-PLUS-uncoated_V1.db3",
                @"*FileSystem*\SpotColors/Canon/iPFx3x0S/GMGsemimatte250/Canon_iPFx3x0S_2400x1200dpi7c_GMGsemimatte250_Pantone-PLUS-coated_V1.db3",
                @"*FileSystem*\SpotColors/Canon/iPFx3x0S/GMGsemimatte250/Canon_iPFx3x0S_2400x1200dpi7c_GMGsemimatte250_Pantone-PLUS-uncoated_V1.db3",
                @"*FileSystem*\SpotColors/Canon/iPFx4x0/GMGmatte140/Canon_iPFx4x0_2400x1200dpi11c_GMGmatte140_Pantone-PLUS-uncoated_V1.db3",
                @"*FileSystem*\SpotColors/Canon/iPFx4x0/GMGsemimatte250/Canon_iPFx4x0_2400x1200dpi11c_GMGsemimatte250_Pantone-PLUS-coated_V1.db3",
                @"*FileSystem*\SpotColors/Canon/iPFx4x0/GMGsemimatte250/Canon_iPFx4x0_2400x1200dpi11c_GMGsemimatte250_Pantone-PLUS-coated_V2.db3",
                @"*FileSystem*\SpotColors/Canon/iPFx4x0/GMGsemimatte250/Canon_iPFx4x0_2400x1200dpi11c_GMGsemimatte250_Pantone-PLUS-uncoated_V1.db3",
                @"*FileSystem*\SpotColors/Canon/iPFx4x0/GMGsemimatte250/Canon_iPFx4x0_2400x1200dpi11c_GMGsemimatte250_Pantone-PLUS-uncoated_V2.db3",
                @"*FileSystem*\SpotColors/Canon/iPFx4x0/GMGsemimatte250-OBA/Canon_iPFx4x0_2400x1200dpi11c_GMGsemimatte250-OBA_Pantone-PLUS-coated_V1.db3",
                @"*FileSystem*\SpotColors/Canon/iPFx4x0/GMGsemimatte250-OBA/Canon_iPFx4x0_2400x1200dpi11c_GMGsemimatte250-OBA_Pantone-PLUS-uncoated_V1.db3",
                @"*FileSystem*\SpotColors/Epson/SCPx000/GMGmatte140/Epson_SCP6000_720x1440dpi8cMatteBlack_GMGmatte140_Pantone-PLUS-uncoated_V1.db3",
                @"*FileSystem*\SpotColors/Epson/SCPx000/GMGmatte140/Epson_SCP7000_720x1440dpi10c_GMGmatte140_Pantone-PLUS-uncoated_V1.db3",
                @"*FileSystem*\SpotColors/Epson/SCPx000/GMGmatte140/Epson_SCP7000-LLK_720x1440dpi8cMatteBlack_GMGmatte140_Pantone-PLUS-uncoated_V1.db3",
                @"*FileSystem*\SpotColors/Epson/SCPx000/GMGsemimatte250/Epson_SCP6000_720x1440dpi8c_GMGsemimatte250_Pantone-PLUS-coated_V1.db3",
                @"*FileSystem*\SpotColors/Epson/SCPx000/GMGsemimatte250/Epson_SCP6000_720x1440dpi8c_GMGsemimatte250_Pantone-PLUS-uncoated_V1.db3",
                @"*FileSystem*\SpotColors/Epson/SCPx000/GMGsemimatte250/Epson_SCP7000_720x1440dpi10c_GMGsemimatte250_Pantone-PLUS-coated_V1.db3",
                @"*FileSystem*\SpotColors/Epson/SCPx000/GMGsemimatte250/Epson_SCP7000_720x1440dpi10c_GMGsemimatte250_Pantone-PLUS-uncoated_V1.db3",
                @"*FileSystem*\SpotColors/Epson/SCPx000/GMGsemimatte250/Epson_SCP7000-LLK_720x1440dpi8c_GMGsemimatte250_Pantone-PLUS-coated_V1.db3",
                @"*FileSystem*\SpotColors/Epson/SCPx000/GMGsemimatte250/Epson_SCP7000-LLK_720x1440dpi8c_GMGsemimatte250_Pantone-PLUS-uncoated_V1.db3",
                @"*FileSystem*\SpotColors/Epson/SCPx000/GMGsemimatte250-OBA/Epson_SCP6000_720x1440dpi8c_GMGsemimatte250-OBA_Pantone-PLUS-coated_V1.db3",
                @"*FileSystem*\SpotColors/Epson/SCPx000/GMGsemimatte250-OBA/Epson_SCP6000_720x1440dpi8c_GMGsemimatte250-OBA_Pantone-PLUS-uncoated_V1.db3",
                @"*FileSystem*\SpotColors/Epson/SCPx000/GMGsemimatte250-OBA/Epson_SCP7000_720x1440dpi10c_GMGsemimatte250-OBA_Pantone-PLUS-coated_V1.db3",
                @"*FileSystem*\SpotColors/Epson/SCPx000/GMGsemimatte250-OBA/Epson_SCP7000_720x1440dpi10c_GMGsemimatte250-OBA_Pantone-PLUS-uncoated_V1.db3",
                @"*FileSystem*\SpotColors/Epson/SCPx000/GMGsemimatte250-OBA/Epson_SCP7000-LLK_720x1440dpi8c_GMGsemimatte250-OBA_Pantone-PLUS-coated_V1.db3",
                @"*FileSystem*\SpotColors/Epson/SCPx000/GMGsemimatte250-OBA/Epson_SCP7000-LLK_720x1440dpi8c_GMGsemimatte250-OBA_Pantone-PLUS-uncoated_V1.db3",
                @"*FileSystem*\SpotColors/Epson/WT7900/EpsonClearProofFilm/Epson_WT7900_720x1440dpi6c+OG_EpsonClearProofFilm_Reverse_Pantone-PLUS-coated_V1.db3",
                @"*FileSystem*\SpotColors/Epson/WT7900/EpsonClearProofThinFilm/Epson_WT7900_720x1440dpi6c+OG_EpsonClearProofThinFilm_Reverse_Pantone-PLUS-coated_V1.db3",
                @"*FileSystem*\SpotColors/Epson/WT7900/EpsonCrystalClearFilm/Epson_WT7900_720x1440dpi6c+OG_EpsonCrystalClearFilm_Reverse_Pantone-PLUS-coated_V1.db3",
                @"*FileSystem*\SpotColors/Epson/WT7900/EpsonMetallicProofFilm/Epson_WT7900_720x1440dpi6c+OG_EpsonMetallicProofFilm_Front_Pantone-PLUS-coated_V1.db3",
                @"*FileSystem*\SpotColors/Epson/WT7900/GMGsemimatte250/Epson_WT7900_720x1440dpi6c+OG_GMGsemimatte250_Pantone-PLUS-coated_V1.db3",
                @"*FileSystem*\SpotColors/Epson/WT7900/GMGsemimatte250/Epson_WT7900_720x1440dpi6c+OG_GMGsemimatte250_Pantone-PLUS-uncoated_V1.db3",
                @"*FileSystem*\SpotColors/Epson/x880/GMGmatte140/Epson_x880_720dpi8c_GMGmatte140_Pantone-PLUS-uncoated_V2.db3",
                @"*FileSystem*\SpotColors/Epson/x880/GMGsemimatte250/Epson_x880_720dpi8c_GMGsemimatte250_Pantone-PLUS-coated_V2.db3",
                @"*FileSystem*\SpotColors/Epson/x880/GMGsemimatte250/Epson_x880_720dpi8c_GMGsemimatte250_Pantone-PLUS-uncoated_V2.db3",
                @"*FileSystem*\SpotColors/Epson/x880/GMGsemimatte250-OBA/Epson_x880_720dpi8c_GMGsemimatte250-OBA_Pantone-PLUS-coated_V1.db3",
                @"*FileSystem*\SpotColors/Epson/x880/GMGsemimatte250-OBA/Epson_x880_720dpi8c_GMGsemimatte250-OBA_Pantone-PLUS-uncoated_V1.db3",
                @"*FileSystem*\SpotColors/Epson/x890/GMGmatte140/Epson_x890_720dpi8c_GMGmatte140_Pantone-PLUS-uncoated_V2.db3",
                @"*FileSystem*\SpotColors/Epson/x890/GMGsemimatte250/Epson_x890_720dpi8c_GMGsemimatte250_Pantone-PLUS-coated_V2.db3",
                @"*FileSystem*\SpotColors/Epson/x890/GMGsemimatte250/Epson_x890_720dpi8c_GMGsemimatte250_Pantone-PLUS-uncoated_V2.db3",
                @"*FileSystem*\SpotColors/Epson/x890/GMGsemimatte250-OBA/Epson_x890_720x1440dpi8c_GMGsemimatte250-OBA_Pantone-PLUS-coated_V1.db3",
                @"*FileSystem*\SpotColors/Epson/x890/GMGsemimatte250-OBA/Epson_x890_720x1440dpi8c_GMGsemimatte250-OBA_Pantone-PLUS-uncoated_V1.db3",
                @"*FileSystem*\SpotColors/Epson/x900/GMGmatte140/Epson_x900_720dpi8cPhotoBlack_GMGmatte140_Pantone-PLUS-uncoated_V2.db3",
                @"*FileSystem*\SpotColors/Epson/x900/GMGmatte140/Epson_x900_720x1440dpi10cMatteBlack_GMGmatte140_Pantone-PLUS-uncoated_V2.db3",
                @"*FileSystem*\SpotColors/Epson/x900/GMGsemimatte250/Epson_x900_720dpi8c_GMGsemimatte250_Pantone-PLUS-coated_V2.db3",
                @"*FileSystem*\SpotColors/Epson/x900/GMGsemimatte250/Epson_x900_720dpi8c_GMGsemimatte250_Pantone-PLUS-uncoated_V2.db3",
                @"*FileSystem*\SpotColors/Epson/x900/GMGsemimatte250/Epson_x900_720x1440dpi_Epsondriver_GMGsemimatte250_Pantone-PLUS-coated_V2.db3",
                @"*FileSystem*\SpotColors/Epson/x900/GMGsemimatte250/Epson_x900_720x1440dpi_Epsondriver_GMGsemimatte250_Pantone-PLUS-uncoated_V2.db3",
                @"*FileSystem*\SpotColors/Epson/x900/GMGsemimatte250/Epson_x900_720x1440dpi10c_GMGsemimatte250_Pantone-PLUS-coated_V2.db3",
                @"*FileSystem*\SpotColors/Epson/x900/GMGsemimatte250/Epson_x900_720x1440dpi10c_GMGsemimatte250_Pantone-PLUS-uncoated_V2.db3",
                @"*FileSystem*\SpotColors/Epson/x900/GMGsemimatte250-OBA/Epson_x900_720x1440dpi10c_GMGsemimatte250-OBA_Pantone-PLUS-coated_V1.db3",
                @"*FileSystem*\SpotColors/Epson/x900/GMGsemimatte250-OBA/Epson_x900_720x1440dpi10c_GMGsemimatte250-OBA_Pantone-PLUS-uncoated_V1.db3",
                @"*FileSystem*\SpotColors/Epson/x900/GMGsemimatte250-OBA/Epson_x900_720x1440dpi8c_GMGsemimatte250-OBA_Pantone-PLUS-coated_V1.db3",
                @"*FileSystem*\SpotColors/Epson/x900/GMGsemimatte250-OBA/Epson_x900_720x1440dpi8c_GMGsemimatte250-OBA_Pantone-PLUS-uncoated_V1.db3",
                @"*FileSystem*\SpotColors/HP/Z2100/GMGmatte140/HP_Z2100_1200dpi8cMatteBlack_GMGmatte140_Pantone-PLUS-uncoated_V2.db3",
                @"*FileSystem*\SpotColors/HP/Z2100/GMGsemimatte250/HP_Z2100_1200dpi8c_GMGsemimatte250_Pantone-PLUS-coated_V2.db3",
                @"*FileSystem*\SpotColors/HP/Z2100/GMGsemimatte250/HP_Z2100_1200dpi8c_GMGsemimatte250_Pantone-PLUS-uncoated_V2.db3",
                @"*FileSystem*\SpotColors/HP/Z3100/GMGsemimatte250/HP_Z3100_1200dpi10c_GMGsemimatte250_Pantone-PLUS-coated_V3.db3",
                @"*FileSystem*\SpotColors/HP/Z3100/GMGsemimatte250/HP_Z3100_1200dpi10c_GMGsemimatte250_Pantone-PLUS-uncoated_V3.db3",
                @"*FileSystem*\SpotColors/HP/Z3200/GMGmatte140/HP_Z3200_1200dpi10cMatteBlack_GMGmatte140_Pantone-PLUS-uncoated_V2.db3",
                @"*FileSystem*\SpotColors/HP/Z3200/GMGsemimatte250/HP_Z3200_1200dpi10c_GMGsemimatte250_Pantone-PLUS-coated_V2.db3",
                @"*FileSystem*\SpotColors/HP/Z3200/GMGsemimatte250/HP_Z3200_1200dpi10c_GMGsemimatte250_Pantone-PLUS-uncoated_V2.db3",
                @"*FileSystem*\SpotColors/HP/Z5200/GMGmatte140/HP_Z5200_1200dpi8cMatteBlack_GMGmatte140_Pantone-PLUS-uncoated_V2.db3",
                @"*FileSystem*\SpotColors/HP/Z5200/GMGsemimatte250/HP_Z5200_1200dpi8c_GMGsemimatte250_Pantone-PLUS-coated_V2.db3",
                @"*FileSystem*\SpotColors/HP/Z5200/GMGsemimatte250/HP_Z5200_1200dpi8c_GMGsemimatte250_Pantone-PLUS-uncoated_V2.db3",
                @"*FileSystem*\SpotColors/HP/Z6200/GMGsemimatte250/HP_Z6200_HP-Driver_1200dpi_GMGsemimatte250_Pantone-PLUS-coated_V1.db3",
                @"*FileSystem*\SpotColors/HP/Z6200/GMGsemimatte250/HP_Z6200_HP-Driver_1200dpi_GMGsemimatte250_Pantone-PLUS-uncoated_V1.db3",
                @"*FileSystem*\SpotColors/Mimaki/UJF706/FolajetWhiteFoil/Mimaki_UJF706_1200dpiCMYKlclm_FolajetWOUV_Front_Pantone-PLUS-coated_V1.db3",
                @"*FileSystem*\SpotColors/Mimaki/UJF706/FolajetWhiteFoil/Mimaki_UJF706_1200dpiCMYKlclm_FolajetWOUV_Front_Pantone-PLUS-uncoated_V1.db3",
                @"*FileSystem*\SpotColors/Mimaki/UJF706/LuminorClearFoil/Mimaki_UJF706_1200dpiCMYKlclmWhite_Luminor_Reverse_Pantone-PLUS-coated_V1.db3",
                @"*FileSystem*\SpotColors/Mimaki/UJF706/LuminorClearFoil/Mimaki_UJF706_1200dpiCMYKlclmWhite_Luminor_Reverse_Pantone-PLUS-uncoated_V1.db3",
                @"*FileSystem*\SpotColors/Mimaki/UJF706/LuminorClearFoil/Mimaki_UJF706_1200dpiWhiteCMYKlclm_Luminor_Front_Pantone-PLUS-coated_V1.db3",
                @"*FileSystem*\SpotColors/Mimaki/UJF706/LuminorClearFoil/Mimaki_UJF706_1200dpiWhiteCMYKlclm_Luminor_Front_Pantone-PLUS-uncoated_V1.db3",
                @"*FileSystem*\SpotColors/Roland/LEC330/RolandGPPG/Roland_LEC330_1440dpiCMYK_RolandGPPG_Front_Pantone-PLUS-coated_V1.db3",
                @"*FileSystem*\SpotColors/Roland/LEC330/RolandGPPG/Roland_LEC330_1440dpiCMYK_RolandGPPG_Front_Pantone-PLUS-uncoated_V1.db3",
                @"*FileSystem*\SpotColors/Roland/LEC330/RolandUVCLP/Roland_LEC330_1440dpiCMYKW_RolandUVCLP_Front_Pantone-PLUS-coated_V1.db3",
                @"*FileSystem*\SpotColors/Roland/LEC330/RolandUVCLP/Roland_LEC330_1440dpiCMYKW_RolandUVCLP_Front_Pantone-PLUS-uncoated_V1.db3",
                @"*FileSystem*\SpotColors/Roland/LEC330/RolandUVCLP/Roland_LEC330_1440dpiCMYKW_RolandUVCLP_Reverse_Pantone-PLUS-coated_V1.db3",
                @"*FileSystem*\SpotColors/Roland/LEC330/RolandUVCLP/Roland_LEC330_1440dpiCMYKW_RolandUVCLP_Reverse_Pantone-PLUS-uncoated_V1.db3",
                @"*FileSystem*\SpotColors/Roland/VS300-420-540-640/RolandGVWG/Roland_VS_1440x720dpiCMYKlclm_SCM-GVWG_Front_Pantone-PLUS-coated_V1.db3",
                @"*FileSystem*\SpotColors/Roland/VS300-420-540-640/RolandGVWG/Roland_VS_1440x720dpiCMYKlclm_SCM-GVWG_Front_Pantone-PLUS-uncoated_V1.db3",
                @"*FileSystem*\SpotColors/Roland/VS300-420-540-640/SolventClearFilm/Roland_VS_1440x720dpiCMYKlclmW_SolventClearFilm_Reverse_Pantone-PLUS-coated_V1.db3",
                @"*FileSystem*\SpotColors/Roland/VS300-420-540-640/SolventClearFilm/Roland_VS_1440x720dpiCMYKlclmW_SolventClearFilm_Reverse_Pantone-PLUS-uncoated_V1.db3",
                @"*FileSystem*\SpotColors/Roland/VS300-420-540-640/TriSolvPaper3684/Roland_VS_1440x720dpiCMYKlclm_TriSolvPaper3684_Front_Pantone-PLUS-coated_V1.db3",
                @"*FileSystem*\SpotColors/Roland/VS300-420-540-640/TriSolvPaper3684/Roland_VS_1440x720dpiCMYKlclm_TriSolvPaper3684_Front_Pantone-PLUS-uncoated_V1.db3"
        };

        /// <summary>
        /// Makes no decision of its own: the returned flag is the one ExecuteInternal produces for
        /// this list, so both success and failure reporting come from the base class.
        /// </summary>
        public bool Execute(DbSetup.ScriptEngine.Script theScript, SetupStatus status)
        {
            // Passes the field itself, not a copy, together with the caller's script and status
            // objects.
            return ExecuteInternal(theScript, status, db3files);
        }
    }
}
