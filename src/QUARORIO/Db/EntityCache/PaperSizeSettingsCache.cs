/*
 * Entity cache for paper size settings. GetEntityXml fetches the settings by id through IDbGUI and
 * serializes them back to XML. GetEntityFromXml builds a fresh PaperSizeSettings from that XML
 * with LoadFromXml.
 */
using System;
using System.Runtime.InteropServices;

using QUARORIO.CPTypes.PaperSettings;
using Caching = QUARORIO.Caching;

namespace QUARORIO.Db.EntityCache
{
    [ComVisible(false)]
    internal class PaperSizeSettingsCache : Caching.EntityCache<PaperSizeSettings>
    {
        readonly IDbGUI _dbGUI;

        public static PaperSizeSettingsCache Create(IDbGUI dbGUI)
        {
            return new PaperSizeSettingsCache(dbGUI);
        }

        private PaperSizeSettingsCache(IDbGUI dbGUI)
            : base()
        {
            _dbGUI = dbGUI;
        }

        protected override PaperSizeSettings GetEntityFromXml(Guid id, string xml)
        {
            var pss = new PaperSizeSettings();
            pss.LoadFromXml(xml);
            return pss;
        }

        protected override string GetEntityXml(Guid id)
        {
            var paperSizeSettings = _dbGUI.GetPaperSizeById(id);
            // An unknown id, where GetPaperSizeById returns null, falls back to the base lookup.
            return paperSizeSettings != null ? paperSizeSettings.GetXml() : base.GetEntityXml(id);
        }
    }
}
