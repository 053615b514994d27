namespace QUARORIO.PrnService.Driver.CanoniPF
{
    /// <summary>
    /// Operating mode of the printer's built-in spectrophotometer.
    /// </summary>
    public enum SpectroMode : int
    {
        SPECTRO_OFF = 0,
        SPECTRO_ON = 1,
        SPECTRO_READY = 2
    }
}
