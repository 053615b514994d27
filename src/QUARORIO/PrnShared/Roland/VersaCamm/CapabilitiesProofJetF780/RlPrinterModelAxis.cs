/*
 * Reuses the VersaCamm paper and print-mode mapping for the ProofJetF780 under the "RolandVSi" XML
 * namespace and adds ink sets to the model. The RlPaper and RlPrintMode subclasses give their
 * XmlRoot the new namespace, and RlPrintMode also fixes the processing chain version.
 * RlPrintingProofJetF780 takes the model name from its caller instead of fixing one, and uses the
 * PrnConfigRlVsi configuration GUID.
 */
#region Namespaces

using System;

using QUARORIO.PrnShared.Printer;

#endregion

namespace QUARORIO.PrnShared.Roland.VersaCamm.CapabilitiesProofJetF780
{
	[System.Xml.Serialization.XmlRoot(ElementName = "InkSet", Namespace = "RolandVSi")]
	public class RlInkSet : InkSet
	{
		#region Lifetime
		public RlInkSet() { }
		/// <summary>
		/// Sets the name through the overridden property, which passes it to the base setter.
		/// </summary>
		public RlInkSet(string name) { this.Name = name; }
		#endregion


		#region Name Property
		public override string Name { get { return base.Name; } set { base.Name = value; } }
		#endregion
	}

	[System.Xml.Serialization.XmlRoot(ElementName = "Paper", Namespace = "RolandVSi")]
	public class RlPaper : QUARORIO.PrnShared.Roland.VersaCamm.Capabilities.RlPaper { }


	[System.Xml.Serialization.XmlRoot(ElementName = "PrintMode", Namespace = "RolandVSi")]
	public class RlPrintMode : QUARORIO.PrnShared.Roland.VersaCamm.Capabilities.RlPrintMode
	{
		/// <summary>
		/// Returns 4 for every proof type; the argument is not read.
		/// </summary>
		public override int ProcessingChainVersion(QUARORIO.PrnShared.Api.Capabilities.ProofType forProofStyle)
		{
			return 4;
		}
	}

	[System.Xml.Serialization.XmlRoot(ElementName = "Model", Namespace = "RolandVSi")]
	public class RlPrinterModel : Model
	{
		#region Name property handling 									
		public override string Name
		{
			get { return base.Name; }
			set { base.Name = value; }
		}
		#endregion

		#region Papers property handling									
		[System.Xml.Serialization.XmlElement(ElementName = "Paper", Type = typeof(RlPaper))]
		public override Paper[] Papers
		{
			get { return base.Papers; }
			set { base.Papers = value; }
		}
		#endregion

		#region PrintModes property handling									
		[System.Xml.Serialization.XmlElement(ElementName = "PrintMode", Type = typeof(RlPrintMode))]
		public override PrintMode[] PrintModes
		{
			get { return base.PrintModes; }
			set { base.PrintModes = value; }
		}
		#endregion

		#region InkSets property handling			
		/// <summary>
		/// Maps each InkSet element to RlInkSet, so ink sets in this namespace are deserialized as
		/// the subclass.
		/// </summary>
		[System.Xml.Serialization.XmlElement(ElementName = "InkSet", Type = typeof(RlInkSet))]
		public override QUARORIO.PrnShared.Printer.InkSet[] InkSets
		{
			get { return base.InkSets; }
			set { base.InkSets = value; }
		}
		#endregion
	}


	[Serializable]
	[System.Xml.Serialization.XmlRoot(ElementName = "Manufacturer", Namespace = "RolandVSi")]
	public class RlManufacturer : Manufacturer
	{
		#region Models property handling
		[System.Xml.Serialization.XmlElement(ElementName = "Model", Type = typeof(RlPrinterModel))]
		public override Model[] Models
		{
			get { return base.Models; }
			set { base.Models = value; }
		}
		#endregion
	}

	public class RlPrintingProofJetF780 : Printing
	{
		/// <summary>
		/// Unlike the VS-420 mapping, the model name is a constructor argument, passed to the base
		/// together with the GUID.
		/// </summary>
		public RlPrintingProofJetF780(string modelName) : base(modelName, new Guid(QUARORIO.PrnShared.Properties.ExternalFiles.PrnConfigRlVsi)) { }
		protected override Type ManufacturerType { get { return typeof(RlManufacturer); } }
	}
}
