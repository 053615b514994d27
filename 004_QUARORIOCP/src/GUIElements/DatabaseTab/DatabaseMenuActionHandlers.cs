using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Forms;
using QUARORIO.CP.CaliContainers;
using QUARORIO.CP.Controller;
using QUARORIO.CP.DatabaseTab;
using QUARORIO.CP.Dialogs;
using QUARORIO.CPTypes.Interfaces;
using QUARORIO.CPTypes.PaperSettings;
using QUARORIO.CPTypes.System;

namespace QUARORIO.CP.GUIElements.DatabaseTab
{
    /// <summary>
    /// Commands of the database tab toolbar: expand and collapse the active page, and remove the
    /// selected media, calibration sets, standards or spot colours (items that come with the
    /// product are deactivated instead). The commands work on the selection handed in through
    /// Selected.
    /// </summary>
    public class DatabaseMenuActionHandlers
    {
        #region Constants
        private const string DATABASE_EXPAND_STR = "Database.Expand";
        private const string DATABASE_COLLAPSE_STR = "Database.Collapse";
        private const string DATABASE_REMOVE_STR = "Database.Remove";
        #endregion

        #region Fields
        private ControllerFactory _controller;
        private DatabaseTabPage _standardsPage;
        private DatabaseTabPage _spotColorsPage;
        private IList<HierarchicalDataNode> _selected = new List<HierarchicalDataNode>();
        #endregion

        /// <summary>
        /// The nodes selected on the active page.
        /// </summary>
        public IList<HierarchicalDataNode> Selected
        {
            get { return _selected; }
            set { _selected = value ?? new List<HierarchicalDataNode>(); }
        }

        public void Init(ControllerFactory controller, DatabaseTabPage standardsPage, DatabaseTabPage spotColorsPage)
        {
            _controller = controller;
            _standardsPage = standardsPage;
            _spotColorsPage = spotColorsPage;

            IMenuController menu = controller.MenuController;
            menu.RegisterForExecuteCommand(DATABASE_EXPAND_STR, OnExpand);
            menu.RegisterForExecuteCommand(DATABASE_COLLAPSE_STR, OnCollapse);
            menu.RegisterForExecuteCommand(DATABASE_REMOVE_STR, OnRemove);
            menu.RegisterForUpdateUI(DATABASE_EXPAND_STR, UpdateExpandCollapse);
            menu.RegisterForUpdateUI(DATABASE_COLLAPSE_STR, UpdateExpandCollapse);
            menu.RegisterForUpdateUI(DATABASE_REMOVE_STR, UpdateRemove);
        }

        /// <summary>
        /// Drops selected nodes that are no longer part of the active page.
        /// </summary>
        public void SelectionChanged()
        {
            _selected = _selected.Where(n => n != null && !(n is AddMoreNode)).ToList();
        }

        private DatabaseTabPage ActivePage
        {
            get
            {
                if (_standardsPage != null && _standardsPage.Active)
                {
                    return _standardsPage;
                }
                if (_spotColorsPage != null && _spotColorsPage.Active)
                {
                    return _spotColorsPage;
                }
                return null;
            }
        }

        #region Expand / collapse
        private void UpdateExpandCollapse(UpdateUIStruct uiStruct)
        {
            uiStruct.Enabled = ActivePage != null;
        }

        private void OnExpand(object sender, EventArgs e)
        {
            DatabaseTabPage page = ActivePage;
            if (page != null)
            {
                page.ExpandCollapseAll(true);
            }
        }

        private void OnCollapse(object sender, EventArgs e)
        {
            DatabaseTabPage page = ActivePage;
            if (page != null)
            {
                page.ExpandCollapseAll(false);
            }
        }
        #endregion

        #region Remove
        /// <summary>
        /// Admin mode only, and only for one kind of node: media, calibration sets, standards or
        /// spot colours. Printer types are removed on the output tab.
        /// </summary>
        private void UpdateRemove(UpdateUIStruct uiStruct)
        {
            uiStruct.Enabled = ActivePage != null && _controller.CPSystem.AdminMode && _selected.Count > 0
                && !(_selected[0] is PrinterNode)
                && _selected.All(n => n.GetType() == _selected[0].GetType() && n.Tag != null);
        }

        private void OnRemove(object sender, EventArgs e)
        {
            UpdateUIStruct check = new UpdateUIStruct(false, false, string.Empty);
            UpdateRemove(check);
            if (!check.Enabled)
            {
                return;
            }

            List<HierarchicalDataNode> nodes = new List<HierarchicalDataNode>(_selected);
            IWin32Window owner = Form.ActiveForm;
            ICPSystemPools pools = _controller.CPSystem.SystemPools;

            // The removal runs on a worker task so that the marquee progress dialog can show.
            Task removeTask = new Task(() =>
            {
                List<Guid> removedItemIds = new List<Guid>();
                if (nodes[0] is MediaNode)
                {
                    List<PaperTypeClass> papers = nodes.Select(n => pools.PaperPool.GetPaperType(n.Tag.ID)).Where(p => p != null).Distinct().ToList();
                    RemoveItemsActionHandler.RemoveDeactivateMedia(_controller, new ProgressDialog(ProgressBarStyle.Marquee, false), new QuarorioShowReferencesDialog(), owner,
                        papers.Where(p => p.Creator == Guid.Empty || p.Creator == PaperTypeClass.QuarorioCreatorID).ToList(),
                        papers.Where(p => p.Creator != Guid.Empty && p.Creator != PaperTypeClass.QuarorioCreatorID).ToList(),
                        ref removedItemIds);
                }
                else if (nodes[0] is CaliSetNode)
                {
                    List<CaliContainer> caliSets = nodes.Select(n => pools.CaliContainers.Get(n.Tag.ID)).Where(c => c != null).Distinct().ToList();
                    RemoveItemsActionHandler.RemoveDeactivateCaliSets(_controller, new ProgressDialog(ProgressBarStyle.Marquee, false), new QuarorioShowReferencesDialog(), owner,
                        caliSets.Where(c => c.IsQUARORIOCaliContainer).ToList(),
                        caliSets.Where(c => !c.IsQUARORIOCaliContainer).ToList(),
                        ref removedItemIds);
                }
                else
                {
                    List<IDetail> details = nodes.Select(n => n is StandardNode
                            ? (IDetail)pools.StdPool.GetDetail(n.Tag.ID2)
                            : (IDetail)pools.SpotColorPool.GetDetail(n.Tag.ID2))
                        .Where(d => d != null).Distinct().ToList();
                    RemoveItemsActionHandler.RemoveDeactivateDetails(_controller, new ProgressDialog(ProgressBarStyle.Marquee, false), new QuarorioShowReferencesDialog(), owner,
                        details.Where(d => d.IsQUARORIO).ToList(),
                        details.Where(d => !d.IsQUARORIO).ToList(),
                        ref removedItemIds, null, null, null, true);
                }
            });
            removeTask.Start();
        }
        #endregion
    }
}
