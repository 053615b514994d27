using System;
using System.Collections.Generic;
using System.Windows.Forms;
using QUARORIO.CPTypes.System;
using QUARORIO.CP.GUIElements.WorkflowTab;

namespace QUARORIO.CP.GUIElements
{
    /// <summary>
    /// The details pane right of the main tabs. It shows one detail view at a time, the one that
    /// belongs to the selected tab or workflow cell. Views are built the first time they are asked
    /// for and kept; a type without a view leaves the pane empty.
    /// </summary>
    public class Details : UserControl
    {
        #region Fields
        private readonly Dictionary<GUIType, Control> _views = new Dictionary<GUIType, Control>();
        private Control _currentView;
        private IWorkflowOverViewSelection _wfCellSelectionMgr;
        #endregion

        #region Properties
        /// <summary>
        /// Cell selection of the workflow overview; the workflow cell views follow it. Set by
        /// GUIControling when the workflow tab is built, before any cell view is shown.
        /// </summary>
        public IWorkflowOverViewSelection WfCellSelectionMgr
        {
            get { return _wfCellSelectionMgr; }
            set { _wfCellSelectionMgr = value; }
        }
        #endregion

        #region Construction
        public Details()
        {
            this.Name = "Details";
        }
        #endregion

        #region Focus
        /// <summary>
        /// Brings the detail view of the given type to the front and hides the one shown before.
        /// </summary>
        public void FocusDetailsControl(GUIType guiType)
        {
            Control view = GetView(guiType);
            if (view == _currentView)
            {
                return;
            }

            SuspendLayout();
            if (_currentView != null)
            {
                _currentView.Visible = false;
            }

            _currentView = view;
            if (_currentView != null)
            {
                if (!Controls.Contains(_currentView))
                {
                    _currentView.Dock = DockStyle.Fill;
                    Controls.Add(_currentView);
                }
                _currentView.Visible = true;
                _currentView.BringToFront();
            }
            ResumeLayout();
        }

        private Control GetView(GUIType guiType)
        {
            // The job list and the history share the job details.
            if (guiType == GUIType.HistoryGUI)
            {
                guiType = GUIType.JobListGUI;
            }

            Control view;
            if (!_views.TryGetValue(guiType, out view))
            {
                view = CreateView(guiType);
                if (view != null)
                {
                    _views.Add(guiType, view);
                }
            }
            return view;
        }

        private Control CreateView(GUIType guiType)
        {
            ICPSystem cpSystem = Program._system;
            if (cpSystem == null)
            {
                return null;
            }

            switch (guiType)
            {
                case GUIType.JobListGUI:
                    return new JobDetails(cpSystem.SystemPools.SelectionPool, cpSystem, AppForm.Controling.MainCache);
                case GUIType.TreeMediaGUI:
                    return new MediaDetails(cpSystem);
                case GUIType.StripGUI:
                    return new StripDetails(cpSystem);
                case GUIType.SpotColorDetailViewer:
                    return new SpotColorDetails(cpSystem);
                case GUIType.NestGUI:
                    return new NestingDetails(cpSystem);
                case GUIType.StandardsGUI:
                    return new SystemStandardsFastArea(cpSystem);
                case GUIType.Hotfolder:
                    return new HotfolderFastArea(cpSystem);
                case GUIType.ThumbnailGUI:
                    return _wfCellSelectionMgr == null ? null : new FilesCellFastArea(cpSystem, _wfCellSelectionMgr);
                case GUIType.Recognised_File:
                    return _wfCellSelectionMgr == null ? null : new RecognisedFileFastArea(_wfCellSelectionMgr, cpSystem);
                case GUIType.Unrecognised_File:
                    return _wfCellSelectionMgr == null ? null : new UnrecognizedFilesFastArea(_wfCellSelectionMgr, cpSystem);
                default:
                    return null;
            }
        }
        #endregion
    }
}
