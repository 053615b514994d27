/*
 * Describes the Roland Hi-Fi Jet FJ-540 model to the printer framework. The class attributes pair
 * each general PrinterBase configuration type and IAdvancedPaper with a nested type declared here
 * or with RolandFJ540AdvancedPaper. The nested classes build the option lists for ink, resolution
 * mode, color mode, print direction, paper path and head height. Each list method resets its
 * stored selection when it lies outside what the list offers. SetResolution and the proof checks
 * read the _mode that GetModes validates, JobSettings adds serialized processing values such as
 * passes, speeds and drying time, and GetConnectionList creates one spooler connection on first
 * use.
 */
namespace QUARORIO.Printers
{
	using System;
	using QUARORIO.CP.Printer;

	using System.Collections.Generic;

	using QUARORIO.PrnShared;
	using QUARORIO.Tools;
	using QUARORIO.Tools.Attributes;
	using QUARORIO.Tools.XML;

	using QUARORIO.Localized.Resources.Properties;

	/// <summary>
	/// Each FactoryProductVariant pairs a general type, named first, with the type this model
	/// declares for it. The label, id, license and image attributes identify the model.
	/// </summary>
	[
		QUARORIOLabel( "Roland Hi-Fi Jet FJ-540", ResourceType = typeof(QUARORIO.Localized.Resources.Properties.Resources), SearchValue="RolandHiFiJetFj540" ),
		QUARORIOId("B6DF701B-6178-45c0-8706-C1E75BFB93EA"),
		QUARORIOLicense(3601),
		QUARORIOImage("Roland_FJ540"),

		FactoryProductVariant( typeof(PrinterBase.InstanceConfigurationForCaliset), typeof(InstanceConfigurationForCaliset) ),
		FactoryProductVariant( typeof(PrinterBase.PrintmodeConfigurationForCaliset), typeof(PrintmodeConfigurationForCaliset) ),
		FactoryProductVariant( typeof(PrinterBase.PrinterModelCapabilities), typeof(PrinterModelCapabilities) ),
		FactoryProductVariant( typeof(CPTypes.Printer.IAdvancedPaper), typeof(RolandFJ540AdvancedPaper) ),
		FactoryProductVariant( typeof(PrinterBase.JobSettings), typeof(JobSettings) )
	]
	class RolandFJ540 : PrinterBase
	{
		/// <summary>
		/// Advanced paper is reported as supported, which matches the IAdvancedPaper variant
		/// registered on the class.
		/// </summary>
		public class PrinterModelCapabilities : PrinterBase.PrinterModelCapabilities
		{
			/// <summary>
			/// Determines whether the printer supports advanced paper support
			/// </summary>
			public override bool IsAdvancedPaperSupported()
			{
				return true;
			}
		}

		public class InstanceConfigurationForCaliset : PrinterBase.InstanceConfigurationForCaliset
		{
			#region IInstanceConfigurationForCaliset Members

			/// <summary>
			/// Three ink types are offered, with values 0 to 2.
			/// </summary>
			public override QUARORIOPropertyItemCollection GetInks(object target, System.Reflection.PropertyInfo property)
			{
				// this is information about ink supports that the module knows (not from the printer capabilities!)
					QUARORIOPropertyItemCollection coll = new QUARORIOPropertyItemCollection();
						coll.Add(Resources.InkType_PigmentLcLm, (int)0);
						coll.Add(Resources.InkType_PigmentOG, (int)1);
						coll.Add(Resources.InkType_Dye, (int)2);

				// An out-of-range ink index, such as 3 or -1, falls back to 0, the pigment Lc/Lm
				// entry; a valid index is kept.
				if (_ink<0 || _ink>2) 
					_ink=0;
				return coll;
			}

			#endregion
		}

		public class PrintmodeConfigurationForCaliset : PrinterBase.PrintmodeConfigurationForCaliset
		{
			#region IPrintmodeSupportForCaliset Members

			[
				QUARORIODisplay("Printing","Printer Settings","Uni- or Bi-Directional printing.", SourceName="GetDirections", ShortDescSource="GetBidirectionalShort", Priority=2
                    , ResourceType = typeof(QUARORIO.Localized.Resources.Properties.Resources)
                    , DisplayNameSearchValue = "Printing"
                    , CategoryNameSearchValue = "PrinterSettings"
                    , DisplayDescriptionSearchValue = "UniOrBiDirPrinting"
                    ),
				QUARORIOEnumGroup("Settings"),
				QUARORIOXmlSerializeProperty(NodePath="PrinterSpecifics", NodeName="PrintDirectionIndex")
			]
			public virtual bool Bidirectional
			{
				get { return _bidirectional; }
				set { _bidirectional = value; }
			}
			protected bool _bidirectional;

			/// <summary>
			/// Resolution modes use indexes 0 to 2, and SetResolution reads _mode by these same
			/// indexes.
			/// </summary>
			public override QUARORIOPropertyItemCollection GetModes(object target, System.Reflection.PropertyInfo property)
			{
				QUARORIOPropertyItemCollection coll = new QUARORIOPropertyItemCollection();
				coll.Add(Resources.Resolution_360x720dpi, (int)0);
				coll.Add(Resources.Resolution_720dpi, (int)1);
				coll.Add(Resources.Resolution_720x1440dpi, (int)2);

				// A stored mode outside 0..2, such as 7, falls back to 1, the 720 dpi entry,
				// before SetDefaultMode receives the list.
				if (_mode<0 || _mode>2) 
					_mode=1;
				SetDefaultMode(coll);
				return coll;
			}

			public override QUARORIOPropertyItemCollection GetColors(object target, System.Reflection.PropertyInfo property)
			{
				QUARORIOPropertyItemCollection coll = new QUARORIOPropertyItemCollection();
				coll.Add(Resources.ColMode_4c, ColorModes.mode4Colors);
				coll.Add(Resources.ColMode_6c, ColorModes.mode6Colors);
				coll.Add(Resources.ColMode_6c, ColorModes._6C_IPC);	// not too good here, they have sample text for CMYKRB only (and others wenn no Lm/Lc) but use "6C" for 6C and CMYKOG...

				// A stored color mode other than these three is reset to six colors; a valid one,
				// including _6C_IPC, is kept.
				if (_color!=ColorModes.mode6Colors && _color!=ColorModes._6C_IPC && _color!=ColorModes.mode4Colors)
					_color=ColorModes.mode6Colors;
				return coll;
			}

			/// <summary>
			/// Maps _mode to one resolution value in inches, and a null resObj is left untouched.
			/// </summary>
			public override void SetResolution(ref Resolution resObj)
			{
				if (null==resObj) return;

				resObj.Unit=ResUnit.inch;
				// Mode 0 gives 360, while modes 1 and 2 both give 720, so 720x1440 reports only
				// 720. A negative _mode changes only Unit and leaves Res unchanged.
				if (0==_mode)
					resObj.Res = 360;	//360 x 720 dpi
				else if (_mode>0)
					resObj.Res = 720;	//720 dpi or 720 x 1440 dpi
			}

			/// <summary>
			/// Form proof is never offered for this model, whatever the mode, while dot proof is
			/// always offered.
			/// </summary>
			public override bool IsFormProofAvailable() {return false;}
			public override bool IsDotProofAvailable() {return true;}

			/// <summary>
			/// Supplies the choices that the Bidirectional display attribute names as its source:
			/// true for bidirectional, false for unidirectional.
			/// </summary>
			public QUARORIOPropertyItemCollection GetDirections(object target, System.Reflection.PropertyInfo property)
			{
				return new QUARORIOPropertyItemCollection() { {Resources.Bidirectional, true}, {Resources.Unidirectional, false} };
			}

			/// <summary>
			/// Named as ShortDescSource on Bidirectional, this returns the unidirectional label
			/// unless _bidirectional is set.
			/// </summary>
			public string GetBidirectionalShort()
			{
				string s=Resources.HPZ_PrintModePart_DirectionUni;
				if (_bidirectional)
					s = Resources.HPZ_PrintModePart_DirectionBi;
				return s;
			}

			#endregion
		}

		public class JobSettings : PrinterBase.JobSettings
		{
            /// <summary>
            /// Get the available PaperPathes from the Paper
            /// </summary>
            public override QUARORIOPropertyItemCollection GetPaperPathes(object target, System.Reflection.PropertyInfo property)
            {
                QUARORIOPropertyItemCollection coll = new QUARORIOPropertyItemCollection();
                // Without a paper size (empty Guid), both roll and manual feed are offered and
                // Roll is preselected.
                if (this.Media.PaperSize == Guid.Empty)
                {
                    coll.Add(Resources.PaperPath_Roll, PaperPath.Roll);
                    coll.Add(Resources.PaperPath_Manual, PaperPath.ManualFeed);
                    this._paperPath = PaperPath.Roll;
                    return coll;
                }
                // Once a size is known, exactly one path is offered and selected: Roll for a roll
                // size, ManualFeed for anything else. Any earlier _paperPath is overwritten.
                if (this.Environment.PaperPool.IsPaperSizeRoll(Media.PaperSize))
                {
                    coll.Add(Resources.PaperPath_Roll, PaperPath.Roll);
                    this._paperPath = PaperPath.Roll;
                }
                else
                {
                    coll.Add(Resources.PaperPath_Manual, PaperPath.ManualFeed);
                    this._paperPath = PaperPath.ManualFeed;
                }
                return coll;
            }

			#region IJobSettings Members

			/// <summary>
			/// Automatic cutting is on for a new instance and is serialized under the AutoCut node.
			/// </summary>
			bool _autoCut = true;
			[
				QUARORIODisplay( "Automatic Cut"
                          ,"Paper"
                          ,"Enables the printer to cut the paper automatically after printing."
                          ,Priority=11
                          , ResourceType = typeof(QUARORIO.Localized.Resources.Properties.Resources)
                          , DisplayNameSearchValue = "AutomaticCut"
                          , CategoryNameSearchValue = "Paper"
                          , DisplayDescriptionSearchValue = "EnablesPrinterToCutPaper"
                          ),
				QUARORIOEnumGroup("Processing"),
				QUARORIOXmlSerializeProperty(NodeName="AutoCut")
			]
			public bool AutoCut
			{
				get { return _autoCut; }
				set { _autoCut = value; }
			}

			/// <summary>
			/// A new instance uses 4 passes. This setter, like the speed and drying-time setters,
			/// stores any int without a range check.
			/// </summary>
			int _passesPerLine = 4;
			[
				QUARORIODisplay("Passes Per Line","Advanced","The number of passes.",Priority=13
                    , ResourceType = typeof(QUARORIO.Localized.Resources.Properties.Resources)
                    , DisplayNameSearchValue = "PassesPerLine"
                    , CategoryNameSearchValue = "Advanced"
                    , DisplayDescriptionSearchValue = "NumberOfPasses"
                    ),
				QUARORIOEnumGroup("Processing"),
				QUARORIOXmlSerializeProperty(NodeName="PassesPerLine")
			]
			public int PassesPerLine
			{
				get { return _passesPerLine; }
				set { _passesPerLine = value; }
			}

			/// <summary>
			/// A new instance uses feed speed 30, which is serialized under FeedSpeed.
			/// </summary>
			int _feedSpeed = 30;
			[
				QUARORIODisplay("Feed Speed","Advanced","Speed in feed direction.",Priority=13
                    , ResourceType = typeof(QUARORIO.Localized.Resources.Properties.Resources)
                    , DisplayNameSearchValue = "FeedSpeed"
                    , CategoryNameSearchValue = "Advanced"
                    , DisplayDescriptionSearchValue = "SpeedInFeedDirection"
                    ),
				QUARORIOEnumGroup("Processing"),
				QUARORIOXmlSerializeProperty(NodeName="FeedSpeed")
			]
			public int FeedSpeed
			{
				get { return _feedSpeed; }
				set { _feedSpeed = value; }
			}

			/// <summary>
			/// A new instance uses scan speed 1000, which is serialized under ScanSpeed.
			/// </summary>
			int _scanSpeed = 1000;
			[
				QUARORIODisplay("Scan Speed","Advanced","Speed in scanning direction.",Priority=13
                    , ResourceType = typeof(QUARORIO.Localized.Resources.Properties.Resources)
                    , DisplayNameSearchValue = "ScanSpeed"
                    , CategoryNameSearchValue = "Advanced"
                    , DisplayDescriptionSearchValue = "SpeedInScanDirection"
                    ),
				QUARORIOEnumGroup("Processing"),
				QUARORIOXmlSerializeProperty(NodeName="ScanSpeed")
			]
			public int ScanSpeed
			{
				get { return _scanSpeed; }
				set { _scanSpeed = value; }
			}

			/// <summary>
			/// Drying time starts at 0 and is serialized under DryingTimePerPage rather than under
			/// the property name.
			/// </summary>
			int _dryTime = 0;
			[
				QUARORIODisplay("Drying Time","Advanced","Drying time per page in minutes.",Priority=13
                    , ResourceType = typeof(QUARORIO.Localized.Resources.Properties.Resources)
                    , DisplayNameSearchValue = "DryingTime"
                    , CategoryNameSearchValue = "Advanced"
                    , DisplayDescriptionSearchValue = "DryingTimePerPage"
                    ),
				QUARORIOEnumGroup("Processing"),
				QUARORIOXmlSerializeProperty(NodeName="DryingTimePerPage")
			]
			public int DryingTime
			{
				get { return _dryTime; }
				set { _dryTime = value; }
			}

			/// <summary>
			/// Has no initializer, so it starts at the enum's zero value until it is set or
			/// corrected by GetHeadHeights.
			/// </summary>
			HeadHeigtEnum _headHeight;
			/// <summary>
			/// Supplies the HeadHeight choices named by its SourceName. A stored value other than
			/// Low, Medium or High becomes NoSense, which is not one of the listed entries.
			/// </summary>
			public QUARORIOPropertyItemCollection GetHeadHeights(object target, System.Reflection.PropertyInfo property)
			{
				QUARORIOPropertyItemCollection coll = new QUARORIOPropertyItemCollection();
				coll.Add(Resources.Low, HeadHeigtEnum.Low);
				coll.Add(Resources.Middle, HeadHeigtEnum.Medium);
				coll.Add(Resources.High, HeadHeigtEnum.High);

				if (_headHeight != HeadHeigtEnum.Low && _headHeight != HeadHeigtEnum.Medium && _headHeight != HeadHeigtEnum.High)
					_headHeight = HeadHeigtEnum.NoSense;
				return coll;
			}

			[
				QUARORIODisplay("Head Height","Advanced","The height of the head from the media.",SourceName="GetHeadHeights",Priority=13
                    , ResourceType = typeof(QUARORIO.Localized.Resources.Properties.Resources)
                    , DisplayNameSearchValue = "HeadHeight"
                    , CategoryNameSearchValue = "Advanced"
                    , DisplayDescriptionSearchValue = "HeightOfHeadFromMedia"
                    ),
				QUARORIOEnumGroup("Processing"),
				QUARORIOXmlSerializeProperty(NodeName="HeadHeight")
			]
			public HeadHeigtEnum HeadHeight
			{
				get { return _headHeight; }
				set { _headHeight = value; } 
			}
			#endregion
		}

		/// <summary>
		/// The first call creates a list holding a single spooler connection and makes that
		/// connection current. Later calls return the same list and leave CurrentConnection alone.
		/// </summary>
		public override List<IPrinterConnectionBase> GetConnectionList()
		{
			if (null == _conList)
			{
				_conList = new List<IPrinterConnectionBase>();
				_conList.Add(new PrinterSpoolerConnection());
				CurrentConnection = _conList[0];
			}
			return _conList;
		}

		/// <summary>
		/// Stays null until GetConnectionList first runs.
		/// </summary>
		private List<IPrinterConnectionBase> _conList = null;
	}
}
