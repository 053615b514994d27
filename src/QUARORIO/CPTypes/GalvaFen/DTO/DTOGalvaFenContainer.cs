/*
 * Adds a container id to the shared item fields of id, name, attribute, checksum and version.
 */
using System;

namespace QUARORIO.CPTypes.GalvaFen.DTO
{
    public class DTOGalvaFenContainer : DTOGalvaFenItem
    {
        private Guid _containerId;
        public Guid ContainerId
        {
            get { return _containerId; }
            set { _containerId = value; }
        }
    }
}
