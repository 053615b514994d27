/*
 * Models printer settings identified by a print mode ID, serialized as an XML printModeId element.
 * It also models a relation of printer type, paper type and optional settings, which checks
 * whether a calibration container supports it.
 */
using System;
using System.Linq;
using System.Xml;
using System.Xml.Serialization;
using QUARORIO.CP.CaliContainers;

namespace QUARORIO.CP.Dialogs
{
    public class OpenColorPrinterSettings : IEquatable<OpenColorPrinterSettings>
	{
		[XmlElement(ElementName = "printModeId")]
		public OpenColorNamedXmlNode<string> PrintModeIdXml;

		[XmlIgnore]
		public string PrintModeId
		{
			// The getter reads through PrintModeIdXml, which must be set, e.g. via the setter,
			// before use.
			get { return PrintModeIdXml.Value; }
			set { PrintModeIdXml = new OpenColorNamedXmlNode<string>(value); }
		}

		public bool Equals(OpenColorPrinterSettings other)
		{
			if (PrintModeId != other.PrintModeId)
				return false;

			return true;
		}
	}

	public class PrinterPaperPrinterSettingRelation : IEquatable<PrinterPaperPrinterSettingRelation>
	{
		public Guid PrinterTypeId, PaperTypeId;
		public OpenColorPrinterSettings PrinterSetting;

		public bool Supports(CaliContainer cali)
		{
            if (!cali.ContainsPrinterPaperType(PrinterTypeId, PaperTypeId))
                return false;

			// A relation without printer settings matches any container that has the printer and
			// paper pair.
			if (PrinterSetting == null)
				return true;

            // Both patterns and the binding text are lower-cased, so the match ignores case, e.g.
            // mode "ABC" looks for "<printmode>abc</printmode>".
            var pspattern1 = string.Format("<PrintMode>{0}</PrintMode>", PrinterSetting.PrintModeId).ToLower();
            var pspattern2 = string.Format("<PrintmodeIdXml>{0}</PrintmodeIdXml>", PrinterSetting.PrintModeId).ToLower();

            if (Array.Exists(cali.Bindings, b => b.Settings.ToLower().Contains(pspattern1) || b.Settings.ToLower().Contains(pspattern2)))
                return true;

		    return false;
		}

		public bool Equals(PrinterPaperPrinterSettingRelation other)
		{
			if (PrinterTypeId != other.PrinterTypeId)
				return false;

			if (PaperTypeId != other.PaperTypeId)
				return false;

			// Two relations are equal when their type IDs match and either both settings are null
			// or both have the same print mode ID.
			if ((other.PrinterSetting != null) && (PrinterSetting != null))
			{
				if (PrinterSetting.PrintModeId != other.PrinterSetting.PrintModeId)
					return false;
			}
			else if ((other.PrinterSetting == null) && (PrinterSetting == null))
				return true;
			else
				return false;

			return true;
		}
	}
}
