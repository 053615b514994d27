/*
 * Serializable types describing a ripped image as a list of file paths. The XmlRoot attribute
 * names the serialized root element RippedImage. The default constructor starts with an empty
 * list; the copy constructor takes its list from another IRippedImage.
 */
using System;
using System.Collections.Generic;
using System.Xml.Serialization;
using QUARORIO.CPTypes.ImageTypes;

namespace QUARORIO.CPTypes.RippedImage
{
    [Serializable]
    public class FilePathName
    {
        private string _path;

        public string Path
        {
            get { return _path; }
            set { _path = value; }
        }
    }

    [Serializable]
    [XmlRoot("RippedImage")]
    [global::System.Runtime.InteropServices.Guid("D0F39BAF-26A6-46b1-92E8-710DD05DE714")]
    public class RippedImage : IRippedImage
    {
        private List<FilePathName> _filePaths;

        public List<FilePathName> FilePaths
        {
            get { return _filePaths; }
            set { _filePaths = value; }
        }

        /// <summary>
        /// Default constructor
        /// </summary>
        public RippedImage()
        {
            // Starting with an empty list means a newly built instance never returns null from
            // FilePaths until someone assigns null.
            _filePaths = new List<FilePathName>();
        }

        /// <summary>
        /// Copy constructor
        /// </summary>
        public RippedImage(IRippedImage source)
        {
            // This stores the list object returned by source.FilePaths rather than building a new
            // one. For a RippedImage source, both instances then share and modify one list. A null
            // source throws NullReferenceException.
            _filePaths = source.FilePaths;
        }
    }
}
