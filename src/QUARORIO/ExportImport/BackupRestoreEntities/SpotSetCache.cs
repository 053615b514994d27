/*
 * Plain mutable record that pairs a printer Guid and a calibration Guid with a list of
 * ISpotSetItem entries.
 */
using System;
using System.Collections.Generic;
using QUARORIO.CP.SpotColors;

namespace QUARORIO.ExportImport.BackupRestoreEntities
{
    public class SpotSetCache
    {
        private Guid _printerId;
        private Guid _caliId;
        List<ISpotSetItem> _spotList;

        /// <summary>
        /// The parameterless constructor leaves both ids as Guid.Empty and SpotList null, so
        /// SpotList must be assigned before anyone adds to it.
        /// </summary>
        public SpotSetCache() { }
        public SpotSetCache(Guid printerId, Guid caliId)
        {
            _printerId = printerId;
            _caliId = caliId;
            _spotList = new List<ISpotSetItem>();
        }

        public Guid PrinterId { get { return _printerId; } set { _printerId = value; } }
        public Guid CaliId { get { return _caliId; } set { _caliId = value; } }
        public List<ISpotSetItem> SpotList { get { return _spotList; } set { _spotList = value; } }
    }
}
