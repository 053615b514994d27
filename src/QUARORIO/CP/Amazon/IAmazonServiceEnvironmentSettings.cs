namespace QUARORIO.CP.Amazon
{
    /// <summary>
    /// Marks the settings of a cloud service that follow the configured stage (WebPortalMode)
    /// and are read again when it changes.
    /// </summary>
    public interface IAmazonServiceEnvironmentSettings
    {
    }
}
