namespace QUARORIO.Printers.Mutoh.VJ
{
    /// <summary>
    /// Cleaning levels of the Mutoh VJ printers' print heads during printing, from the lightest
    /// to the strongest; the value is stored as the page's clean level.
    /// </summary>
    public enum CleaningStrength
    {
        CLEANING_BY_WIPING,
        QUICK_CLEANING,
        NORMAL_CLEANING,
        POWER_CLEANING
    }
}
