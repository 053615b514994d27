using System.Collections.Generic;
using QUARORIO.CP.Dialogs.Interfaces;

namespace QUARORIO.CP.Dialogs
{
    /// <summary>
    /// What the media exchange dialog hands to its controller: the user's action and the media it
    /// concerns (for a check change or the printer dialog, the one medium in Media[0]); the
    /// controller fills one with all media to show.
    /// </summary>
    public class MediaExchangeDialogModel : IMediaExchangeDialogModel
    {
        public enum ViewAction
        {
            CheckedChanged,
            RequestPrinterDialog,
            OK,
            Cancel
        }

        private readonly IList<IMediaExchangeListItem> _media = new List<IMediaExchangeListItem>();

        public MediaExchangeDialogModel()
        {
        }

        public MediaExchangeDialogModel(ViewAction action)
        {
            Action = action;
        }

        public ViewAction Action { get; private set; }

        public IList<IMediaExchangeListItem> Media
        {
            get { return _media; }
        }
    }
}
