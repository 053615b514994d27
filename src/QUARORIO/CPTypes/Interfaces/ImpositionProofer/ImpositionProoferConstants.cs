/*
 * Fixed values for the imposition proofer: two Guids, the name of its settings folder, and
 * relative paths to spot-color database files. All are static readonly fields rather than const,
 * so other assemblies read the values at run time instead of copying them into their own code at
 * compile time.
 */
using System;

namespace QUARORIO.CPTypes.Interfaces.ImpositionProofer
{
    /// <summary>
    /// Holds values only. Being static, it has no instances, and its fields are initialized once
    /// before their first use.
    /// </summary>
    public static class ImpositionProoferConstants
    {
        /// <summary>
        /// Imposition proofer GUID
        /// </summary>
        public static readonly Guid ImpositionProoferTypeId = new Guid("1ff87f58-3f08-4a57-ab83-cdea5b6cac07");

        /// <summary>
        /// The proofing device id which is mapped with the output profile of the imposition proofer
        /// </summary>
        public static readonly Guid ImpositionProoferPaperTypeId = new Guid("95872dea-5177-421b-86ac-52c5270786ab");

        /// <summary>
        /// A bare folder name with no separators. It gives a location only once it is combined with
        /// a base path.
        /// </summary>
        public static readonly string ImpositionProoferSettingsFolderName = "ImpositionProoferSettings";

        #region Static Color values
        /// <summary>
        /// Twenty relative paths, each without a drive or leading separator, all in the same
        /// SpotColors subfolder and all ending in .db3. They differ only in the color library named
        /// near the end of the file name and in its version suffix. They use backslashes as
        /// separators.
        /// </summary>
        public static readonly string SPOT_COLOR_PATH_HKS_N = @"SpotColors\Epson\x900\GMGsemimatte250\Epson_x900_720x1440dpi10c_GMGsemimatte250_HKS-N_V2.db3";
        public static readonly string SPOT_COLOR_PATH_HKS_K = @"SpotColors\Epson\x900\GMGsemimatte250\Epson_x900_720x1440dpi10c_GMGsemimatte250_HKS-K_V2.db3";
        public static readonly string SPOT_COLOR_PATH_Pantone_Pastels_Neons_uncoated = @"SpotColors\Epson\x900\GMGsemimatte250\Epson_x900_720x1440dpi10c_GMGsemimatte250_Pantone-Pastels+Neons-uncoated_V2.db3";
        public static readonly string SPOT_COLOR_PATH_Pantone_PLUS_coated = @"SpotColors\Epson\x900\GMGsemimatte250\Epson_x900_720x1440dpi10c_GMGsemimatte250_Pantone-PLUS-coated_V2.db3";
        /// <summary>
        /// This path and the coated counterpart below are the only ones ending in _V1; every other
        /// path here ends in _V2. A new database version means editing the file name in the
        /// matching constant.
        /// </summary>
        public static readonly string SPOT_COLOR_PATH_Pantone_PLUS_336New_uncoated = @"SpotColors\Epson\x900\GMGsemimatte250\Epson_x900_720x1440dpi10c_GMGsemimatte250_Pantone-PLUS-336New-uncoated_V1.db3";
        public static readonly string SPOT_COLOR_PATH_DIC19thEdition = @"SpotColors\Epson\x900\GMGsemimatte250\Epson_x900_720x1440dpi10c_GMGsemimatte250_DIC19thEdition_V2.db3";
        public static readonly string SPOT_COLOR_PATH_Pantone_GoeBridge_coated = @"SpotColors\Epson\x900\GMGsemimatte250\Epson_x900_720x1440dpi10c_GMGsemimatte250_Pantone-GoeBridge-coated_V2.db3";
        public static readonly string SPOT_COLOR_PATH_Pantone_PREMIUM_METALLICS_coated = @"SpotColors\Epson\x900\GMGsemimatte250\Epson_x900_720x1440dpi10c_GMGsemimatte250_Pantone-PREMIUM-METALLICS-coated_V2.db3";
        public static readonly string SPOT_COLOR_PATH_Pantone_PLUS_336New_coated = @"SpotColors\Epson\x900\GMGsemimatte250\Epson_x900_720x1440dpi10c_GMGsemimatte250_Pantone-PLUS-336New-coated_V1.db3";
        public static readonly string SPOT_COLOR_PATH_Pantone_Pastel_uncoated = @"SpotColors\Epson\x900\GMGsemimatte250\Epson_x900_720x1440dpi10c_GMGsemimatte250_Pantone-Pastel-uncoated_V2.db3";
        public static readonly string SPOT_COLOR_PATH_Pantone_Metallic_coated = @"SpotColors\Epson\x900\GMGsemimatte250\Epson_x900_720x1440dpi10c_GMGsemimatte250_Pantone-Metallic-coated_V2.db3";
        public static readonly string SPOT_COLOR_PATH_Pantone_Pastels_Neons_coated = @"SpotColors\Epson\x900\GMGsemimatte250\Epson_x900_720x1440dpi10c_GMGsemimatte250_Pantone-Pastels+Neons-coated_V2.db3";
        public static readonly string SPOT_COLOR_PATH_Pantone_GOE_coated = @"SpotColors\Epson\x900\GMGsemimatte250\Epson_x900_720x1440dpi10c_GMGsemimatte250_Pantone-GOE-coated_V2.db3";
        public static readonly string SPOT_COLOR_PATH_Pantone_Solid_uncoated = @"SpotColors\Epson\x900\GMGsemimatte250\Epson_x900_720x1440dpi10c_GMGsemimatte250_Pantone-Solid-uncoated_V2.db3";
        public static readonly string SPOT_COLOR_PATH_Pantone_GOE_uncoated = @"SpotColors\Epson\x900\GMGsemimatte250\Epson_x900_720x1440dpi10c_GMGsemimatte250_Pantone-GOE-uncoated_V2.db3";
        public static readonly string SPOT_COLOR_PATH_DIC = @"SpotColors\Epson\x900\GMGsemimatte250\Epson_x900_720x1440dpi10c_GMGsemimatte250_DIC_V2.db3";
        public static readonly string SPOT_COLOR_PATH_Pantone_Pastel_coated = @"SpotColors\Epson\x900\GMGsemimatte250\Epson_x900_720x1440dpi10c_GMGsemimatte250_Pantone-Pastel-coated_V2.db3";
        public static readonly string SPOT_COLOR_PATH_Pantone_PLUS_uncoated = @"SpotColors\Epson\x900\GMGsemimatte250\Epson_x900_720x1440dpi10c_GMGsemimatte250_Pantone-PLUS-uncoated_V2.db3";
        public static readonly string SPOT_COLOR_PATH_Pantone_Solid_coated = @"SpotColors\Epson\x900\GMGsemimatte250\Epson_x900_720x1440dpi10c_GMGsemimatte250_Pantone-Solid-coated_V2.db3";
        public static readonly string SPOT_COLOR_PATH_Pantone_Solid_matte = @"SpotColors\Epson\x900\GMGsemimatte250\Epson_x900_720x1440dpi10c_GMGsemimatte250_Pantone-Solid-matte_V2.db3";
        #endregion
    }
}
