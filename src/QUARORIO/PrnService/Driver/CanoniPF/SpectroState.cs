namespace QUARORIO.PrnService.Driver.CanoniPF
{
    /// <summary>
    /// Whether the printer's built-in spectrophotometer can be used.
    /// </summary>
    public enum SpectroState : int
    {
        Unavailable = 0,
        Available = 1
    }
}
