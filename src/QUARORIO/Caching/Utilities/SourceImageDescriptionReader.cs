/*
 * Builds an image info request as XML and turns the interop reply into a SourceImageDescription.
 * InputParams holds the file path and the complete-info and raster-info flags, and writes them out
 * as XML. ImageGetParams fills an InputParams and sends its XML through the interop's
 * HFTools.ImageGetParams. It then passes the encoded reply to
 * SourceImageDescriptionReader.CreateImageSourceDescription.
 */
using System;

using QUARORIO.CPInterop;
using QUARORIO.Caching.JobElements;
using QUARORIO.BasicTypes;
using QUARORIO.Tools.XML;

namespace QUARORIO.Caching.Utilities
{
    /// <summary>
    /// Parameters of an image info request (ImageGetParams).
    /// </summary>
    public class InputParams
    {
        private string _filepathname;
        private bool _completeInfo;
        private bool _rasterInfo;

        /// <summary>
        /// The defaults ask for complete info without raster info and leave the path empty, so
        /// SaveToXML returns null until a path is set.
        /// </summary>
        public InputParams()
        {
            this._filepathname = "";
            this._completeInfo = true;
            this._rasterInfo = false;
        }

        /// <summary>
        /// Takes the path directly and keeps the same default flags as the parameterless
        /// constructor.
        /// </summary>
        public InputParams(string imageFilesDescription)
        {
            this._filepathname = imageFilesDescription;
            this._completeInfo = true;
            this._rasterInfo = false;
        }

        public string FilePathName
        {
            get { return this._filepathname; }
            set { this._filepathname = value; }
        }

        public bool CompleteInfo
        {
            get { return this._completeInfo; }
            set { this._completeInfo = value; }
        }

        public bool RasterInfo
        {
            get { return this._rasterInfo; }
            set { this._rasterInfo = value; }
        }

        /// <summary>
        /// Saves parameters to an XML. 
        /// </summary>
        public string SaveToXML()
        {
            // A null or empty path produces no request at all: null is returned instead of XML.
            if (this.FilePathName == null || this.FilePathName.Length <= 0) return null;
            XmlTextWriterString xmlOut = new XmlTextWriterString();
            xmlOut.WriteStartDocument();
            xmlOut.WriteStartElement("ImageInfo");
            // The request ID is written in upper case.
            xmlOut.WriteElementString("UCPID", QUARORIO.BasicTypes.Definitions.GetImageInfo.UCPID_ImageInfo().ToString().ToUpper());
            xmlOut.WriteElementString("filepathname", this.FilePathName);
            // bool.ToString writes "True" or "False".
            xmlOut.WriteElementString("getcompleteinfo", this.CompleteInfo.ToString());
            // getrasterinfo is written only when requested, so a false value is expressed by the
            // element's absence.
            if (this.RasterInfo == true)
            {
                xmlOut.WriteElementString("getrasterinfo", this.RasterInfo.ToString());
            }
            xmlOut.WriteEndElement();
            xmlOut.WriteEndDocument();
            xmlOut.Close();
            return xmlOut.GetXml();
        }
    }

    public class ImageGetParams
    {
        private IInterop _interop;

        public ImageGetParams(IInterop interop)
        {
            this._interop = interop;
        }

        /// <summary>
        /// Sends a request with explicit flags. An empty name yields a null request string, which
        /// is passed to the interop as is. dontRipPhotoshopEPS only affects how the reply is read.
        /// </summary>
        public SourceImageDescription DoImageGetParams(string name, bool completeInfo, bool rasterInfo, bool dontRipPhotoshopEPS)
        {
            InputParams inputparams = new InputParams();
            inputparams.FilePathName = name;
            inputparams.CompleteInfo = completeInfo;
            inputparams.RasterInfo = rasterInfo;
            string encodedOutput;
            _interop.HFTools.ImageGetParams(inputparams.SaveToXML(), out encodedOutput);
            SourceImageDescription imageSourceDescription = SourceImageDescriptionReader.CreateImageSourceDescription(encodedOutput, dontRipPhotoshopEPS);
            return imageSourceDescription;
        }

        /// <summary>
        /// Same request with the default flags: complete info on, raster info off.
        /// </summary>
        public SourceImageDescription DoImageGetParams(string name, bool dontRipPhotoshopEPS)
        {
            InputParams inputparams = new InputParams();
            inputparams.FilePathName = name;

            string encodedOutput;
            _interop.HFTools.ImageGetParams(inputparams.SaveToXML(), out encodedOutput);

            SourceImageDescription imageSourceDescription = SourceImageDescriptionReader.CreateImageSourceDescription(encodedOutput, dontRipPhotoshopEPS);

            return imageSourceDescription;
        }
    }
}
