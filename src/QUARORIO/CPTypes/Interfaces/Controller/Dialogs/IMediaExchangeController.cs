namespace QUARORIO.CPTypes.Interfaces.Controller.Dialogs
{
    /// <summary>
    /// A controller used when media exchange needs to be initiated
    /// </summary>
    public interface IMediaExchangeController
    {
        /// <summary>
        /// This method assigns all null ruler targets in the background thread
        /// </summary>
        void UpdateAllMediaInBackground();

        /// <summary>
        /// Shows Media Exchange dialog
        /// </summary>
        void ShowDialog();
    }
}
