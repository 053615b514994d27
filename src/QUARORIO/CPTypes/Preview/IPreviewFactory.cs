/*
 * Creates preview objects. It makes a raw preview maker for an image page with RIP properties and
 * a frame tree preview item wired to a change handler and parent offsets. It also makes a label
 * preview bitmap, which may be null.
 */
using QUARORIO.CP.Preview;
using QUARORIO.Cache.Interface;
using QUARORIO.Caching.Interfaces;
using System;

namespace QUARORIO.CPTypes.Preview
{
    public interface IPreviewFactory
    {
        IRawPreviewMakerEx             CreateRawPreviewMaker(Guid imageID,string imageTreeXml, string pageNumber, bool saveInDb, IRipProperties ripProperties);
       

        IFrameTreePreviewItem          CreateFrameTreePreviewItem(IFrame frame, EventHandler<Caching.Controller.Preview.LayoutPreviewEventArgs> onChange, float parentX, float parentY);

        UniqueBitmap?                  GetLabelPreview(IJob job, IImage image, ILabel label, ILayout parentImageLayout, bool isJobLabel);
    }
}
