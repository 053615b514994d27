namespace QUARORIO.PrnShared.Canon
{
    /// <summary>
    /// Property grid category names of the Canon paper settings.
    /// </summary>
    public static class Consts
    {
        public const string DryingCategory = "Drying";
    }
}
