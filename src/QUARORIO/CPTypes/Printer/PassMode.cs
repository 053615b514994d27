namespace QUARORIO.CPTypes.Printer
{
    /// <summary>
    /// Pass mode numbers of a printer print mode (Canon IPF: ICnPrintMode.PassMode, a short).
    /// Pass8 is the value a dot placement accuracy mode carries (0x08); Pass1SF is the 1-pass
    /// mode with the SF bit (0x10) set.
    /// </summary>
    public static class PassMode
    {
        public const short Pass1 = 0x01;
        public const short Pass8 = 0x08;
        public const short Pass1SF = 0x11;
    }
}
