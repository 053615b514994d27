/*
 * Enumerates the measurement device kinds with implicit values counted from 0 in declaration
 * order. The members before None each carry a label attribute that gives display text, a
 * SearchValue, which for several members differs from the display text, and the aliased resources
 * type. The members after None carry no attribute. Because the values are implicit, inserting,
 * removing or reordering a member shifts the value of every member after it.
 */
using QUARORIO.CP.CaliContainers;
using QUARORIO.Tools.Attributes;
using System;
using System.Runtime.InteropServices;

namespace QUARORIO.CP.CaliContainers
{
    // Declared here, the alias wins over the namespace QUARORIO.CP.Properties.
    using Properties = QUARORIO.CPTypes.Properties;

    /// <summary>
    /// The fixed Guid gives this enum a stable COM identity, so it must not change.
    /// </summary>
    [Guid("F1B86B27-2196-4d78-9C8D-24CA5C727F8C")]
    public enum MeasurementDeviceType
    {
        /// <summary>
        /// The first member is 0, so default(MeasurementDeviceType) is this device, not None.
        /// </summary>
        [QUARORIOLabelAttribute("Spectroscan", ResourceType = typeof(Properties.Resources), SearchValue = "Spectroscan")]
        GretagMacbethSpectroscan,
        /// <summary>
        /// Obsolete with error set to true makes any use of this member in code a compile error.
        /// The member itself stays, so its value 1 is not passed on to the next device.
        /// </summary>
        [QUARORIOLabelAttribute("iCColor", ResourceType = typeof(Properties.Resources), SearchValue = "IcColor")]
        [Obsolete("Not in use anymore", true)]
        GretagMacbethICColor,
        [QUARORIOLabelAttribute("Eye-One", ResourceType = typeof(Properties.Resources), SearchValue = "EyeOne")]
        GretagMacbethEyeOne,
        [QUARORIOLabelAttribute("Eye-One Pro2", ResourceType = typeof(Properties.Resources), SearchValue = "EyeOnePro2")]
        XRiteEyeOneProV2,
        /// <summary>
        /// This member is also obsolete as an error. It keeps value 4, so the member after it stays
        /// at 5.
        /// </summary>
        [QUARORIOLabelAttribute("DTP70", ResourceType = typeof(Properties.Resources), SearchValue = "DTP70")]
        [Obsolete("Not in use anymore", true)]
        XRiteDTP70,
        [QUARORIOLabelAttribute("iO", ResourceType = typeof(Properties.Resources), SearchValue = "Io")]
        GretagMacbethEyeOne_iO,
        [QUARORIOLabelAttribute("iSis", ResourceType = typeof(Properties.Resources), SearchValue = "Isis")]
        GretagMacbethISis,
        [QUARORIOLabelAttribute("BarbieriSpectroLFP", ResourceType = typeof(Properties.Resources), SearchValue = "BarbieriSpectroLFP")]
        BarbieriSpectroLFP,
        [QUARORIOLabelAttribute("HP Internal Measurement Device", ResourceType = typeof(Properties.Resources), SearchValue = "InternalMeasDevHP")]
        InternalMeasDevHP,
        [QUARORIOLabelAttribute("Epson Internal Measurement Device", ResourceType = typeof(Properties.Resources), SearchValue = "InternalMeasDevEpson")]
        InternalMeasDevEpson,
        [QUARORIOLabelAttribute("BarbieriSpectroSwing", ResourceType = typeof(Properties.Resources), SearchValue = "BarbieriSpectroSwing")]
        BarbieriSpectroSwing,
        [QUARORIOLabelAttribute("Canon Internal Measurement Device", ResourceType = typeof(Properties.Resources), SearchValue = "InternalMeasDevCanon")]
        InternalMeasDevCanon,
        /// <summary>
        /// This has the same label as InternalMeasDevEpson; only SearchValue tells the two apart.
        /// </summary>
        [QUARORIOLabelAttribute("Epson Internal Measurement Device", ResourceType = typeof(Properties.Resources), SearchValue = "InternalMeasDevEpson2")]
        InternalMeasDevEpson2,
        [QUARORIOLabelAttribute("iSis2", ResourceType = typeof(Properties.Resources), SearchValue = "Isis2")]
        GretagMacbethISis2,
        [QUARORIOLabelAttribute("FD9", ResourceType = typeof(Properties.Resources), SearchValue = "FD9")]
        KonicaMinoltaFD9,
        [QUARORIOLabelAttribute("I1 Pro3", ResourceType = typeof(Properties.Resources), SearchValue = "I13")]
        XriteI13,
        [QUARORIOLabelAttribute("i1iO 3", ResourceType = typeof(Properties.Resources), SearchValue = "IO3")]
        XriteIO3,
        [QUARORIOLabelAttribute("QUARORIODummyMeasureDevice", ResourceType = typeof(Properties.Resources), SearchValue = "QUARORIODummyMeasureDevice")]
        QUARORIODummyMeasureDevice,
        /// <summary>
        /// None comes last at 18, so a device added just before it moves None to 19.
        /// </summary>
        None,
        /// <summary>
        /// The first member after None takes 19, the next 20 and so on, continuing the implicit
        /// count. None of these members has a label attribute, so they have no display text or
        /// SearchValue of their own.
        /// </summary>
        Ex900InternalScanner,
        Ex900InternalSpectrophotometer,
        FileOutput,
        BuildInAuto,
        BuildInManual4,
        D505,
        Edison2100Desk,
        EdisonFS840TableTop,
        GretagMacbethFS840TableTop,
        nstSpectroProScanIntegratedMeasureDevice,
        nstKonicaMinoltaFDCIntegratedMeasureDevice,
        nstSpectralMeasurementDevice,
        Ilsonicmeasdev,
        SpectroScanFill_LED,
        SpectroScanFill_Plus,
        EpsonIls30Internal,
        IntEyeOne,
        IntEyeOnePro,
        IntILS25,
        IntILS30,
        /// <summary>
        /// MaxNumber has value 39, and 50 members follow it up to 89.
        /// </summary>
        MaxNumber,
        eSpectroLino,
        SpectroDevice,
        MediaWhite,
        QuarorioMediaWhite,
        UserInput,
        /// <summary>
        /// unknown (45) and Unknown (50) are distinct members because C# names are case-sensitive.
        /// The same holds for the later members whose names differ only in letter case.
        /// </summary>
        unknown,
        CameraColorToning,
        CameraGrayBalance,
        CameraIntegrationTime,
        ExactSpectroScan12,
        Unknown,
        MeasurementDeviceNotSupported,
        I1iOSSeries,
        Epson_ILS30,
        Spectro,
        HP,
        EPSON,
        EPSON_ILS30,
        CANON,
        SendToRIP,
        PureSCR,
        M12Pro_Custom,
        spectral,
        HP_EDGE2,
        eps9600,
        eps9900,
        Canon_VarioOptics,
        EyeOneProFSX,
        InlineSpectro,
        InlineSpectroCalibretto,
        InlineSpot,
        InlineSpotCalibretto,
        SpectroscanTMark,
        IntelliTrak,
        Internal_ILS25,
        Desktype,
        INTERNAL_ILS30_M2,
        INTERNAL_ILS30_CUSTOM,
        EPSONExtAutomatic,
        EPSONInternalExtPc,
        FD9_19_CMYK,
        PCUniColor,
        EPInbuiltILS,
        SpectrolinoSpectroHeadII,
        ExE800ILS30,
        EPX9700,
        Auto,
        IntegratedMeasuringDevice,
        MD_PUNCH_HOLE_CUTTER,
        /// <summary>
        /// This last member has value 89, so a member appended after it takes 90 without shifting
        /// any existing value.
        /// </summary>
        MD_ComprehensiveGretagScan
    };
}
