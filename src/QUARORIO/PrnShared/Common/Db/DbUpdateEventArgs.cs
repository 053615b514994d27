/*
 * Carries the data of a database update event: the event type, the affected ID and, optionally, a
 * job state. All three are fixed in the constructor and exposed read-only.
 */
using System;

using QUARORIO.BasicTypes.Interfaces;
using QUARORIO.PrnShared.Uitls;
using System.Data.SqlClient;
using BasicTools;
using BasicTools.Logging;
using static BasicTools.Logging.Logging;

namespace QUARORIO.PrnShared.Common.Db
{
    public class DbUpdateEventArgs : EventArgs
    {
        /// <summary>
        /// state defaults to Unspecified, so callers raising non-status events can leave it out.
        /// </summary>
        public DbUpdateEventArgs(DbUpdateEventType type, Guid id, EssentialJobInfo.States state = EssentialJobInfo.States.Unspecified)
        {
            _type = type;
            _id = id;
            _state = state;
        }

        public Guid ID { get { return _id; } }
        public DbUpdateEventType Type { get { return _type; } }

        /// <summary>
        /// Set only for status events; otherwise Unspecified.
        /// </summary>
        public EssentialJobInfo.States State { get => _state; }

        private Guid _id;
        private DbUpdateEventType _type;
        private EssentialJobInfo.States _state;
    }
}
