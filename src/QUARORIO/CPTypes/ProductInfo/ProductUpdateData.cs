using System;
using System.IO;
using System.Xml.Serialization;
using SystemVersion = System.Version;

namespace QUARORIO.CPTypes.ProductInfo
{
    /// <summary>
    /// An available product update (a full setup or a patch) as the licence service reports it,
    /// kept as XML between checks.
    /// </summary>
    [Serializable]
    [XmlRoot("ProductUpdate")]
    public class ProductUpdateData
    {
        public enum ProductUpdateType
        {
            Setup,
            Patch
        }

        private UpdateDetails _details = new UpdateDetails();

        public ProductUpdateType ProductType { get; set; }

        /// <summary>
        /// The version offered, as text (for example "12.3.1.20").
        /// </summary>
        public string Version { get; set; }

        public string WhatsNewURL_DE { get; set; }

        public string WhatsNewURL_EN { get; set; }

        public UpdateDetails details
        {
            get { return _details; }
            set { _details = value ?? new UpdateDetails(); }
        }

        [XmlIgnore]
        public bool IsEntitled
        {
            get { return _details.isEntitled; }
            set { _details.isEntitled = value; }
        }

        [XmlIgnore]
        public string Hash
        {
            get { return _details.Hash; }
        }

        [XmlIgnore]
        public string Url
        {
            get { return _details.PatchUrl; }
        }

        /// <summary>
        /// True when a version is offered.
        /// </summary>
        public bool HasUpdate()
        {
            return !string.IsNullOrEmpty(Version);
        }

        /// <summary>
        /// The offered version; 0.0 when none is given or it cannot be read.
        /// </summary>
        public SystemVersion GetVersion()
        {
            SystemVersion version;
            if (!string.IsNullOrEmpty(Version) && SystemVersion.TryParse(Version.Trim(), out version))
            {
                return version;
            }
            return new SystemVersion(0, 0);
        }

        public string GetXml()
        {
            XmlSerializer serializer = new XmlSerializer(typeof(ProductUpdateData));
            using (StringWriter writer = new StringWriter())
            {
                serializer.Serialize(writer, this);
                return writer.ToString();
            }
        }

        /// <summary>
        /// Reads the XML written by GetXml; null for empty or unreadable XML.
        /// </summary>
        public static ProductUpdateData Create(string xml)
        {
            if (string.IsNullOrEmpty(xml))
            {
                return null;
            }

            try
            {
                XmlSerializer serializer = new XmlSerializer(typeof(ProductUpdateData));
                using (StringReader reader = new StringReader(xml))
                {
                    return serializer.Deserialize(reader) as ProductUpdateData;
                }
            }
            catch (InvalidOperationException)
            {
                return null;
            }
        }

        [Serializable]
        public class UpdateDetails
        {
            public string Baselineversion { get; set; }

            public bool isEntitled { get; set; }

            public string Hash { get; set; }

            public string PatchUrl { get; set; }
        }
    }
}
