using System;
using System.Collections.Generic;
using System.IO;
using System.Security.Cryptography;
using System.Text;

using BasicTools.Logging;
using QUARORIO.CPTypes.ColorDefinition;
using QUARORIO.CPTypes.ColorProcessing;
using QUARORIO.CPTypes.Profile;
using QUARORIO.CPTypes.Types;
using QUARORIO.PrinterProfile;

using ProfileExtensionType = QUARORIO.BasicTypes.Types.ProfileExtensionType;

namespace QUARORIO.CPInterop
{
    /// <summary>
    /// Reads colour profiles. An ICC profile is read from its header (class, colour space,
    /// description); an MX profile (.mx3, .mx4, .mx5, .mxc, .mxn, .mxd) through the MX colour
    /// engine (PrinterProfileMixed). Target values of device colours come from the engine.
    /// </summary>
    public class PrinterProfileAccess
    {
        private const int IccHeaderSize = 128;

        /// <summary>
        /// What is known of the profile; IsValid is false for a profile that can't be read.
        /// </summary>
        public ProfileCOMInfo.OutputParams GetProfileParams(ProfileCOMInfo.InputParams inParams)
        {
            return ReadProfile(inParams.FilePathName);
        }

        /// <summary>
        /// As GetProfileParams, with the target (Lab) values of the given CMYK colours (0 to 100)
        /// in IccInfo.ICCInputColorsValuesCollection, in their order; colours the engine can't
        /// convert are left out. preserveXml keeps nothing more here: the values are read anew.
        /// </summary>
        public ProfileCOMInfo.OutputParams GetProfileParams(string profilePath, List<List<double>> cmykColors, bool preserveXml)
        {
            ProfileCOMInfo.OutputParams result = ReadProfile(profilePath);
            string[] channels = { "Cyan", "Magenta", "Yellow", "Black" };
            using (MXEngine.MxProfileNative engine = new MXEngine.MxProfileNative())
            {
                for (int i = 0; i < cmykColors.Count; i++)
                {
                    double[] lab = engine.ToLab(profilePath, cmykColors[i].ToArray());
                    if (lab == null)
                    {
                        continue;
                    }
                    ProfileCOMInfo.OutputParams.ICCProfileInfo.InputColorValues.Fulcrum fulcrum = new ProfileCOMInfo.OutputParams.ICCProfileInfo.InputColorValues.Fulcrum();
                    for (int c = 0; c < channels.Length && c < cmykColors[i].Count; c++)
                    {
                        fulcrum.ColorValues.Add(new ColorVal { SpotcolorName = channels[c], ChannelValue = cmykColors[i][c] });
                    }
                    fulcrum.Lab = new BasicTypes.Definitions.Lab(lab);
                    ProfileCOMInfo.OutputParams.ICCProfileInfo.InputColorValues values = new ProfileCOMInfo.OutputParams.ICCProfileInfo.InputColorValues();
                    values.Fulcrums.Add(fulcrum);
                    result.IccInfo.ICCInputColorsValuesCollection[i] = values;
                }
            }
            return result;
        }

        /// <summary>
        /// Takes the target values of the new calibration into the old one (same patches) and
        /// keeps its linearisation. False when it can't (other patches, engine failure): the
        /// caller then exchanges the file.
        /// </summary>
        public bool UpdateMx3TargetValuesForCalibration(string oldCaliFilePath, string newCaliFilePath)
        {
            try
            {
                using (PrinterProfileMixed oldProfile = new PrinterProfileMixed())
                using (PrinterProfileMixed newProfile = new PrinterProfileMixed())
                {
                    oldProfile.Init(oldCaliFilePath);
                    newProfile.Init(newCaliFilePath);
                    double[,] oldTargets = oldProfile.GetStatistic();
                    double[,] newTargets = newProfile.GetStatistic();
                    if (oldTargets.GetLength(0) != newTargets.GetLength(0) || oldTargets.GetLength(1) != newTargets.GetLength(1))
                    {
                        return false;
                    }
                    for (int i = 0; i < oldTargets.GetLength(0); i++)
                    {
                        for (int c = 0; c < 4; c++)
                        {
                            if (oldTargets[i, c] != newTargets[i, c])
                            {
                                return false;
                            }
                        }
                    }
                    oldProfile.SetTargetValues(newTargets);
                    oldProfile.WriteToFile(oldCaliFilePath);
                    return true;
                }
            }
            catch (Exception ex)
            {
                Logging.LogException(ex);
                return false;
            }
        }

        /// <summary>
        /// True when the DotProof profile supports the sharper dots method on Roland VSi printers.
        /// </summary>
        public bool UseSharperDotsRlVsi(string dotProofProfile)
        {
            return SupportsSharperDots(dotProofProfile, QUARORIO.PrnShared.Properties.ExternalFiles.PrnConfigRlVsi);
        }

        /// <summary>
        /// True when the DotProof profile supports the sharper dots method on Canon iPF x400 printers.
        /// </summary>
        public bool UseSharperDotsCnIpfX400(string dotProofProfile)
        {
            return SupportsSharperDots(dotProofProfile, QUARORIO.PrnShared.Properties.ExternalFiles.PrnConfigCn);
        }

        private bool SupportsSharperDots(string profile, string printerTypeId)
        {
            ProfileCOMInfo.OutputParams info = ReadProfile(profile);
            return info.IsValid && info.MxInfo.PrinterTypeCollectionSupportingSharperDotsMethod.Contains(new Guid(printerTypeId));
        }

        private ProfileCOMInfo.OutputParams ReadProfile(string fileName)
        {
            ProfileCOMInfo.OutputParams result = new ProfileCOMInfo.OutputParams();
            if (string.IsNullOrEmpty(fileName) || !File.Exists(fileName))
            {
                return result;
            }

            try
            {
                ProfileExtensionType extension = GetExtension(fileName);
                byte[] data = File.ReadAllBytes(fileName);
                result.Checksum = BitConverter.ToUInt32(MD5.Create().ComputeHash(data), 0);
                result.IccInfo.Checksum = result.Checksum;
                result.MxInfo.Checksum = result.Checksum;
                result.FullProfileName = Path.GetFullPath(fileName);
                if (extension == ProfileExtensionType.ICC || IsIcc(data))
                {
                    ReadIcc(data, result);
                }
                else if (extension != ProfileExtensionType.Unknown)
                {
                    ReadMx(fileName, extension, result);
                }
            }
            catch (Exception ex)
            {
                Logging.LogException(ex);
                result.Reset();
            }
            return result;
        }

        private static ProfileExtensionType GetExtension(string fileName)
        {
            switch (Path.GetExtension(fileName).ToLowerInvariant())
            {
                case ".icc":
                case ".icm":
                    return ProfileExtensionType.ICC;
                case ".mx3":
                case ".mx3x":
                    return ProfileExtensionType.Mx3;
                case ".mx4":
                    return ProfileExtensionType.Mx4;
                case ".mx5":
                    return ProfileExtensionType.Mx5;
                case ".mxc":
                    return ProfileExtensionType.Mxc;
                case ".mxn":
                    return ProfileExtensionType.Mxn;
                case ".mxd":
                    return ProfileExtensionType.Mxd;
                default:
                    return ProfileExtensionType.Unknown;
            }
        }

        private static bool IsIcc(byte[] data)
        {
            return data.Length >= IccHeaderSize && Encoding.ASCII.GetString(data, 36, 4) == "acsp";
        }

        /// <summary>
        /// The ICC header: profile class at 12 ("link" for a device link), data colour space at
        /// 16; the channel names of an n-colour profile are not in the header and stay unknown.
        /// </summary>
        private static void ReadIcc(byte[] data, ProfileCOMInfo.OutputParams result)
        {
            if (!IsIcc(data))
            {
                return;
            }
            string profileClass = Encoding.ASCII.GetString(data, 12, 4);
            string colorSpace = Encoding.ASCII.GetString(data, 16, 4);
            ColorSpace cs;
            switch (colorSpace)
            {
                case "CMYK":
                    cs = ColorSpace.csCMYK;
                    break;
                case "RGB ":
                    cs = ColorSpace.csRGB;
                    break;
                case "GRAY":
                    cs = ColorSpace.csGray;
                    break;
                case "Lab ":
                    cs = ColorSpace.csLAB;
                    break;
                default:
                    cs = colorSpace.EndsWith("CLR", StringComparison.Ordinal) ? ColorSpace.csMulti : ColorSpace.csUnknown;
                    break;
            }
            result.TypeOfProfile = ProfileType.ICCProfile;
            result.IccInfo.CS = cs;
            result.IccInfo.ProfileName = ReadIccDescription(data);
            result.IccInfo.Extension = ProfileExtensionType.ICC;
            result.IccInfo.IsDeviceLink = profileClass == "link";
            result.IsValid = true;
        }

        /// <summary>
        /// The text of the 'desc' tag: ASCII of a v2 textDescriptionType, the first record of a
        /// v4 multiLocalizedUnicodeType; null when the profile has none.
        /// </summary>
        private static string ReadIccDescription(byte[] data)
        {
            int tagCount = ReadBigEndian(data, IccHeaderSize);
            for (int i = 0; i < tagCount; i++)
            {
                int entry = IccHeaderSize + 4 + i * 12;
                if (entry + 12 > data.Length)
                {
                    break;
                }
                if (Encoding.ASCII.GetString(data, entry, 4) != "desc")
                {
                    continue;
                }
                int offset = ReadBigEndian(data, entry + 4);
                if (offset + 12 > data.Length)
                {
                    return null;
                }
                string type = Encoding.ASCII.GetString(data, offset, 4);
                if (type == "desc")
                {
                    int length = Math.Min(ReadBigEndian(data, offset + 8), data.Length - offset - 12);
                    return Encoding.ASCII.GetString(data, offset + 12, Math.Max(0, length)).TrimEnd('\0');
                }
                if (type == "mluc" && offset + 28 <= data.Length)
                {
                    int length = ReadBigEndian(data, offset + 20);
                    int start = offset + ReadBigEndian(data, offset + 24);
                    length = Math.Min(length, data.Length - start);
                    return Encoding.BigEndianUnicode.GetString(data, start, Math.Max(0, length)).TrimEnd('\0');
                }
                return null;
            }
            return null;
        }

        private static int ReadBigEndian(byte[] data, int offset)
        {
            return (data[offset] << 24) | (data[offset + 1] << 16) | (data[offset + 2] << 8) | data[offset + 3];
        }

        /// <summary>
        /// An MX profile through the engine: its parameters give the measurement device type;
        /// a profile the engine can't open is not valid.
        /// </summary>
        private static void ReadMx(string fileName, ProfileExtensionType extension, ProfileCOMInfo.OutputParams result)
        {
            string xml;
            using (PrinterProfileMixed profile = new PrinterProfileMixed())
            {
                profile.Init(fileName);
                xml = profile.GetProfileParams();
            }
            PrinterProfileParams profileParams = new PrinterProfileParams();
            profileParams.SetXml(xml);

            bool isMxn = extension == ProfileExtensionType.Mxn || extension == ProfileExtensionType.Mxd;
            result.TypeOfProfile = isMxn ? ProfileType.MxnProfile : ProfileType.MxProfile;
            result.DeviceTypeForReferenceColorDomain = profileParams.DeviceType;
            result.MxInfo.Extension = extension;
            result.MxInfo.IsMx3Ext = extension == ProfileExtensionType.Mx3;
            result.MxInfo.IsMx4Ext = extension == ProfileExtensionType.Mx4;
            result.MxInfo.IsMx5Ext = extension == ProfileExtensionType.Mx5;
            result.MxInfo.IsMxCExt = extension == ProfileExtensionType.Mxc;
            result.IccInfo.IsMxn = isMxn;
            result.IccInfo.IsMxnExt = extension == ProfileExtensionType.Mxn;
            result.IccInfo.IsMxd = extension == ProfileExtensionType.Mxd;
            result.IccInfo.IsMxdExt = extension == ProfileExtensionType.Mxd;
            result.IsValid = true;
        }
    }
}
