/*
 * Gathers the compile-time constants and enums that measurement device code shares: image paths,
 * string keys for configuration and result entries, string-coded setting values, numeric status
 * and error codes, option enums for display, spectral ranges and coordinate limits. The class has
 * no methods or state, so there is no call order; everything is reached through the type name or
 * its nested types. Most option enums carry a QUARORIOLabel pairing fallback text with a resource
 * key. Const values are copied into each compiled caller, so a change here reaches another
 * assembly only when it is rebuilt, and renumbering an enum changes what a stored integer means.
 */
using System;
using QUARORIO.Shared.Measurement.Devices.Literals;
using QUARORIO.Shared.Measurement;
using QUARORIO.Tools.Attributes;

namespace QUARORIO.Shared.Measurement.Devices
{
    /// <summary>
    /// Holds only constants and nested types and declares no instance members, so an instance
    /// carries nothing and all access goes through the type name.
    /// </summary>
    public class QUARORIODeviceConstants
    {
        /// <summary>
        /// Verbatim strings, so the backslash is a literal path separator; both paths are relative,
        /// with no drive or leading separator, so they resolve against whatever base folder the
        /// caller combines them with.
        /// </summary>
        public const string EyeOneImagePath = @"images\gmb_eyeone.jpg";
        public const string EyeOneIOImagePath = @"images\gmb_eyeoneio.jpg";


        /// <summary>
        /// Members take the implicit values 0 to 3 in clockwise order starting at the upper left,
        /// so the next corner clockwise is ((int)corner + 1) % 4: LowerLeft is 3, and (3 + 1) % 4 =
        /// 0 gives UpperLeft. Reordering the members breaks that arithmetic.
        /// </summary>
        public enum ChartCorners //clockwise numbering
        {
            UpperLeft,
            UpperRight,
            LowerRight,
           LowerLeft
        }

        #region Barbieri measurements device enums

        /// <summary>
        /// Nested class that only groups the enums below; they are reached with both class names as
        /// qualifiers, and it declares no fields or methods.
        /// </summary>
        public class Barbieri
        {
            /// <summary>
            /// Implicit values 0 to 7 in declaration order; StateIdle is 0 and therefore also
            /// default(State), so a field of this type that was never assigned reads as idle. The
            /// failure states are ordinary members with no separate numbering.
            /// </summary>
            public enum State
            {
                StateIdle,
                StateTestingConnection,
                StateInitializing,
                StateInitializingFailed,
                StateCalibrating,
                StateMeasuring,
                StateFinalizing,
                StateInternalError
            }

            /// <summary>
            /// Reflective has value 0 and is therefore default(MeasurementType); Transmissive is 1.
            /// </summary>
            public enum MeasurementType
            {
                /// <summary>
                /// Each label attribute pairs a fallback display text with a resource key in
                /// QUARORIODeviceResource. The SearchValue string must match an entry in that
                /// resource.
                /// </summary>
                [QUARORIOLabel("Reflective", ResourceType = typeof(QUARORIODeviceResource), SearchValue = "Barbieri_MeasurementType_Reflective")]
                Reflective,
                [QUARORIOLabel("Transmissive", ResourceType = typeof(QUARORIODeviceResource), SearchValue = "Barbieri_MeasurementType_Transmissive")]
                Transmissive
            }

            /// <summary>
            /// This Barbieri MeasurementMode is a separate type from
            /// QUARORIODeviceConstants.MeasurementMode, even though both share the same name.
            /// </summary>
            public enum MeasurementMode
            {
                /// <summary>
                /// Implicit values UpDown 0, Fast 1, Contactless 2. Inside the nested class an
                /// unqualified MeasurementMode names this enum, while elsewhere in the outer class
                /// it names the outer one, so the same text can mean either type depending on where
                /// it is written.
                /// </summary>
                [QUARORIOLabel("Up-down", ResourceType = typeof(QUARORIODeviceResource), SearchValue = "Barbieri_MeasurementMode_UpDown")]
                UpDown,
                [QUARORIOLabel("Fast", ResourceType = typeof(QUARORIODeviceResource), SearchValue = "Barbieri_MeasurementMode_Fast")]
                Fast,
                [QUARORIOLabel("Contactless", ResourceType = typeof(QUARORIODeviceResource), SearchValue = "Barbieri_MeasurementMode_Contactless")]
                Contactless
            }


        }

        #endregion

        #region General Constrants

        #region Spectrophotometer and Densitometer measurement result keys

        /// <summary>
        /// Keys for entries describing a measurement result's colorimetric settings; the first five
        /// share the Colorimetric. prefix, while COLOR_SPACE_KEY at the end of the group uses a
        /// ColorSpaceDescription. prefix instead.
        /// </summary>
        public const string ILLUMINATION_KEY = "Colorimetric.Illumination";
        public const string OBSERVER_KEY = "Colorimetric.Observer";
        public const string WHITE_BASE_KEY = "Colorimetric.WhiteBase";
        public const string DENSITY_STANDARD_KEY = "Colorimetric.DensityStandard";
        public const string DENSITY_FILTER_MODE_KEY = "Colorimetric.DensityFilterMode";
        public const string COLOR_SPACE_KEY = @"ColorSpaceDescription.Type";

        #endregion

        #region Spectrophotometer (EyeOne and Ultrascan Vue) configuration keys and values

        public const string I1_HAS_UVCUT_FILTER_KEY = @"HasUVcutFilter";

        //configuration keys
        public const string I1_SERIAL_NUMBER = "SerialNumber";
        /// <summary>
        /// Configuration key names without the I1T_ prefix that the enclosure keys further down
        /// use, so SerialNumber here and I1T_SerialNumber there stay distinct even in one key
        /// space.
        /// </summary>
        public const string I1_AVAILABLE_MEASUREMENT_MODES = "AvailableMeasurementModes";
        public const string I1_MEASUREMENT_MODE = "MeasurementMode";
        public const string I1_RESET = "Reset";
        public const string I1_AVAILABLE_PATCH_RECOGNITIONS_KEY = "AvailableRecognitionsKey";
        public const string I1_PATCH_RECOGNITION_KEY = "RecognitionKey";
        public const string I1_PATCH_RECOGNITION_DISABLED = "RecognitionDisabled";
        public const string I1_PATCH_RECOGNITION_CORRELATION = "RecognitionCorrelation";
        public const string I1_PATCH_RECOGNITION_POSITION = "RecognitionPosition";
        public const string I1_PATCH_RECOGNITION_FLASH = "RecognitionFlash";
        public const string I1_PATCH_RECOGNITION_RECOGNIZED_PATCHES = "RecognitionRecognizedPatches";
        public const string I1_PATCH_RECOGNITION_BASIC = "RecognitionBasic";
        public const string I1_HW_REVISION_KEY = @"HWRevision";
        public const string I1_AVAILABLE_RESULT_INDEXES_KEY = @"AvailableResultIndexesKey";
        /// <summary>
        /// Separator text ';': joining three items with it gives 'a;b;c', and String.Split on it
        /// recovers them, while an empty string splits into one empty item. It has the same text as
        /// Semicolon near the end of the class, but the two are separate constants, so changing one
        /// leaves the other as is.
        /// </summary>
        public const string I1_VALUE_DELIMITER = ";";
        /// <summary>
        /// Scan direction is held as text: '1' forward, '2' backward, '0' undefined. These digits
        /// are not the same code as the last-scan values below.
        /// </summary>
        public const string I1_SCAN_DIRECTION_KEY = @"ScanDirectionKey";
        public const string I1_SCAN_DIRECTION_FORWARD = @"1";
        public const string I1_SCAN_DIRECTION_BACKWARD = @"2";
        public const string I1_SCAN_DIRECTION_UNDEFINED = @"0";
        public const string I1_NUMBER_OF_PATCHES_PER_LINE = @"PatchesPerLine";
        /// <summary>
        /// Last-scan values use signs rather than the codes above: '1' is left to right, '-1' right
        /// to left, '0' undefined. So '1' appears in both sets, '2' only in the scan-direction set
        /// and '-1' only here; translating between them needs an explicit mapping, not a copy of
        /// the string.
        /// </summary>
        public const string I1_LAST_SCAN_DIRECTION_KEY = @"LastScanDirectionKey";
        public const string I1_LAST_SCAN_RIGHT_TO_LEFT = @"-1";
        public const string I1_LAST_SCAN_LEFT_TO_RIGHT = @"1";
        public const string I1_LAST_SCAN_UNDEFINED = @"0";
        /// <summary>
        /// Key followed by its value texts, which all start with IndicatorLed and are distinct, so
        /// one value can be told from another by exact string comparison.
        /// </summary>
        public const string I1_INDICATOR_LED_KEY = @"IndicatorLedKey";
        public const string I1_INDICATOR_LED_MEASUREMENT_SUCCEEDED = @"IndicatorLedSucceeded";
        public const string I1_INDICATOR_LED_MEASUREMENT_FAILED = @"IndicatorLedFailed";
        public const string I1_INDICATOR_LED_MEASUREMENT_WRONG_ROW = @"IndicatorLedWrongRow";
        public const string I1_INDICATOR_LED_WAIT_FOR_SCAN_LEFT = @"IndicatorLedWait4LeftScan";
        public const string I1_INDICATOR_LED_WAIT_FOR_SCAN_RIGHT = @"IndicatorLedWait4RightScan";
        public const string I1_INDICATOR_LED_WAIT_FOR_SCAN = @"IndicatorLedWait4Scan";
        public const string I1_INDICATOR_LED_OFF = @"IndicatorLedOff";
        public const string I1_INDICATOR_LED_I1IO_POSITION_ACCEPT = @"IndicatorLedIOPositionAccept"; 
        public const string I1_RESULT_INDEX_KEY = @"ResultIndexKey";

        /// <summary>
        /// Yes and no are the strings '1' and '0', not bool values, so a comparison must be against
        /// these texts; 'true' or '01' matches neither.
        /// </summary>
        public const string I1_YES = @"1";
        public const string I1_NO = @"0";

        //config values
        public const string I1_ON_MEASUREMENT_SUCCESS_NO_LED_INDICATION = @"OnMeasurementSuccessNoLedIndication";

        //Status and Event port values
        public enum I1_DeviceEvent
        {
            /// <summary>
            /// Explicit codes in two ranges: 0x0001 to 0x0003 plus 0x0011 and 0x0012 for the
            /// members with Pro in their name, 0x1001 and 0x1002 for the IO members. Declaration
            /// order is not numeric order, and 0 has no name, so default(I1_DeviceEvent) or a cast
            /// from an unlisted number prints as the bare number.
            /// </summary>
            I1ProArrival = 0x0011,
            I1ProDeparture = 0x0012,
            I1ProButtonPressed = 0x0001,
            I1ProScanReadyToMove = 0x0002,
            eI1ProLampRestore = 0x0003, 
            eI1IOArrival = 0x1001,
            eI1IODeparture = 0x1002
        };

        /// <summary>
        /// Values start at 1000, so default(I1_ButtonStatusType), which is 0, is neither pressed
        /// nor not pressed; a value has to be compared with both members rather than assumed to be
        /// one when it is not the other.
        /// </summary>
        public enum I1_ButtonStatusType
        {
            ButtonIsPressed             = 1000,
            ButtonNotPressed            = 1001
        };

      
        /// <summary>
        /// The combined values equal the sum of their parts: I1IOClosed_I1ProClosed is 4 + 1 = 5,
        /// I1IOOpen_I1ProClosed is 12 + 1 = 13 and I1IOOpen_I1ProOpen is 12 + 3 = 15. The enum has
        /// no Flags attribute, so a sum that is not listed, such as 7, prints as its number. 0 is
        /// the invalid-handle value and the default.
        /// </summary>
        public enum I1_ConnectionStatusType
        {
            InvalidConnectionHandle     =    0,
            I1ProClosed                 =    1,
            I1ProOpen                   =    3,
            I1IOClosed_NoI1Pro          =    4,
            I1IOClosed_I1ProClosed      =    5,
            I1IOOpen_NoI1Pro            =   12,
            I1IOOpen_I1ProClosed        =   13,
            I1IOOpen_I1ProOpen          =   15
        };


        /// <summary>
        /// eNoError is 0 and the default. The numbering has gaps (3 to 8, 16, 21 to 50 and others)
        /// and a separate range from 2002 up, so casting an arbitrary int gives an unnamed value;
        /// Enum.IsDefined tells listed codes from others. Existing numbers must stay as written,
        /// because an int maps by value, not by name.
        /// </summary>
        public enum I1_ResultType
        {
            eNoError                    = 0,
            eException                  = 1,
            eBadBuffer                  = 2,
            eInvalidHandle              = 9,
            eInvalidArgument            = 10,
            eDeviceNotOpen              = 11,
            eDeviceNotConnected         = 12,
            eDeviceNotCalibrated        = 13,
            eNoDataAvailable            = 14,
            eNoMeasureModeSet           = 15,
            eNoReferenceChartLine       = 17,
            eNoSubstrateWhite           = 18,
            eNotLicensed                = 19,
            eDeviceAlreadyOpen          = 20,
            eDeviceAlreadyInUse         = 51,
            eDeviceCommunicationError   = 52,
            eUSBPowerProblem            = 53,
            eNotOnWhiteTile             = 54,
            eStripRecognitionFailed     = 60,
            eChartCorrelationFailed     = 61,
            eInsufficientMovement       = 62,
            eExcessiveMovement          = 63,
            eEarlyScanStart             = 64,
            eUserTimeout                = 65,
            eIncompleteScan             = 66,
            eDeviceNotMoved             = 67,
            eDeviceCorrupt              = 71,
            eWavelengthShift            = 72,
            ePositionNotReached         = 2002,
            eIllegalPosition            = 2003,
            eI1NotPlacedProperly        = 2004,
            eIOWhiteBaseDirty           = 2005,
            eI1SDKVersionRequirement    = 2006,
            eHandshake                  = 2007,
            ePatchLength                = 2008,
            eGapLength                  = 2009,
            eScanAbort                  = 2110,
            eScanRetry                  = 2111
        }

           

        #region enums

        /// <summary>
        /// Letters A to H take 0 to 7 and REV_OEM416 is 8; inserting a letter would shift
        /// REV_OEM416 and change what a stored 8 means.
        /// </summary>
        public enum EyeOneProHwRevision
        {
            A,
            B,
            C,
            D,
            E,
            F,
            G,
            H,
            REV_OEM416
        }

        /// <summary>
        /// Explicit 0 and 1. The Spectro enums further down cover the same kinds of modes as these
        /// three, but as separate types, and their LCh order differs.
        /// </summary>
        public enum EyeOneXyzTransformationMode
        {
            [QUARORIOLabel("XYZ", ResourceType = typeof(QUARORIODeviceResource), SearchValue = "EyeOneXyzTransformationModeXyz")]
            CIEXYZ = 0,
            [QUARORIOLabel("RxRyRz", ResourceType = typeof(QUARORIODeviceResource), SearchValue = "EyeOneXyzTransformationModeRxRyRz")]
            RxRyRz = 1
        }

        public enum EyeOneLabTransformationMode
        {
            [QUARORIOLabel("Lab", ResourceType = typeof(QUARORIODeviceResource), SearchValue = "EyeOneLabTransformationModeLab")]
            CIELab = 0,
            [QUARORIOLabel("HunterLab", ResourceType = typeof(QUARORIODeviceResource), SearchValue = "EyeOneLabTransformationModeHunterLab")]
            HunterLab = 1,
            [QUARORIOLabel("Lab(MG)", ResourceType = typeof(QUARORIODeviceResource), SearchValue = "EyeOneLabTransformationModeLabMg")]
            LABmg = 2
        }

        /// <summary>
        /// CIELChuv is 1 here, while in SpectroLchTransformationMode the value 1 is LCHmg and LChuv
        /// is 2, so a plain cast between the two enums swaps those two modes.
        /// </summary>
        public enum EyeOneLchTransformationMode
        {
            [QUARORIOLabel("LCh", ResourceType = typeof(QUARORIODeviceResource), SearchValue = "EyeOneLchTransformationModeLCh")]
            CIELCh = 0,
            [QUARORIOLabel("LCh(uv)", ResourceType = typeof(QUARORIODeviceResource), SearchValue = "EyeOneLchTransformationModeLChUv")]
            CIELChuv = 1,
            [QUARORIOLabel("LCh(MG)", ResourceType = typeof(QUARORIODeviceResource), SearchValue = "EyeOneLchTransformationModeLChMg")]
            LCHmg = 2
        }

        /// <summary>
        /// Black to Yellow are 0 to 3, Max is 4 and Auto 5; Black is therefore the default value,
        /// not Auto.
        /// </summary>
        public enum DensityFilterMode
        {
            [QUARORIOLabel("Black", ResourceType = typeof(QUARORIODeviceResource), SearchValue = "DensityFilterModeBlack")]
            Black = 0,
            [QUARORIOLabel("Cyan", ResourceType = typeof(QUARORIODeviceResource), SearchValue = "DensityFilterModeCyan")]
            Cyan = 1,
            [QUARORIOLabel("Magenta", ResourceType = typeof(QUARORIODeviceResource), SearchValue = "DensityFilterModeMagenta")]
            Magenta = 2,
            [QUARORIOLabel("Yellow", ResourceType = typeof(QUARORIODeviceResource), SearchValue = "DensityFilterModeYellow")]
            Yellow = 3,
            [QUARORIOLabel("Max", ResourceType = typeof(QUARORIODeviceResource), SearchValue = "DensityFilterModeMax")]
            Max = 4,
			[QUARORIOLabel("Auto", ResourceType = typeof(QUARORIODeviceResource), SearchValue = "DensityFilterModeAuto")]
			Auto = 5
        }

        /// <summary>
        /// Absolute is 0 and so the default, not Automatic.
        /// </summary>
        public enum WhiteBase
        {
            [QUARORIOLabel("Absolute", ResourceType = typeof(QUARORIODeviceResource), SearchValue = "WhiteBaseAbsolute")]
            Absolute = 0,
            [QUARORIOLabel("Paper", ResourceType = typeof(QUARORIODeviceResource), SearchValue = "WhiteBasePaper")]
            Paper = 1,
            [QUARORIOLabel("Automatic", ResourceType = typeof(QUARORIODeviceResource), SearchValue = "WhiteBaseAutomatic")]
            Automatic = 2
        }

        /// <summary>
        /// yes is 0, so default(RecognitionEnabled) is yes, while NotSet, shown with the label
        /// Default, is 2. A field left unassigned therefore means enabled, not default.
        /// </summary>
        public enum RecognitionEnabled
        {
			[QUARORIOLabel("Yes", ResourceType = typeof(QUARORIODeviceResource), SearchValue = "RecognitionEnabledYes")]
			yes = 0,
            [QUARORIOLabel("No", ResourceType = typeof(QUARORIODeviceResource), SearchValue = "RecognitionEnabledNo")]
            no = 1,
			[QUARORIOLabel("Default", ResourceType = typeof(QUARORIODeviceResource), SearchValue = "RecognitionEnabledDefault")]
			NotSet = 2
        }

        /// <summary>
        /// Bleak is 0 and therefore the default, even though Auto exists as 2.
        /// </summary>
        public enum PatchIntensity
        {
			[QUARORIOLabel("Bleak", ResourceType = typeof(QUARORIODeviceResource), SearchValue = "PatchIntensityBleak")]
			Bleak = 0,
			[QUARORIOLabel("Bright", ResourceType = typeof(QUARORIODeviceResource), SearchValue = "PatchIntensityBright")]
			Bright = 1,
			[QUARORIOLabel("Auto", ResourceType = typeof(QUARORIODeviceResource), SearchValue = "PatchIntensityAuto")]
			Auto = 2
        }

        /// <summary>
        /// No labels and implicit values from 0; Cancel is 0, so an answer that was never set reads
        /// as Cancel.
        /// </summary>
        public enum MessageBoxAnswer
        {
            Cancel,
            Ok,
            Retry,
            ResetAndRetry,
            Yes,
            No,
            Close
        }

        /// <summary>
        /// Backed by uint, with each value equal to its rate, so (uint)BaudRate.Br9600 is 9600 and
        /// a member converts straight to a number. A rate that is not listed, such as 115200, still
        /// casts to the type but has no name.
        /// </summary>
        public enum BaudRate : uint
        {
            Br300 = 300,
            Br600 = 600,
            Br1200 = 1200,
            Br2400 = 2400,
            Br4800 = 4800,
            Br9600 = 9600,
            Br19200 = 19200,
            Br38400 = 38400,
            Br57600 = 57600
        }


		#endregion

		#region Chromatic Riso Spectrophotometer                  

        public enum DeviceSubtype
        {
            [QUARORIOLabel("Regular", ResourceType = typeof(QUARORIODeviceResource), SearchValue = "DeviceSubtypeRegular")]
            Regular = 0,
            [QUARORIOLabel("Lt", ResourceType = typeof(QUARORIODeviceResource), SearchValue = "DeviceSubtypeLt")]
            Lt = 1
        }

        /// <summary>
        /// The last member's SearchValue is DeviceTypeEyeDisplay and its fallback text is Display,
        /// neither matching the member name; the SearchValue is the key that has to exist in the
        /// resource.
        /// </summary>
        public enum DeviceType
        {
            [QUARORIOLabel("EyeOne", ResourceType = typeof(QUARORIODeviceResource), SearchValue = "DeviceTypeEyeOne")]
            EyeOne = 0, 
            [QUARORIOLabel("EyeOne1", ResourceType = typeof(QUARORIODeviceResource), SearchValue = "DeviceTypeEyeOne1")]
            EyeOne1 = 1, 
            [QUARORIOLabel("EyeOne2", ResourceType = typeof(QUARORIODeviceResource), SearchValue = "DeviceTypeEyeOne2")]
            EyeOne2 = 2, 
            [QUARORIOLabel("EyeOne127", ResourceType = typeof(QUARORIODeviceResource), SearchValue = "DeviceTypeEyeOne127")]
            EyeOne127 = 3,
            [QUARORIOLabel("Display", ResourceType = typeof(QUARORIODeviceResource), SearchValue = "DeviceTypeEyeDisplay")]
            EyeOneDisplay = 4
        }

        #endregion


        /// <summary>
        /// 4 is skipped, so UVCutFilter is 5 and a cast from 4 has no name. UnknownFilter is 0 and
        /// the default.
        /// </summary>
        public enum SpectroFilter
        {
            UnknownFilter = 0,
            NoFilter = 1,
            PolFilter = 2,
            D65Filter = 3,
            UVCutFilter = 5
        } ;

        /// <summary>
        /// Implicit values 0 to 4. I1TAll has no QUARORIOLabel, so unlike its neighbours it has no
        /// fallback text or resource key. ReflectanceSpot is 2 here but 3 in MeasurementMode below,
        /// so the same name does not mean the same number across these enums.
        /// </summary>
        public enum Reset
        {
            [QUARORIOLabel("All", ResourceType = typeof(QUARORIODeviceResource), SearchValue = "ResetAll")]
            All, 
            I1TAll,  
            [QUARORIOLabel("Single reflectance", ResourceType = typeof(QUARORIODeviceResource), SearchValue = "ResetSingleReflectance")]
            ReflectanceSpot, 
            [QUARORIOLabel("EyeOne", ResourceType = typeof(QUARORIODeviceResource), SearchValue = "ResetEyeOne")]
            EyeOne, 
            [QUARORIOLabel("EyeOneDisplay", ResourceType = typeof(QUARORIODeviceResource), SearchValue = "ResetEyeOneDisplay")]
            EyeOneDisplay
        } ;

        /// <summary>
        /// Explicit 0 to 9; MeasurementModeUndefined sits at 2 between the scanning and spot modes,
        /// so it is not the default, which is SingleReflectance.
        /// </summary>
        public enum MeasurementMode
        {
            [QUARORIOLabel("Single reflectance", ResourceType = typeof(QUARORIODeviceResource), SearchValue = "SingleReflectance")]
            SingleReflectance = 0, 
            [QUARORIOLabel("Scanning reflectance", ResourceType = typeof(QUARORIODeviceResource), SearchValue = "ScanningReflectance")]
            ScanningReflectance = 1, 
            [QUARORIOLabel("Measurement Mode Undefined", ResourceType = typeof(QUARORIODeviceResource), SearchValue = "MeasurementModeUndefined")]
            MeasurementModeUndefined = 2, 
            [QUARORIOLabel("Reflectance Spot", ResourceType = typeof(QUARORIODeviceResource), SearchValue = "ReflectanceSpot")]
            ReflectanceSpot = 3, 
            [QUARORIOLabel("Reflectance Scan", ResourceType = typeof(QUARORIODeviceResource), SearchValue = "ReflectanceScan")]
            ReflectanceScan = 4, 
            [QUARORIOLabel("Emission Spot", ResourceType = typeof(QUARORIODeviceResource), SearchValue = "EmissionSpot")]
            EmissionSpot = 5, 
            [QUARORIOLabel("Ambient Light Spot", ResourceType = typeof(QUARORIODeviceResource), SearchValue = "AmbientLightSpot")]
            AmbientLightSpot = 6, 
            [QUARORIOLabel("Ambient Light Scan", ResourceType = typeof(QUARORIODeviceResource), SearchValue = "AmbientLightScan")]
            AmbientLightScan = 7, 
            [QUARORIOLabel("Dual Reflectance Spot", ResourceType = typeof(QUARORIODeviceResource), SearchValue = "DualReflectanceSpot")]
            DualReflectanceSpot = 8, 
            [QUARORIOLabel("Dual Reflectance Scan", ResourceType = typeof(QUARORIODeviceResource), SearchValue = "DualReflectanceScan")]
            DualReflectanceScan = 9
        } ;

        #region Eye-One Workbench I1IO

        //I1IO enscosure
        public enum MeasurementDirection
        {
            /// <summary>
            /// Automatic is 0 and the default; the fixed directions and Mixed are 1 to 3.
            /// </summary>
            [QUARORIOLabel("Automatic", ResourceType = typeof(QUARORIODeviceResource), SearchValue = "MeasurementDirectionAutomatic")]
            Automatic = 0, 
            [QUARORIOLabel("From left to right", ResourceType = typeof(QUARORIODeviceResource), SearchValue = "MeasurementDirectionLeftToRight")]
            FromLeftToRight = 1, 
            [QUARORIOLabel("From right to left", ResourceType = typeof(QUARORIODeviceResource), SearchValue = "MeasurementDirectionRightToLeft")]
            FromRightToLeft = 2, 
            [QUARORIOLabel("Mixed", ResourceType = typeof(QUARORIODeviceResource), SearchValue = "MeasurementDirectionMixed")]
            Mixed = 3
        } ;


        /// <summary>
        /// All enclosure keys share the I1T_ prefix, keeping them apart from the unprefixed keys
        /// above.
        /// </summary>
        public const string I1IO_SERIAL_NUMBER = "I1T_SerialNumber";
        public const string I1IO_SCAN_SPEED_KEY = "I1T_ScanSpeed"; 
        public const string I1IO_MOVE_SPEED_KEY = "I1T_MoveSpeed";
        public const string I1IO_SCAN_DELAY_KEY = "I1T_ScanDelay";
        public const string I1IO_SDK_VERSION_REVISION = "I1T_SDKVersionRevision";
        public const string I1IO_HOLD_POSITION_KEY = "I1T_HoldPosition";
        public const string I1IO_ENABLE_ELECTROSTATIC_FOIL_KEY = "I1T_EnableElectrostaticFoil";
        public const string I1IO_USE_VISOR_COORDINATE_KEY = "I1T_IsVisorCoordinate";
        public const string I1IO_PATCH_LENGTH_KEY = "I1T_PatchLength";

        #endregion

        #region enums

        /// <summary>
        /// Same numbers as the earlier XYZ mode enum, 0 and 1, but a separate type with different
        /// labels and member names.
        /// </summary>
        public enum SpectroXyzTransformationMode
        {
            [QUARORIOLabel("Standard color values", ResourceType = typeof(QUARORIODeviceResource), SearchValue = "SpectroXyzTransformationModeStandardColorValues")]
            Xyz = 0, 
            [QUARORIOLabel("Reflection values", ResourceType = typeof(QUARORIODeviceResource), SearchValue = "SpectroXyzTransformationModeReflectionValues")]
            Rxryrz = 1
        } ;

        /// <summary>
        /// Order matches the earlier Lab enum: 0 CIE Lab, 1 Hunter Lab, 2 Lab mg, so the numbers
        /// line up even though the types differ.
        /// </summary>
        public enum SpectroLabTranformationMode
        {
            [QUARORIOLabel("CIE-Lab", ResourceType = typeof(QUARORIODeviceResource), SearchValue = "SpectroLabTranformationModeCIELab")]
            CieLab = 0, 
            [QUARORIOLabel("Hunter Lab", ResourceType = typeof(QUARORIODeviceResource), SearchValue = "SpectroLabTranformationModeHunterLab")]
            HLab = 1, 
            [QUARORIOLabel("LAB mg", ResourceType = typeof(QUARORIODeviceResource), SearchValue = "SpectroLabTranformationModeLabMg")]
            Labmg = 2
        }

        /// <summary>
        /// Order differs from the earlier LCh enum: here LCHmg is 1 and LChuv 2.
        /// </summary>
        public enum SpectroLchTransformationMode
        {
            [QUARORIOLabel("CIE-LCh(ab)", ResourceType = typeof(QUARORIODeviceResource), SearchValue = "SpectroLchTransformationModeCIELChab")]
            LChab = 0, 
            [QUARORIOLabel("LCH mg", ResourceType = typeof(QUARORIODeviceResource), SearchValue = "SpectroLchTransformationModeLchMg")]
            LCHmg = 1, 
            [QUARORIOLabel("CIE-LCh(uv)", ResourceType = typeof(QUARORIODeviceResource), SearchValue = "SpectroLchTransformationModeCIELChUv")]
            LChuv = 2
        } ;

        /// <summary>
        /// StandardMeasure is 0 and the default; the SearchValue strings differ from the member
        /// names, e.g. MeasureWithLastReferences uses TableMeasurementModesMeasureWithLastRefs.
        /// </summary>
        public enum TableMeasurementModes
        {
            [QUARORIOLabel("Measurement With Reference Points", ResourceType = typeof(QUARORIODeviceResource), SearchValue = "TableMeasurementModesStandardMeasure")]
            StandardMeasure = 0, 
            [QUARORIOLabel("Measurement With Stored Reference Points", ResourceType = typeof(QUARORIODeviceResource), SearchValue = "TableMeasurementModesMeasureWithLastRefs")]
            MeasureWithLastReferences = 1, 
            [QUARORIOLabel("Measurement With Table Defaults", ResourceType = typeof(QUARORIODeviceResource), SearchValue = "TableMeasurementModesMeasureWithTablePts")]
            MeasureWithTablePoints = 2
        } ;




        #endregion

        #region Measurements devices. Common properties names  Eyeone, Eyeone Display and i1

        /// <summary>
        /// Group names for device properties; some repeat text used elsewhere in this class, such
        /// as MeasurementMode, which is also the value of I1_MEASUREMENT_MODE, yet they are
        /// separate constants and can be changed apart.
        /// </summary>
        public const string PropertyGroupMeasurement = "Measurement";
        public const string PropertyGroupMeasurementMode = "MeasurementMode";
        public const string PropertyGroupMeasurementModeReadOnly = "MeasurementModeReadOnly";
        public const string PropertyGroupMeasurementReadWrite = "MeasurementReadWrite";
        public const string PropertyGroupMeasurementReadOnly = "MeasurementReadOnly";
        public const string PropertyGroupTristimulus = "Tristimulus";
        public const string PropertyGroupDensity = "Density";
        public const string PropertyGroupFilter = "Filter";
        public const string PropertyGroupTristimulusTransformationLab = "Lab";
        public const string PropertyGroupTristimulusTransformationLch = "Lch";
        /// <summary>
        /// Upper-case XYZ, unlike the mixed-case Lab and Lch above; an exact, case-sensitive
        /// comparison with 'Xyz' would not match.
        /// </summary>
        public const string PropertyGroupTristimulusTransformationXyz = "XYZ";
        public const string PropertyGroupCommon = "Common";
        public const string PropertyGroupTableMeasurement = "TableMeasurement";


        #endregion

        #region Measurement device constants

        //Eye-One Proifler, Eye-One Workbench, Eye-One Workbench ES and I1IO
        public const double IOMinPatchAndGapWidth = 5.2;
        public const double IOMinPatchAndGapHeight = 6.2;
        public const int IOMaxScanSpeed = 600;
        public const int IOMaxMoveSpeed = 600;
        public const int IOMaxDelayTime = 60000;
        public const int CurrentErrorMaxNumberOfRetries = 10;
        /// <summary>
        /// Two fixed waits, 200 and 1000, the long one five times the short one; being const, they
        /// cannot be tuned at run time.
        /// </summary>
        public const int IOShortSleepPeriod = 200;
        public const int IOLongSleepPeriod = 1000;

        //spectrum, tristimulus and density sizes
        public const int EyeOneSpectrumSize = 36;
        public const int EyeOneTristimulusSize = 3;
        public const int EyeOneDensitySize = 4;

        //wavelength and spectrum size
        public const int EyeOneSpectrumMinWaveLength = 380;
        /// <summary>
        /// The range 380 to 730 in steps of 10 gives (730 - 380) / 10 + 1 = 36 wavelengths, which
        /// equals the spectrum size above; band i is 380 + 10 * i, so index 35 is 730. Changing any
        /// of these three without the size breaks that match.
        /// </summary>
        public const int EyeOneSpectrumMaxWaveLength = 730;
        public const int EyeOneSpectrumBandwidth = 10;

        #region Konica Mainolta FD-75 device constants

        //wavelength and spectrum size
        public const int KonicaMinoltaFD75SpectrumMinWaveLength = 380;
        /// <summary>
        /// Same range and step as above, so this spectrum also has (730 - 380) / 10 + 1 = 36 bands,
        /// though no size constant of its own is declared.
        /// </summary>
        public const int KonicaMinoltaFD75SpectrumMaxWaveLength = 730;
        public const int KonicaMinoltaFD75SpectrumBandwidth = 10;


        //enums
        public enum KonicaMinoltFD75aMeasurementKeyTypes
        {
            /// <summary>
            /// Implicit 0 to 2 in both key enums; KEY_NO and KEY_NOT_AVILABLE are the last members,
            /// and the spelling of the latter must be used as written.
            /// </summary>
            KEY_MEAS_BUTTON	,
            KEY_DETECT_KEY	,
            KEY_NO
        } 
        ;   

        public enum KonicaMinoltaFD75MeasurementKeyStatus
        {
            KEY_STATE_OFF		,
            KEY_STATE_ON		,
            KEY_NOT_AVILABLE
        } ;

        public enum KonicaMinoltaFD75ErrorCodes
        {
            /// <summary>
            /// Implicit values from 0: DI_NO_ERROR 0, DI_ERROR 1, and so on in steps of one up to
            /// DI_ERR_CONFLICTED_COLORSET at 37, e.g. DI_ERR_NOT_CALIBRATED is 19. Inserting or
            /// removing a member in that run renumbers every one after it. The DI_NOT group
            /// restarts at 10000.
            /// </summary>
            DI_NO_ERROR				,
            DI_ERROR				,
            DI_CRITICAL				,
            DI_WARNING				,
            DI_ERR_USB_SPEED		,
            DI_ERR_BATTERY			,
            DI_ERR_INPUT			,
            DI_ERR_ARGUMENT			,
            DI_ERR_COMMUNICATE		,
            DI_ERR_DEVICE_CONNECTION,
            DI_ERR_DEVICE_MEMORY	,
            DI_ERR_DEVICE_RTC		,
            DI_ERR_CAL_DARK			,
            DI_ERR_CAL_UV_WLSHIFT	,
            DI_ERR_CAL_WHITE		,
            DI_ERR_SENSOR_TEMP		,
            DI_ERR_LED_APPLYED_VOLTAGE,
            DI_ERR_OVER_EXPOSURE	,
            DI_ERR_NUMERIC			,
            DI_ERR_NOT_CALIBRATED	,
            DI_ERR_PATCH_RECOGNITION,
            DI_ERR_MEASURING		,
            DI_ERR_DATA_NOT_EXIST	,
            DI_ERR_DEVICE_NOT_EXIST	,
            DI_ERR_SYSTEM_VER		,
            DI_ERR_DEVICE_AD		,
            DI_ERR_MEAS_INTERRUPTED	,
            DI_ERR_BATTERY_CELL		,
            DI_ERR_BATTERY_TEMP		,
            DI_ERR_CAL_RECOMMENDED	,
            DI_ERR_TARGETDATA_NOT_EXIST,
            DI_ERR_OBS_ILLUMINANT	,
            DI_ERR_CALCULATE		,
            DI_ERR_COLORSET_NOT_EXIST,
            DI_ERR_NOT_CALIBRATED_POLARIZATION,
            DI_ERR_BACKINGDATA_NOT_EXIST,
            DI_ERR_POLARIZATION_STATE,
            DI_ERR_CONFLICTED_COLORSET,
            DI_NOT					        = 10000,
            DI_NOT_AVAILABLE		        = 10001,
            DI_NOT_SUPPORTED		        = 10002,
            DI_NOT_APPLICABLE		        = 10003
        } 
        ;

        public enum KonicaMinoltaFD75Illuminats
        {
            /// <summary>
            /// A to USER1 take implicit values 0 to 14 (D50 2, D65 3, F2 6, F12 13). From
            /// USER_RESERVE on, values are explicit and many repeat: FIRST, MEAS_COND_M0 and A are
            /// 0; DEFAULT, DEFAULT_MEA, DEFAULT_OBS and MEAS_COND_M1 are 2; LAST_MEA and LAST_OBS
            /// are 14. Enum.GetName or ToString on a shared value may return any of its names, and
            /// a switch cannot list two aliases of one value as separate cases.
            /// </summary>
            DI_ILLUMINANT_A			,
            DI_ILLUMINANT_C			,
            DI_ILLUMINANT_D50		, 
            DI_ILLUMINANT_D65		,
            DI_ILLUMINANT_ID50		,
            DI_ILLUMINANT_ID65		,
            DI_ILLUMINANT_F2		,
            DI_ILLUMINANT_F6		,
            DI_ILLUMINANT_F7		,
            DI_ILLUMINANT_F8		,
            DI_ILLUMINANT_F9		,
            DI_ILLUMINANT_F10		,
            DI_ILLUMINANT_F11		,
            DI_ILLUMINANT_F12		,
            DI_ILLUMINANT_USER1		,
            DI_ILLUMINANT_USER_RESERVE = 23,
            DI_ILLUMINANT_NO = 24,
            DI_ILLUMINANT_FIRST  =     0,
            DI_ILLUMINANT_LAST   =     23,
            DI_ILLUMINANT_DEFAULT =     2,
            DI_ILLUMINANT_UVCUT   =   160,
            DI_ILLUMINANT_POL     =   161,
            DI_ILLUMINANT_DEFAULT_MEA = 2,
            DI_ILLUMINANT_DEFAULT_OBS = 2,
            DI_ILLUMINANT_LAST_MEA = 14,
            DI_ILLUMINANT_LAST_OBS = 14,
            MEAS_COND_M0   =      0,
            MEAS_COND_M1   =      2,
            MEAS_COND_M2   =    160,
            MEAS_COND_M3   =    161,
            DI_RADIANCE    =   240,
            DI_IRRADIANCE  =   241,
            DI_ILLUMINANT_NOT = 255
        }
        ;
        public enum KonicaMinoltaFD75Observer
        {
            /// <summary>
            /// OBS_02DEG 0, OBS_10DEG 1, OBS_NO 2; OBS_FIRST and OBS_DEFAULT repeat 0 and OBS_LAST
            /// repeats 1, so the default observer is the 2-degree one and OBS_NO lies past
            /// OBS_LAST.
            /// </summary>
            OBS_02DEG		,
            OBS_10DEG		,
            OBS_NO			,
            OBS_FIRST	    =  0,
            OBS_LAST	    =  1,
            OBS_DEFAULT     =  0
        } 
        ;

        public enum KonicaMinoltaFD75RemoteMode
        {
            /// <summary>
            /// Same pattern as the observer enum: LOGGER 0, REMOTE 1, NO 2, with FIRST and DEFAULT
            /// aliasing 0 and LAST aliasing 1.
            /// </summary>
            DI_RMODE_LOGGER,
            DI_RMODE_REMOTE,
            DI_RMODE_NO,
            DI_RMODE_FIRST		= 0,	/* RemoteMode*/
            DI_RMODE_LAST		= 1,	/* RemoteMode*/
            DI_RMODE_DEFAULT	= 0		/* RemoteMode*/

        } 
        ;

        public enum KonicaMinoltaFD75MeasurementProperties
        {
            /// <summary>
            /// Implicit values 0 to 11; DI_PR_NO, at 11, equals the number of members before it.
            /// </summary>
            DI_PR_MEASMODE			,
            DI_PR_MEASCOND			,
            DI_PR_OBSERVER			,
            DI_PR_OBS_ILLUMINANT	,
            DI_PR_MEAS_SOURCE		,
            DI_PR_COLORSPACE		,
            DI_PR_DEN_STATUS		,
            DI_PR_INDEX_TYPE		,
            DI_PR_REMOTEMODE		,
            DI_PR_CALIBRATEMODE		,
            DI_PR_CALIBSTATUS		,
            DI_PR_NO				
        } 
        ;

        public enum KonicaMinoltaFD75MeasurementBeep
        {
            BEEP_OFF = 0,
            BEEP_ON
        }
        ;

        /// <summary>
        /// Values of DI_PR_MEASMODE.
        /// </summary>
        public enum KonicaMinoltaFD75MeasurementMeasTypeOption
        {
            /// <summary>
            /// Both option enums here number from 0: PATCH_MEASURE 0 and ONE_LINE_MEASURE 1; the
            /// colour spaces run from COLOR_SPACE_LAB 0 to ICC_INPUT_LAB 4.
            /// </summary>
            PATCH_MEASURE,
            ONE_LINE_MEASURE
        }

        /// <summary>
        /// Values of DI_PR_COLORSPACE.
        /// </summary>
        public enum KonicaMinoltaFD75MeasurementColorSpaceOption
        {
            COLOR_SPACE_LAB,
            COLOR_SPACE_CIE_LUV,
            COLOR_SPACE_CIE_XYZ,
            COLOR_SPACE_CIE_YXY,
            ICC_INPUT_LAB
        }

        /// <summary>
        /// Values of DI_PR_OBS_ILLUMINANT: the illuminant the colour is calculated for, as its
        /// KonicaMinoltaFD75Illuminats number; P2, P3 and P5 follow the named ones.
        /// </summary>
        public enum KonicaMinoltaFD75MeasurementObserverCalculateIlluminationOption
        {
            /// <summary>
            /// Each named member copies the illuminant number: A 0, C 1, D50 2, D65 3, F2 6, F7 8,
            /// F8 9, F11 12, F12 13. F6, F9, F10, ID50 and ID65 have no entry, so casting
            /// DI_ILLUMINANT_F6, which is 7, to this type gives an unnamed value.
            /// </summary>
            CALCULATE_ILLUMINATION_A = (int)KonicaMinoltaFD75Illuminats.DI_ILLUMINANT_A,
            CALCULATE_ILLUMINATION_C = (int)KonicaMinoltaFD75Illuminats.DI_ILLUMINANT_C,
            CALCULATE_ILLUMINATION_D50 = (int)KonicaMinoltaFD75Illuminats.DI_ILLUMINANT_D50,
            CALCULATE_ILLUMINATION_D65 = (int)KonicaMinoltaFD75Illuminats.DI_ILLUMINANT_D65,
            CALCULATE_ILLUMINATION_F2 = (int)KonicaMinoltaFD75Illuminats.DI_ILLUMINANT_F2,
            CALCULATE_ILLUMINATION_F7 = (int)KonicaMinoltaFD75Illuminats.DI_ILLUMINANT_F7,
            CALCULATE_ILLUMINATION_F8 = (int)KonicaMinoltaFD75Illuminats.DI_ILLUMINANT_F8,
            CALCULATE_ILLUMINATION_F11 = (int)KonicaMinoltaFD75Illuminats.DI_ILLUMINANT_F11,
            CALCULATE_ILLUMINATION_F12 = (int)KonicaMinoltaFD75Illuminats.DI_ILLUMINANT_F12,
            /// <summary>
            /// USER1 is 14, so P2 is 15, and P3 and P5 follow implicitly as 16 and 17; renumbering
            /// USER1 moves all three.
            /// </summary>
            CALCULATE_ILLUMINATION_P2 = (int)KonicaMinoltaFD75Illuminats.DI_ILLUMINANT_USER1 + 1,
            CALCULATE_ILLUMINATION_P3,
            CALCULATE_ILLUMINATION_P5
        }

        /// <summary>
        /// Values of DI_PR_MEAS_SOURCE: the light source measured with, numbered as the
        /// calculation illuminants.
        /// </summary>
        public enum KonicaMinoltaFD75MeasurementItemMeasurementSourceOption
        {
            /// <summary>
            /// Each source value is cast from the matching calculation option, which is itself cast
            /// from the illuminant enum, so MEAS_SRC_D65 is 3 and MEAS_SRC_P5 is 17; a change in
            /// the illuminant numbering carries through both enums.
            /// </summary>
            MEAS_SRC_A = (int)KonicaMinoltaFD75MeasurementObserverCalculateIlluminationOption.CALCULATE_ILLUMINATION_A,
            MEAS_SRC_C = (int)KonicaMinoltaFD75MeasurementObserverCalculateIlluminationOption.CALCULATE_ILLUMINATION_C,
            MEAS_SRC_D50 = (int)KonicaMinoltaFD75MeasurementObserverCalculateIlluminationOption.CALCULATE_ILLUMINATION_D50,
            MEAS_SRC_D65 = (int)KonicaMinoltaFD75MeasurementObserverCalculateIlluminationOption.CALCULATE_ILLUMINATION_D65,
            MEAS_SRC_F2 = (int)KonicaMinoltaFD75MeasurementObserverCalculateIlluminationOption.CALCULATE_ILLUMINATION_F2,
            MEAS_SRC_F7 = (int)KonicaMinoltaFD75MeasurementObserverCalculateIlluminationOption.CALCULATE_ILLUMINATION_F7,
            MEAS_SRC_F8 = (int)KonicaMinoltaFD75MeasurementObserverCalculateIlluminationOption.CALCULATE_ILLUMINATION_F8,
            MEAS_SRC_F11 = (int)KonicaMinoltaFD75MeasurementObserverCalculateIlluminationOption.CALCULATE_ILLUMINATION_F11,
            MEAS_SRC_F12 = (int)KonicaMinoltaFD75MeasurementObserverCalculateIlluminationOption.CALCULATE_ILLUMINATION_F12,
            MEAS_SRC_P2 = (int)KonicaMinoltaFD75MeasurementObserverCalculateIlluminationOption.CALCULATE_ILLUMINATION_P2,
            MEAS_SRC_P3 = (int)KonicaMinoltaFD75MeasurementObserverCalculateIlluminationOption.CALCULATE_ILLUMINATION_P3,
            MEAS_SRC_P5 = (int)KonicaMinoltaFD75MeasurementObserverCalculateIlluminationOption.CALCULATE_ILLUMINATION_P5
        }

        /// <summary>
        /// Values of DI_PR_OBSERVER, as KonicaMinoltaFD75Observer.
        /// </summary>
        public enum KonicaMinoltaFD75MeasurementObserverOption
        {
            /// <summary>
            /// Cast from the observer enum, so 2 degrees is 0 and 10 degrees is 1.
            /// </summary>
            OBSERVER_2_DEGREE = (int)KonicaMinoltaFD75Observer.OBS_02DEG,
            OBSERVER_10_DEGREE = (int)KonicaMinoltaFD75Observer.OBS_10DEG
        }

        /// <summary>
        /// The calibration to run; DEFAULT is the white calibration (DI_CAL_WHITE).
        /// </summary>
        public enum KonicaMinoltaFD75MeasurementCalibrationOption
        {
            /// <summary>
            /// An enum member initialised from a const int of the enclosing class; the compiler
            /// takes its value, 4, so DEFAULT equals DI_CAL_WHITE as an integer.
            /// </summary>
            DEFAULT = DI_CAL_WHITE
        }

        /// <summary>
        /// Each value is a distinct power of two (1, 2, 4 and 16, with 8 unused), so an OR of
        /// several, e.g. DI_CAL_WLSHIFT | DI_CAL_WHITE = 5, can be split back into its parts with
        /// bitwise AND.
        /// </summary>
        public const int DI_CAL_WLSHIFT = 1;
        public const int DI_CAL_ZERO_RAD = 2;
        public const int DI_CAL_WHITE = 4;
        public const int DI_CAL_ZERO_REF = 16;

        #endregion
        #endregion


		#region EyeOne and Ultrascan devices constants

		/// <summary>
		/// int.MinValue lies below any real count, so it cannot collide with a valid number. It has
		/// no positive counterpart: negating it in unchecked code yields int.MinValue again, and
		/// Math.Abs on it throws OverflowException.
		/// </summary>
		public const int WrongPatchCountIndicator = int.MinValue;
		public const int MeasurementLimit = 20;
		/// <summary>
		/// Slot positions 0 to 4 in a five-element sequence: name, serial number, filter,
		/// measurement, result. DeviceMeasureControlInfoCount, 5, is one past the last index, so
		/// adding a slot means a new index and a raised count together.
		/// </summary>
		public const int DeviceMeasureControlInfoNameIndex = 0;
		public const int DeviceMeasureControlInfoSerialNoIndex = 1;
		public const int DeviceMeasureControlInfoFilterIndex = 2;
		public const int DeviceMeasureControlInfoMeasurementIndex = 3;
		public const int DeviceMeasureControlInfoResultIndex = 4;
		public const int DeviceMeasureControlInfoCount = 5;

		#region text separators

		/// <summary>
		/// Separators include their spaces: Dash is space, hyphen, space and Comma is a comma plus
		/// a space, so splitting text on Comma will not match a bare ',' that has no space after
		/// it.
		/// </summary>
		public const string Dash = " - ";
		public const string Comma = ", ";
		public const string Space = " ";
		public const string OpenedBracket = "(";
		public const string ClosedBracket = ")";
		public const string Dot = ".";
		public const string Semicolon = ";";
		/// <summary>
		/// CarriageReturnLineFeed is exactly CarriageReturn followed by LineFeed; splitting CRLF
		/// text on LineFeed alone leaves a trailing '\r' on each piece.
		/// </summary>
		public const string CarriageReturnLineFeed = "\r\n";
		public const string CarriageReturn = "\r";
		public const string LineFeed = "\n";

		#endregion

		#region measurement properties keys

		/// <summary>
		/// A subkey path with no hive; the verbatim string keeps the backslashes literal, and the
		/// hive it is opened under is chosen where the key is used. The names after it,
		/// MeasuredCoordinate, TemplateCoordinate, X and Y, are plain names with no separators.
		/// </summary>
		public const string RegistryKeyChartCoordinates = @"Software\ProfileWizard\Devices\ChartReferences";
		public const string RegistryKeyMeasuredCoordinate = "MeasuredCoordinate";
		public const string RegistryKeyTemplateCoordinate = "TemplateCoordinate";
		public const string RegistryKeyXCoordintate = "X";
		public const string RegistryKeyYCoordintate = "Y";

		#endregion

		#region EyeOne Workbench ES positioning area boundaries

		/// <summary>
		/// minimum X for measurement on I1IO
		/// -159.5
		/// </summary>
		public const double IOMinX = -159.5;
		/// <summary>
		/// Middle Y axis for I1IO measurement device
		/// </summary>
		public const double IOCoordinateSystemOffsetX = 160.30;
		/// <summary>
		/// Middle X axis for I1IO measurement device
		/// </summary>
		public const double IOCoordinateSystemOffsetY = 119.2;
		/// <summary>
		/// Minimum Y on I1IO device
		/// 119.5
		/// </summary>
		public const double IOMinY = 119.5;
		/// <summary>
		/// Max X on I1IO device
		/// 160.30
		/// </summary>
		public const double IOMaxX = 160.3;
		/// <summary>
		/// Max Y on I1IO device
		/// 350.60
		/// </summary>
		public const double IOMaxY = 350.6;

		#endregion

		#region EyeOne Workbench positioning area boundaries

		/// <summary>
		/// Limits for this positioning area: X from 18.6 to 334.4, a span of 315.8, and Y from 0.0
		/// to 249.3. Unlike the enclosure limits above, the X range here holds no negative values.
		/// </summary>
		public const double DevicesMinX = 18.6;
		public const double DevicesMaxX = 334.4;
		public const double DevicesMinY = 0.0;
		public const double DevicesMaxY = 249.3; 
		#endregion
        #endregion
        #endregion
        #endregion
    }
}
