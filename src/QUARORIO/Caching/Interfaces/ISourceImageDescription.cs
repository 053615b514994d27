using QUARORIO.BasicTypes.Types;
using QUARORIO.CPTypes;
using QUARORIO.CPTypes.ColorDefinition;
using QUARORIO.CPTypes.Classes.JobTicket;
using System;
using System.Collections.Generic;
using FileType = QUARORIO.CPTypes.ImageTypes.FileType;

namespace QUARORIO.Caching.Interfaces
{
    /// <summary>
    /// Metadata of a source image file. Most members are read-only. The preseparation, file type
    /// and page members can be set.
    /// </summary>
    public interface ISourceImageDescription
    {
        #region ReadOnly Properties
        /// <summary>
        /// Width of the fitted image in pixels.
        /// </summary>
        int XPixel { get; }

        /// <summary>
        /// Height of the fitted image in pixels. 
        /// </summary>
        int YPixel { get; }

        /// <summary>
        ///  Number of channels of the fitted image. 
        /// </summary>
        int Channels { get; }

        /// <summary>
        /// Bits per channel of the fitted image.
        /// </summary>
        int BitsPerChannel { get; }

        /// <summary>
        /// Resolution in the x direction in units as specified in ResolutionUnitX
        /// </summary>
        double ResolutionX { get; }

        /// <summary>
        /// Resolution in the y direction in units as specified in ResolutionUnitY
        /// </summary>
        double ResolutionY { get; }

        /// <summary>
        /// Resolution unit for ResolutionX. 
        /// </summary>
        ResolutionUnit ResolutionUnitX { get; }

        /// <summary>
        /// Resolution unit for ResolutionY. 
        /// </summary>
        ResolutionUnit ResolutionUnitY { get; }

        /// <summary>
        /// Width of the image as far as known 
        /// </summary>
        double Width { get; }

        /// <summary>
        /// Height of the image as far as known 
        /// </summary>
        double Height { get; }

        /// <summary>
        /// Unit of the width 
        /// </summary>
        LengthUnit WidthUnit { get; }

        /// <summary>
        /// Unit of the height 
        /// </summary>
        LengthUnit HeightUnit { get; }

        /// <summary>
        /// Image file has already process information about separation.
        /// </summary>
        CPTypes.ImageTypes.PreseparationValue IsPreseparated { get; set; }

        /// <summary>
        /// Representation of the file type as Guid. Is defined in the Type Table. 
        /// </summary>
        Guid FileTypeID { get; set; }
        /// <summary>
        /// FileTypeID, IsRipFileType and FileTypeEnum describe the file type three ways. Each is
        /// set separately.
        /// </summary>
        bool IsRipFileType { get; set; }
        FileType FileTypeEnum { get; set; }
        string FileName { get; }

        /// <summary>
        /// The property is read-only, but the returned IList may itself allow changes.
        /// </summary>
        IList<IFileInfo> FileInfoList { get; }
        DateTime LastChanged { get; }
        DateTime Created { get; }
        string EmbeddedProfileName { get; }
        int EmbeddedProfileSize { get; }
        string EmbeddedPDFProfileName { get;}
        List<ColorDefinition> AlternateColorspace { get; }
        List<ColorDefinition> CxFColorDefinitions { get; }
        string cxfData { get; }
        bool XoneXthreeDefinitionAvailable { get; }
        bool IsPdfXConform { get; }
        string OiDescription { get; }
        List<string> PrintingOrder { get; }
        ProcessDefinition ProcessDefinition { get; }
        #endregion

        #region Read Only per PDF File

        /// <summary>
        /// These three are settable even though the region is named read only.
        /// </summary>
        bool IsMultiPage { get; set; }

        int NumberOfPages { get; set; }

        int PageNo { get; set; }

        #endregion

        #region DieLine
        /// <summary>
        /// CtOffsetX and CtOffsetY share CTOffsetUnit and go with the HasCTOffset flag.
        /// </summary>
        bool HasCTOffset { get; }

        double CtOffsetX { get; }

        double CtOffsetY { get; }

        LengthUnit CTOffsetUnit { get; }

        #endregion

        #region Raster
        /// <summary>
        /// RasterSize and RasterAngle go with the HasRasterParams flag. RasterSize is measured in
        /// RasterSizeUnit.
        /// </summary>
        bool HasRasterParams { get; }

        double RasterSize { get; }
        ScreenSizeUnit RasterSizeUnit { get; }
        double RasterAngle { get; }
        #endregion

        string DynamicLabels { get; }
    }
}
