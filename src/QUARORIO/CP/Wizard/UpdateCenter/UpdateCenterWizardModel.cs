/*
 * Plain state holders for the update-center wizard and its select-updates dialog. They have
 * settable properties with no logic, carrying the search source, result and installation outcome,
 * and flags to start a search, start installation or cancel.
 */
using QUARORIO.CPTypes.FileLoadService;
using System.Collections.Generic;

namespace QUARORIO.CP.Wizard.UpdateCenter
{
    public class UpdateCenterWizardModel
    {
        public ISelectUpdatesDialogController SelectUpdatesDialogController { get; set; }

        public string InstallationResult { get; set; }

        /// <summary>
        /// The nullable bool leaves a third state, null, besides true and false.
        /// </summary>
        public bool? AutoInstallUpdates { get; set; }

        public string Source { get; set; }

        public SearchForUpdateResult Result { get; set; }

        public bool StartSearch { get; set; }

        public bool Cancel { get; set; }

        public bool CreateSelectUpdatesDialogController { get; set; }

        public bool StartInstall { get; set; }
    }

    public class SelectUpdatesDialogModel
    {
        public List<SelectUpdatesDialogItem> FileUpdateItems { get; set; }

        public bool Cancel { get; set; }

        public string Filter { get; set; }
    }
}
