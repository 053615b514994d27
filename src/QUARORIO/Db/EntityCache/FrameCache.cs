/*
 * Supplies frames to the entity cache. GetEntityXml reads a frame's XML through IDbGUI.ReadFrame.
 * GetEntityFromXml builds an IFrame from that XML through the job tree accessor. If either step
 * fails, the base EntityCache behaviour is used instead. Instances come only from Create, because
 * the constructor is private.
 */
using System;
using System.Runtime.InteropServices;
using BasicTools.Interfaces;
using QUARORIO.Caching.Interfaces;
using Caching = QUARORIO.Caching;

namespace QUARORIO.Db.EntityCache
{
    [ComVisible(false)]
    internal class FrameCache : Caching.EntityCache<IFrame>, Caching.IFrameCache
    {
        readonly IDbGUI _dbGUI;
        readonly IJobTreeAccessor _jobTreeAccessor;

        public static Caching.IFrameCache Create(IDbGUI db, IJobTreeAccessor jobTreeAccessor)
        {
            return new FrameCache(db, jobTreeAccessor);
        }

        private FrameCache(IDbGUI dbGUI, IJobTreeAccessor jobTreeAccessor)
            : base()
        {
            _dbGUI = dbGUI;
            _jobTreeAccessor = jobTreeAccessor;
        }

        protected override string GetEntityXml(Guid id)
        {
            // A false result from ReadFrame falls back to the base lookup, and frameXml is
            // ignored.
            return !_dbGUI.ReadFrame(id, out string frameXml) ? base.GetEntityXml(id) : frameXml;
        }

        protected override IFrame GetEntityFromXml(Guid id, string xml)
        {
            var res = _jobTreeAccessor.CreateFrame(xml, out IFrame frame);

            // A successful result with a null frame still falls back to the base conversion.
            return res.Succeeded && frame != null ? frame : base.GetEntityFromXml(id, xml);
        }
    }
}
