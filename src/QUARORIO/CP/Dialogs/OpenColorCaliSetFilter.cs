using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Serialization;
using QUARORIO.CP.CaliContainers;

namespace QUARORIO.CP.Dialogs
{
    /// <summary>
    /// Which calibration sets an OpenColor project can be proofed with: the calibration set
    /// (named as OpenColorOutputCondition.GetName makes it: name and version), the printer types
    /// and paper types, and the print modes it was made for.
    /// </summary>
    public class OpenColorCaliSetFilter
    {
        [XmlElement(ElementName = "name")]
        public string Name;

        [XmlArray(ElementName = "printerTypeIds")]
        [XmlArrayItem(ElementName = "printerTypeId")]
        public List<Guid> PrinterTypeIds = new List<Guid>();

        [XmlArray(ElementName = "paperTypeIds")]
        [XmlArrayItem(ElementName = "paperTypeId")]
        public List<Guid> PaperTypeIds = new List<Guid>();

        [XmlArray(ElementName = "printerSettings")]
        [XmlArrayItem(ElementName = "printerSetting")]
        public List<OpenColorPrinterSettings> PrinterSettings = new List<OpenColorPrinterSettings>();

        /// <summary>
        /// What the filter asks for, as shown to the user: the calibration set's name.
        /// </summary>
        public string GetDependencyString()
        {
            return Name;
        }

        /// <summary>
        /// A calibration set fits when its name (and version, when the filter names one) is the
        /// filter's and it has a binding for one of the filter's printer and paper types, made
        /// with one of its print modes when the filter names print modes.
        /// </summary>
        public bool Matches(CaliContainer cali)
        {
            OpenColorCaliSetFilterName filterName = new OpenColorCaliSetFilterName(Name ?? string.Empty);
            bool nameMatches = string.IsNullOrEmpty(filterName.Name)
                ? cali.Name == Name
                : cali.Name == filterName.Name && cali.Version == filterName.Version;
            if (!nameMatches)
            {
                return false;
            }
            return GetRelations().Any(relation => relation.Supports(cali));
        }

        private IEnumerable<PrinterPaperPrinterSettingRelation> GetRelations()
        {
            foreach (Guid printerTypeId in PrinterTypeIds)
            {
                foreach (Guid paperTypeId in PaperTypeIds)
                {
                    if (PrinterSettings.Count == 0)
                    {
                        yield return new PrinterPaperPrinterSettingRelation { PrinterTypeId = printerTypeId, PaperTypeId = paperTypeId };
                    }
                    foreach (OpenColorPrinterSettings printerSetting in PrinterSettings)
                    {
                        yield return new PrinterPaperPrinterSettingRelation { PrinterTypeId = printerTypeId, PaperTypeId = paperTypeId, PrinterSetting = printerSetting };
                    }
                }
            }
        }
    }
}
