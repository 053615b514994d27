/*
 * Adds to the shared advanced-paper adapter the settings of one printer family: name, parent
 * paper, media type id, and the cloneable, borderless and custom media flags. Values arrive from
 * another paper of this class or from a capability paper description, through the two CopyData
 * overloads. Setting ParentPaper looks the paper up in the adapter's media configuration and takes
 * over its media type id. GetParentPapers and IsParentPaperReadOnly feed the parent paper
 * selector.
 */
using System;
using System.Linq;
using System.Reflection;
using QUARORIO.Printers.Adapter;
using QUARORIO.PrnShared.HP.LFP.Api;
using QUARORIO.PrnShared.HP.LFP.Capabilities;
using QUARORIO.PrnShared.Api.CpAction;
using QUARORIO.PrnShared.Api.Capabilities;
using QUARORIO.Tools.Attributes;


namespace QUARORIO.Printers.HP
{
	/// <summary>
	/// Adapter class for special HP DJZ9 Advanced Paper Settings
	/// </summary>
	internal class HPDJZ9AdvancedPaper : AdapterAdvancedPaper, IHPCpAdvancedPaper
	{
		private Guid _parentPaper = Guid.Empty;
		private string _name = "";
		private int _mediaTypeId = 0;
		private bool _cloneable = true;
		private bool _isCustomMedia = false;
		private bool _borderless = true;

		public HPDJZ9AdvancedPaper() : base(Guid.Empty) { }
		public HPDJZ9AdvancedPaper(Guid paperType) : base(paperType) { }
		public HPDJZ9AdvancedPaper(Guid paperType, IcpAdvancedPaper orig) : base(paperType, orig) { }
		public HPDJZ9AdvancedPaper(Guid paperType, IcpAdvancedPaperUiFrontend orig) : base(paperType, orig) { }

		#region AdapterAdvancedPaper implementatio

		public override object Clone()
		{
			return new HPDJZ9AdvancedPaper(PaperType, this);
		}

		public override void CopyData(QUARORIO.CPTypes.Printer.IAdvancedPaperLegacy from)
		{
			base.CopyData(from);

			// Copies only when the source is of this class; any other legacy paper gets the base
			// data alone. ParentPaper is set before MediaTypeId, so the copied id replaces the one
			// that UpdateMediaTypeId looked up.
			HPDJZ9AdvancedPaper  typedFrom =  from as HPDJZ9AdvancedPaper;
			if ( null != typedFrom )
			{
				Name = typedFrom.Name;
				IsCustomMedia = typedFrom.IsCustomMedia;
				Cloneable = typedFrom.Cloneable;
				ParentPaper = typedFrom.ParentPaper;
				MediaTypeId = typedFrom.MediaTypeId;
				Borderless = typedFrom.Borderless;
			}
		}

		public override void CopyData(ICapPaper from)
		{
			base.CopyData(from);

			// A paper taken from the capability list is never treated as custom media, which also
			// makes its parent paper read-only.
			HpPaper typedFrom = from as HpPaper;
			if ( null != typedFrom )
			{
				ParentPaper = typedFrom.ParentPaper;
				Name = typedFrom.Name;
				MediaTypeId = typedFrom.MediaTypeId;
				Cloneable = typedFrom.Cloneable;
				IsCustomMedia = false;
				Borderless = typedFrom.Borderless;
			}
		}

		#endregion

		/// <summary>
		/// The first entry, the default parent paper, maps to Guid.Empty. After it come the
		/// non-custom papers of the media configuration, so custom papers cannot be chosen as a
		/// parent. With any other configuration type, only the default entry is offered.
		/// </summary>
		public override QUARORIO.Tools.Attributes.QUARORIOPropertyItemCollection GetParentPapers(object target, PropertyInfo property)
		{
			QUARORIO.Tools.Attributes.QUARORIOPropertyItemCollection coll = new QUARORIO.Tools.Attributes.QUARORIOPropertyItemCollection()
			{
				new QUARORIO.Tools.Attributes.QUARORIOPropertyItem(QUARORIO.Localized.Resources.Properties.Resources.DefaultParentPaper, Guid.Empty)
			};

			if (AdapterBaseMediaConfig is HPDJZ9bbase.MediaConfiguration)
			{
				foreach (HpPaper p in ((HPDJZ9bbase.MediaConfiguration)AdapterBaseMediaConfig).GetPapersWithFallback().Cast<HpPaper>())
				{
					if (!((HPDJZ9bbase.MediaConfiguration)AdapterBaseMediaConfig).IsCustomPaper(p.Id))
						coll.Add(new QUARORIO.Tools.Attributes.QUARORIOPropertyItem(p.Name, p.Id));
				}
			}

			return coll;
		}

		public bool IsParentPaperReadOnly(object target, PropertyInfo property)
		{
			// Read-only for every paper except custom media.
			return (!IsCustomMedia?true:false);
		}

		#region IHPCpAdvancedPaper Interface Implementation

		[QUARORIODisplay("Parent Paper", "Advanced", "The paper to derive the print modes from.", SourceName = "GetParentPapers", Priority = 10, DisplayNameSearchValue = "ParentPaper", CategoryNameSearchValue = "Advanced", DisplayDescriptionSearchValue = "PaperToDerivePrintModes", ReadOnlySource = "IsParentPaperReadOnly", ResourceType = typeof(QUARORIO.Localized.Resources.Properties.Resources))]
		[QUARORIOEnumGroupAttribute("AdvancedParentPaper")]
		[QUARORIO.Tools.XML.QUARORIOXmlSerializeProperty(NodeName = "ParentPaper")]
		[Instance("PrinterTypePaper")]
		public override Guid ParentPaper
		{
			get { return _parentPaper; }
			set { _parentPaper = value; UpdateMediaTypeId(); }
		}

		/// <summary>
		/// Without a media configuration nothing changes. An empty parent resets the id to 0, and a
		/// parent that is not found keeps the current id. Picking a parent whose media type id is
		/// 12 sets MediaTypeId to 12.
		/// </summary>
		private void UpdateMediaTypeId()
		{
			// Media type id must be updated manually if parent paper changes.
            if ( (null != AdapterBaseMediaConfig) )
			{
				if (ParentPaper != Guid.Empty)
				{
					HpPaper paper = AdapterBaseMediaConfig.GetPapersWithFallback().OfType<HpPaper>().FirstOrDefault(p => p.Id == ParentPaper);
					if (null != paper)
						MediaTypeId = paper.MediaTypeId;
				}
				else
				{
					MediaTypeId = 0;
				}
			}
		}

		[QUARORIO.Tools.XML.QUARORIOXmlSerializeProperty(NodeName = "Name")]
		[Instance("PrinterTypePaper")]
		public string Name
		{
			get { return _name; }
			set { _name = value; }
		}
		
		[QUARORIO.Tools.XML.QUARORIOXmlSerializeProperty(NodeName = "MediaTypeId")]
		[Instance("PrinterTypePaper")]
		public virtual int MediaTypeId // hp 
		{
			get { return _mediaTypeId; }
			set { _mediaTypeId = value; }
		}

		[QUARORIO.Tools.XML.QUARORIOXmlSerializeProperty(NodeName = "Cloneable")]
		[Instance("PrinterTypePaper")]
		public bool Cloneable // hp 
		{
			get { return _cloneable; }
			set { _cloneable = value; }
		}

		[QUARORIO.Tools.XML.QUARORIOXmlSerializeProperty(NodeName = "Borderless")]
		[Instance("PrinterTypePaper")]
		public bool Borderless	// hp
		{
			get { return _borderless; }
			set { _borderless = value; }
		}

		public bool IsCustomMedia // hp
		{
			get { return _isCustomMedia; }
			set { _isCustomMedia = value; }
		}

		#endregion		
	}
}
