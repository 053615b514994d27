/*
 * Adapts the HP L25500 60-inch printer to the printing framework; the class attributes register it
 * and map each configuration, capability, paper and job-settings type the framework requests to an
 * HP or nested variant. On reconnect it starts status requests for ink, printer status, paper type
 * and printer info. All of them report to Status_Changed, which updates the cached status, error,
 * paper name and ink list under one lock. The public getters read those cached values under the
 * same lock. Nested classes fix the ink choice to latex, report advanced paper support, default
 * jobs to roll feed and expose an automatic cut switch on the first page's HP hardware settings.
 */
using QUARORIO.Tools.XML;
using System.Collections.Generic;
using System.Drawing;
using QUARORIO.CP.Printer;
using QUARORIO.CPTypes.Printer;
using QUARORIO.Localized.Resources.Properties;
using QUARORIO.Printers.Adapter;
using QUARORIO.PrnShared.Api;
using QUARORIO.PrnShared.Api.Capabilities;
using QUARORIO.PrnShared.Api.CpAction;
using QUARORIO.PrnShared.Api.Printer;
using QUARORIO.PrnShared.HP;
using QUARORIO.PrnShared.HP.CpActions;
using QUARORIO.PrnShared.HP.L25500;
using QUARORIO.PrnShared.Printer;
using QUARORIO.Tools.Attributes;
using static QUARORIO.CP.Printer.PrinterBase;

namespace QUARORIO.Printers.HP
{
	/// <summary>
	/// HP L25500 60"
	/// </summary>
	[
		QUARORIOLabelAttribute("HP L25500 60\""),
		QUARORIOIdAttribute("25500FBA-F047-4285-A083-7E003D5E4F84"),
		QUARORIOLicense(7999),
		QUARORIOImageAttribute("HP_Z6100"),
		QUARORIOUnderDevelop(true),
		FactoryProductVariant(typeof(InstanceConfigurationForCaliset), typeof(HPL25500_60.InstanceConfigurationForCaliset)),
		FactoryProductVariant(typeof(PrinterModelCapabilities), typeof(HPL25500_60.PrinterModelCapabilities)),
		FactoryProductVariant(typeof(PrintmodeConfigurationForCaliset), typeof(HPL25500_60.PrintmodeConfigurationForCaliset)),
		FactoryProductVariant(typeof(IAdvancedPaper), typeof(HPL25500AdvancedPaper)),
		FactoryProductVariant(typeof(IAdvancedPaperContainer), typeof(HpCpAdvancedPaper)),
		FactoryProductVariant(typeof(JobSettings), typeof(HPL25500_60.JobSettings)),
		FactoryProductVariant(typeof(IcpPrintJobPageCalisetHwSettings), typeof(HpCpPrintJobPageCalisetHwSettings)),
		FactoryProductVariant(typeof(IcpPrintJobPageHwSettings), typeof(HpCpPrintJobPageHwSettings))
	]
	internal class HPL25500_60 : AdapterBase
	{
		/// <summary>
		/// Stored ink value of the latex ink, the only ink the model offers.
		/// </summary>
		protected enum InksEnum
		{
			HP_Latex
		}

		/// <summary>
		/// Written only by Status_Changed and read by the PrinterError getter, both under
		/// _statusLock.
		/// </summary>
		protected PrinterErrorStatus _printerError;
		/// <summary>
		/// Stays null until the first ink response with a status list arrives, and GetInks returns
		/// it as it is.
		/// </summary>
		protected List<InkBiDirItem> _inkInfo;
		/// <summary>
		/// Empty until a paper response gives a width; it is set back to empty on spooler
		/// connections.
		/// </summary>
		protected string _printerPaperName = string.Empty;
		protected object _statusLock = new object();
		/// <summary>
		/// Starts as Idle and is set to Ready when a printer status response arrives.
		/// </summary>
		protected PrinterStatusEnum _printStatus = PrinterStatusEnum.Idle;

		public HPL25500_60()
		{
			// Starting with an empty list is what lets ReConnectPrinter tell that no status
			// requests exist yet.
			InfoRequestList = new List<StatusRequestBase>();
		}

		public override PrinterStatusEnum PrintStatus
		{
			get
			{
				lock (_statusLock)
				{
					return _printStatus;
				}
			}
		}

		public override PrinterErrorStatus PrinterError
		{
			get
			{
				lock (_statusLock)
				{
					return _printerError;
				}
			}
		}

		public override string PrinterMedium
		{
			get
			{
				lock (_statusLock)
				{
					return _printerPaperName;
				}
			}
		}

		public override List<InkBiDirItem> GetInks()
		{
			lock (_statusLock)
			{
				// Returns the shared list itself. Status_Changed replaces the list rather than
				// editing it, so a list already handed out does not change later.
				return _inkInfo;
			}
		}

		protected override void ReConnectPrinter()
		{
			base.ReConnectPrinter();

			// The Count check makes the setup run once; later reconnects keep the requests already
			// in InfoRequestList instead of adding duplicates.
			if (InstalledPrinter != null && InfoRequestList.Count == 0)
			{
				// InstalledPrinter must implement IConfiguredPrinter, or this cast throws.
				ICapStatusRequest capabilities = ((IConfiguredPrinter)InstalledPrinter).GetStatusRequestCapabilities();

				// Each request is started and then kept in InfoRequestList; all four use
				// Status_Changed as their callback.
				StatusRequestBase statusInfo = new StatusRequestBase(this, capabilities.InkStatus, Status_Changed);
				statusInfo.StartRequest();
				InfoRequestList.Add(statusInfo);

				statusInfo = new StatusRequestBase(this, capabilities.PrinterStatus, Status_Changed);
				statusInfo.StartRequest();
				InfoRequestList.Add(statusInfo);

				statusInfo = new StatusRequestBase(this, capabilities.PaperType, Status_Changed);
				statusInfo.StartRequest();
				InfoRequestList.Add(statusInfo);
				
				statusInfo = new StatusRequestBase(this, capabilities.PrinterInfo, Status_Changed);
				statusInfo.StartRequest();
				InfoRequestList.Add(statusInfo);
			}
		}

		public override BiDirInfoStatus GetStatus()
		{
			// A spooler connection returns no status, USB gives full status, and any other
			// connection counts as partial.
			if (CurrentConnection is PrinterSpoolerConnection)
			{
				return BiDirInfoStatus.NOT_BIDIRECTIONAL;
			}
			else if (CurrentConnection is PrinterUSBConnection)
			{
				return BiDirInfoStatus.FULL_BIDIRECTINONAL;
			}

			return BiDirInfoStatus.PARTIAL_BIDIRECTIONAL;
		}

		protected virtual void Status_Changed(object sender, ChangedEventArgs<IcpResponse> e)
		{
			lock (_statusLock)
			{
				// A printer status response marks the printer Ready and clears any error,
				// including ink errors set further down.
				if (e.Current is HpPrinterStatusRequest)
				{
					_printStatus = PrinterStatusEnum.Ready;
					_printerError = PrinterErrorStatus.NoError;
				}
				else if (e.Current is PrinterStatusInfo)
				{
				}
				else if (e.Current is PrinterStatusInkSet)
				{
					PrinterStatusInkSet status = e.Current as PrinterStatusInkSet;

					if (status.InkSetStatus != null)
					{
						InkBiDirItem ink = null;
						List<InkBiDirItem> ink_info = new List<InkBiDirItem>();

						int inkSumPercent = 0;

						// The first pass sums the levels so that the low-ink test can tell real
						// readings from a set whose levels are all zero or less.
						foreach (IInkStatus inkStatus in status.InkSetStatus)
						{
							inkSumPercent += inkStatus.Level;
						}

						foreach (IInkStatus inkStatus in status.InkSetStatus)
						{
							ink = new InkBiDirItem();

							// For example, levels 5 and 60 sum to 65, so the 5 sets InkLow; when
							// all levels are 0 the sum is 0 and no InkLow is set.
							if (inkSumPercent > 0 && inkStatus.Level < 8)  //Only Used InkLevel Error for < 8% inkLevel
							{
								_printerError = PrinterErrorStatus.InkLow;
							}

							// This runs after the low test, so a negative level ends as Unknown
							// even though it is also below 8. A later ink in the loop can still
							// overwrite the error with InkLow.
							if(inkStatus.Level < 0)	//if there is some error on printerStatus
							{
								_printerError = PrinterErrorStatus.Unknown;
							}

							// A negative reading is shown as 0 rather than stored as negative.
							ink.Level = inkStatus.Level < 0 ? 0 : inkStatus.Level;
							ink.Color = inkStatus.Color;

							// Any color without its own case falls back to a black swatch and the
							// black name.
							switch (ink.Color)
							{
								case InkColorEnum.Magenta:
									ink.InkColor = Color.Magenta;
									ink.DisplayName = Resources.InkCol_Magenta;
									break;
								case InkColorEnum.Cyan:
									ink.InkColor = Color.Cyan;
									ink.DisplayName = Resources.InkCol_Cyan;
									break;
								case InkColorEnum.Yellow:
									ink.InkColor = Color.Yellow;
									ink.DisplayName = Resources.InkCol_Yellow;
									break;
								case InkColorEnum.LightMagenta:
									// Light magenta has no named Color, so an explicit ARGB value
									// is used.
									ink.InkColor = Color.FromArgb(255, 255, 224, 255);
									ink.DisplayName = Resources.InkCol_LightMagenta;
									break;
								case InkColorEnum.Black:
									ink.InkColor = Color.Black;
									ink.DisplayName = Resources.InkCol_Black;
									break;
								case InkColorEnum.LightCyan:
									ink.InkColor = Color.LightCyan;
									ink.DisplayName = Resources.InkCol_LightCyan;
									break;
								default:
									ink.InkColor = Color.Black;
									ink.DisplayName = Resources.InkCol_Black;
									break;
							}

							ink_info.Add(ink);
						}

						// The list is assigned only after it is fully built, so readers never see
						// a partly filled list.
						_inkInfo = ink_info;
					}
				}
				else if (e.Current is PrinterStatusPaper)
				{
					PrinterStatusPaper status = e.Current as PrinterStatusPaper;

					// On a spooler connection the paper name is blanked, whatever the response
					// holds.
					if (CurrentConnection.ConnectType == ConnectionType.Spooler)
					{
						_printerPaperName = string.Empty;
					}
					else if (status.PaperSizeWidth > 0)
					{
						_printerPaperName = string.Format("{0} mm", status.PaperSizeWidth);
					}
				}
			}
		}

		public class PrinterModelCapabilities : AdapterBase.PrinterModelCapabilities
		{
			public override bool IsAdvancedPaperSupported()
			{
				return true;
			}
		}

		public class InstanceConfigurationForCaliset : AdapterBase.InstanceConfigurationForCaliset
		{
			public override QUARORIOPropertyItemCollection GetInks(object target, System.Reflection.PropertyInfo property)
			{
				QUARORIOPropertyItemCollection ink_collection = new QUARORIOPropertyItemCollection();

				ink_collection.Add(new QUARORIOPropertyItem(Resources.InkType_HpLatex, (int)InksEnum.HP_Latex));

				// Building the list also sets the selected ink, so latex is chosen whenever the
				// ink options are read.
				_ink = (int)InksEnum.HP_Latex;

				return ink_collection;
			}
		}

		public class PrintmodeConfigurationForCaliset : AdapterBase.PrintmodeConfigurationForCaliset
		{
		}

		public class JobSettings : AdapterBase.JobSettings
		{
			public JobSettings()
			{
				// New job settings default to roll feed; GetPaperPathes offers roll and manual
				// feed.
				_paperPath = PaperPath.Roll;
			}

			public override QUARORIOPropertyItemCollection GetPaperPathes(object target, System.Reflection.PropertyInfo property)
			{
				return new QUARORIOPropertyItemCollection
				{
					{ Resources.PaperPath_Roll, PaperPath.Roll },
					{ Resources.PaperPath_Manual, PaperPath.ManualFeed }
				};
			}

			[
				QUARORIODisplay("Automatic Cut", "Advanced", "Enables the printer to cut the paper automatically after printing.", Priority = 1, ResourceType = typeof(Resources), ReadOnlySource = "GetAutoCutReadOnlyFlag",
						   DisplayNameSearchValue = "AutomaticCut", CategoryNameSearchValue = "Advanced", DisplayDescriptionSearchValue = "EnablesPrinterToCutPaper"),
				QUARORIOEnumGroup("Processing")
			]
			public virtual bool AutoCut
			{
				// Only the first page's hardware settings are read; if they are not the HP type,
				// the getter reports true.
				get { return !(HwJobSettings.HwPageSettings[0] is HpCpPrintJobPageHwSettings) || (HwJobSettings.HwPageSettings[0] as HpCpPrintJobPageHwSettings).AutoCut; }
				set { (HwJobSettings.HwPageSettings[0] as HpCpPrintJobPageHwSettings).AutoCut = value; }
			}
		}
	}
}
