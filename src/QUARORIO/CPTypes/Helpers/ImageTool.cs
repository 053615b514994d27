/*
 * Static helpers that classify image file types, inspect an image's channels and spot colors, and
 * read profile facts through a ProfileCOMInfo obtained from WrapperFactorySingleton.Factory.
 * Profile lookups follow one pattern: pick a profile name from the MX, MXN or ICC profile, call
 * GetProfileInfo with it, then read OutParams, which yields typUnknown or csUnknown when the
 * result is not valid. Each method has its own rule for choosing the dot-proof name over the
 * contone name. GetImageProcessingColorSpaces combines these lookups with color spaces derived
 * from channels to choose a target color space. The class holds no state, and a ProfileCOMInfo is
 * created per call unless the caller passes one in.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Xml;
using QUARORIO.BasicTypes.Types;
using QUARORIO.CPTypes.ColorDefinition;
using QUARORIO.CPTypes.ColorProcessing;
using QUARORIO.CPTypes.ImageTypes;
using QUARORIO.CPTypes.SpotColors;
using QUARORIO.CPTypes.StaticFct;
using QUARORIO.CPTypes.Types;
using QUARORIO.Caching.Interfaces;
using QUARORIO.CP.Standard;
using QUARORIO.Tools;
using QUARORIO.Tools.Attributes;
using QUARORIO.Types;

namespace QUARORIO.CPTypes.Helpers
{
    public class ImageTool
    {
        public const Int32 MAX_CHANNEL_COUNT = 128;

        /// <summary>
        /// Check if the type of file is CT input file
        /// </summary>
        /// <param name="fileType">Image file type to be checked.</param>
        /// <returns>True when file is CT input, otherwise false</returns>
        public static Boolean IsCTImageFormat( FileType fileType )
        {
            // Plain TIFF counts as CT input alongside the Scitex CT variants and TIFF/IT CT.
            if ( fileType == FileType.iftScitexCT_handshake || fileType == FileType.iftScitexCT_native ||
                 fileType == FileType.iftTiffIt_CT || fileType == FileType.iftTIFF) return true;

            return false;
        }

        /// <summary>
        /// Returns true only for the Scitex LW handshake and native types and for TIFF/IT LW.
        /// Unlike IsCTImageFormat, it does not accept plain TIFF.
        /// </summary>
        public static Boolean IsLW( FileType fileType )
        {
            if ( fileType == FileType.iftScitexLW_handshake || fileType == FileType.iftScitexLW_native ||
                 fileType == FileType.iftTiffIt_LW ) return true;

            return false;
        }

        

        /// <summary>
        /// Reads the MX profile type of the image's used profile. Any profile that is not MX gives
        /// typUnknown without a lookup. For an MX profile, the dot-proof name is queried when it is
        /// set and the contone name otherwise; the image's proof type plays no part in this choice.
        /// </summary>
        public static MxProfileType GetMxProfileType( QUARORIO.Caching.Interfaces.IImage image )
        {
            MxProfileType mxType = MxProfileType.typUnknown;

            if ( image.ColorProcess.UsedProfile.ProfileType == ProfileType.MxProfile )
            {
                QUARORIO.CPTypes.ColorProcessing.ProfileCOMInfo pinfo = WrapperFactorySingleton.Factory.CreateProfileCOMInfo();
                // The as-cast result is used directly, so a used profile reporting MxProfile is
                // expected to implement IMX.
                var mx = image.ColorProcess.UsedProfile as QUARORIO.CPTypes.ColorProcessing.IMX;

                if (string.IsNullOrEmpty(mx.DotProofProfile))
                    pinfo.GetProfileInfo(mx.ContoneProfile);
                else pinfo.GetProfileInfo(mx.DotProofProfile);

                if (pinfo.OutParams.IsValid)
                {
                    mxType = pinfo.OutParams.MxInfo.MXProfileType;
                }
                else mxType = MxProfileType.typUnknown;
            }
            else mxType = MxProfileType.typUnknown;

            return mxType;
        }

        /// <summary>
        /// Chooses the profile name for a color-process standard. For MX, it takes the dot-proof
        /// name only when ProofType is DotProof, and the contone name otherwise. For ICC, it takes
        /// the input profile. Any other type leaves the name empty, and that empty name is still
        /// passed to GetProfileInfo. GetMxProfileTypeFromProfileInfo then turns an invalid result
        /// into typUnknown.
        /// </summary>
        public static MxProfileType GetStandardMxProfileType(QUARORIO.CPTypes.ColorProcessing.IColorProcessStandard colorProcessStandard)
        {
            string profileName = string.Empty;
            if (colorProcessStandard.UsedProfile.ProfileType == ProfileType.MxProfile)
            {
                var mx = colorProcessStandard.UsedProfile as QUARORIO.CPTypes.ColorProcessing.IMX;

                
                if (colorProcessStandard.ProofType == (int)OneBitProofType.DotProof)
                    profileName = mx.DotProofProfile;
                else profileName = mx.ContoneProfile;

            }
            else if (colorProcessStandard.UsedProfile.ProfileType == ProfileType.ICCProfile)
                profileName = (colorProcessStandard.UsedProfile as QUARORIO.CPTypes.ColorProcessing.IICC).InputProfile;

            QUARORIO.CPTypes.ColorProcessing.ProfileCOMInfo pi = WrapperFactorySingleton.Factory.CreateProfileCOMInfo();
            pi.GetProfileInfo(profileName);
            return GetMxProfileTypeFromProfileInfo(pi);
        }


        /// <summary>
        /// Uses one of two sources. With a selected standard, only the first activated detail is
        /// used, and its MX XML supplies the contone profile name. Without a standard, the
        /// workflow's MX profile is used, with the dot-proof name taking precedence. A workflow
        /// profile that is not MX gives typUnknown.
        /// </summary>
        public static MxProfileType GetMxProfileType( IWorkflow workflow, Standard selectedStandard )
        {
            MxProfileType mxType = MxProfileType.typUnknown;
            QUARORIO.CPTypes.ColorProcessing.ProfileCOMInfo pinfo = WrapperFactorySingleton.Factory.CreateProfileCOMInfo();

            if ( selectedStandard != null )
            {
                StandardDetail[] standardDetails = selectedStandard.GetActivatedDetails();

                // When the standard has no activated details, the result stays typUnknown.
                if ( standardDetails.Length > 0 )
                {

                    StandardDetail standardDetail = standardDetails[0]; // there must be at least one detail and it will it will always be taken

                    string mxString = string.Empty;

                    // A null first detail leaves the XML string empty. GetMxProfileName then
                    // returns an empty name, and the lookup below is skipped.
                    if ( standardDetail != null )
                        mxString = standardDetail.MX;

                    string mxName = GetMxProfileName(mxString);


                    if (!string.IsNullOrEmpty(mxName))
                        pinfo.GetProfileInfo(mxName);

                    if (pinfo.OutParams.IsValid)
                        mxType = pinfo.OutParams.MxInfo.MXProfileType;
                    else mxType = MxProfileType.typUnknown;
                }
            }
            else if ( selectedStandard == null && 
                workflow.ColorManagementSettings.ColorProcess.UsedProfile.ProfileType == ProfileType.MxProfile )
            {
                var mx = workflow.ColorManagementSettings.ColorProcess.UsedProfile as QUARORIO.CPTypes.ColorProcessing.IMX;

                string profileName = string.Empty;

                // Only an empty dot-proof name falls back to the contone name.
                if(mx.DotProofProfile != string.Empty)
                    profileName = mx.DotProofProfile;
                else profileName = mx.ContoneProfile;

                if (!string.IsNullOrEmpty(profileName))
                    pinfo.GetProfileInfo(profileName);


                if (pinfo.OutParams.IsValid)
                    mxType = pinfo.OutParams.MxInfo.MXProfileType;
                else mxType = MxProfileType.typUnknown;
            }
            else 
                mxType = MxProfileType.typUnknown;

            return mxType;
        }

        /// <summary>
        /// Returns the text of the Contone element under the MX root of the given XML, so
        /// "&lt;MX&gt;&lt;Contone&gt;abc&lt;/Contone&gt;&lt;/MX&gt;" gives "abc". An empty input
        /// returns empty without parsing, and malformed XML makes LoadXml throw.
        /// </summary>
        private static string GetMxProfileName( string mxXmlStr )
        {
            if ( mxXmlStr == string.Empty )
                return string.Empty;

            XmlDocument mxXml = new XmlDocument();
            // With no resolver, loading the string does not fetch external resources such as DTDs
            // or referenced entities.
            mxXml.XmlResolver = null;
            
            mxXml.LoadXml( mxXmlStr );

            return mxXml.SelectSingleNode("/MX/Contone").InnerText;
        }

        /// <summary>
        /// Shared reader for a ProfileCOMInfo that has already been queried. It returns the MX
        /// profile type only when the result is valid and carries MX info, and typUnknown
        /// otherwise.
        /// </summary>
        public static MxProfileType GetMxProfileTypeFromProfileInfo(QUARORIO.CPTypes.ColorProcessing.ProfileCOMInfo pinfo)
        {
            var lRet = MxProfileType.typUnknown;

            if (pinfo.OutParams.IsValid && pinfo.OutParams.MxInfo != null)
                lRet = pinfo.OutParams.MxInfo.MXProfileType;

            return lRet;
        }

        /// <summary>
        /// Works like GetMxProfileName but reads the Input element under the ICC root; an empty
        /// input returns empty.
        /// </summary>
        private static string GetICCProfileName( string iccXmlStr )
        {
            if ( iccXmlStr == string.Empty )
                return string.Empty;
            
            XmlDocument iccXml = new XmlDocument();
            iccXml.XmlResolver = null;

            iccXml.LoadXml( iccXmlStr );

            return iccXml.SelectSingleNode("/ICC/Input").InnerText;
        }

        /// <summary>
        /// Derives the color space from the ICC input profile named in the first activated detail
        /// of the selected standard. A null standard returns csUnknown before any ProfileCOMInfo is
        /// created, and a standard without activated details also gives csUnknown.
        /// </summary>
        public static ColorSpace GetICCColorSpace( IWorkflow workflow, Standard selectedStandard )
        {
            ColorSpace colorSpace = ColorSpace.csUnknown;

            if ( selectedStandard == null ) return colorSpace;
            QUARORIO.CPTypes.ColorProcessing.ProfileCOMInfo pinfo = WrapperFactorySingleton.Factory.CreateProfileCOMInfo();

            StandardDetail[] standardDetails = selectedStandard.GetActivatedDetails();
            
            if ( standardDetails.Length > 0 )
            {

                StandardDetail standardDetail = standardDetails[0]; // there must be at least one detail and it will it will always be taken

                string iccString = string.Empty;

                if ( standardDetail != null )
                    iccString = standardDetail.ICC;

                string iccName = GetICCProfileName(iccString);

                pinfo.GetProfileInfo(iccName);

                colorSpace = GetICCColorSpaceFromProfileInfo( pinfo );
            }

            return colorSpace;
        }

        /// <summary>
        /// Convenience overload that lets the two-argument form create its own ProfileCOMInfo.
        /// </summary>
        public static ColorSpace GetICCColorSpace( IICC iccProfile )
        {
            return GetICCColorSpace( iccProfile, null );   
        }

        /// <summary>
        /// The caller may pass a ProfileCOMInfo to reuse it, as GetImageProcessingColorSpaces does.
        /// Passing null makes a new one here. The lookup uses the ICC input profile name.
        /// </summary>
        public static ColorSpace GetICCColorSpace(IICC iccProfile, QUARORIO.CPTypes.ColorProcessing.ProfileCOMInfo profileCOMInfo)
        {
            if (profileCOMInfo == null)
                profileCOMInfo = WrapperFactorySingleton.Factory.CreateProfileCOMInfo();
            
            string iccName = iccProfile.InputProfile;

            profileCOMInfo.GetProfileInfo(iccName);

            return GetICCColorSpaceFromProfileInfo( profileCOMInfo );
        }

        /// <summary>
        /// Returns the ICC color space only for a valid result that carries ICC info, and csUnknown
        /// otherwise. GetMxnColorSpace also relies on it for MXN profiles.
        /// </summary>
        public static ColorSpace GetICCColorSpaceFromProfileInfo(QUARORIO.CPTypes.ColorProcessing.ProfileCOMInfo pinfo)
        {
            var lRet = ColorSpace.csUnknown;

            if (pinfo.OutParams.IsValid && pinfo.OutParams.IccInfo != null)
                lRet = pinfo.OutParams.IccInfo.CS;

            return lRet;
        }

        /// <summary>
        /// Queries an MXN profile by its dot-proof name when set and by its contone name otherwise,
        /// whatever the proof type. The color space is read from the ICC part of the result.
        /// </summary>
        public static ColorSpace GetMxnColorSpace(IMXN mxnProfile, QUARORIO.CPTypes.ColorProcessing.ProfileCOMInfo profileCOMInfo)
        {
            if (profileCOMInfo == null)
                profileCOMInfo = WrapperFactorySingleton.Factory.CreateProfileCOMInfo();
            
            string mxnName = mxnProfile.DotProofProfile;
            if (string.IsNullOrEmpty(mxnName)) mxnName = mxnProfile.ContoneProfile;
            profileCOMInfo.GetProfileInfo(mxnName);

            return GetICCColorSpaceFromProfileInfo( profileCOMInfo );
        }

        /// <summary>
        /// Extract profile name from CP standard object. Returns ProfileCOMInfo.
        /// </summary>
        public static QUARORIO.CPTypes.ColorProcessing.ProfileCOMInfo ExtractProfileInfo( IColorProcessStandard colorProcessStandard )
        {
            string profileName = string.Empty;


            // Chooses the name per TypeOfProfile. MX and MXN use the dot-proof name only when it
            // is set and ProofType is DotProof, and the contone name otherwise. ICC uses the input
            // profile. Any other type is traced and throws ArgumentOutOfRangeException before any
            // lookup happens.
            switch ( colorProcessStandard.TypeOfProfile )
            {
                case ProfileType.MxProfile:
                    var mx = colorProcessStandard.UsedProfile as QUARORIO.CPTypes.ColorProcessing.IMX;

                    profileName = mx.ContoneProfile;
                    if (!string.IsNullOrEmpty(mx.DotProofProfile) && colorProcessStandard.ProofType == (int)OneBitProofType.DotProof)
                        profileName = mx.DotProofProfile;

                    break;

                case ProfileType.ICCProfile:
                    profileName = ( colorProcessStandard.UsedProfile as QUARORIO.CPTypes.ColorProcessing.IICC ).InputProfile;
                    break;

                case ProfileType.MxnProfile:
                    var mxn = colorProcessStandard.UsedProfile as QUARORIO.CPTypes.ColorProcessing.IMXN;

                    profileName = mxn.ContoneProfile;

                    if (!string.IsNullOrEmpty(mxn.DotProofProfile) && colorProcessStandard.ProofType == (int)OneBitProofType.DotProof)
                        profileName = mxn.DotProofProfile;

                    break;

                default:
                    Trace.TraceError( string.Format( "{0}: {1}: {2}", "ImageTool", "ExtractProfileInfo", "unknownprofiletype" ) );
                    throw new ArgumentOutOfRangeException();
            }

            // The returned ProfileCOMInfo has already been queried, so callers read OutParams from
            // it directly, for example through GetMxProfileTypeFromProfileInfo.
            QUARORIO.CPTypes.ColorProcessing.ProfileCOMInfo pinfo = WrapperFactorySingleton.Factory.CreateProfileCOMInfo();
            pinfo.GetProfileInfo( profileName );

            return pinfo;

        }

        /// <summary>
        /// Check if the image is "Rip Candidate"
        /// </summary>
        /// <returns>True when image is Rip Candidate, otherwise false</returns>
        public static Boolean IsRipCandidate( IImage image )
        {
            Boolean ripPropertiesExist = image.RipProperties != null;

            // The default is true, so without RipProperties the flag can never allow Photoshop EPS
            // or DCS to be ripped.
            Boolean dontRipPhotoshopEps = true;
            
            if(ripPropertiesExist)
                dontRipPhotoshopEps = image.RipProperties.DontRipPhotoshopEps;
            
            return IsRipCandidate(image.SourceImageDescription.FileTypeEnum, ripPropertiesExist, dontRipPhotoshopEps, 
                image.SourceImageDescription.IsRipFileType);
        }

        /// <summary>
        /// Returns true only when RipProperties exist and the source is PostScript, Photoshop DCS,
        /// or Photoshop EPS with DontRipPhotoshopEps false. PDF is not included.
        /// </summary>
        public static Boolean IsNormalizerToPDFPreConversion(IImage image)
        {
            FileType fileType = image.SourceImageDescription.FileTypeEnum;

            if (image.RipProperties != null)
            {
                return fileType == FileType.iftPS
                    || (fileType == FileType.iftPhotoshopEPS && image.RipProperties.DontRipPhotoshopEps == false)
                    || fileType == FileType.iftPhotoshopDCS;
            }

            return false;
        }

        /// <summary>
        /// Decision rules: for a rip file type, anything except Photoshop EPS or DCS is a
        /// candidate, and those two also need existing RipProperties with DontRipPhotoshopEps
        /// false. For a file type that is not a rip type, PS and PDF always qualify, and Photoshop
        /// EPS or DCS qualify under the same condition. Example: a TIFF that is not a rip type
        /// returns false.
        /// </summary>
        public static Boolean IsRipCandidate(FileType fileType, Boolean ripPropertiesExist, Boolean dontRipPhotoshopEps, 
            Boolean isRipFileType)
        {
            if (isRipFileType)
            {
                // cannot rip if format is software rip, but not defined in ripProperties
                if (fileType == FileType.iftPhotoshopEPS || fileType == FileType.iftPhotoshopDCS)
                {
                    if (ripPropertiesExist && !dontRipPhotoshopEps)
                        return true;
                }
                else
                    return true;
            }
            else
            {
                if (fileType == FileType.iftPS || fileType == FileType.iftPDF)
                    return true;
                if (fileType == FileType.iftPhotoshopEPS || fileType == FileType.iftPhotoshopDCS)
                {
                    if (ripPropertiesExist && !dontRipPhotoshopEps)
                        return true;
                }
            }

            return false;
        }

        /// <summary>
        /// Requires RipProperties; without them every type counts as single-page, PDF included.
        /// Compared with IsNormalizerToPDFPreConversion, it also accepts Proof, ScitexAssign and
        /// PDF.
        /// </summary>
        public static Boolean IsMultiPageImageFormat(IImage image)
        {
            FileType fileType = image.SourceImageDescription.FileTypeEnum;

            if (image.RipProperties != null)
            {
                return fileType == FileType.iftProof 
                    || fileType == FileType.iftScitexAssign
                    || fileType == FileType.iftPDF 
                    || fileType == FileType.iftPS
                    || (fileType == FileType.iftPhotoshopEPS && image.RipProperties.DontRipPhotoshopEps == false)
                    || fileType == FileType.iftPhotoshopDCS;
            }

            return false;
        }

        /// <summary>
        /// Determines the colorspace that will store the image before processing and the one that will store the image 
        /// after processing
        /// </summary>
        /// <param name="image">Image to be processed</param>
        /// <param name="originalColorSpace">Colorspace that will be used to store the original image (before processing)</param>
        /// <param name="currentColorSpace">Try to see if we can process in original color space; otherwise we'll 
        /// process in CMYK</param>
        /// <param name="targetColorSpace">Colorspace that will be used to store the image</param>
        public static void GetImageProcessingColorSpaces( IImage image, out ColorSpace originalColorSpace,
            out ColorSpace currentColorSpace, out ColorSpace targetColorSpace )
        {
            // The current color space comes from the image's channels as they are now. The
            // original one comes from the source file info, or equals the current one when there
            // is no source description or file info list.
            currentColorSpace = ColorspaceFromChannels.GetColorSpace( (IEnumerable<IChannel>)image.Channels );
            if (image.SourceImageDescription == null || image.SourceImageDescription.FileInfoList == null)
                originalColorSpace = currentColorSpace;
            else
                originalColorSpace = ColorspaceFromChannels.GetColorSpace( image.SourceImageDescription.FileInfoList );


            // One ProfileCOMInfo is shared by whichever profile branch below runs.
            QUARORIO.CPTypes.ColorProcessing.ProfileCOMInfo pinfo = WrapperFactorySingleton.Factory.CreateProfileCOMInfo();


            // AllSep is kept unless the used profile turns out to be RGB, which switches it to
            // AllToRgbSepFiles. Profile types outside the three cases below leave it unchanged.
            Separation recommendedSeparation = Separation.AllSep;

            switch ( image.ColorProcess.UsedProfile.ProfileType )
            {
                case ProfileType.ICCProfile:
                    // For ICC, the color space of the input profile decides, and only csRGB
                    // changes the separation.
                    switch (GetICCColorSpace(image.ColorProcess.UsedProfile as QUARORIO.CPTypes.ColorProcessing.IICC, pinfo))
                    {
                        case ColorSpace.csUnknown:
                        case ColorSpace.csCMYK:
                        case ColorSpace.csGray:
                        case ColorSpace.csMulti:
                            break;
                        case ColorSpace.csRGB:
                            recommendedSeparation = Separation.AllToRgbSepFiles;
                            break;
                    }
                    break;

                case ProfileType.MxProfile:
                    // For MX, the dot-proof name is used when it is not empty, and only
                    // typProofRGB counts as RGB.
                    var mx = image.ColorProcess.UsedProfile as QUARORIO.CPTypes.ColorProcessing.IMX;
                    if(mx.DotProofProfile != string.Empty)
                        pinfo.GetProfileInfo(mx.DotProofProfile);
                    else pinfo.GetProfileInfo(mx.ContoneProfile);

                    switch (ImageTool.GetMxProfileTypeFromProfileInfo(pinfo))
                    {
                        case MxProfileType.typUnknown:
                        case MxProfileType.typProofCMYK:
                        case MxProfileType.typOptRGB:
                        case MxProfileType.typSepRGB:
                        case MxProfileType.typeUCRGCR:
                        case MxProfileType.typeCMYK2CMYK:
                            break;
                        case MxProfileType.typProofRGB:
                            recommendedSeparation = Separation.AllToRgbSepFiles;
                            break;
                    }
                    break;

                case ProfileType.MxnProfile:
                    // MXN works like ICC here: only a csRGB result changes the separation.
                    switch ( GetMxnColorSpace( image.ColorProcess.UsedProfile as QUARORIO.CPTypes.ColorProcessing.IMXN, pinfo ) )
                    {
                        case ColorSpace.csUnknown:    
                        case ColorSpace.csCMYK:        
                        case ColorSpace.csGray:         
                        case ColorSpace.csMulti:
                            break;
                        case ColorSpace.csRGB:
                            recommendedSeparation = Separation.AllToRgbSepFiles;
                            break;
                    }
                    break;
            }

            targetColorSpace = ColorSpace.csUnknown;

            // With AllSep, the target starts as the original color space. The rip output color
            // space can override it: multichannel gives csMulti, CMYK gives csCMYK, and any other
            // value keeps the original. Example: an RGB source ripped with CMYK output gets
            // csCMYK. With AllToRgbSepFiles, the target is always csRGB.
            switch ( recommendedSeparation )
            {
                case Separation.AllSep:
                    targetColorSpace = originalColorSpace;
                    if( image.RipProperties != null && image.RipProperties.AdvancedRipProperties != null )
                    {
                        switch(image.RipProperties.AdvancedRipProperties.OutputColorSpace)
                        {
                            case QUARORIO.BasicTypes.Types.OutputColorSpaceType.OutputColorSpaceMultiChannel:
                                targetColorSpace = ColorSpace.csMulti;
                                break;
                            case QUARORIO.BasicTypes.Types.OutputColorSpaceType.Cmyk:
                                targetColorSpace = ColorSpace.csCMYK;
                                break;
                        }
                    }
                    break;
                case Separation.AllToRgbSepFiles:
                    targetColorSpace = ColorSpace.csRGB;
                    break;
            }
        }

        /// <summary>
        /// Compares the color space derived from the current channels with the one derived from the
        /// source file info. Without a source description, nothing is reported as changed.
        /// </summary>
        public static Boolean ColorSpaceHasChanged(IImage image)
        {
            if (image.SourceImageDescription == null) return false;

            ColorSpace newColourSpace = ColorspaceFromChannels.GetColorSpace((IEnumerable<IChannel>)image.Channels);
            ColorSpace oldColourSpace = ColorspaceFromChannels.GetColorSpace(image.SourceImageDescription.FileInfoList);
            
            if (newColourSpace == oldColourSpace) return false;

            return true;
        }

        /// <summary>
        /// Counts the channels by enumerating them, and a null Channels gives 0.
        /// </summary>
        public static Int32 GetChannelCount(IImage image)
        {
            if (image.Channels == null)
                return 0;
            Int32 i = 0;
            foreach (IChannel ch in image.Channels) i++;
            return i;
        }

        /// <summary>
        /// Check if image has spot color
        /// </summary>
        public static Boolean HasSpotColor( IImage image )
        {
            foreach ( IChannel ch in image.Channels )
            {
                // Both spot channels and external CMYK spot channels count, and disabled channels
                // are included in the check.
                if(ch.ColorDefinition.ChannelColor == ChannelType.ctSpot || ch.ColorDefinition.ChannelColor == ChannelType.ctExternalCMYKSpot )
                    return true;
            }

            return false;
        }

        /// <summary>
        /// Gets the spot color spotSetName from an image(file).
        /// </summary>
        /// <returns>The spot color spotSetName from file.</returns>
        public static IList<String> GetSpotColorSpotSetNames( IImage image )
        {
            // The iteration applies to Enabled channels only (if index channelToReplace is set based
            // on the iterator index to which the replacement channel is also appplied).
            var chEnum = image.Channels.GetEnumerator();
            chEnum.Reset();
            var setnamesList = new List<string>();
            while( chEnum.MoveNext() )
            {
                var ch = chEnum.Current;
                if( !ch.Enabled )
                    continue;
                // Only basic-color spot channels from the private spot database contribute a set
                // name. Each name is kept once, in the order it is first seen.
                if( ch.ColorDefinition.ChannelColor == ChannelType.ctSpot
                    && ch.ColorDefinition.ColorType == ColorDefinition.ColorDefinition.colorType.basicColor
                    && ch.ColorDefinition.SpotColorDbType == SpotDbType.stkTypeQUARORIOPrivate )
                {
                    var spotSetName = ch.ColorDefinition.SpotColorDbSetName;
                    // O(N^2) complexity; acceptable as number of input sets is not big in practice
                    if( !setnamesList.Contains( spotSetName ) )
                        setnamesList.Add( spotSetName );
                }
            }
            return setnamesList;
        }

        /// <summary>
        /// Gets the source files of the spot colors in an image(file).
        /// </summary>
        /// <returns>List of source spot color paths.</returns>
        public static IList<string> GetSpotColorSourceFiles(IImage image)
        {
            var chEnum = image.Channels.GetEnumerator();
            chEnum.Reset();
            var listPath = new List<string>();
            while (chEnum.MoveNext())
            {
                var ch = chEnum.Current;
                // Uses the same channel filter as GetSpotColorSpotSetNames, except that disabled
                // channels are not skipped here.
                if (ch.ColorDefinition.ChannelColor == ChannelType.ctSpot
                    && ch.ColorDefinition.ColorType == ColorDefinition.ColorDefinition.colorType.basicColor
                    && ch.ColorDefinition.SpotColorDbType == SpotDbType.stkTypeQUARORIOPrivate)
                {
                    var sourcePath = ch.ColorDefinition.SpotColorDbPath;

                    // Add to list only if file exists and not already added
                    if (File.Exists(sourcePath) && !listPath.Contains(sourcePath))
                        listPath.Add(sourcePath);
                }
            }
            return listPath;
        }

        /// <summary>
        /// Converts the integer ProofType to OneBitProofType. A null image or ColorProcess is
        /// traced and raises NullReferenceException.
        /// </summary>
        public static OneBitProofType GetProofType( IImage image )
        {
            if( image == null || image.ColorProcess == null)
            {
                Trace.WriteLine("Image or ColorProcess cannot be null!");
                throw new NullReferenceException();
            }
        
            return (OneBitProofType)image.ColorProcess.ProofType;
        }

        /// <summary>
        /// Checks if image has dot or contone
        /// </summary>
        /// <returns>True if image is dot type, otherwise return false</returns>
        public static Boolean IsDotProof( IImage image )
        {
            // Handles null input the same way as GetProofType, and returns true only when
            // ProofType equals DotProof.
            if( image == null || image.ColorProcess == null )
            {
                Trace.WriteLine( "Image or ColorProcess cannot be null!" );
                throw new NullReferenceException();
            }

            if( image.ColorProcess.ProofType == (int)OneBitProofType.DotProof )
                return true;
            else
                return false;
        }

        public static Boolean HasDotProofProfile( IImage image )
        {
            if( image == null || image.ColorProcess == null )
            {
                Trace.WriteLine( "Image or ColorProcess cannot be null!" );
                throw new NullReferenceException();
            }

            // First throws InvalidOperationException when no profile of the requested type exists,
            // so the image's Profiles must contain both an MX and an MXN entry. The result is true
            // when either one has a non-empty dot-proof name.
            var mxProfile = image.ColorProcess.Profiles.First(item => item.ProfileType == ProfileType.MxProfile) as IMX;
            var mxnProfile = image.ColorProcess.Profiles.First(item => item.ProfileType == ProfileType.MxnProfile) as IMXN;

            var dotproofProfileMx = mxProfile?.DotProofProfile;
            var dotProofProfileMx = mxnProfile?.DotProofProfile ?? string.Empty;

            return !string.IsNullOrEmpty(dotproofProfileMx) || !string.IsNullOrEmpty(dotProofProfileMx);
        }

        public static String RetrieveImageType( IImage image )
        {
            string strRetVal = string.Empty;
            if ( image != null )
            {
                // Uses the numeric FileType value as an index into the member names, which matches
                // only when the values run 0, 1, 2 and so on. The display label then comes from
                // QUARORIOPropertyItemCollection, and a null image gives an empty string.
                String[] names = Enum.GetNames( typeof( FileType ) );
                if (names != null)
                    strRetVal = QUARORIO.Tools.Attributes.QUARORIOPropertyItemCollection.GetLabelForEnum(typeof(FileType), names[(int)image.SourceImageDescription.FileTypeEnum]);
            }
            return ( strRetVal );
        }

        /// <summary>
        /// Fix page number for Photoshop DCS - Add '~-1' to page number '0'
        /// </summary>
        public static void FixPageNumberForPhotoshopDCS( IImage image )
        {
            // Only DCS files with page "0" are rewritten. A second call changes nothing, because
            // the page is then "0~-1".
            if (image.SourceImageDescription.FileTypeEnum == FileType.iftPhotoshopDCS && image.PageNumber == "0")
                image.PageNumber = "0~-1";
        }
    }//end of class
}//end of namespace
