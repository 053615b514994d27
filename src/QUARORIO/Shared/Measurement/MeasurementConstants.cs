/*
 * Gathers the shared measurement vocabulary: colour-component letters, chart XPath and
 * number-format strings, XPath paths and element names for profile-instance XML, temporary chart
 * file paths, and calibration-wizard error keys. Per-device arrays list which error keys each
 * device family supports. Enums cover colour space, observer, illuminant, density standard, device
 * error and device filter. String2ColorSpace turns text into a ColorSpace. The class is a sealed
 * holder of constants with a private constructor, so callers read its static members directly and
 * never create an instance.
 */
namespace QUARORIO.Shared.Measurement
{
    [System.CLSCompliant(false)]
    public sealed class MeasurementConstants
    {
        /// <summary>
        /// The private constructor stops anyone from creating an instance, so every member is
        /// reached through the type name.
        /// </summary>
        private MeasurementConstants() { }
        /// <summary>
        /// These two strings are used only by String2ColorSpace. The first becomes the exception
        /// message; the second is a prefix that has the rejected text appended to it.
        /// </summary>
        private static string _newExceptionDescription = "Passed message was not set to match ColorSpaceType";
        private static string _newExceptionArgument = "Property value ";

        #region LabValues
        /// <summary>
        /// The extension has no leading dot, while ProfileInstaceChartFileExtension below includes
        /// one, so code that joins a name and an extension must pick the matching constant.
        /// </summary>
        public const string ChartFileDefaultExt = "cht";
        public const string ChartFileDefaultName = "Chart1.cht";

        /// <summary>
        /// Component letters are case-sensitive and repeat across spaces: "L" appears in Lab, LCh
        /// and Luv, so a letter alone does not tell which colour space a value belongs to.
        /// </summary>
        public const string LabColorSpaceComponentValueL = "L";
        public const string LabColorSpaceComponentValueA = "a";
        public const string LabColorSpaceComponentValueB = "b";

        public const string LchColorSpaceComponentValueL = "L";
        public const string LchColorSpaceComponentValueC = "c";
        public const string LchColorSpaceComponentValueH = "h";

        public const string LuvColorSpaceComponentValueL = "L";
        public const string LuvColorSpaceComponentValueU = "u";
        public const string LuvColorSpaceComponentValueV = "v";

        /// <summary>
        /// "Y" is shared by XYZ, xyY and CMYK, while "x" and "y" differ from "X" only by case, so
        /// comparisons must be ordinal and case-sensitive.
        /// </summary>
        public const string XyzColorSpaceComponentValueX = "X";
        public const string XyzColorSpaceComponentValueY = "Y";
        public const string XyzColorSpaceComponentValueZ = "Z";

        public const string xyYColorSpaceComponentValuex = "x";
        public const string xyYColorSpaceComponentValuey = "y";
        public const string xyYColorSpaceComponentValueY = "Y";

        public const string CmykColorSpaceComponentValueC = "C";
        public const string CmykColorSpaceComponentValueM = "M";
        public const string CmykColorSpaceComponentValueY = "Y";
        public const string CmykColorSpaceComponentValueK = "K";

        /// <summary>
        /// These absolute XPath expressions start from a chartpages root element; a document with a
        /// different root element matches nothing.
        /// </summary>
        public const string CharInitSettingsChartTemplatesXpath = "/chartpages/chartpage";
        public const string CharInitSettingsChartColorSpaceXpath = "/chartpages/colormodel";

        /// <summary>
        /// NewLine is a single line-feed character whatever the platform, so splitting on
        /// NewLineChar leaves no stray carriage returns in text built with it.
        /// </summary>
        public const string BlankSpace = " ";
        public const string NewLine = "\n";
        public const char NewLineChar = '\n';

        /// <summary>
        /// The separator has a space on each side, so "L" + DotSeparator + "50.000" gives "L :
        /// 50.000".
        /// </summary>
        public const string DotSeparator = " : ";
        /// <summary>
        /// This custom format always shows three decimals and rounds: 1.23456 becomes "1.235" and 2
        /// becomes "2.000". There is no group separator.
        /// </summary>
        public const string DoubleFormater = "0.000";
        /// <summary>
        /// Standard numeric format with one decimal and culture group separators; under en-US,
        /// 1234.56 gives "1,234.6".
        /// </summary>
        public const string OneDecimalDoubleFormater = "N1";

        #endregion
        #region MeasurementProfileInstanceConstats & TempFilePathConstants
        /// <summary>
        /// Every path is absolute from the QUARORIOProfileInstance root, and its segments must
        /// spell the same names as the ProfileInstaceXmlElementTag constants below. Renaming a tag
        /// without its path, or the reverse, stops records from being read back.
        /// </summary>
        public const string ProfileInstacePrinterIdXmlElement = "/QUARORIOProfileInstance/PrinterID";
        public const string ProfileInstaceInputProfileXmlElement = "/QUARORIOProfileInstance/InputProfile";
        public const string ProfileInstaceOutputProfileXmlElement = "/QUARORIOProfileInstance/OutputProfile";
        public const string ProfileInstaceReadOnlyModeXmlElement = "/QUARORIOProfileInstance/ReadOnlyMode";
        /// <summary>
        /// Condition/IsFinished is nested one level deeper than the other scalar fields, so it has
        /// its own Condition segment.
        /// </summary>
        public const string ProfileInstaceIsFinishedXmlElement = "/QUARORIOProfileInstance/Condition/IsFinished";
        public const string ProfileInstaceMeasureDeviceNameXmlElement = "/QUARORIOProfileInstance/MeasureDeviceName";
        /// <summary>
        /// ErrorIDs and Value are sibling children of IdValue. Each path selects those children
        /// under every IdValue, so with several IdValue entries the nodes come back in document
        /// order and must be paired by position.
        /// </summary>
        public const string ProfileInstaceConditionTargetErrorIDsXmlElement = "/QUARORIOProfileInstance/Condition/TargetValues/IdValue/ErrorIDs";
        public const string ProfileInstaceConditionTargetValuessXmlElement = "/QUARORIOProfileInstance/Condition/TargetValues/IdValue/Value";
        public const string ProfileInstaceCurrentMeasureStateErrorIDsXmlElement = "/QUARORIOProfileInstance/Condition/CurrentMeasureState/IdValue/ErrorIDs";
        public const string ProfileInstaceCurrentMeasureStateValuessXmlElement = "/QUARORIOProfileInstance/Condition/CurrentMeasureState/IdValue/Value";
        /// <summary>
        /// The four ActionHistoryStack paths run through every MeasureAction element, so Index,
        /// StartDate, BINARY and ChartData are read per action and matched by position.
        /// </summary>
        public const string ProfileInstaceActionHistoryStackIndexXmlElement = "/QUARORIOProfileInstance/ActionHistoryStack/MeasureAction/Index";
        public const string ProfileInstaceActionHistoryStackStartDateXmlElement = "/QUARORIOProfileInstance/ActionHistoryStack/MeasureAction/StartDate";
        public const string ProfileInstaceActionHistoryStackBinaryXmlElement = "/QUARORIOProfileInstance/ActionHistoryStack/MeasureAction/BINARY";
        public const string ProfileInstaceActionHistoryStackChartDataXmlElement = "/QUARORIOProfileInstance/ActionHistoryStack/MeasureAction/ChartData";
        /// <summary>
        /// A relative path with a backslash separator, so it resolves against the process's current
        /// directory.
        /// </summary>
        public const string ProfileInstaceTempChartData = @"tmpprofile\tmpchartdata";
        public const string ProfileInstaceChartFileExtension = ".cht";

        /// <summary>
        /// This root tag must equal the first segment of every path above; the two are kept
        /// separately, not derived from each other.
        /// </summary>
        public const string ProfileInstaceXmlElementTagQuarorioProfileInstance = "QUARORIOProfileInstance";
        /// <summary>
        /// FactoryClass, ConditionClass, Type, 64 and MeasureState appear only as tag names; no
        /// path constant above points at them.
        /// </summary>
        public const string ProfileInstaceXmlElementTagFactoryClass = "FactoryClass";
        public const string ProfileInstaceXmlElementTagPrinterId = "PrinterID";
        public const string ProfileInstaceXmlElementTagInputProfile = "InputProfile";
        public const string ProfileInstaceXmlElementTagOutputProfile = "OutputProfile";
        public const string ProfileInstaceXmlElementTagReadOnlyMode = "ReadOnlyMode";
        public const string ProfileInstaceXmlElementTagConditionClass = "ConditionClass";
        public const string ProfileInstaceXmlElementTagMeasureDeviceName = "MeasureDeviceName";
        public const string ProfileInstaceXmlElementTagCondition = "Condition";
        public const string ProfileInstaceXmlElementTagIsFinished = "IsFinished";
        public const string ProfileInstaceXmlElementTagCurrentMeasureState = "CurrentMeasureState";
        public const string ProfileInstaceXmlElementTagIdValue = "IdValue";
        public const string ProfileInstaceXmlElementTagErrorIds = "ErrorIDs";
        public const string ProfileInstaceXmlElementTagValue = "Value";
        public const string ProfileInstaceXmlElementTagTargetValues = "TargetValues";
        public const string ProfileInstaceXmlElementTagActionHistoryStack = "ActionHistoryStack";
        public const string ProfileInstaceXmlElementTagMeasureAction = "MeasureAction";
        public const string ProfileInstaceXmlElementTagBinary = "BINARY";
        public const string ProfileInstaceXmlElementTagType = "Type";
        public const string ProfileInstaceXmlElementTag64 = "64";
        /// <summary>
        /// This equals ProfileInstaceTempChartData followed by ProfileInstaceChartFileExtension
        /// ("tmpprofile\tmpchartdata" + ".cht"), but it is written out in full, so changing one
        /// does not change the other.
        /// </summary>
        public const string ProfileInstaceXmlElementTagTemporayChartFileLocatin = @"tmpprofile\tmpchartdata.cht";
        public const string ProfileInstaceXmlElementTagChartData = "ChartData";
        public const string ProfileInstaceXmlElementTagIndex = "Index";
        public const string ProfileInstaceXmlElementTagStartDate = "StartDate";
        public const string ProfileInstaceXmlElementTagMeasureState = "MeasureState";
        #endregion
        #region MX3 Target Errors keys
        /// <summary>
        /// The initializer can use constants declared further down because const values are fixed
        /// at compile time and do not depend on static field order. readonly fixes only the array
        /// reference, so a caller that writes into an element changes the list for everyone. The
        /// array holds four keys: average and max delta, and average and max luminance delta.
        /// </summary>
        public readonly static string[] MX3SupportedErrorIDs = new string[] { CaliWizardAverageDeltaErrorKey, CaliWizardMaxDeltaErrorKey, CaliWizardAverageLuminanceDeltaErrorKey, CaliWizardMaxLuminanceDeltaErrorKey };

        /// <summary>
        /// Each key's text is identical to its constant name, so a key read back from storage can
        /// be compared directly with these constants.
        /// </summary>
        public const string CaliWizardMaxDeltaErrorKey = "CaliWizardMaxDeltaErrorKey";
        public const string CaliWizardMaxLuminanceDeltaErrorKey = "CaliWizardMaxLuminanceDeltaErrorKey";
        /// <summary>
        /// The lightness-white keys, and the red, green, blue and orange keys below, belong to none
        /// of the supported-ID arrays in this class.
        /// </summary>
        public const string CaliWizardMaxLightnessWhiteDeltaErrorKey = "CaliWizardMaxLightnessWhiteDeltaErrorKey";

        public const string CaliWizardAverageDeltaErrorKey = "CaliWizardAverageDeltaErrorKey";
        public const string CaliWizardAverageLuminanceDeltaErrorKey = "CaliWizardAverageLuminanceDeltaErrorKey";
        public const string CaliWizardAverageLightnessWhiteDeltaErrorKey = "CaliWizardAverageLightnessWhiteDeltaErrorKey";

        public const string CaliWizardMaxRedErrorKey = "CaliWizardMaxRedErrorKey";
        public const string CaliWizardAverageRedErrorKey = "CaliWizardAverageRedErrorKey";

        public const string CaliWizardMaxGreenErrorKey = "CaliWizardMaxGreenErrorKey";
        public const string CaliWizardAverageGreenErrorKey = "CaliWizardAverageGreenErrorKey";

        public const string CaliWizardMaxBlueErrorKey = "CaliWizardMaxBlueErrorKey";
        public const string CaliWizardAverageBlueErrorKey = "CaliWizardAverageBlueErrorKey";

        public const string CaliWizardMaxOrangeErrorKey = "CaliWizardMaxOrangeErrorKey";
        public const string CaliWizardAverageOrangeErrorKey = "CaliWizardAverageOrangeErrorKey";
        #endregion

        #region MXC Target Errors Keys
        /// <summary>
        /// The MXC list has only the two pre-linearisation keys and shares nothing with the MX3 or
        /// MX4 lists.
        /// </summary>
        public readonly static string[] MxcSupportedErrorIDs = new string[] { CaliWizardAveragePreLinErrorKey, CaliWizardMaxPreLinErrorKey };

        public const string CaliWizardAveragePreLinErrorKey = "CaliWizardAveragePreLinErrorKey";
        public const string CaliWizardMaxPreLinErrorKey = "CaliWizardMaxPreLinErrorKey";
        #endregion
        #region  MX4 Target Errors Keys
        /// <summary>
        /// The MX4 list is the first two entries of the MX3 list, in the same order, so any MX4 key
        /// is also an MX3 key.
        /// </summary>
        public readonly static string[] MX4SupportedErrorIDs = new string[] { CaliWizardAverageDeltaErrorKey, CaliWizardMaxDeltaErrorKey };
        #endregion
        #region Enums

        /// <summary>
        /// Member values follow declaration order from 0 (CIELab is 0, Spectrum is 6), so inserting
        /// or reordering members changes the numbers of later members in anything that keeps them
        /// as integers.
        /// </summary>
        public enum ColorSpace
        {
            [QUARORIO.Tools.Attributes.QUARORIOLabel("CIELab", ResourceType = typeof(QUARORIO.Shared.Measurement.Properties.Resources), SearchValue = "ColorSpaceCIELab")]
            CIELab,
            [QUARORIO.Tools.Attributes.QUARORIOLabel("CIELCh", ResourceType = typeof(QUARORIO.Shared.Measurement.Properties.Resources), SearchValue = "ColorSpaceCIELCh")]
            CIELCh,
            [QUARORIO.Tools.Attributes.QUARORIOLabel("CIELuv", ResourceType = typeof(QUARORIO.Shared.Measurement.Properties.Resources), SearchValue = "ColorSpaceCIELuv")]
            CIELuv,
            [QUARORIO.Tools.Attributes.QUARORIOLabel("CIEXYZ", ResourceType = typeof(QUARORIO.Shared.Measurement.Properties.Resources), SearchValue = "ColorSpaceCIEXYZ")]
            CIEXYZ,
            [QUARORIO.Tools.Attributes.QUARORIOLabel("CIExyY", ResourceType = typeof(QUARORIO.Shared.Measurement.Properties.Resources), SearchValue = "ColorSpaceCIExyY")]
            CIExyY,
            [QUARORIO.Tools.Attributes.QUARORIOLabel("Density", ResourceType = typeof(QUARORIO.Shared.Measurement.Properties.Resources), SearchValue = "ColorSpaceDensity")]
            Density,
            [QUARORIO.Tools.Attributes.QUARORIOLabel("Spectrum", ResourceType = typeof(QUARORIO.Shared.Measurement.Properties.Resources), SearchValue = "ColorSpaceSpectrum")]
            Spectrum,
            /// <summary>
            /// From Rgb onward no member carries a QUARORIOLabel attribute, unlike the seven above.
            /// </summary>
            Rgb,
            Cmyk,
            Pantone,
            CorrespondingVisualData,
            ICC_InputLab,
            CpLuvU,
            HunterLab,
        }

        /// <summary>
        /// Matches the text against member names with ordinal, case-sensitive equality, and only
        /// for the seven labelled colour spaces. "CIELab" returns CIELab. "cielab", "Rgb",
        /// "HunterLab" and null all fall through to the ArgumentException, whose parameter name is
        /// "Property value " plus the input.
        /// </summary>
        public static ColorSpace String2ColorSpace(string prop)
        {
            // Each branch calls ToString on the enum member; the names are distinct, so the order
            // of the checks does not change which member is returned.
            if (ColorSpace.Density.ToString() == prop)
                return ColorSpace.Density;
            else if (ColorSpace.CIELab.ToString() == prop)
                return ColorSpace.CIELab;
            else if (ColorSpace.Spectrum.ToString() == prop)
                return ColorSpace.Spectrum;
            else if (ColorSpace.CIELuv.ToString() == prop)
                return ColorSpace.CIELuv;
            else if (ColorSpace.CIELCh.ToString() == prop)
                return ColorSpace.CIELCh;
            else if (ColorSpace.CIEXYZ.ToString() == prop)
                return ColorSpace.CIEXYZ;
            else if (ColorSpace.CIExyY.ToString() == prop)
                return ColorSpace.CIExyY;
            else
                throw new System.ArgumentException(_newExceptionDescription, _newExceptionArgument + prop);
        }

        public enum Observer
        {
            /// <summary>
            /// Label texts are "2 degrees" and "10 degrees"; SearchValue gives each member a
            /// separate key from its display text.
            /// </summary>
            [QUARORIO.Tools.Attributes.QUARORIOLabel("2 degrees", ResourceType = typeof(QUARORIO.Shared.Measurement.Properties.Resources), SearchValue = "TwoDegrees")]
            TwoDegree,
            [QUARORIO.Tools.Attributes.QUARORIOLabel("10 degrees", ResourceType = typeof(QUARORIO.Shared.Measurement.Properties.Resources), SearchValue = "TenDegrees")]
            TenDegree
        }

        /// <summary>
        /// Illumination.D50 shares its name with DeviceFilter.D50, but they are separate types with
        /// separate values, so one cannot be compared with the other.
        /// </summary>
        public enum Illumination
        {
            [QUARORIO.Tools.Attributes.QUARORIOLabel("A", ResourceType = typeof(QUARORIO.Shared.Measurement.Properties.Resources), SearchValue = "IlluminationA")]
            A,
            [QUARORIO.Tools.Attributes.QUARORIOLabel("B", ResourceType = typeof(QUARORIO.Shared.Measurement.Properties.Resources), SearchValue = "IlluminationB")]
            B,
            [QUARORIO.Tools.Attributes.QUARORIOLabel("C", ResourceType = typeof(QUARORIO.Shared.Measurement.Properties.Resources), SearchValue = "IlluminationC")]
            C,
            [QUARORIO.Tools.Attributes.QUARORIOLabel("D50", ResourceType = typeof(QUARORIO.Shared.Measurement.Properties.Resources), SearchValue = "IlluminationD50")]
            D50,
            [QUARORIO.Tools.Attributes.QUARORIOLabel("D55", ResourceType = typeof(QUARORIO.Shared.Measurement.Properties.Resources), SearchValue = "IlluminationD55")]
            D55,
            [QUARORIO.Tools.Attributes.QUARORIOLabel("D65", ResourceType = typeof(QUARORIO.Shared.Measurement.Properties.Resources), SearchValue = "IlluminationD65")]
            D65,
            [QUARORIO.Tools.Attributes.QUARORIOLabel("D75", ResourceType = typeof(QUARORIO.Shared.Measurement.Properties.Resources), SearchValue = "IlluminationD75")]
            D75,
            [QUARORIO.Tools.Attributes.QUARORIOLabel("Il1", ResourceType = typeof(QUARORIO.Shared.Measurement.Properties.Resources), SearchValue = "IlluminationIl1")]
            Il1,
            [QUARORIO.Tools.Attributes.QUARORIOLabel("Dxx1", ResourceType = typeof(QUARORIO.Shared.Measurement.Properties.Resources), SearchValue = "IlluminationDxx1")]
            Dxx1,
            [QUARORIO.Tools.Attributes.QUARORIOLabel("F1", ResourceType = typeof(QUARORIO.Shared.Measurement.Properties.Resources), SearchValue = "IlluminationF1")]
            F1,
            [QUARORIO.Tools.Attributes.QUARORIOLabel("F2", ResourceType = typeof(QUARORIO.Shared.Measurement.Properties.Resources), SearchValue = "IlluminationF2")]
            F2,
            [QUARORIO.Tools.Attributes.QUARORIOLabel("F3", ResourceType = typeof(QUARORIO.Shared.Measurement.Properties.Resources), SearchValue = "IlluminationF3")]
            F3,
            [QUARORIO.Tools.Attributes.QUARORIOLabel("F4", ResourceType = typeof(QUARORIO.Shared.Measurement.Properties.Resources), SearchValue = "IlluminationF4")]
            F4,
            [QUARORIO.Tools.Attributes.QUARORIOLabel("F5", ResourceType = typeof(QUARORIO.Shared.Measurement.Properties.Resources), SearchValue = "IlluminationF5")]
            F5,
            [QUARORIO.Tools.Attributes.QUARORIOLabel("F6", ResourceType = typeof(QUARORIO.Shared.Measurement.Properties.Resources), SearchValue = "IlluminationF6")]
            F6,
            [QUARORIO.Tools.Attributes.QUARORIOLabel("F7", ResourceType = typeof(QUARORIO.Shared.Measurement.Properties.Resources), SearchValue = "IlluminationF7")]
            F7,
            [QUARORIO.Tools.Attributes.QUARORIOLabel("F8", ResourceType = typeof(QUARORIO.Shared.Measurement.Properties.Resources), SearchValue = "IlluminationF8")]
            F8,
            [QUARORIO.Tools.Attributes.QUARORIOLabel("F9", ResourceType = typeof(QUARORIO.Shared.Measurement.Properties.Resources), SearchValue = "IlluminationF9")]
            F9,
            [QUARORIO.Tools.Attributes.QUARORIOLabel("F10", ResourceType = typeof(QUARORIO.Shared.Measurement.Properties.Resources), SearchValue = "IlluminationF10")]
            F10,
            [QUARORIO.Tools.Attributes.QUARORIOLabel("F11", ResourceType = typeof(QUARORIO.Shared.Measurement.Properties.Resources), SearchValue = "IlluminationF11")]
            F11,
            [QUARORIO.Tools.Attributes.QUARORIOLabel("F12", ResourceType = typeof(QUARORIO.Shared.Measurement.Properties.Resources), SearchValue = "IlluminationF12")]
            F12,
            /// <summary>
            /// P2, P3 and P5 carry no QUARORIOLabel attribute, unlike every illuminant above.
            /// </summary>
            P2,
            P3,
            P5
        }

        /// <summary>
        /// Single-letter members such as A, E, I, T, G, M and X take their meaning only from the
        /// label text ("Status A", "Spectral X"). DensityStandard.A and Illumination.A are
        /// different members of different types.
        /// </summary>
        public enum DensityStandard
        {
            [QUARORIO.Tools.Attributes.QUARORIOLabel("DIN", ResourceType = typeof(QUARORIO.Shared.Measurement.Properties.Resources), SearchValue = "DensityStdDin")]
            DIN,
            [QUARORIO.Tools.Attributes.QUARORIOLabel("DINNB", ResourceType = typeof(QUARORIO.Shared.Measurement.Properties.Resources), SearchValue = "DensityStdDinnb")]
            DINNB,
            [QUARORIO.Tools.Attributes.QUARORIOLabel("DS1", ResourceType = typeof(QUARORIO.Shared.Measurement.Properties.Resources), SearchValue = "DensityStdDs1")]
            DS1,
            [QUARORIO.Tools.Attributes.QUARORIOLabel("ANSIA", ResourceType = typeof(QUARORIO.Shared.Measurement.Properties.Resources), SearchValue = "DensityStdAnsiA")]
            ANSIA,
            [QUARORIO.Tools.Attributes.QUARORIOLabel("ANSIE", ResourceType = typeof(QUARORIO.Shared.Measurement.Properties.Resources), SearchValue = "DensityStdAnsiE")]
            ANSIE,
            [QUARORIO.Tools.Attributes.QUARORIOLabel("ANSII", ResourceType = typeof(QUARORIO.Shared.Measurement.Properties.Resources), SearchValue = "DensityStdAnsiI")]
            ANSII,
            [QUARORIO.Tools.Attributes.QUARORIOLabel("ANSIT", ResourceType = typeof(QUARORIO.Shared.Measurement.Properties.Resources), SearchValue = "DensityStdAnsiT")]
            ANSIT,
            [QUARORIO.Tools.Attributes.QUARORIOLabel("SPI", ResourceType = typeof(QUARORIO.Shared.Measurement.Properties.Resources), SearchValue = "DensityStdSpi")]
            SPI,
            [QUARORIO.Tools.Attributes.QUARORIOLabel("Spectral Density", ResourceType = typeof(QUARORIO.Shared.Measurement.Properties.Resources), SearchValue = "DensityStdSpectralDensity")]
            Spectral,
            [QUARORIO.Tools.Attributes.QUARORIOLabel("Spectral X", ResourceType = typeof(QUARORIO.Shared.Measurement.Properties.Resources), SearchValue = "DensityStdSpectralX")]
            X,
            [QUARORIO.Tools.Attributes.QUARORIOLabel("Status A", ResourceType = typeof(QUARORIO.Shared.Measurement.Properties.Resources), SearchValue = "DensityStdStatusA")]
            A,
            [QUARORIO.Tools.Attributes.QUARORIOLabel("Status E", ResourceType = typeof(QUARORIO.Shared.Measurement.Properties.Resources), SearchValue = "DensityStdStatusE")]
            E,
            [QUARORIO.Tools.Attributes.QUARORIOLabel("Status Ex", ResourceType = typeof(QUARORIO.Shared.Measurement.Properties.Resources), SearchValue = "DensityStdStatusEx")]
            Ex,
            [QUARORIO.Tools.Attributes.QUARORIOLabel("Status HIFI", ResourceType = typeof(QUARORIO.Shared.Measurement.Properties.Resources), SearchValue = "DensityStdStatusHifi")]
            HIFI,
            [QUARORIO.Tools.Attributes.QUARORIOLabel("Status I", ResourceType = typeof(QUARORIO.Shared.Measurement.Properties.Resources), SearchValue = "DensityStdStatusI")]
            I,
            [QUARORIO.Tools.Attributes.QUARORIOLabel("Status T", ResourceType = typeof(QUARORIO.Shared.Measurement.Properties.Resources), SearchValue = "DensityStdStatusT")]
            T,
            [QUARORIO.Tools.Attributes.QUARORIOLabel("Status Tx", ResourceType = typeof(QUARORIO.Shared.Measurement.Properties.Resources), SearchValue = "DensityStdStatusTx")]
            Tx,
            [QUARORIO.Tools.Attributes.QUARORIOLabel("Hexachrome", ResourceType = typeof(QUARORIO.Shared.Measurement.Properties.Resources), SearchValue = "DensityStdHexachrome")]
            Hexachrome,
            [QUARORIO.Tools.Attributes.QUARORIOLabel("Status G", ResourceType = typeof(QUARORIO.Shared.Measurement.Properties.Resources), SearchValue = "DensityStdStatusG")]
            G,
            [QUARORIO.Tools.Attributes.QUARORIOLabel("Status M", ResourceType = typeof(QUARORIO.Shared.Measurement.Properties.Resources), SearchValue = "DensityStdStatusM")]
            M,
            [QUARORIO.Tools.Attributes.QUARORIOLabel("Status Ax", ResourceType = typeof(QUARORIO.Shared.Measurement.Properties.Resources), SearchValue = "DensityStdStatusAx")]
            Ax,
            [QUARORIO.Tools.Attributes.QUARORIOLabel("Status Mx", ResourceType = typeof(QUARORIO.Shared.Measurement.Properties.Resources), SearchValue = "DensityStdStatusMx")]
            Mx,
        }

        /// <summary>
        /// These three members have no label attribute; their values are 0, 1 and 2 in declaration
        /// order.
        /// </summary>
        public enum SpectroDeviceError
        {
            DeviceDisconected,
            DeviceComunicationError,
            TimeOutOnMessage
        }

        /// <summary>
        /// NonUV is 0, so default(DeviceFilter) and any unset field of this type read as NonUV, not
        /// Unknown. That is why MeasDeviceTagInfo sets its filter field to Unknown explicitly.
        /// </summary>
        public enum DeviceFilter
        {
            NonUV,
            UVCut,
            Unknown,
            M0,
            M1,
            M2,
            D50,
            Uncalibrated,
            UV,
            FilterStatusT,
            FilterStatusE,
            FilterStatusI,
        }
        #endregion 

    }
}
