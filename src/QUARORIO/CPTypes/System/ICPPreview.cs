/*
 * Handles previews for images and frames: it creates or starts preview makers and resets, stores
 * or reads back per-image preview bytes together with an explicit size.
 */
using QUARORIO.Caching.Interfaces;
using QUARORIO.CPTypes.QuarorioResult;
using QUARORIO.CPTypes.Preview;
using System;
using System.Collections.Generic;

namespace QUARORIO.CPTypes.System
{
    public interface ICPPreview
    {
        IRawPreviewMaker CreateRawPreviewMaker(Guid imageID, string imageXML, string pageNumber);

        IQuarorioResult StartImagePreviewMaker(List<IJob> jobs);

        IQuarorioResult StartFramePreviewMakwer(IFrame frame);

        bool ResetPreview(Guid imageID);

        bool SetPreview(Guid imageId, byte[] data, int size);

        /// <summary>
        /// Hands back both the bytes and the size through out parameters, with a bool beside them.
        /// </summary>
        bool GetPreview(Guid id, out byte[] data, out int size);
    }
}
