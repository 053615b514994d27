namespace QUARORIO.Printers
{
    /// <summary>
    /// Element names of the printer description XML: the printer-specific settings are kept
    /// under Extra|PrinterSpecifics.
    /// </summary>
    public static class BraraNexXmlDoc
    {
        public const string ExtraElement = "Extra";
        public const string PrinterSpecsElement = "PrinterSpecifics";
    }
}
