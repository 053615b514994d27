using System;
using QUARORIO.CPTypes.FileLoadService;
using System.Xml.Serialization;
using System.Text.RegularExpressions;

namespace CPTools.Updates
{
    // Repository filter defining a rule to be applied to a certain file(s) related to a certain product.
    // In XML its tag is "Filter".
    public class RepositoryFilter
    {
        [XmlIgnore]
        public Version VersionMin { get; set; }

        [XmlIgnore]
        public Version VersionMax { get; set; }

        [XmlElement(ElementName = "VersionMin")]
        public string XmlVersionMin
        {
            get { return (null == VersionMin) ? null : VersionMin.ToString(); }
            set { VersionMin = new Version(value); }
        }

        [XmlElement(ElementName = "VersionMax")]
        public string XmlVersionMax
        {
            get { return (null == VersionMax) ? null : VersionMax.ToString(); }
            set { VersionMax = new Version(value); }
        }

        // Name of the product/context the rule is related to.
        public string Product { get; set; }

        // Pattern to match against relative path of the file being  "discussed" in a certain patching process.
        public string PathPattern { get; set; }

        // Pattern to match against file name of the file being  "discussed" in a certain patching process.
        public string FileNamePattern { get; set; }

        public string ProfileChecksum { get; set; }

        public bool Match(ProductContext context, FileRequest request)
        {
            if ((!string.IsNullOrEmpty(Product)) &&
                (Product != context.Name))
            {
                return false;
            }

            if (null != VersionMin)
            {
                if (context.Version < VersionMin)
                {
                    return false;
                }
            }

            if (null != VersionMax)
            {
                if (context.Version > VersionMax)
                {
                    return false;
                }
            }

            if (!string.IsNullOrEmpty(PathPattern))
            {
                if (_pathPattern == null)
                {
                    _pathPattern = BuildRegex(PathPattern);
                }

                if (!_pathPattern.IsMatch(request.RelativePath))
                {
                    return false;
                }
            }

            if (!string.IsNullOrEmpty(FileNamePattern))
            {
                if (_fileNamePattern == null)
                {
                    _fileNamePattern = BuildRegex(FileNamePattern);
                }

                if (!_fileNamePattern.IsMatch(request.Name))
                {
                    return false;
                }
            }

            return true;
        }

        static Regex BuildRegex(string pattern)
        {
            return new Regex("^" + Regex.Escape(pattern).Replace(@"\*", ".*").Replace(@"\?", ".") + "$");
        }

        private Regex _pathPattern;
        private Regex _fileNamePattern;

    }
}
