/*
 * Declares two preview contracts: IReadPreview, whose methods return int and hand image bytes out,
 * and IPreview, which builds RGB previews from soft-proof and image-tree XML and reports through
 * IQuarorioResult.
 */
using QUARORIO.Cache.Interface;
using QUARORIO.CPTypes.QuarorioResult;
using System.Drawing;
using Types = QUARORIO.CPTypes.Types;
using System;
using System.Runtime.InteropServices;

namespace QUARORIO.Caching.Interfaces
{
    /// <summary>
    /// The Guid and the IUnknown interface type set this interface's COM identity and method
    /// layout, so changing or reordering its four methods changes the binary contract seen by COM
    /// clients.
    /// </summary>
    [Guid("37895A01-87E8-4994-94FA-923CD82B9070")]
    [InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
    [ComVisible(true)]
    public interface IReadPreview
    {
        int GetPreviewDirect(string previewXML, out byte[] outArray);
        int InitOneBitPreview(string filepathname);
        int GetNextOneBitPreviewCrop(out byte[] preview, out byte[] heavyPoints);
        int FreeOnebitPreview();
    }

    public interface IPreview
    {
        IQuarorioResult GetImageRGBPreview(string softProofXML, string imageTreeXML, RotateFlipType rotateFlip, Size finalSize, PreviewPartCreatedDelegate onReady, bool highPriority, bool isPureImagePreview);
        void InitPreview(byte[] inRawImage);
        IQuarorioResult InitPreview(Guid id, global::QUARORIO.CPTypes.Types.FrameType frameType);
        /// <summary>
        /// Takes a PreviewPartCreatedDelegate, the same type GetImageRGBPreview receives as
        /// onReady, and returns a bool.
        /// </summary>
        bool CancelPreviewRequest(PreviewPartCreatedDelegate onReady);
        IQuarorioResult Clear();
    }
}
