/*
 * Update-center wizard controller: it exposes the update source, binds a view through Init, copies
 * view state into the model, and raises separate progress events for searching and for installing.
 */
using System;
using QUARORIO.CPTypes.FileLoadService;

namespace QUARORIO.CP.Wizard.UpdateCenter
{
    public interface IUpdateCenterWizardController
    {
        UpdateSource Source { get; }
        void Init(IUpdateCenterWizardView view);

        void UpdateModelFromView(UpdateCenterWizardModel model);

        event EventHandler<DownloadProgressChangedEventArgs> SearchForUpdatesProgressChanged;

        event EventHandler<DownloadProgressChangedEventArgs> InstallUpdatesProgressChanged;
    }
}
