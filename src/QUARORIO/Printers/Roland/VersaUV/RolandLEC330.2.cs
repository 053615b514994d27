namespace QUARORIO.Printers.Roland.VersaUV
{
    using QUARORIO.PrnShared.Api.CpAction;
    using QUARORIO.PrnShared.Api.Capabilities;
    using QUARORIO.Tools.Attributes;
    using QUARORIO.Printers.Roland.Versa;
    using QUARORIO.Localized.Resources;
    using global::BasicTools.Logging;
    using QUARORIO.Tools.XML;
}
