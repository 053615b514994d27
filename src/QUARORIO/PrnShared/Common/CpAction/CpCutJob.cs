/*
 * Holds a cutting job that serializes to XML under the CuttingCombinedData root. It carries
 * combined path file names, per-part path file arrays with their reverse variants, and device
 * configuration fragments. Assigning DeviceConfiguration also parses each fragment into an
 * IcpCuttingSettings. The results are exposed through Settings, which is excluded from
 * serialization. Settings stays null until DeviceConfiguration has been assigned once.
 */
using System;
using System.Xml.Serialization;

using QUARORIO.PrnShared.Api.CpAction;
using QUARORIO.PrnShared.Common.Serialization;

namespace QUARORIO.PrnShared.Common.CpAction 
{
    [XmlRoot(ElementName = "CuttingCombinedData")]
    [Serializable]
    public class CpCutJob : IcpCutJob
    {
        private string _combinedPathFile = string.Empty;
        private string _combinedPathFileReverse = string.Empty;

        private String[] _pathFiles;
        private String[] _pathFilesReverse;
        private String[] _deviceConfiguration;
        private IcpCuttingSettings[] _cuttingSettings;
        public string CombinedPathFile
        {
            get { return _combinedPathFile; }
            set { _combinedPathFile = value; }
        }

        public string CombinedPathFileReverse
        {
            get { return _combinedPathFileReverse; }
            set { _combinedPathFileReverse = value; }
        }
        [XmlElement(ElementName = "PathFiles")]
        public String[] PathFiles
        {
            get { return _pathFiles; }
            set
            {
                _pathFiles = value;
            }
        }
        [XmlElement(ElementName = "PathFilesReverse")]
        public String[] PathFilesReverse
        {
            get { return _pathFilesReverse; }
            set
            {
                _pathFilesReverse = value;
            }
        }

        [XmlElement(ElementName = "DeviceConfiguration")]
        public String[] DeviceConfiguration
        {
            get { return _deviceConfiguration; }
            set
            {
                _deviceConfiguration = value;
                // Settings is rebuilt on every assignment, and index i always matches fragment i.
                // An empty array gives empty Settings, while a null array throws when its Length
                // is read.
                _cuttingSettings = new IcpCuttingSettings[value.Length];
                for (int i = 0; i < value.Length; i++)
                {
                    // Each string must be a complete XML fragment for
                    // InterfaceSerializerOfIcpCuttingSettings, and Node is the settings object
                    // unwrapped from it.
                    this._cuttingSettings[i] = Helper.XmlFragment2Object<InterfaceSerializerOfIcpCuttingSettings>(this._deviceConfiguration[i]).Node;
                }
            }
        }

        [XmlIgnore]
        public IcpCuttingSettings[] Settings
        {
            get { return _cuttingSettings; }
        }
    }
}
