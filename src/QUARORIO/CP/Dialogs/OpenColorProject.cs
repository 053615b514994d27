using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Xml.Serialization;
using QUARORIO.CP.CaliContainers;
using QUARORIO.CP.Standard;

namespace QUARORIO.CP.Dialogs
{
    /// <summary>
    /// An OpenColor project (a printing condition on the OpenColor server): its id, name and last
    /// change, and the calibration sets it can be proofed with (CaliSetFilter). A proof standard
    /// made from it keeps id, name and last change, so a later change on the server is noticed.
    /// Two projects are the same when id and last change are.
    /// </summary>
    [XmlRoot("project")]
    public class OpenColorProject : IEquatable<OpenColorProject>
    {
        [XmlElement(ElementName = "id")]
        public Guid Id { get; set; }

        [XmlElement(ElementName = "name")]
        public string Name { get; set; }

        [XmlElement(ElementName = "lastChange")]
        public DateTime LastChange { get; set; }

        /// <summary>
        /// True for a project made for dot proofs rather than contone proofs.
        /// </summary>
        [XmlElement(ElementName = "dotProof")]
        public bool DotProof { get; set; }

        [XmlArray(ElementName = "caliSetFilters")]
        [XmlArrayItem(ElementName = "caliSetFilter")]
        public List<OpenColorCaliSetFilter> CaliSetFilter { get; set; }

        /// <summary>
        /// The output condition that provides the project's calibration set, when none of the
        /// installed sets does; it is installed before the project.
        /// </summary>
        [XmlIgnore]
        public OpenColorOutputCondition OpenColorOutputCondition { get; set; }

        public OpenColorProject()
        {
            Name = string.Empty;
            CaliSetFilter = new List<OpenColorCaliSetFilter>();
        }

        /// <summary>
        /// The project read from its XML; null for no XML.
        /// </summary>
        public static OpenColorProject Create(string xml)
        {
            if (string.IsNullOrEmpty(xml))
            {
                return null;
            }
            using (StringReader reader = new StringReader(xml))
            {
                return (OpenColorProject)new XmlSerializer(typeof(OpenColorProject)).Deserialize(reader);
            }
        }

        /// <summary>
        /// The time of a project's last change as the server writes it (ISO 8601); a text that is
        /// no date gives DateTime.MinValue.
        /// </summary>
        public static DateTime GetProjectDate(string lastChange)
        {
            DateTime date;
            if (DateTime.TryParse(lastChange, CultureInfo.InvariantCulture, DateTimeStyles.RoundtripKind, out date))
            {
                return date;
            }
            return DateTime.MinValue;
        }

        /// <summary>
        /// The calibration sets among the given ones that one of the project's filters accepts.
        /// </summary>
        public List<CaliContainer> FindCaliSets(IEnumerable<CaliContainer> caliSets)
        {
            return caliSets.Where(cali => CaliSetFilter.Any(filter => filter.Matches(cali))).ToList();
        }

        /// <summary>
        /// The MXN settings of a proof standard for this project on the given OpenColor server.
        /// </summary>
        public MxnStandardProperties CreateStandard(string databaseConnection)
        {
            MxnStandardProperties properties = new MxnStandardProperties();
            properties.DatabaseConnection = databaseConnection;
            properties.OpenColorProjectId = Id;
            properties.OpenColorProjectName = Name;
            properties.OpenColorProjectLastChange = LastChange;
            properties.UseDotProofProject = DotProof;
            return properties;
        }

        public bool Equals(OpenColorProject other)
        {
            return other != null && Id == other.Id && LastChange == other.LastChange;
        }

        public override bool Equals(object obj)
        {
            return Equals(obj as OpenColorProject);
        }

        public override int GetHashCode()
        {
            return Id.GetHashCode() ^ LastChange.GetHashCode();
        }
    }
}
