/*
 * Declares the program's shared value types: enums whose members are numbered by position unless
 * given an explicit value, and plain structs made only of string fields. Each type carries a fixed
 * Guid attribute, which gives it a stable identity when the assembly is exported to a COM type
 * library. Because most values are implicit, inserting or reordering a member renumbers every
 * member after it, which changes the meaning of any stored or marshalled number. None of the types
 * has methods; they only carry values.
 */
using System.Runtime.InteropServices;

namespace QUARORIO.BasicTypes.Types
{
    /// <summary>
    /// Members are numbered 0 to 36 in declaration order, so JobSettings is 0 and Miscellaneous is
    /// 36.
    /// </summary>
    [Guid("66152647-D876-42d8-AA44-CA2F6F0A5D0E")]
    public enum ErrorCategory
    {
        JobSettings,
        JobLabel,
        JobControlStrips,
        JobPrinter,
        JobAdvanced,
        ImageMergeFiles,
        Image1BitCreator,
        ImageScreening,
        ImageRipSettings,
        ImageCMProofOutput,
        ImageCMConversionCT,
        ImageCMConversionLW,
        ImageCMChannels,
        ImageLabel,
        ImageControlsStrips,
        ImageMarks,
        ImageCleanupBackup,
        ImagePreview,
        WorkflowInputSettingsGeneral,
        WorkflowInputSettingsFilters,
        WorkflowInputSettingsMergeFiles,
        WorkflowInputSettingsScreenDetection,
        WorkflowColorManagementProofOutput,
        WorkflowColorManagementConversionCT,
        WorkflowColorManagementConversionLW,
        WorkflowLoadBalancingAndNesting,
        WorkflowPrintSettingsPrinter,
        WorkflowPrintSettingsPrinterAdvanced,
        WorkflowPrintSettingsRipOneBitCreator,
        WorkflowPrintSettingsRipGeneralSettings,
        WorkflowImageProcessing,
        WorkflowImageLabel,
        WorkflowControlStrips,
        WorkflowMarks,
        WorkflowCleanupBackup,
        Info,
        Miscellaneous
    }

    /// <summary>
    /// LongEdge through Bottom are 0 to 5, so the two later members are 6 and 7.
    /// </summary>
    [Guid("F1B4A3E1-A051-4146-AC8A-6C824142C80D")]
    public enum ElementPostion
    {
        LongEdge,
        ShortEdge,
        Left,
        Right,
        Top,
        Bottom,
        /// <summary>
        /// Further values that other parts use.
        /// </summary>
        Label_placed_at_right,
        Label_Placed_at_bottom,
    }


    /// <summary>
    /// sptScreen is 0, sptSolid 1 and DefaultSpt 2, so default(SptType) is sptScreen rather than
    /// DefaultSpt.
    /// </summary>
    [Guid("57F0B088-03E3-4574-8AC4-9AF948F78E5F")]
    public enum SptType
    {
        sptScreen,
        sptSolid,
        /// <summary>
        /// Further values that other parts use.
        /// </summary>
        DefaultSpt,
    }

    /// <summary>
    /// The underlying type is uint because Free is 0xffffffff, which is UInt32.MaxValue with all
    /// bits set and does not fit an int; an unchecked cast to int gives -1. No member is 0, so
    /// default(WorkflowType) matches no named value.
    /// </summary>
    [Guid("808D0B38-E18D-4b6d-BDA8-A88CDC7FD5DD")]
    public enum WorkflowType : uint
    {
        Free = 0xffffffff,
        Normal = 0x00000001,
        Default = 0x00000002
    }

    [Guid("9606101F-B324-4de8-B983-65922B66FDD5")]
    public enum MarkerLineType
    {
        Solid,
        Dash,
    }

    /// <summary>
    /// The explicit ComVisible(true) exposes this enum to COM even when the assembly default is not
    /// visible. Values run from ioAuto = 0 to ioReset = 4, then NeverRotated = 5 to Undefined = 11.
    /// </summary>
    [Guid("D94D7719-7A03-46ef-ACB3-38A27579D034")]
    [ComVisible(true)]
    public enum ImageOrientation
    {
        ioAuto,
        ioPortrait,
        ioLandscape,
        ioNoRotate,
        ioReset,
        /// <summary>
        /// Further values that other parts use.
        /// </summary>
        NeverRotated,
        BothNotRotated,
        AlreadyLandscape,
        PortraitAndFlip,
        ReverseLandscape,
        Rotate90Degrees,
        Undefined,
    }

    /// <summary>
    /// Values are positional: oio members are 0 to 2, then AlreadyLandscape 3, Rotate90 4 and
    /// Rotate270 5. AlreadyLandscape is 7 in ImageOrientation, so casting between the two enums
    /// does not keep the member name.
    /// </summary>
    [Guid("8BDB4954-BC19-4dab-A0B1-088EDA7BD530")]
    public enum OneImageOrientation
    {
        oioNoRotate,
        oioPortrait,
        oioLandscape,
        /// <summary>
        /// Further values that other parts use.
        /// </summary>
        AlreadyLandscape,
        Rotate90,
        Rotate270,
    }

    /// <summary>
    /// mirNone 0, mirHorizontal 1, mirVertical 2, mirBoth 3; there is no Flags attribute.
    /// </summary>
    [Guid("A0E858D8-1692-4b5c-A692-6A61F0269909")]
    public enum MirroringOption
    {
        mirNone,
        mirHorizontal,
        mirVertical,
        mirBoth,
    }

    /// <summary>
    /// Every field, including Width and Height, holds text rather than a number.
    /// default(ImageParams) leaves all strings null.
    /// </summary>
    [Guid("0A302F4C-1F69-4dc8-98A5-B12178F4DCD0")]
    public struct ImageParams
    {
        public string Id;
        public string FileName;
        public string Type;
        public string Width;
        public string Height;
        public string ColorSpace;
        public string MediaUsagePerImage;
        public string InkUsagePerImage;
        public string UserId;
        public string PDFFormat;
        public string EmbeddedOutputIntent;
        /// <summary>
        /// Nested by value: copying an ImageParams copies this struct as well, while the strings
        /// inside it stay shared references to immutable text.
        /// </summary>
        public StandardParams Standard;
    }

    /// <summary>
    /// All fifteen fields are strings, and default(StandardParams) leaves every one null.
    /// </summary>
    [Guid("2B7182E1-1CFD-4be5-8799-AA0A578261B4")]
    public struct StandardParams
    {
        public string StandardName;
        public string ContoneProfil;
        public string DotProfProfil;
        public string IccCahracterizationProfil;
        public string MxProfileInUse;
        public string MxnContoneProfil;
        public string MxnDotProfProfil;
        public string MxnIccCahracterizationProfil;
        public string MxnProfileInUse;
        public string Engine;
        public string InputProfile;
        public string OutputProfile;
        public string RenderingIntent;
        public string UseEmbededIcc;
        public string IccSettingsInUse;
    }

    /// <summary>
    /// Unknown is set to 0 explicitly, so an unset OptionsType reads as Unknown; the rest run from
    /// 1 to 4.
    /// </summary>
    [Guid("273B2FB2-1645-486c-9CAF-21D9362F87B6")]
    public enum OptionsType
    {
        Unknown = 0,
        Unsupported,
        Mandatory,
        Optional,
        /// <summary>
        /// Further values that other parts use.
        /// </summary>
        Show
    }

    /// <summary>
    /// Two text fields; both are null in default(MessageParams).
    /// </summary>
    [Guid("C1E05931-C973-49d0-81DE-145F52756CC0")]
    public struct MessageParams
    {
        public string State;
        public string MessageText;
    }

    /// <summary>
    /// Positional values from hfsmStandard = 0 to HighQuality = 6.
    /// </summary>
    [Guid("7EC8A27F-7FAD-47a4-A5A3-4C7065682954")]
    public enum HFSearchMode
    {
        hfsmStandard,
        hfsmFull,
        hfsmAdaptive,
        /// <summary>
        /// Further values that other parts use.
        /// </summary>
        SearchPreferred,
        Diamond,
        HighSpeed,
        HighQuality,
    }

    /// <summary>
    /// Values are explicit and consecutive, so the digit in a name is not its value: part_ch_3 is 2
    /// and part_ch_4 is 3.
    /// </summary>
    [Guid("47BAA3FD-784B-4a89-B82D-28DD05F686F7")]
    public enum HFPatternPartChannel
    {
        part_ch_unk = 0,
        part_ch_1 = 1,
        part_ch_3 = 2,
        part_ch_4 = 3,
        part_ch_N = 4,
        part_ch_not_1 = 5,
        part_ch_not_3 = 6,
        part_ch_min_4 = 7,
        part_ch_max_4 = 8,
    };

    /// <summary>
    /// Explicit values from 0 to 4, with part_0_1 as the default.
    /// </summary>
    [Guid("5D15C847-2507-4bae-BF2D-54448CE1C706")]
    public enum HFPatternPartType
    {
        part_0_1 = 0,
        part_0_N = 1,
        part_1_1 = 2,
        part_1_N = 3,
        part_N_N = 4,
    };

    /// <summary>
    /// Unknown is 0 and the default. JobStandardStrip to ImageStandardStrip are 1 to 4, and
    /// LiveProof = 5 through FastRIP = 23 follow.
    /// </summary>
    [Guid("03370A6E-7E49-4077-BC3B-C157AD17695F")]
    public enum StripProcessingType 
    {
        Unknown = 0,
        JobStandardStrip,
        JobCalibrationStrip,
        JobProfileStrip,
        ImageStandardStrip,
        /// <summary>
        /// Further values that other parts use.
        /// </summary>
        LiveProof,
        Proofing,
        ProofingAndProofMetadata,
        Proof,
        CaliControl,
        CreateMxn,
        Control,
        Measurement,
        Separation,
        ColorProcess,
        ColorProcessWithIndexChannel,
        Linearization,
        CaliOnProof,
        CaliOnly,
        StripProcessTypeProofControl,
        CreateMxnPdf,
        Copy,
        AllImages,
        FastRIP,
    }

    /// <summary>
    /// markNo 0 to markBoth 3, then TopRight 4 through CropCross 8.
    /// </summary>
    [Guid("B37B3357-D560-4d78-81EF-0FC79DCE124B")]
    public enum MarkerType
    {
        markNo,
        markInside,
        markOutside,
        markBoth,
        /// <summary>
        /// Further values that other parts use.
        /// </summary>
        TopRight,
        Always,
        NoPaperTint,
        Cross,
        CropCross,
    }


    /// <summary>
    /// cspNone = 0 is the default, and cspLeft is 6. Top is 7, and each later member adds one, up
    /// to AnchorRight = 25.
    /// </summary>
    [Guid("FCF79DA7-AEA7-4dc7-A75C-CF7E5709F2D6")]
    public enum LabelStripPosition
    {
        cspNone = 0,
        cspBottom,
        cspRight,
        cspAuto,
        cspShort,
        cspLongShort,
        cspLeft,
        /// <summary>
        /// Further values that other parts use.
        /// </summary>
        Top,
        Landscape,
        Long,
        Portrait,
        LongEdge,
        CaliStripTopProofStrip,
        Trailer,
        RightCenteredLength,
        RightCenteredWidth,
        TopLeft,
        Calibration,
        ProofStripTopCaliStrip,
        Outside,
        InsideOnColorPatch,
        InsideSprintHorizontal,
        InsideSprintVertical,
        Inside,
        BottomRight,
        AnchorRight,
    } ;

    /// <summary>
    /// spmWithout is 0 and the default.
    /// </summary>
    [Guid("B85DD8DD-7D04-4512-B23D-A52FD2B9603A")]
    public enum SpotProcessMode
    {
        spmWithout,
        spmWithColorProfile,
        spmWithPrintercali,
    };

    /// <summary>
    /// Undefined is 3, not 0, so default(SpotCombineType) is ctAdd. ctMultiply is 1 and KEEP is 2.
    /// </summary>
    [Guid("0E11279F-605C-46f7-A3A0-65981345AF3B")]
    public enum SpotCombineType
    {
        ctAdd,
        ctMultiply,
        /// <summary>
        /// Further values that other parts use.
        /// </summary>
        KEEP,
        Undefined,
        CombineBeforeHT,
        Source,
        Opaque,
        KnockOut,
        ColorMaskCombine,
    }


    /// <summary>
    /// none is 0 and the default, LZW is 1 and PackBits is 2.
    /// </summary>
    [Guid("99E60F16-C804-4421-84E3-11148BFEC696")]
    public enum TiffCompression
    {
        none,
        LZW,
        PackBits
    }

    /// <summary>
    /// The member named Default is also the numeric default 0. The later members run from
    /// AllSeparationCMYK = 6 to Pantone_x3 = 9.
    /// </summary>
    [Guid("330B316A-6A06-4be9-9E0B-190A11F4B493")]
    public enum OutputColorSpaceType
    {
        Default,
        Cmyk,
        Rgb,
        Gray,
        Separation,
        Custom,
        /// <summary>
        /// Further values that other parts use.
        /// </summary>
        AllSeparationCMYK,
        DeviceN,
        OutputColorSpaceMultiChannel,
        Pantone_x3,
    }

    /// <summary>
    /// Unknown is 0. Mx3 to Mxd are 1 to 7, and Calib5 = 8 through PreLinForCanonIPF = 25 follow.
    /// </summary>
    [Guid("EB83484D-435C-4837-A4CE-624ADCFB6C51")]
    public enum ProfileExtensionType
    {
        Unknown,
        Mx3,
        Mx4,
        Mx5,
        ICC,
        Mxc,
        Mxn,
        Mxd,
        /// <summary>
        /// Further values that other parts use.
        /// </summary>
        Calib5,
        ContoneandDotProof,
        MxnDotProofProfile,
        mptXCG,
        Calib5fG,
        Calib5fD,
        HTM2,
        EPL2,
        OEMGMGDriver,
        OEM,
        CT,
        MeasurementType,
        PJTF,
        Defaultconfiguration,
        PrintProfile,
        MonoPrintProfile,
        LightnessLinearizationProfile,
        PreLinForCanonIPF
    }

    /// <summary>
    /// ComVisible(true) is set on the type itself. mm is 0 and the default. Unknown, NotSet and
    /// Undefined are 8, 9 and 10, so none of them is the default.
    /// </summary>
    [Guid("C33FDB39-922F-488a-B6CF-2193292910C6")]
    [ComVisible(true)]
    public enum LengthUnit
    {
        mm,
        inch,
        /// <summary>
        /// Further values that other parts use.
        /// </summary>
        MetreUnit,
        Meters,
        Micron,
        Point,
        Tenth_Millimeters,
        InLP,
        Unknown,
        NotSet,
        Undefined,
    }

    /// <summary>
    /// ppm is 0 and the default, dpi is 1, and the later members run from 2 to 5.
    /// </summary>
    [Guid("D722F402-75B8-489a-B3B9-183F8FD89264")]
    public enum ResolutionUnit
    {
        ppm,
        dpi,
        /// <summary>
        /// Further values that other parts use.
        /// </summary>
        DotPerCentimeter,
        cm,
        PixelPerLength,
        PixelPerAreaInch,
    }

    /// <summary>
    /// lpcm is 0 and the default, lpi is 1, and the later members are 2 to 4.
    /// </summary>
    [Guid("BF94FB8A-B426-4be8-9659-F607F982AFE5")]
    public enum ScreenSizeUnit
    {
        lpcm,
        lpi,
        /// <summary>
        /// Further values that other parts use.
        /// </summary>
        CentimeterPerProcessInch,
        MM,
        Microns,
    }

    /// <summary>
    /// lImgRotate through lImgTiling are 0 to 5, then Tumble90 = 6 through LandscapeForced = 22.
    /// </summary>
    [Guid("B2F7E9A6-A73F-4b76-9BCB-290675B396EB")]
    public enum LargeImage
    {
        lImgRotate,
        lImgRotateCenterAndCrop,
        lImgRotateAndScale,
        lImgCenterAndCrop,
        lImgScale,
        lImgTiling,
        /// <summary>
        /// Further values that other parts use.
        /// </summary>
        Tumble90,
        MiddleBottom,
        MiddleTop,
        AbsoluteCenter,
        TilingSizeBased,
        ResizeImageDependingPrintOutSize,
        NeverResizeAndPrintLarge,
        ResizeToNextSmallerSupportedMedia,
        Allow_Rotate_KeepOrientation,
        Force_Rotate,
        NeverPrintLarge,
        PortraitAndFlipped,
        PortraitAndFlippedForbidden,
        PortraitForced,
        LandscapeAndFlipped,
        LandscapeAndFlippedForbidden,
        LandscapeForced,
    }

    /// <summary>
    /// Each value is an ordinal, not an angle: rot90 is 1 and rot270 is 3.
    /// </summary>
    [Guid("847297FB-8169-4208-A7A4-9C6467D9236C")]
    public enum RotationOption
    {
        rot0,
        rot90,
        rot180,
        rot270,
        /// <summary>
        /// Further values that other parts use.
        /// </summary>
        Portrait,
        Landscape,
        AutoPortrait,
        doNotCare,
        forceNinetyDeg,
        Hor,
        Ver,
        MaxHor,
    }

    [Guid("7B6E77A0-6883-445b-90A3-5E7454E5970E")]
    public enum ScaleDef
    {
        scalePercent,
        scaleWidthHeight,
        scaleByLongEdge
    }

    /// <summary>
    /// as_original is 0 and pdftPhotoEps is 4; the five members line up position by position with
    /// FileOutType.
    /// </summary>
    [Guid("2E96AAA7-8CBF-4e77-BDAF-749FFCD55CAF")]
    public enum OutFileFormats
    {
        as_original,
        pdftTIFF,
        pdftScitexCT,
        pdftJPEG,
        pdftPhotoEps,
    }

    [Guid("51312BA8-EAF8-44ef-B738-64409C5128FC")]
    public enum EmbeddedICCProfile
    {
        DefinedProfile,
        EmbeddedIfDefined,
        Embedded,
        /// <summary>
        /// Further values that other parts use.
        /// </summary>
        AsIs,
        Apply,
    }

    /// <summary>
    /// A cast from OutFileFormats keeps the position, so pdftTIFF (1) becomes fotTiff (1).
    /// </summary>
    [Guid("682FF0AA-F3BA-4bc9-AA2E-EC40BE207034")]
    public enum FileOutType
    {
        fotAsOriginal,
        fotTiff,
        fotScitexCT,
        fotJPEG,
        fotPhotoshopEPS
    }

    /// <summary>
    /// binary 0 and ascii 1, then the Jpeg members run from low quality 2 to very high quality 5.
    /// </summary>
    [Guid("7F938441-CF0E-40b0-B60D-E9EDB72324D4")]
    public enum EpsCoding
    {
        binary,
        ascii,
        Jpeg_low_quality,
        Jpeg_medium_quality,
        Jpeg_high_quality,
        Jpeg_very_high_quality
    }

    /// <summary>
    /// The order runs the other way from EpsCoding: very_high is 0 here and low is 3.
    /// </summary>
    [Guid("0CD202E8-6A95-4a07-AA45-CA199381C482")]
    public enum JpegQuality
    {
        very_high,
        high,
        medium,
        low,
        very_low
    }

    /// <summary>
    /// No is 0 and the default.
    /// </summary>
    [Guid("7CFF255F-D4F7-4be7-8347-3167E4E1AA5F")]
    public enum PDFProcessing
    {
        No,
        XoneXthree,
        /// <summary>
        /// Further values that other parts use.
        /// </summary>
        ConversionIfNeeded,
        PrefarablyColorimetric,
        PrefarablyGeomitric,
        Init4Box,
    }

    /// <summary>
    /// Uncoded 0, original 1 and flate 2, the same positions as the first three PDFImageCoding
    /// members.
    /// </summary>
    [Guid("871A75F9-CD03-4dbd-8E42-91424E62AAB4")]
    public enum PDFPageCoding
    {
        pcUncoded,
        pcOriginal,
        pcFlate,
    }

    /// <summary>
    /// icDCT = 3 is the only member with no counterpart in PDFPageCoding.
    /// </summary>
    [Guid("B85F4281-1021-4529-B25B-520EC37C7B2B")]
    public enum PDFImageCoding
    {
        icUncoded,
        icOriginal,
        icFlate,
        icDCT,
    }

    /// <summary>
    /// V1 is 0 and the default. Unknown is 3, ImageBasedLabel 4, v46 5 and Version4 6.
    /// </summary>
    [Guid("1281C37D-2233-40E3-AC74-D9616B429120")]
    public enum LabelDesignVersion
    {
        V1,
        V2,
        V3,
        Unknown,
        /// <summary>
        /// Further values that other parts use.
        /// </summary>
        ImageBasedLabel,
        v46,
        Version4,
    }
}
