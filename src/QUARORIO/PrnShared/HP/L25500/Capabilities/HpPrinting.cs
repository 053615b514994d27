/*
 * Binds the HP capability classes to XML. HpPrinting passes the base a GUID parsed from the
 * external-files resources and names HpManufacturer as the root type. The overridden array
 * properties tell XmlSerializer to build HpPrinterModel, HpPaper and HpPrintMode for the Model,
 * Paper and PrintMode elements.
 */
using System;
using System.Xml.Serialization;
using QUARORIO.PrnShared.Printer;

namespace QUARORIO.PrnShared.HP.L25500.Capabilities
{
	/// <summary>
	/// Printing capabilities of the HP Designjet L25500, read from the HP printer configuration.
	/// </summary>
	public class HpPrinting : Printing
	{
		public HpPrinting()
			: base(new Guid(Properties.ExternalFiles.PrnConfigHp))
		{
		}

		protected override Type ManufacturerType
		{
			get { return typeof(HpManufacturer); }
		}

		public override QUARORIO.PrnShared.Api.Capabilities.ICapCopyCreator CopyCreator
		{
			// A new HpCopyCreator is created on every read.
			get { return new HpCopyCreator(); }
		}
	}

	/// <summary>
	/// The HP configuration; its models hold L25500 papers.
	/// </summary>
	[XmlRoot(ElementName = "Manufacturer", Namespace = "HP")]
	public class HpManufacturer : Manufacturer
	{
		/// <summary>
		/// Only the XmlElement Type differs from the base; the getter and setter pass straight
		/// through to the base array.
		/// </summary>
		[XmlElement(ElementName = "Model", Type = typeof(HpPrinterModel))]
		public override Model[] Models
		{
			get { return base.Models; }
			set { base.Models = value; }
		}
	}

	[XmlRoot(ElementName = "Model", Namespace = "HP")]
	public class HpPrinterModel : Model
	{
		[XmlElement(ElementName = "Paper", Type = typeof(HpPaper))]
		public override Paper[] Papers
		{
			get { return base.Papers; }
			set { base.Papers = value; }
		}

		[XmlElement(ElementName = "PrintMode", Type = typeof(HpPrintMode))]
		public override PrintMode[] PrintModes
		{
			get { return base.PrintModes; }
			set { base.PrintModes = value; }
		}
	}
}
