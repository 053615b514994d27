/*
 * A COM-visible IUnknown interface that reads patterns and the preview configuration as XML
 * through ref strings, and stores image previews, strip previews and strips.
 */
using System;
using System.Runtime.InteropServices;

namespace QUARORIO.Db
{
    [GuidAttribute("41FE8D75-3CED-4E53-B14B-86C7F925B7BC")]
    [ComVisibleAttribute(true)]
    [InterfaceTypeAttribute(ComInterfaceType.InterfaceIsIUnknown)]
    public interface IDbForHfTools
    {
        bool GetPatterns(ref string patternsXML);

        bool GetPreviewConfiguration(ref string previewConfigurationXml);

        bool SetPreview(Guid imageID, byte[] data, int size);

        bool SetStripPreview(Guid stripID, byte[] data, int size);

        bool SetStrips(string stripsXML);
    }
}
