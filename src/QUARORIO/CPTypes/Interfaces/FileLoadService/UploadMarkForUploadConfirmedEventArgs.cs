/*
 * Event data carrying the list of containers marked for upload; the list is kept by reference and
 * handlers can replace it through the setter.
 */
using System;
using System.Collections.Generic;
using QUARORIO.CPTypes.GalvaFen.DTO;

namespace QUARORIO.CPTypes.Interfaces.FileLoadService
{
    public class UploadMarkForUploadConfirmedEventArgs : EventArgs
    {
        public UploadMarkForUploadConfirmedEventArgs(List<DTOGalvaFenContainer> markedForUpload)
        {
            MarkedForUpload = markedForUpload;
        }

        public List<DTOGalvaFenContainer> MarkedForUpload { get; set; }
    }
}
