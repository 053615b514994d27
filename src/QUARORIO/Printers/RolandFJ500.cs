/*
 * Describes the Roland Hi-Fi Jet FJ-500 model to the printer framework. The class attributes pair
 * each general PrinterBase configuration type, and IAdvancedPaper, with a nested type declared
 * here or with RolandFJ500AdvancedPaper. The nested classes build the option lists for ink,
 * resolution mode, color mode, print direction and paper path. Each list method also corrects its
 * stored selection, so a stored value outside the offered list is only corrected when that list is
 * requested. SetResolution and the proof checks read the same _mode that GetModes validates, and
 * GetConnectionList creates one spooler connection on first use.
 */
namespace QUARORIO.Printers
{
	using System;
	using QUARORIO.CP.Printer;
	using System.Collections.Generic;

	using QUARORIO.PrnShared;
	using QUARORIO.Tools.Attributes;
	using QUARORIO.Tools.XML;

	/// <summary>
	/// Each FactoryProductVariant pairs a general type, named first, with the type this model
	/// declares for it. The label, id, license and image attributes identify the model.
	/// </summary>
	[
		QUARORIOLabel( "Roland Hi-Fi Jet FJ-500", ResourceType = typeof(QUARORIO.Localized.Resources.Properties.Resources), SearchValue="RolandHiFiJetFj500" ),
		QUARORIOId("A31FCE62-3EA8-49d8-B0A3-3F166C1DF584"),
		QUARORIOLicense(3600),
		QUARORIOImage("Roland_FJ500"),

		FactoryProductVariant( typeof(PrinterBase.InstanceConfigurationForCaliset), typeof(InstanceConfigurationForCaliset) ),
		FactoryProductVariant( typeof(PrinterBase.PrintmodeConfigurationForCaliset), typeof(PrintmodeConfigurationForCaliset) ),
		FactoryProductVariant( typeof(PrinterBase.PrinterModelCapabilities), typeof(PrinterModelCapabilities) ),
		FactoryProductVariant( typeof(CPTypes.Printer.IAdvancedPaper), typeof(RolandFJ500AdvancedPaper) ),
		FactoryProductVariant( typeof(PrinterBase.JobSettings), typeof(JobSettings) )
	]
	class RolandFJ500 : PrinterBase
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
			/// Ink choices come from this module's own knowledge, and only pigment ink with value 0
			/// is offered.
			/// </summary>
			public override QUARORIOPropertyItemCollection GetInks(object target, System.Reflection.PropertyInfo property)
			{
				// this is information about ink supports that the module knows (not from the printer capabilities!)
				QUARORIOPropertyItemCollection coll = new QUARORIOPropertyItemCollection();
				coll.Add(QUARORIO.Localized.Resources.Properties.Resources.InkType_Pigment, (int)0);
				// Overwrites any stored ink index on every call, so a loaded 2 becomes 0 and the
				// selection always matches the single entry.
				_ink=0;	// force it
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
			/// Resolution modes use indexes 0 to 2, and SetResolution and IsFormProofAvailable read
			/// _mode by these same indexes.
			/// </summary>
			public override QUARORIOPropertyItemCollection GetModes(object target, System.Reflection.PropertyInfo property)
			{
				QUARORIOPropertyItemCollection coll = new QUARORIOPropertyItemCollection();
				coll.Add(QUARORIO.Localized.Resources.Properties.Resources.Resolution_540dpi, (int)0);
				coll.Add(QUARORIO.Localized.Resources.Properties.Resources.Resolution_720dpi, (int)1);
				coll.Add(QUARORIO.Localized.Resources.Properties.Resources.Resolution_1440x720dpi, (int)2);

				// A stored mode outside 0..2, such as -1 or 5, falls back to 2, the 1440x720
				// entry, before SetDefaultMode receives the list.
				if (_mode<0 || _mode>2) 
					_mode=2;
				SetDefaultMode(coll);
				return coll;
			}

			public override QUARORIOPropertyItemCollection GetColors(object target, System.Reflection.PropertyInfo property)
			{
				QUARORIOPropertyItemCollection coll = new QUARORIOPropertyItemCollection();
				coll.Add(QUARORIO.Localized.Resources.Properties.Resources.ColMode_4c, ColorModes.mode4Colors);
				coll.Add(QUARORIO.Localized.Resources.Properties.Resources.ColMode_6c, ColorModes.mode6Colors);
				coll.Add(QUARORIO.Localized.Resources.Properties.Resources.ColMode_8c, ColorModes.mode8Colors);

				// Any stored color mode other than the three listed is reset to six colors; a
				// valid one is kept.
				if (_color!=ColorModes.mode4Colors && _color!=ColorModes.mode6Colors && _color!=ColorModes.mode8Colors)
					_color=ColorModes.mode6Colors;
				return coll;
			}

			/// <summary>
			/// Maps _mode to one resolution value in inches, and a null resObj is left untouched.
			/// </summary>
			public override void SetResolution(ref QUARORIO.CP.Printer.Resolution resObj)
			{
				if (null==resObj) return;

				resObj.Unit=ResUnit.inch;
				// Mode 0 gives 540, while modes 1 and 2 both give 720, so 1440x720 reports only
				// 720. A negative _mode changes only Unit and leaves Res as it was.
				if (0==_mode)
					resObj.Res = 540;	//540 dpi
				else if (_mode>0)
					resObj.Res = 720;	//720 dpi or 1440 x 720 dpi
			}

			/// <summary>
			/// Form proof is offered only for mode 1, the 720 dpi entry; modes 0 and 2 return
			/// false.
			/// </summary>
			public override bool IsFormProofAvailable() 
			{
				if (_mode == 1) {
					return true;
				} else {
					return false;
				}
			}
			public override bool IsDotProofAvailable() {return true;}

			/// <summary>
			/// Supplies the choices that the Bidirectional display attribute names as its source:
			/// true for bidirectional, false for unidirectional.
			/// </summary>
			public QUARORIOPropertyItemCollection GetDirections(object target, System.Reflection.PropertyInfo property)
			{
				return new QUARORIOPropertyItemCollection() { {QUARORIO.Localized.Resources.Properties.Resources.Bidirectional, true}, {QUARORIO.Localized.Resources.Properties.Resources.Unidirectional, false} };
			}

			/// <summary>
			/// Named as ShortDescSource on Bidirectional, this returns the unidirectional label
			/// unless _bidirectional is set.
			/// </summary>
			public string GetBidirectionalShort()
			{
				string s=QUARORIO.Localized.Resources.Properties.Resources.HPZ_PrintModePart_DirectionUni;
				if (_bidirectional)
					s = QUARORIO.Localized.Resources.Properties.Resources.HPZ_PrintModePart_DirectionBi;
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
                // With no paper size chosen (empty Guid), all four paths are offered and Roll is
                // preselected.
                if (this.Media.PaperSize == Guid.Empty)
                {
                    coll.Add(QUARORIO.Localized.Resources.Properties.Resources.PaperPath_Roll, PaperPath.Roll);
                    coll.Add(QUARORIO.Localized.Resources.Properties.Resources.PaperPath_Cassette, PaperPath.DoubleCassette);
                    coll.Add(QUARORIO.Localized.Resources.Properties.Resources.PaperPath_Manual, PaperPath.ManualFeed);
                    coll.Add(QUARORIO.Localized.Resources.Properties.Resources.PaperPath_Rear, PaperPath.ManualRear);
                    this._paperPath = PaperPath.Roll;

                    return coll;
                }
                // A roll paper size allows only the Roll path.
                if (this.Environment.PaperPool.IsPaperSizeRoll(Media.PaperSize))
                {
                    coll.Add(QUARORIO.Localized.Resources.Properties.Resources.PaperPath_Roll, PaperPath.Roll);
                    this._paperPath = PaperPath.Roll;
                    return coll;
                }
                // A sheet size offers cassette, manual and rear feed, and preselects ManualFeed.
                // Every branch overwrites _paperPath, so an earlier choice is not kept.
                coll.Add(QUARORIO.Localized.Resources.Properties.Resources.PaperPath_Cassette, PaperPath.DoubleCassette);
                coll.Add(QUARORIO.Localized.Resources.Properties.Resources.PaperPath_Manual, PaperPath.ManualFeed);
                coll.Add(QUARORIO.Localized.Resources.Properties.Resources.PaperPath_Rear, PaperPath.ManualRear);
                this._paperPath = PaperPath.ManualFeed;
                return coll;
            }
    		#region IJobSettings Members

			/// <summary>
			/// Automatic cutting is on for a new instance and is serialized under the AutoCut node.
			/// </summary>
			bool _autoCut = true;
			[
				QUARORIODisplay( "Automatic Cut"
                          , "Paper"
                          , "Enables the printer to cut the paper automatically after printing."
                          , Priority=11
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
