/*
 * Drives the update center wizard. The constructor picks a file load strategy from the update
 * source: OpenColor uses its own strategy, and directory or any other source uses the file
 * service. Init seeds a fresh model and the view, and UpdateModelFromView acts on the first
 * matching flag in the view's model. Search and install run on thread-pool threads against the
 * shared _model and push it back to the view when done, unless a cancel was recorded first.
 * Install reads _model.Result.Items, so it depends on an earlier search.
 */
using System;
using QUARORIO.CP.Controller;
using QUARORIO.CP.Dialogs.Interfaces;
using QUARORIO.CPTypes.Enums;
using QUARORIO.CPTypes.FileLoadService;

namespace QUARORIO.CP.Wizard.UpdateCenter
{
    public class UpdateCenterWizardController : Controller.DialogController, IUpdateCenterWizardController
    {
        #region private members

        /// <summary>
        /// Chosen once in the constructor and used for the default source, search, install and
        /// cancel.
        /// </summary>
        IFileLoadServiceStrategy _strategy;
        private UpdateCenterWizardModel _model;
        private IUpdateCenterWizardView _view;
        private UpdateSource _source;
        #endregion

        #region construction

        public UpdateCenterWizardController(Controller.ControllerFactory factory, UpdateSource source)
            : base(factory, DialogAccessLevel.EditRelevant, false)
        {
            // Kept because SetSources and ResetSources toggle the cloud source only for the
            // directory source.
            _source = source;
            switch (_source)
            {
                case UpdateSource.Directory:
                    _strategy = factory.CPSystem.EntityUpdate.FileLoadService.FileService;
                    break;
                case UpdateSource.OpenColor:
                    _strategy = factory.CPSystem.EntityUpdate.FileLoadService.OpenColor;
                    break;
                default:
                    _strategy = factory.CPSystem.EntityUpdate.FileLoadService.FileService;
                    break;
            }
        }

        #endregion

        #region IUpdateCenterWizardController members

        public UpdateSource Source
        {
            get { return _source; }
        }

        public void Init(IUpdateCenterWizardView view)
        {
            _model = new UpdateCenterWizardModel();
            _model.AutoInstallUpdates = false;
            // The strategy supplies the initial source text, which the view may later replace.
            _model.Source = _strategy.GetDefaultSource();
            _view = view;
            _view.Init(this);
            _view.UpdateViewFromModel(_model);
        }


        /// <summary>
        /// Applies the changes reported by the view to the model.
        /// </summary>
        /// <param name="model"></param>
        public void UpdateModelFromView(UpdateCenterWizardModel model)
        {           
            // The checks are exclusive and run in this order, so a model with both StartSearch and
            // Cancel set only starts a search.
            if (model.StartSearch)
            {
                // Clearing these before queuing means the view does not see a result or dialog
                // controller left over from an earlier search.
                _model.SelectUpdatesDialogController = null;
                _model.Result = null;
                System.Threading.ThreadPool.QueueUserWorkItem(new System.Threading.WaitCallback(StartCheckForSearchFolderContent));
            }
            else if (model.Cancel)
            {
                // Nothing here resets this flag, so later search or install results are stored but
                // not pushed to the view until Init builds a new model.
                _model.Cancel = true;
                _strategy.Cancel();
            }
            else if (model.CreateSelectUpdatesDialogController)
            {
                // A new controller each time, built with this controller's factory.
                _model.SelectUpdatesDialogController = new SelectUpdatesDialogController(Factory);
                _view.UpdateViewFromModel(_model);
            }
            else if (model.StartInstall)
            {
                System.Threading.ThreadPool.QueueUserWorkItem(new System.Threading.WaitCallback(StarInstallation));
            } 
            else if (!string.IsNullOrWhiteSpace(model.Source))
            {
                // Source and AutoInstallUpdates are copied only when no action flag is set, and a
                // blank source leaves the previous one in place.
                _model.Source = model.Source;                
            }
            else if (model.AutoInstallUpdates != null)
            {
                // Nullable; null leaves the previous setting unchanged.
                _model.AutoInstallUpdates = model.AutoInstallUpdates;
            }           
        }        

        private void StarInstallation(object context)
        {
            // Installs the selected items, or every found item when AutoInstallUpdates is true;
            // with three items and one selected, false installs one and true installs three.
            _model.InstallationResult = _strategy.InstallUpdates(
                _model.Result.Items.FindAll(x => x.IsSelected || (_model.AutoInstallUpdates == true)), InstallUpdatesProgressChanged);
            if (!_model.Cancel)
            {
                _view.UpdateViewFromModel(_model);
            }
        }

        private void StartCheckForSearchFolderContent(object context)
        {
            // For file updates the cloud source is skipped during the search only, and reset
            // afterwards, also when the search fails.
            SetSources();
            try
            {
                // Passing the event field hands over its delegate as it is at this moment, so
                // handlers added later do not get this search's progress.
                _model.Result = _strategy.SearchForUpdates(_model.Source, SearchForUpdatesProgressChanged);
            }
            catch (Exception exception)
            {
                // A failed search ends with its message, which the view shows on the last page.
                _model.Result = new SearchForUpdateResult(exception.Message);
            }
            finally
            {
                ResetSources();
            }
            // After a cancel, the result is still stored in _model, but the view is not updated.
            if (!_model.Cancel)
            {
                _view.UpdateViewFromModel(_model);
            }
        }

        private void ResetSources()
        {
            // Only the directory source touches the flag; the OpenColor strategy is left as is.
            if (_source == UpdateSource.Directory)
            {
                (_strategy as IFileLoadServiceFileStrategy).SkipAmazonS3CloudSource = false;
            }
        }

        private void SetSources()
        {
            if (_source == UpdateSource.Directory)
            {
                (_strategy as IFileLoadServiceFileStrategy).SkipAmazonS3CloudSource = true;
            }
        }


        /// <summary>
        /// Passed as a delegate to the strategy's search; InstallUpdatesProgressChanged plays the
        /// same role for installs.
        /// </summary>
        public event EventHandler<DownloadProgressChangedEventArgs> SearchForUpdatesProgressChanged;

        /// <summary>
        /// Gets or sets the Download progress update event handler.
        /// </summary>
        /// <value>The progress update event handler.</value>
        public event EventHandler<QUARORIO.CPTypes.FileLoadService.DownloadProgressChangedEventArgs> InstallUpdatesProgressChanged;
        #endregion
    }
}
