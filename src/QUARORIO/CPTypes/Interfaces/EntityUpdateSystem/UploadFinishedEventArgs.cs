/*
 * Event data for the upload of one container, covering finish, failure and progress changes. Each
 * class carries the container in a readonly field set at construction, and the progress class also
 * carries an integer percent.
 */
using System;
using QUARORIO.CPTypes.GalvaFen.DTO;

namespace QUARORIO.CPTypes.Interfaces.EntityUpdateSystem
{
    public class UploadFinishedEventArgs :EventArgs
    {
        public readonly DTOGalvaFenContainer UploadingContainer;

        public UploadFinishedEventArgs(DTOGalvaFenContainer uploadingContainer)
        {
            UploadingContainer = uploadingContainer;
        }
    }

    public class UploadFailedEventArgs:EventArgs
    {
        public readonly DTOGalvaFenContainer UploadingContainer;
        public UploadFailedEventArgs(DTOGalvaFenContainer uploadingContainer)
        {
            UploadingContainer = uploadingContainer;
        }
    }

    public class UploadProgressChangedEventArgs : EventArgs
    {
        public readonly DTOGalvaFenContainer UploadingContainer;
        /// <summary>
        /// Stored as given; the constructor does not limit it to the range 0 to 100.
        /// </summary>
        public readonly int ProgressPercent;

        public UploadProgressChangedEventArgs(int progressPercent, DTOGalvaFenContainer uploadingContainer)
        {
            ProgressPercent = progressPercent;
            UploadingContainer = uploadingContainer;
        }
    }
}
