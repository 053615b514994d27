using System;
using System.Linq;
using System.Runtime.InteropServices;

using QUARORIO.CP.SpotColors;
using QUARORIO.CPTypes.System;
using Caching = QUARORIO.Caching;

namespace QUARORIO.Db.EntityCache
{
    [ComVisible(false)]
    internal class SpotColorCache : Caching.EntityCache<SpotColor>
    {
        readonly IDbCommon _db;
        readonly ICaliContainerPool _caliContainerPool;

        public static SpotColorCache Create(IDbCommon db, ICaliContainerPool caliContainerPool)
        {
            return new SpotColorCache(db, caliContainerPool);
        }

        private SpotColorCache(IDbCommon db, ICaliContainerPool caliContainerPool)
            : base()
        {
            _db = db;
            _caliContainerPool = caliContainerPool;
        }

        /// <summary>
        /// Builds the spot color with all its details; XML that cannot be read gives null.
        /// </summary>
        protected override SpotColor GetEntityFromXml(Guid id, string xml)
        {
            var spotColor = new SpotColor();
            return spotColor.SetXML(xml, _caliContainerPool) ? spotColor : null;
        }

        /// <summary>
        /// The XML of the spot color with all details; an unknown ID uses the base XML.
        /// </summary>
        protected override string GetEntityXml(Guid id)
        {
            var spotColor = _db.GetSpotColor()?.FirstOrDefault(sc => sc.ID == id);
            return spotColor != null ? spotColor.GetXML(Guid.Empty) : base.GetEntityXml(id);
        }
    }
}
