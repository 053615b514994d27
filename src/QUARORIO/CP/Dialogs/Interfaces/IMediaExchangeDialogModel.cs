/*
 * Model for the media exchange dialog, exposing a ViewAction and a list of IMediaExchangeListItem.
 */
using System.Collections.Generic;

namespace QUARORIO.CP.Dialogs.Interfaces
{
    public interface IMediaExchangeDialogModel
    {
        MediaExchangeDialogModel.ViewAction Action { get; }
        IList<IMediaExchangeListItem> Media { get; }
    }
}
