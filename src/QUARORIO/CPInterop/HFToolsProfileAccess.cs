using System;
using System.Collections.Generic;
using QUARORIO.CPTypes.ColorProcessing;
using QUARORIO.CPTypes.ProductInfo;

namespace QUARORIO.CPInterop
{
    /// <summary>
    /// The profile access of the hotfolder engine: reading profiles goes to PrinterProfileAccess;
    /// the gamut file of a profile is what was last set for it. What only the native engine can
    /// do (MXC data, proof control standards made from a profile, gamut file checks) is not
    /// available: null, an empty name, or false.
    /// </summary>
    internal class HFToolsProfileAccess : IPrinterProfileAccess
    {
        private readonly PrinterProfileAccess _access = new PrinterProfileAccess();
        private readonly Dictionary<string, string> _gamutFiles = new Dictionary<string, string>(StringComparer.InvariantCultureIgnoreCase);

        public MxcData GetMxcData(string filename)
        {
            return null;
        }

        public string GetGammutFile(string profile)
        {
            lock (_gamutFiles)
            {
                string gamutFile;
                return profile != null && _gamutFiles.TryGetValue(profile, out gamutFile) ? gamutFile : string.Empty;
            }
        }

        public void SetGammutFile(string profile, string gammutFile)
        {
            if (profile == null)
            {
                return;
            }

            lock (_gamutFiles)
            {
                _gamutFiles[profile] = gammutFile;
            }
        }

        public ProfileCOMInfo.OutputParams GetProfileParams(IProductInfo info, string profile)
        {
            return _access.GetProfileParams(new ProfileCOMInfo.InputParams { FilePathName = profile });
        }

        public ProfileCOMInfo.OutputParams GetProfileParams(ProfileCOMInfo.InputParams inParams)
        {
            return _access.GetProfileParams(inParams);
        }

        public ProfileCOMInfo.OutputParams GetProfileParams(string profilePath, List<List<double>> cmykColors, Dictionary<string, string> multiChannelMap, bool preserveXml = false)
        {
            return _access.GetProfileParams(profilePath, cmykColors, preserveXml);
        }

        public string CreateProofControlStandard(string inputProfile, string proofControlStandardTemplate, bool isDotProof = false)
        {
            return string.Empty;
        }

        public string GetStandardXmlFileName(string standardTemplatesDir, string inputProfileName, string standardTemplateName)
        {
            return string.Empty;
        }

        public bool VerifyGamutFile(string filepathname)
        {
            return false;
        }
    }
}
