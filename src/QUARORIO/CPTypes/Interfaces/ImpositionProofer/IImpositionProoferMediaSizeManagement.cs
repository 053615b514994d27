/*
 * Updates the paper width and height for a spooler. The settings are taken by ref, so the method
 * can assign to the caller's variable.
 */
using QUARORIO.CPTypes.PaperSettings;

namespace QUARORIO.CPTypes.Interfaces.ImpositionProofer
{
    public interface IImpositionProoferMediaSizeManagement
    {
        void Init(ISpoolerDocumentPropertiesPersistance spoolerDocumentPropertiesPersistance);
        bool UpdatePaperSizeWidthAndHeight(ref PaperSizeSettings paperSizeSettings, string spooler);
    }
}
