/*
 * Shared constants for labels: template and logo file paths, label width limits, four fixed label
 * identifiers, logo and preview sizes, and a QR code marker. The paths are relative and use
 * backslashes. The designer path starts with a *FileSystem* marker, and the two part-of-path
 * constants hold only the relative remainder.
 */
using System;

namespace QUARORIO.CPTypes.Label
{
    public static class LabelConstants
    {
        public const string DefaultLabelTemplateDesignerFilePath = "*FileSystem*\\LabelResources\\BaseLabelTemplate.html";
        public const string QuarorioLogoPartOfFilePath = "Images\\QUARORIOLogo.jpg";
        public const string DefaultLabelTemplateDesignerPartOfFilePath = "LabelResources\\BaseLabelTemplate.html";

        /// <summary>
        /// The V2 job maximum of 693 lies above the general width range of 170 to 400.
        /// </summary>
        public static readonly double MINIMUM_LABEL_WIDTH = 170d;
        public static readonly double MAXIMUM_LABEL_WIDTH = 400d;
        public static readonly double MAXIMUM_V2_JOB_LABEL_WIDTH = 693d;
        public static readonly Guid BASIC_IMAGE_LABEL_ID = new Guid("07FE3089-2585-4180-A858-148C303270FE");
        public static readonly Guid BASIC_JOB_LABEL_ID = new Guid("9EF03E1B-86E2-48C1-B565-FB3030F60C5E");
        public static readonly Guid QUARORIO_IMAGE_LABEL_ID = new Guid("C7538FCD-A0A7-49B0-8A34-51B76DD8E4E5");
        public static readonly Guid QUARORIO_JOB_LABEL_ID = new Guid("8B68C068-6710-429C-918A-871CA75A3D61");
        public static readonly int BASIC_LABEL_QUARORIO_LOGO_WIDTH = 286;
        public static readonly int NON_BASIC_LABEL_QUARORIO_LOGO_WIDTH = 945;
        public static readonly int BASIC_LABEL_QUARORIO_LOGO_HEIGHT = 100;
        public static readonly int NON_BASIC_LABEL_QUARORIO_LOGO_HEIGHT = 330;
        public static readonly int BASIC_LABEL_PREVIEW_WIDTH = 17;
        public static readonly int NON_BASIC_LABEL_PREVIEW_WIDTH = 57;
        public static readonly string QR_CODE = "<qrcode>";
    }
}
