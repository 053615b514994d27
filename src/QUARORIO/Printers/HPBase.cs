/*
 * Common base for the HP printer models. It supplies a single spooler connection, a print mode
 * configuration that offers only four-colour output and allows dot proofing, and job settings
 * whose paper path list depends on the selected paper size. Derived model classes override these
 * nested classes and register their own through FactoryProductVariant attributes.
 */
using System;
using System.Collections.Generic;
using System.Drawing.Design;
using System.Reflection;

using QUARORIO.CP.Printer;
using static QUARORIO.CP.Printer.PrinterFactoryUtil;
using QUARORIO.Tools.Attributes;
using QUARORIO.Tools.XML;
using QUARORIO.Localized.Resources.Properties;

namespace QUARORIO.Printers
{
	/// <summary>
	/// Common Base for all HP printers;
	/// </summary>
    [FactoryProductVariant(typeof(PrinterBase.JobSettings), typeof(JobSettings))]
	public abstract class HPBase : PrinterBase
	{
		/// <summary>
		/// Stored ink values of the HP models that offer a single ink.
		/// </summary>
		protected enum InkGroup
		{
			/// <summary>
			/// Dye is 0 and Hp90DyeInk is 1; models cast these to int when storing _ink.
			/// </summary>
			Dye,
			Hp90DyeInk
		}

		#region Connection
		private List<IPrinterConnectionBase> _conList;

        public override List<IPrinterConnectionBase> GetConnectionList()
        {
            // The list is built on the first call only, and only then is CurrentConnection set to
            // the spooler connection; later calls return the same list without changing
            // CurrentConnection.
            if (_conList == null)
            {
                _conList = new List<IPrinterConnectionBase>();
                _conList.Add(new PrinterSpoolerConnection());
                CurrentConnection = _conList[0];
            }

            return _conList;
        }
		#endregion // Connection

		/// <summary>
		/// Common Base for all PrintmodeConfigurations
		/// </summary>
		public abstract class PrintmodeConfigurationForCaliset : PrinterBase.PrintmodeConfigurationForCaliset
		{
			/// <summary>
			/// Stored mode values of the resolutions the models offer, in ascending resolution.
			/// </summary>
			protected enum PrintmodeSelectionIndices
			{
				Resolution300,
				Resolution600,
				Resolution1200
			}

			public override QUARORIOPropertyItemCollection GetColors(object target, PropertyInfo property)
			{
				QUARORIOPropertyItemCollection rv = new QUARORIOPropertyItemCollection();
                
                // Four-colour is the only choice, and _color is overwritten with it on every call.
                rv.Add(Resources.ColMode_4c, ColorModes.mode4Colors);     
				_color = ColorModes.mode4Colors;

               return rv;
			}

            public override bool IsDotProofAvailable()
            {
                // Dot proof is allowed by default; HP5x00Base narrows this.
                return true;
            }
		}

		public class JobSettings : PrinterBase.JobSettings
        {

			
			public override QUARORIOPropertyItemCollection GetPaperPathes(object target, PropertyInfo property)
            {
                QUARORIOPropertyItemCollection rv = new QUARORIOPropertyItemCollection();
                // With no paper size selected, both paths are offered and roll is preselected.
                if (Media.PaperSize == Guid.Empty)
                {
                    rv.Add(Resources.PaperPath_Roll, PaperPath.InDeviceRoll);
                    rv.Add(Resources.PaperPath_Manual, PaperPath.ManualFeed);

                    _paperPath = PaperPath.InDeviceRoll;
                    return rv;
                }

                // Environment must implement IPrinterModelCapabilitiesEnvironment or the cast
                // throws InvalidCastException. The paper pool then decides whether the size is a
                // roll size, and only the matching path is offered and stored in _paperPath.
                IPrinterModelCapabilitiesEnvironment pmce = (IPrinterModelCapabilitiesEnvironment) Environment;
                if (pmce.PaperPool.IsPaperSizeRoll(Media.PaperSize))
                {
                    rv.Add(Resources.PaperPath_Roll, PaperPath.InDeviceRoll);
                    _paperPath = PaperPath.InDeviceRoll;
                }
                else
                {
                    rv.Add(Resources.PaperPath_Manual, PaperPath.ManualFeed);
                    _paperPath = PaperPath.ManualFeed;
                }

                
                return rv;
            }
			
						
        }

    }
}
