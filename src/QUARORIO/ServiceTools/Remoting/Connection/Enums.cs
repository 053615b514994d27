/*
 * Defines the pipe response outcome and the action kinds for server, normalizer, parameter-cache
 * and preview calls.
 */
namespace QUARORIO.ServiceTools.Remoting.Connection
{
    public enum PipeResponseStatus
    {
        /// <summary>
        /// The pipe servers also report Success when a handler returns null; Failed carries the
        /// handler's exception message.
        /// </summary>
        Success,
        Failed
    }

    public enum ServerActionTypes
    {
        GetServerStatus,
        SetStatus,
        GetStatus,
        Run,
        Terminate,
        TakeOver,
        isAlive,
        LogIn,
        SignalPrinterChanges,
        LogOut
    }

    public enum ManualNormalizerActions
    {
        NormalizeJob,
        GetNormalizedFileFromCache,
        InsertFileInCache,
        GetTm2FolderPath
    }
    public enum FileGetParamCacheActions
    {
        StoreData,
        RemoveDataFromFile,
        TryGetData
    }
    public enum QUARORIOPreviewActions
    {
        GetPreviewInfo
    }
}
