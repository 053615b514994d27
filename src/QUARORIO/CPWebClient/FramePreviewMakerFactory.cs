using QUARORIO.CPTypes.CPWebClient;

namespace QUARORIO.CPWebClient
{
    /// <summary>
    /// The factory the web job previews create their frame preview makers with.
    /// </summary>
    public static class FramePreviewMakerFactory
    {
        private static readonly IFramePreviewMakerFactory s_factory = new PreviewMakerFactory();

        public static IFramePreviewMakerFactory Factory
        {
            get { return s_factory; }
        }
    }
}
