namespace QUARORIO.CPTypes
{
    /// <summary>
    /// The file name of a calibration made by the wizards: printer, paper and calibration set,
    /// joined by underscores, with the extension of the profile kind. Callers replace the
    /// characters a file name may not hold.
    /// </summary>
    public static class GenerateCalibrationName
    {
        /// <param name="extension">With its leading dot, as Path.GetExtension gives it (".mx4").</param>
        public static string GetGenerateCalibrationName(string printerName, string mediaName, string caliSetName, string extension)
        {
            return string.Format("{0}_{1}_{2}{3}", printerName, mediaName, caliSetName, extension);
        }
    }
}
