/*
 * Holds the XML-mapped capability types for HP large-format printers: maintenance actions, ink
 * sets, papers, print modes, and the manufacturer/model tree. HpManufacturer lists HpPrinterModel
 * entries, and each of those lists HpPaper and HpPrintMode entries. The XmlElement Type settings
 * make the serializer create these HP subclasses instead of the base types. HpPrintMode also
 * translates between its bool and enum properties and the text values used in the XML.
 */
using System;
using QUARORIO.PrnShared.Api.CpAction;
using QUARORIO.PrnShared.Api.Capabilities;
using QUARORIO.PrnShared.Common.Capabilities;
using QUARORIO.PrnShared.Common.CpAction;
using QUARORIO.PrnShared.Printer;
using System.Xml.Serialization;
using QUARORIO.PrnShared.HP.LFP.CpAction;

namespace QUARORIO.PrnShared.HP.LFP.Capabilities
{
	#region Maintenance

	public class HPMaintenance : ICapMaintenance
	{
		/// <summary>
		/// Shared by all instances. HeadClean, NozzleCheck and AutoNozzleCheck read it at index 0,
		/// 1 and 2, so reordering these entries changes what those properties return.
		/// </summary>
		protected static readonly ICapAvailableMaintenance[] s_availableMaintenance =
		{
			new AvailableMaintenance(typeof(HPMaintenanceHeadClean)),
			new AvailableMaintenance(typeof(HPMaintenanceNozzleCheck)),
			new AvailableMaintenance(typeof(HPMaintenanceAutoNozzleCheck))
		};

		#region ICapMaintenance Members

		public bool IsExecutable(IcpMaintenance cpMaintenanceJob)
		{
			throw new Exception("The method or operation is not implemented.");
		}

		public ICapAvailableMaintenance[] AvailableMaintenance
		{
			get { return s_availableMaintenance; }
		}

		public ICapAvailableMaintenance HeadClean
		{
			get { return s_availableMaintenance[0]; }
		}

		public ICapAvailableMaintenance NozzleCheck
		{
			get { return s_availableMaintenance[1]; }
		}

		public ICapAvailableMaintenance AutoNozzleCheck
		{
			get { return s_availableMaintenance[2]; }
		}

		#endregion
	}

	/// <summary>
	/// Marker action types with no members of their own; their Type objects are what the
	/// available-maintenance entries above refer to.
	/// </summary>
	public class HPMaintenanceHeadClean : CpActionBase, IcpMaintenance
	{
	}

	public class HPMaintenanceNozzleCheck : CpActionBase, IcpMaintenance
	{
	}

	public class HPMaintenanceAutoNozzleCheck : CpActionBase, IcpMaintenance
	{ }

	#endregion

	#region InkSet

	[XmlRootAttribute(ElementName = "InkSet", Namespace = "HP")]
	public class HPInkSet : InkSet
	{
		/// <summary>
		/// XmlSerializer uses this parameterless constructor when reading.
		/// </summary>
		public HPInkSet() { }

		public HPInkSet(String name)
		{
			base.Name = name;
		}

		public override string Name
		{
			get
			{
				return base.Name;
			}
			set
			{
				base.Name = value;
			}
		}
	}
	#endregion

	#region Paper

	[XmlRootAttribute(ElementName = "Paper", Namespace = "HP")]
	public class HpPaper : Paper
	{
		public HpPaper()
		{
		}

		/// <summary>
		/// Each property below is a plain wrapper over its field and is written as an element in
		/// the "HP" XML namespace.
		/// </summary>
		private Guid _parentPaper;

		[XmlElement(Namespace = "HP")]
		public Guid ParentPaper
		{
			get { return _parentPaper; }
			set { _parentPaper = value; }
		}

		private int _mediaTypeId;

		[XmlElement(Namespace = "HP")]
		public int MediaTypeId
		{
			get { return _mediaTypeId; }
			set { _mediaTypeId = value; }
		}

		private bool _cloneable;

		[XmlElement(Namespace = "HP")]
		public bool Cloneable
		{
			get { return _cloneable; }
			set { _cloneable = value; }
		}

		private bool _borderless;

		[XmlElement(Namespace = "HP")]
		public bool Borderless
		{
			get { return _borderless; }
			set { _borderless = value; }
		}
	}
	#endregion

	#region PrintModes

	[XmlRootAttribute(ElementName = "PrintMode", Namespace = "HP")]
	public class HpPrintMode : PrintMode, ICapChannelConfig
	{
		public HpPrintMode() { }

		/// <summary>
		/// Not written to XML; the Borderless property carries this value as text instead.
		/// </summary>
		[XmlIgnore]
		public bool IsBorderless
		{
			get;
			set;
		}

		[XmlElement(Namespace = "PrnTypes")]
		public String Borderless
		{
			get
			{
				if (IsBorderless == false)
					return "NO";

				return "YES";
			}
			// Only the exact text "NO" gives false, so "no" or an empty string count as
			// borderless. The getter writes only "YES" or "NO".
			set
			{
				IsBorderless = (value != "NO");
			}
		}

		private HPColor _color;

		[XmlElement(Namespace = "PrnTypes")]
		public HPColor Color
		{
			get { return _color; }
			set { _color = value; }
		}

		[XmlIgnore]
		public bool IsContone
		{
			get;
			set;
		}

		[XmlElement(Namespace = "PrnTypes")]
		public String Contone
		{
			get
			{
				if (IsContone == false)
					return "FALSE";

				return "TRUE";
			}
			// Unlike Borderless, the default here is false: only the exact text "TRUE" sets
			// IsContone, so "true" or "YES" both read as false.
			set
			{
				IsContone = (value == "TRUE");
			}
		}

		[XmlElement(Namespace = "HP")]
		public String Direction
		{
			// Derived from the inherited BiDir: OFF gives "unidir" and any other value gives
			// "bidir". Reading "unidir" sets OFF, and any other text, e.g. "uni", sets ON.
			get
			{
				return BiDir == BiDirection.OFF ? "unidir" : "bidir";
			}
			set
			{
				BiDir = value == "unidir" ? BiDirection.OFF : BiDirection.ON;
			}
		}

		private HPeconofast _econofast;

		[XmlElement(Namespace = "PrnTypes")]
		public HPeconofast Econofast
		{
			get { return _econofast; }
			set { _econofast = value; }
		}

		private HPGlossEnhancer _glossEnhancer;

		[XmlElement(Namespace = "PrnTypes")]
		public HPGlossEnhancer GlossEnhancer
		{
			get { return _glossEnhancer; }
			set { _glossEnhancer = value; }
		}

		/// <summary>
		/// Redeclared only to attach the PrnTypes namespace; the value itself is kept in the base
		/// class.
		/// </summary>
		[XmlElement(Namespace = "PrnTypes")]
		public override int HorizontalResolution
		{
			get
			{
				return base.HorizontalResolution;
			}
			set
			{
				base.HorizontalResolution = value;
			}
		}

		private int _passesNumber;

		[XmlElement(Namespace = "HP")]
		public int PassesNumber
		{
			get { return _passesNumber; }
			set { _passesNumber = value; }
		}

		private HPPrintQuality _printQuality;

		[XmlElement(Namespace = "PrnTypes")]
		public HPPrintQuality PrintQuality
		{
			get { return _printQuality; }
			set { _printQuality = value; }
		}

		private int _speed;

		[XmlElement(Namespace = "PrnTypes")]
		public int Speed
		{
			get { return _speed; }
			set { _speed = value; }
		}

		/// <summary>
		/// As with HorizontalResolution, this override only sets the XML namespace.
		/// </summary>
		[XmlElement(Namespace = "PrnTypes")]
		public override int VerticalResolution
		{
			get
			{
				return base.VerticalResolution;
			}
			set
			{
				base.VerticalResolution = value;
			}
		}

		/// <summary>
		/// Always reads false, whatever is assigned, and is not written to XML.
		/// </summary>
		[XmlIgnore]
		public override bool DpEnabled
		{
			get
			{
				return false;
			}
			set
			{
				
			}
		}

		/// <summary>
		/// Serialized under its field name; ConfigFile builds on this value.
		/// </summary>
		public String ChannelConfig;

        [XmlIgnore]
        public ICapExternalFile ConfigFile
        {
            // Returns a new ExternalFile on each read, or null while ChannelConfig is null.
            get
            {
                if (ChannelConfig != null)
				{
                    return new ExternalFile(ChannelConfig);
				}

                return null;
            }
        }

        /// <summary>
        /// Each call returns a new empty list, so a caller may add to it without affecting other
        /// callers. GetExternalDistortion likewise gives null for every proof type.
        /// </summary>
        public override System.Collections.Generic.List<ICapGradation> GetExternalGradations(ProofType proofType)
        {
            return new System.Collections.Generic.List<ICapGradation>();
        }

        public override ICapExternalFile GetExternalDistortion(ProofType proofType)
		{
            return null;
		}
	}

	#endregion

	#region PaperPrintModes

	[XmlRootAttribute(ElementName = "PaperPrintModes", Namespace = "HP")]
	public class HpPaperPrintModes
	{
		[XmlElement(ElementName = "PaperId")]
		public Guid PaperId;

		/// <summary>
		/// An array marked with XmlElement serializes as repeated PrintModeId elements with no
		/// wrapper, one per Guid.
		/// </summary>
		[XmlElement(ElementName = "PrintModeId")]
		public Guid[] PrintModeIds;
	}
	#endregion

	#region PrinterModel

	[XmlRootAttribute(ElementName = "Model", Namespace = "HP")]
	public class HpPrinterModel : Model
	{
		public override string Name
		{
			get
			{
				return base.Name;
			}
			set
			{
				base.Name = value;
			}
		}

		/// <summary>
		/// The Type setting makes each Paper element deserialize as an HpPaper. The elements are
		/// written one after another, with no wrapping Papers element.
		/// </summary>
		[XmlElement(ElementName = "Paper", Type = typeof(HpPaper))]
		public override Paper[] Papers
		{
			get
			{
				return base.Papers;
			}
			set
			{
				base.Papers = value;
			}
		}

		[XmlElement(ElementName = "PrintMode", Type = typeof(HpPrintMode))]
		public override PrintMode[] PrintModes
		{
			get
			{
				return base.PrintModes;
			}
			set
			{
				base.PrintModes = value;
			}
		}
	}

	[XmlRootAttribute(ElementName = "Manufacturer", Namespace = "HP")]
	[Serializable]
	public class HpManufacturer : Manufacturer
	{
		/// <summary>
		/// As with Papers, each Model element is read as an HpPrinterModel.
		/// </summary>
		[XmlElement(ElementName = "Model", Type = typeof(HpPrinterModel))]
		public override Model[] Models
		{
			get
			{
				return base.Models;
			}
			set
			{
				base.Models = value;
			}
		}
	}
	#endregion
}
