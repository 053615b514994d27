/*
 * A raw preview maker runs either with a given async manager and database or with no arguments.
 * The extended form adds an item ID, its image tree XML and an event raised when the preview
 * finishes.
 */
using QUARORIO.CP.Asynchronous;
using QUARORIO.CP.Printer;
using QUARORIO.CPTypes.Asynchronous;
using QUARORIO.CPTypes.QuarorioResult;
using QUARORIO.CPTypes.ColorProcessing;
using QUARORIO.CPTypes.Image;
using QUARORIO.Caching.Interfaces;
using QUARORIO.Db;

namespace QUARORIO.CPTypes.Preview
{
    public interface IRawPreviewMaker
    {
        IQuarorioResult Run(ISyncAsyncManager asyncManager,IDbCommon db );
        IQuarorioResult Run( );
    }
    
    public interface IRawPreviewMakerEx : IRawPreviewMaker
    {
        event RawPreviewEventAsync OnPreviewFinished;
        int ItemID { get;}
        string ImageTreeXml { get; set; } 

    }
}
