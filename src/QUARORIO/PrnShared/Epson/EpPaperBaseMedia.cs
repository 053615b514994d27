namespace QUARORIO.PrnShared.Epson
{
    /// <summary>
    /// Numbering starts at 1, so 0 is not a named base media.
    /// </summary>
    public enum EpPaperBaseMedia
    {
        AdhesiveVinyl = 1,
        Banner,
        Film,
        Canvas,
        Textile,
        Paper
    }
}
