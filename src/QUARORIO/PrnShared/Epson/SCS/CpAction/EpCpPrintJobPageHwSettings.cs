/*
 * An Epson subclass of the generic page hardware settings that adds no members.
 */
namespace QUARORIO.PrnShared.Epson.SCS.CpAction
{
    using QUARORIO.PrnShared.Common.CpAction;

    public class EpCpPrintJobPageHwSettings : CpPrintJobPageHwSettings
    {
    }
}
