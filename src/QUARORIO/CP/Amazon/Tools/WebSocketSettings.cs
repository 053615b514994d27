/*
 * Exposes the region and the two sync URIs from the service settings; the DocDb variant keeps the
 * region but substitutes the DocDb job and real-time URIs.
 */
namespace QUARORIO.CP.Amazon.Tools
{
    public class WebSocketSettings : IWebSocketSettings
    {
        protected AmazonServiceSettings _settings;

        public WebSocketSettings(AmazonServiceSettings settings)
        {
            _settings = settings;
        }

        public string AmazonRegion => _settings.AmazonRegion;

        /// <summary>
        /// Virtual so a subclass can supply a different endpoint from the same settings.
        /// </summary>
        public virtual string AmazonJobSyncUri => _settings.AmazonJobSyncUri;

        public virtual string AmazonRealTimeSyncUri => _settings.AmazonRealTimeSyncUri;
    }

    public class DocDbWebSocketSettings : WebSocketSettings
    {
        public DocDbWebSocketSettings(AmazonServiceSettings settings)
            : base(settings)
        {
        }

        public override string AmazonJobSyncUri => _settings.AmazonDocDbJobSyncUri;

        public override string AmazonRealTimeSyncUri => _settings.AmazonDocDbRealTimeSyncUri;
    }
}
