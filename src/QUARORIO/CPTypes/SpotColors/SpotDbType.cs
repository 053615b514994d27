using System.Runtime.InteropServices;

namespace QUARORIO.CPTypes.SpotColors
{
    /// <summary>
    /// Values run from Db3File = 0 in declaration order, and the Guid exposes the enum to COM. Add
    /// new library types at the end, because inserting one renumbers every later member, for
    /// example MXNFile, which is 8 now.
    /// </summary>
    [Guid("7899DD4C-B4CA-4572-BC65-042C298316D1")]
    // NOTE: if additional spot lib (aka DB) is added then deal with:
    // - COM API side:  COM.API/SpotColors/SpotSetTool.cs (e.g., look for RequiresConnectionToQuarorioDatabase method)
    // - GUI side:      QUARORIO.WinTool/SpotColours/SpotSetToolPage.cs (e.g., SetFilenameSelectionVisibility method)
    public enum SpotDbType
    {
        /// <summary>
        /// list of colors in plain text flat file is as previously but now with named color names.
        /// This is similar to the color BOOK element type at present
        /// </summary>
        Db3File = 0,

        /// <summary>
        /// Used to specify one the internal Databases as it will appear on the next import
        /// </summary>
        Sql,

        /// <summary>
        /// Esko's proprietary smart-color based MXF format, whose root is .MXN and consists of .MXF DB files
        /// Support: Esko Smart Colour
        /// </summary>
        EskoSmartColour,

        /// <summary>
        /// RTP format.
        /// Support: SunColor
        /// </summary>
        SunColor,

        /// <summary>
        /// DAT format.
        /// Support: MatchMyColor
        /// </summary>
        MatchMyColor,

        /// <summary>
        /// XML format. 
        /// Support: MXF
        /// </summary>
        MXFile,

        /// <summary>
        /// Holds an alternate Color space definition from another product
        /// e.g. an OEM ICT file converted to a .spot or a CrMaster colour set
        /// </summary>
        AlternateColorspace,

        /// <summary>
        /// Generic CxF (Color Exchange Format) XML that can be used to share color information between different devices and software applications
        /// </summary>
        CxF,

        /// <summary>
        /// a most recent version of MXF, this MXN-file contains MXF-files
        /// </summary>
        MXNFile,
        Devu,
        Sova,
        Screenless,
        Eskoartwork,
        Esko_SpotFolder,
        SpotDbNone,
        NONE,
        CxF4Overprint,
        IN_ALTERNATE_COLORSPACE_OF_FILE,
        UNMANAGED_INK_OF_PROOF_PROFILE,
        MANAGED_LIBRARY,
        UNMANAGED_LIBRARY,
        Unknown,
        UNDEFINED,
        Pantone,
        EskoInkBook,
        XmpInkBook,
        File,
        None,
        MULTIX_ICC_COLLECTED,
        MULTIX_ICC_PASSTHROUGH,
        Open,
        Db2,
        KoalaLib,
        PANTONE_LibreHub,
        MEDIA,
        MEDIA_CARR,
        CALGRATION,
        SPOT_CMYK,
        SPOT_CXF_COLOR,
        InDesign,
        Xrite_i1,
        XRite_Export_XML,
        EsSml,
        Spot,
        Calibration,
        Esko,
        System,
        PMX,
        SmartPlate,
        INKCHLIBRARY,
        UNMANAGED,
        EskoAspro11,
        SunProofingPatone2,
        stkTypeQUARORIOPrivate,
        QuarorioScSaveSetData,
        External,
        NotDefined,
        ICCSpotDB,
        EskoBdc,
        HKS,
        ESKO,
        CLIENT,
        CLIENT_CUSTOM
    }
}
