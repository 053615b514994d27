namespace QUARORIO.CP.Printer
{
    /// <summary>
    /// Implemented by objects that need the media configuration while editing.
    /// </summary>
    public interface INeedsMediaConfigDuringEditing
    {
        /// <summary>
        /// Begins editing with the given media configuration.
        /// </summary>
        void Begin(PrinterBase.IMediaConfiguration mediaConfig);

        /// <summary>
        /// Ends editing.
        /// </summary>
        void End();
    }
}
