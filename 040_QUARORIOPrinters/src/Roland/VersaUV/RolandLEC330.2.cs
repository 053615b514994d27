namespace QUARORIO.Printers.Roland.VersaUV
{
    using QUARORIO.PrnShared.Api.CpAction;
    using QUARORIO.PrnShared.Api.Capabilities;
    using QUARORIO.PrnShared.Printers.Capabilities;
    using QUARORIO.Tools.Attributes;
    using QUARORIO.PrnShared.Printers;
    using QUARORIO.Printers.Roland.Versa;
    using QUARORIO.Localized.Resources;
    using QUARORIO.PrnShared.Api.CpAction.Exceptions;
    using BasicTools.Logging;
    using QUARORIO.Tools.XML;
}
