/*
 * Shows and refreshes the backup-cleanup settings of the job elements selected in a dialog,
 * through a child parameters control. Init stores the dialog controller, and Activate and
 * DeActivate log the page in and out of that controller's GUI updater. UpdateData moves the
 * refresh onto the UI thread, reads the current selection, takes the first image child of each
 * selected element, and hands their parameter objects to the child control. Init must run before
 * Activate or DeActivate, because both use the stored controller without a null check.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using QUARORIO.CP.Boundaries;
using QUARORIO.CP.Validation;
using QUARORIO.Tools.Attributes;
using BasicTools.Help;
using QUARORIO.Tools.InvokeCheck;

namespace QUARORIO.CP.ImageFiles.Postprocessing
{
    [QUARORIOContextHelp("17")]
    public partial class CleanupBackupPage : UserControl, QUARORIO.Dialog.IControlExtender, IDialogControlInit<Caching.Interfaces.IJobElement>
    {
        #region fields

        private        bool                                        _readOnly;
        private        IDialogController<Caching.Interfaces.IJobElement> _dialogController;
        /// <summary>
        /// Holds the single group PageJobSettingsCleanupBackup added in the constructor; the
        /// property setter throws, so the list can only be changed through the returned reference.
        /// </summary>
        private        List<UpdateGroup>                           _groupIDList;
        private        Guid _controlID;

        #endregion

        #region public methods

        /// <summary>
        /// Setting this also sets the child control, so it only works after InitializeComponent has
        /// created that control.
        /// </summary>
        public bool ReadOnly
        {
            get => _readOnly;
            set
            {
                _readOnly                          = value;
                _cleanupBackupParamsControl.ReadOnly = value;
            }
        }

        #endregion

        #region private methods

        #endregion


        public static CleanupBackupPage Create()
        {
            return new CleanupBackupPage();
        }

        public CleanupBackupPage()
        {	
            InitializeComponent();

            _groupIDList                           = new List<UpdateGroup>();
            _groupIDList.Add                                        (UpdateGroup.PageJobSettingsCleanupBackup);

            // Every instance gets the same fixed ID, which ControlID returns to the controller.
            _controlID = new Guid("{5E7C7BF6-8A54-4f17-955E-6FD4ACF611C5}");
        }
		
        #region IDialogControlInit<IJobElement> Members

        public void Init(IDialogController<Caching.Interfaces.IJobElement> controller)
        {
            if(controller == null)
                throw new ArgumentNullException();

            // On re-initialisation the page logs out of the previous controller's updater first,
            // so it is not registered with two controllers.
            if(_dialogController != null)
                DeActivate();
            
            _dialogController = controller;
        }

        #endregion

        #region IControlExtender Members

        public void Activate()
        {
            _dialogController.GUIUpdater.LogIn(this);
            _dialogController.CPSystem.Revulytics.TrackEvent(Revulytics.EventGroup.Customize, Revulytics.EventName.CustomizeCleanupBackupPageOpen);
        }

        public void DeActivate()
        {
            _dialogController.GUIUpdater.LogOut(this);
        }

        public Guid ControlID
        {
            get { return _controlID; }
        }

        public List<UpdateGroup> GroupIDList { 
            get{
                return _groupIDList;
            } 
            set{
                throw new Exception("The method or operation is not implemented.");
            }
        }

        public bool UICheckerEnable
        {
            get
            {
                return false;
            }
            set{
                throw new Exception("The method or operation is not implemented.");
            }
        }

        /// <summary>
        /// The filter is ignored; every update refreshes the whole page.
        /// </summary>
        public void UpdateData(List<Guid> filter)
        {
            RefreshControls(this, new EventArgs());
        }

        #endregion

        private void RefreshControls(object sender, EventArgs e)
        {
            // Off the UI thread, BeginInvoke queues this same handler on the UI thread and returns
            // at once, without waiting for the refresh.
            if(InvokeCheck.InvokeRequiredShort(this) == true)
            {
                BeginInvoke(new EventHandler(RefreshControls), new object[] { sender, e });
                return;
            }

            RefreshCleanupBackupPage();
        }

        private void RefreshCleanupBackupPage()
        {
            IList<Caching.Interfaces.IJobElement> selection = GetSelection();

            // Null covers no controller, a failed selection query or an empty selection, and all
            // of them disable the page.
            if (selection == null)
            {
                Enabled = false;
                return;
            }

            IList<Caching.Interfaces.ICleanupBackupParams> cleanupBackupParamsList = new List<Caching.Interfaces.ICleanupBackupParams>();

            foreach (Caching.Interfaces.IJobElement selectedElem in selection)
            {
                Caching.Interfaces.IImage rootImage = GetRootImageFromFrame(selectedElem);

                // One selected element without an image child disables the page and skips the
                // child refresh, even if earlier elements matched; with three selected and the
                // second lacking an image, the one entry already collected is dropped.
                if (rootImage == null)
                {
                    Enabled = false;
                    return;
                }

                Enabled = true;
                cleanupBackupParamsList.Add(rootImage.ImageFileCleanupBackupParams);
            }

            // The list holds one parameter object per selected element, in selection order.
            _cleanupBackupParamsControl.RefreshControls(this, new CleanupBackupParamsEventArgs(cleanupBackupParamsList));
        }

        private IList<Caching.Interfaces.IJobElement> GetSelection()
        {
            if(_dialogController == null)
                return null;

            IList<Caching.Interfaces.IJobElement> selection = new List<Caching.Interfaces.IJobElement>();

            // The list is passed by ref, so the provider may replace it; its count is checked
            // after the call.
            if(!_dialogController.SelectionProvider.GetSelection(ref selection).Succeeded 
                || selection.Count == 0)
                return null;

            return selection;
        }

        /// <summary>
        /// Returns the first child that is an image and ignores any later ones; returns null if the
        /// element has no child list or no image child.
        /// </summary>
        private Caching.Interfaces.IImage GetRootImageFromFrame(Caching.Interfaces.IJobElement elem)
        {
            Caching.Interfaces.IChilds framesChilds = elem as Caching.Interfaces.IChilds;

            if (framesChilds == null)
            {
                return null;
            }
            
            foreach (Caching.Interfaces.IJobElement kidElem in framesChilds.ReadOnlyChildsList)
            {
                Caching.Interfaces.IImage rootImage = kidElem as Caching.Interfaces.IImage;

                if (rootImage != null)
                {
                    return rootImage;
                }
            }

            return null;
        }

        protected override bool ProcessCmdKey(ref Message msg, Keys keyData)
        {
            // F1 opens the context help for this page and is marked handled; other keys go to the
            // base handling.
            if (keyData == Keys.F1)
            {
                QuarorioRipHelp.Instance.ShowContextHelp(this, this);
                return true;
            }

            return base.ProcessCmdKey(ref msg, keyData);
        }
    }
}
