using QUARORIO.UIErrorUpdater;

namespace QUARORIO.CP.Boundaries
{
    /// <summary>
    /// The dialog as its controller sees it: told when the data is loaded and the initialisation
    /// ends, around each processing run, and asked to act on an error the user picked.
    /// </summary>
    public interface IDialogAccess<ItemType>
    {
        bool ExecuteErrorAction(IError<ItemType> anError);

        void DataLoaded();

        void InitializationEnd();

        void StartProcessing();

        void EndProcessing();
    }
}
