/*
 * Shared base for two printer models that replaces the series job settings with a nested
 * JobSettings, through a factory variant on PrinterBase.JobSettings. That subclass limits the
 * paper paths offered to the selected media size, and it also resets the stored path to match. The
 * two concrete model classes differ only in their attributes.
 */
using System;

using QUARORIO.CPTypes;
using QUARORIO.CP.Printer;
using QUARORIO.Localized.Resources.Properties;
using System.Reflection;
using QUARORIO.CPTypes.Printer;
using QUARORIO.PrnShared.Common.CpAction;
using QUARORIO.PrnShared.Api.CpAction;

namespace QUARORIO.Printers.Canon
{
	using QUARORIO.Tools.Attributes;

    [FactoryProductVariant(typeof(IAdvancedPaper), typeof(CanonAdvancedPaper))]
    [FactoryProductVariant(typeof(IAdvancedPaperContainer), typeof(CpAdvancedPaper))]
    [FactoryProductVariant(typeof(PrinterBase.JobSettings), typeof(CanoniPF83x0Base.JobSettings))]
    class CanoniPF83x0Base : Canon_iPF_series
    {
        public class JobSettings : Canon_iPF_series.JobSettings
        {
            /// <summary>
            /// Building the list also writes _paperPath, so each call can change the current path
            /// selection. With no paper size chosen (Guid.Empty), both paths are offered and the
            /// path is set to Roll.
            /// </summary>
            public override QUARORIOPropertyItemCollection GetPaperPathes(object target, PropertyInfo property)
            {
                QUARORIOPropertyItemCollection ret = new QUARORIOPropertyItemCollection();

				if (Media.PaperSize == Guid.Empty)
				{
					ret.Add(Resources.PaperPath_Roll, PaperPath.Roll);
					ret.Add(Resources.PaperPath_Manual, PaperPath.ManualFeed);
					_paperPath = PaperPath.Roll;
				}
				else
				{
					// The paper pool, taken from the environment after a cast to the capabilities
					// interface, decides the case. A roll size allows only Roll; any other size
					// allows only ManualFeed, so the list then has exactly one entry.
					if (((PrinterFactoryUtil.IPrinterModelCapabilitiesEnvironment)base.Environment).PaperPool.IsPaperSizeRoll(Media.PaperSize))
					{
						// only roll
						ret.Add(Resources.PaperPath_Roll, PaperPath.Roll);
						_paperPath = PaperPath.Roll;
					}
					else
					{
						// only manual
						ret.Add(Resources.PaperPath_Manual, PaperPath.ManualFeed);
						_paperPath = PaperPath.ManualFeed;
					}
				}
                return ret;
            }        
        }
    }

    [QUARORIOLabelAttribute("Canon iPF 8300", ResourceType = typeof(Resources), SearchValue = "CanoniPF8300")]
    [QUARORIOIdAttribute("E690EFCD-0F07-414d-8C4C-96F081D7496C")]
    [QUARORIOLicenseAttribute(4509)]
    [QUARORIOImageAttribute("Canon_IPF8300")]
    class CanoniPF8300 : CanoniPF83x0Base
    {}


    [QUARORIOLabelAttribute("Canon iPF 8310", ResourceType = typeof(Resources), SearchValue = "CanoniPF8310")]
    [QUARORIOIdAttribute("511FDBDC-1047-40e9-8DD8-CC9C4309564D")]
    [QUARORIOLicenseAttribute(4510)]
    [QUARORIOImageAttribute("Canon_IPF8300")]
    internal class CanoniPF8310: CanoniPF83x0Base
    {}
}
