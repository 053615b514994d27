/*
 * Fixed names shared across GalvaFen code: a hotfolder Guid and two folder names, one for
 * downloads and one for uploads.
 */
using System;

namespace QUARORIO.CPTypes.GalvaFen
{
    #region GalvaFen constants
    public static class GalvaFenConstants
    {
        #region Fields

        public static readonly Guid GalvaFenHotfolderId = new Guid("742c767e-30ad-4604-8803-495058cff85a");
        public static readonly string GalvaFenHotfolderPath = "GalvaFenDownloads";

        public static readonly string GalvaFenUploadPath = "GalvaFenUploads";
        #endregion
    }
    #endregion
}
