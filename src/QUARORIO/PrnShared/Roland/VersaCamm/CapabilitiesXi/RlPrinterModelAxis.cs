/*
 * Maps the VersaCamm Xi configuration to XML under the "RolandVSi" namespace. It inherits the
 * heater, dryer, step feed and channel logic from the VersaCamm RlPaper and RlPrintMode. The model
 * adds an InkSet element list typed as RlInkSet, and the manufacturer maps Model elements to this
 * namespace's RlPrinterModel. RlPrintingVersaCammXi accepts the model name from its caller and
 * uses the PrnConfigRlVsi configuration GUID.
 */
#region Namespaces

using System;

using QUARORIO.PrnShared.Printer;

#endregion

namespace QUARORIO.PrnShared.Roland.VersaCamm.CapabilitiesXi
{
	[System.Xml.Serialization.XmlRoot(ElementName = "InkSet", Namespace = "RolandVSi")]
	public class RlInkSet : InkSet
	{
		#region Lifetime
		public RlInkSet() { }
		public RlInkSet(string name) { this.Name = name; }
		#endregion


		#region Name Property
		public override string Name { get { return base.Name; } set { base.Name = value; } } 
		#endregion
	}

	[System.Xml.Serialization.XmlRoot(ElementName = "Paper", Namespace = "RolandVSi")]
	public class RlPaper : QUARORIO.PrnShared.Roland.VersaCamm.Capabilities.RlPaper { }


	/// <summary>
	/// Adds nothing but the XmlRoot namespace, so ProcessingChainVersion keeps whatever the
	/// inherited print mode returns.
	/// </summary>
	[System.Xml.Serialization.XmlRoot(ElementName = "PrintMode", Namespace = "RolandVSi")]
	public class RlPrintMode : QUARORIO.PrnShared.Roland.VersaCamm.Capabilities.RlPrintMode {}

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
		/// Each InkSet element is read as RlInkSet; get and set only delegate to the Model base.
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

	public class RlPrintingVersaCammXi : Printing
	{
		/// <summary>
		/// Passes the caller's model name and the PrnConfigRlVsi GUID to the base. The GUID string
		/// must be in a valid format, or the Guid constructor throws.
		/// </summary>
		public RlPrintingVersaCammXi(string modelName) : base(modelName, new Guid(QUARORIO.PrnShared.Properties.ExternalFiles.PrnConfigRlVsi)) { }
		protected override Type ManufacturerType { get { return typeof(RlManufacturer); } }
	}
}
