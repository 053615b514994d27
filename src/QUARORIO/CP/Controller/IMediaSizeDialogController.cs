/*
 * Declares a dialog controller that switches the media size by Guid and adds paper size settings,
 * returning a string.
 */
using QUARORIO.CPTypes.PaperSettings;
using System;
using QUARORIO.CP.Dialogs.Interfaces;

namespace QUARORIO.CP.Controller
{
    public interface IMediaSizeDialogController : IDialogController
    {
        void UpdateMediaSizes(Guid newSize);
        string AddPaperSizeSettings(PaperSizeSettings sizeSettings);
    }
}
