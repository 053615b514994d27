namespace QUARORIO.CP.Amazon.Interfaces
{
    /// <summary>
    /// Cloud options read from the application settings.
    /// </summary>
    public class PropertyManager : IPropertyManager
    {
        public bool ShouldEnableCloudChannelMapping
        {
            get { return QUARORIO.CP.Properties.Settings.Default.ShouldEnableCloudChannelMapping; }
        }
    }
}
