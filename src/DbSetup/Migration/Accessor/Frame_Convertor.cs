/*
 * Replaces Data.SourceID inside the XML of frame entries through the base class's XML helpers, one
 * entry per Convert call. Check passes only when GetForIdWithinXml finds no entry that still
 * contains the source ID.
 */
using DbSetup.Migration.Controller;
using System;
using System.Collections.Generic;

namespace DbSetup.Migration.Accessor
{
    class Frame_Convertor : FrameImageXmlController
    {
        protected override bool Convert(Guid entry)
        {
            return ConvertIdWithinXml(entry);
        }

        protected override List<Guid> GetRelatedEntries()
        {
            return GetForIdWithinXml(Data.SourceID);
        }

        public override string ToString()
        {
            return "Convert Frame " + Data.Type;
        }

        public override bool Check()
        {
            return GetRelatedEntries().Count == 0;
        }
    }
}
