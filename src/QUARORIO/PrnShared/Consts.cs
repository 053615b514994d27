namespace QUARORIO.PrnShared
{
    /// <summary>
    /// Property grid category names of the printer settings (paper and page settings).
    /// </summary>
    public static class Consts
    {
        public const string General = "General";
        public const string Print = "Print";
        public const string Drying = "Drying";
    }
}
