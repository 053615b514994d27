namespace QUARORIO.PrnShared.Canon.Api
{
    /// <summary>
    /// Print quality
    /// </summary>
    public enum CnQuality : short
    {
        /// <summary>
        /// Values start at 1, so a default of 0 is not a named member.
        /// </summary>
        Draft = 1,
        Normal = 2,
        High = 3
    }
}
