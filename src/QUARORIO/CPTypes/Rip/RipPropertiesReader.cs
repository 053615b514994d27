/*
 * Loads folder settings from an XML properties file under a base path and exposes each setting
 * both as stored and as a path joined to that base. InitDefault must run first: it fixes the base
 * path and file, loads the document and reads the three folder values. Missing nodes become empty
 * strings. An empty value makes the matching path property return empty instead of the bare base
 * path.
 */
using System;
using System.IO;
using System.Xml;
using QUARORIO.BasicTools;
using QUARORIO.Tools.XML;

namespace QUARORIO.CPTypes.Rip
{
    public class RipPropertiesReader
    {
        public const string DefaultPath = "Resources";
        public const string DefaultFile = "RipProperties.xml";

        private string _previewImagesFolder;
        private string _tempFolder;
        private string _normalizerOutputLocation;

        private string _path;
        private string _file;

        public string PreviewImagesFolder
        {
            get { return _previewImagesFolder; }
        }

        public string PreviewImagesFolderPath
        {
            get
            {
                if (String.IsNullOrEmpty(_previewImagesFolder))
                    return String.Empty;
                else
                    return global::System.IO.Path.Combine(_path, _previewImagesFolder);
            }
        }

        public string TempFolder
        {
            get
            {
                return _tempFolder;
            }
        }

        /// <summary>
        /// Joined to the base path, not to the Resources folder: TempFolder Temp with base C:\Data
        /// gives C:\Data\Temp; before InitDefault the value is null and this returns empty.
        /// </summary>
        public string TempFolderPath
        {
            get
            {
                if (String.IsNullOrEmpty(_tempFolder))
                    return String.Empty;
                else
                    return global::System.IO.Path.Combine(_path, _tempFolder);
            }
        }


        public string NormalizerOutputLocation
        {
            get
            {
                return _normalizerOutputLocation;
            }
        }

        public string NormalizerOutputLocationPath
        {
            get
            {
                if (String.IsNullOrEmpty(_normalizerOutputLocation))
                    return String.Empty;
                else
                    return global::System.IO.Path.Combine(_path, _normalizerOutputLocation);
            }
        }

        public string FilePath
        {
            get
            {
                return global::System.IO.Path.Combine(_path, _file);
            }
        }

        public string Path
        {
            get { return _path; }
        }

        public string File
        {
            get { return _file; }
        }

        /// <summary>
        /// Convenience Initialize for release and CP Server builds
        /// </summary>
        public void InitDefault()
        {
            InitDefault(SoftwareSuiteEnvironment.GetAppDataPathForSuite());
        }

        /// <summary>
        /// Initialize using custom path (e.g. if we're running tests)
        /// </summary>
        /// <param name="path"></param>
        public void InitDefault(string path)
        {
            _path = path;
            // The file is relative to the base path, e.g. base C:\Data gives FilePath
            // C:\Data\Resources\RipProperties.xml.
            _file = global::System.IO.Path.Combine(DefaultPath, DefaultFile);
            InitIntern();
        }

        /// <summary>
        /// A missing or malformed file makes CreateXmlData throw out of InitDefault after the path
        /// and file are already set, leaving the folder values unchanged.
        /// </summary>
        private void InitIntern()
        {
            var xml = CreateXmlData();
            _previewImagesFolder = GetInnerText(xml, "RipProperties/PreviewImagesFolder");
            _tempFolder = GetInnerText(xml, "RipProperties/TempFolder");
            // The normalizer output setting is read from the TM2Folder node.
            _normalizerOutputLocation = GetInnerText(xml, "RipProperties/TM2Folder");
        }

        private string GetInnerText(XmlDataDocument ripPropertiesDoc, string path)
        {
            XmlNode result = XmlTool.SelectSingleNode(ripPropertiesDoc, path);
            if (result == null)
                return string.Empty;
            return result.InnerText;
        }

        /// <summary>
        /// Reads the file fresh on every call, so edits on disk show up without re-initialising;
        /// FilePath throws if InitDefault has not set the base path.
        /// </summary>
        public XmlDataDocument CreateXmlData()
        {
            XmlDataDocument xmlData = new XmlDataDocument();
            xmlData.Load(this.FilePath);

            return xmlData;
        }
    }
}
