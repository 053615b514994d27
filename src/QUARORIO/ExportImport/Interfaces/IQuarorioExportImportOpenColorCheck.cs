/*
 * Checks open color standards on a list of images against an IStandardPool, for import and for
 * export. Each method takes a collectedErrors list from the caller to receive
 * QuarorioExportImportException entries. The export methods also take a jobChanged callback that
 * gets a message and its QuarorioExportImportMessageType.
 */
using System;
using System.Collections.Generic;
using QUARORIO.CP;
using QUARORIO.CPTypes.Enums;
using QUARORIO.CPTypes.ExportImport;
using QUARORIO.CPTypes.Interfaces;
using QUARORIO.CPTypes.System;

namespace QUARORIO.ExportImport.Interfaces
{
    public interface IQuarorioExportImportOpenColorCheck
    {
        void CheckOpenColorStandardForImport(IList<Caching.Interfaces.IImage> images, IList<QuarorioExportImportException> collectedErrors, bool isEmbeded, IStandardPool stdPool);

        void CheckOpenColorStandardForExport(IList<Caching.Interfaces.IImage> images, IList<QuarorioExportImportException> collectedErrors, bool isEmbeded, IStandardPool stdPool, Action<String, QuarorioExportImportMessageType> jobChanged);

        /// <summary>
        /// Unlike the two check methods, this one also receives the owning job and an IProgress,
        /// and returns a list of strings.
        /// </summary>
        List<String> UpdateOpenColorStandardForExport(Caching.Interfaces.IJob job, IList<Caching.Interfaces.IImage> images, IList<QuarorioExportImportException> collectedErrors, bool isEmbeded, IStandardPool stdPool, Action<String, QuarorioExportImportMessageType> jobChanged, IProgress taskFace);
    }
}
