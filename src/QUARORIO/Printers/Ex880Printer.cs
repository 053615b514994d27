/*
 * Defines the Epson Stylus Pro 7880, 4880, 9880 and 11880 printer types on a shared Ex880Base,
 * each tagged with its own label, id, license and image attributes. The 7880 and 9880 add nothing
 * to the base. The 4880 registers its own JobSettings through FactoryProductVariant; that variant
 * offers paper paths according to the chosen media size and corrects the current path to match.
 * The 11880 registers caliset configuration variants that fix the ink set to a single K3 entry and
 * remove the K3 ink text from the recommended caliset prefix.
 */
using System.Xml.Serialization;
using QUARORIO.Tools.Attributes;
using QUARORIO.Tools.XML;
using QUARORIO.Localized.Resources.Properties;
using QUARORIO.CP.Printer;
using QUARORIO.CPTypes.System;
using GuidValue = System.Guid;
using System;

namespace QUARORIO.Printers
{
	[QUARORIOLabel("Epson Stylus Pro 7880", ResourceType = typeof(Resources), SearchValue = "EpsonStylusPro7880")]
	[QUARORIOId("74473714-9175-449a-85C8-5DD8946F9ED0")]
	[QUARORIOLicense((uint) CPTypes.ProductInfo.Licenses.LCS_PRINTER_EPSON7880)]
	[QUARORIOImage("EPSON_78xx_74xx")]
	public class E7880 : Ex880Base
	{
	}

	[QUARORIOLabel("Epson Stylus Pro 4880", ResourceType = typeof(Resources), SearchValue = "EpsonStylusPro4880")]
	[QUARORIOId("884F690C-2C88-4bc4-A778-8BB9A94F4494")]
	[QUARORIOLicense((uint)CPTypes.ProductInfo.Licenses.LCS_PRINTER_EPSON4880)]
	[QUARORIOImage("EPSON_4xx0")]
	[FactoryProductVariant(typeof(PrinterBase.JobSettings), typeof(JobSettings))]
	public class E4880 : Ex880Base
	{
		/// <summary>
		/// The FactoryProductVariant on E4880 maps PrinterBase.JobSettings to this type, and `new`
		/// hides the base nested class of the same name.
		/// </summary>
		public new class JobSettings : Ex880Base.JobSettings
		{
			public override QUARORIOPropertyItemCollection GetPaperPathes(object target, System.Reflection.PropertyInfo property)
			{
				// A fresh collection is built on each call, and the method also rewrites
				// _paperPath as a side effect.
				QUARORIOPropertyItemCollection retVal = new QUARORIOPropertyItemCollection();

				// An empty paper-size Guid means no size is chosen; all three paths are offered
				// and the path is forced to Roll.
				if (Media.PaperSize == GuidValue.Empty)
				{
					retVal.Add(new QUARORIOPropertyItem(Resources.PaperPath_Roll, PaperPath.Roll));
					retVal.Add(new QUARORIOPropertyItem(Resources.PaperPath_Manual, PaperPath.Stiff));
					retVal.Add(new QUARORIOPropertyItem(Resources.PaperPath_Cassette, PaperPath.Cassette));
					_paperPath = PaperPath.Roll;
				}
				else
				{
					// A roll size allows only the Roll path, which is then selected.
					if (Environment.PaperPool.IsPaperSizeRoll(Media.PaperSize))
					{
						retVal.Add(new QUARORIOPropertyItem(Resources.PaperPath_Roll, PaperPath.Roll));
						_paperPath = PaperPath.Roll;
					}
					else
					{
						retVal.Add(new QUARORIOPropertyItem(Resources.PaperPath_Manual, PaperPath.Stiff));
						retVal.Add(new QUARORIOPropertyItem(Resources.PaperPath_Cassette, PaperPath.Cassette));

						// A sheet size keeps Stiff or Cassette if either is already set; any other
						// value, such as Roll left over from a roll size, becomes Stiff.
						if (_paperPath != PaperPath.Stiff && _paperPath != PaperPath.Cassette)
						{
							_paperPath = PaperPath.Stiff;
						}
					}
				}

				return retVal;
			}
		}
	}

	[QUARORIOLabel("Epson Stylus Pro 9880", ResourceType = typeof(Resources), SearchValue = "EpsonStylusPro9880")]
	[QUARORIOId("A47C0677-66C2-468a-B2E7-E643DB93D74F")]
	[QUARORIOLicense((uint)CPTypes.ProductInfo.Licenses.LCS_PRINTER_EPSON9880)]
	[QUARORIOImage("EPSON_98xx_94xx")]
	public class E9880 : Ex880Base
	{
	}

	[QUARORIOLabel("Epson Stylus Pro 11880", ResourceType = typeof(Resources), SearchValue = "EpsonStylusPro11880")]
	[QUARORIOId("8811C125-4BC6-4609-A2C5-5E5B748F1426")]
	[QUARORIOLicense((uint)CPTypes.ProductInfo.Licenses.LCS_PRINTER_EPSON11880)]
	[QUARORIOImage("EPSON_11880")]
    [FactoryProductVariant(typeof(PrinterBase.InstanceConfigurationForCaliset), typeof(InstanceConfigurationForCaliset))]
    [FactoryProductVariant(typeof(PrinterBase.PrintmodeConfigurationForCaliset), typeof(PrintmodeConfigurationForCaliset))]
    public class E11880 : Ex880Base
    {
        // Predefined K3 ink
		public new class InstanceConfigurationForCaliset : Ex880Base.InstanceConfigurationForCaliset
		{
			[QUARORIODisplay("Ink Set", "Printer Settings", "The type of the inks.",
				SourceName = "GetInkSets", Priority = 6, ResourceType = typeof(Resources), DisplayNameSearchValue = "InkSet", CategoryNameSearchValue = "PrinterSettings", DisplayDescriptionSearchValue = "TypeOfInk")]
			[QUARORIOEnumGroup("HardwareEx")]
			[QUARORIOXmlSerializeProperty(NodeName = "InkSet")]
			public override int InkSet { get { return 0; } set { } }
			public QUARORIOPropertyItemCollection GetInkSets(object target, System.Reflection.PropertyInfo property)
			{
				// Offers only the value 0, matching the fixed InkSet getter.
				return new QUARORIOPropertyItemCollection() { new QUARORIOPropertyItem(Resources.EpsonUltraChromeK3_Ink, (int)0) };
			}
		}

		public new class PrintmodeConfigurationForCaliset : Ex880Base.PrintmodeConfigurationForCaliset
		{
			private int _ink;
			[QUARORIODisplay("Ink", "Printer Settings", "The inks to use for printing.",
				SourceName = "GetInks", Priority = 6, ResourceType = typeof(Resources), DisplayNameSearchValue = "UsedInk", CategoryNameSearchValue = "PrinterSettings", DisplayDescriptionSearchValue = "TypeOfUsedInk")]
			[QUARORIOEnumGroup("Settings")]
			[QUARORIOXmlSerializeProperty(NodePath = "PrinterSpecifics", NodeName = "InkTypeIndex")]
			public int Ink
			{
				get { return _ink; }
				set { _ink = value; }
			}
			public virtual QUARORIOPropertyItemCollection GetInks(object target, System.Reflection.PropertyInfo property)
			{
				// Uses the environment's instance configuration for the choices instead of
				// defining its own list.
				return Environment.InstanceConfiguration.GetInks(target, property);
			}

			public override string RecommendedCaliSetPrefix()
			{
				string result = base.RecommendedCaliSetPrefix();

				// Builds the K3 ink name with an empty second value through the shared dash
				// format, which is the text searched for in the base prefix.
				string K3Ink = string.Format(Resources.ValueDashValueFormat, Resources.EpsonUltraChromeK3_Ink, string.Empty);
				int index = result.IndexOf(K3Ink);

				// Only the first occurrence is removed. If the text is absent, IndexOf returns -1
				// and Remove throws ArgumentOutOfRangeException, so the base prefix must contain
				// it.
				return result.Remove(index, K3Ink.Length);
			}
		}
	}
}
