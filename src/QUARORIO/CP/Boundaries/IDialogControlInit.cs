namespace QUARORIO.CP.Boundaries
{
    /// <summary>
    /// A dialog page: Init hands it the dialog's controller once; Activate logs it in to the
    /// controller's GUIUpdater while it is shown, DeActivate logs it out again.
    /// </summary>
    public interface IDialogControlInit<ItemType>
    {
        void Init(IDialogController<ItemType> controller);

        void Activate();

        void DeActivate();
    }
}
