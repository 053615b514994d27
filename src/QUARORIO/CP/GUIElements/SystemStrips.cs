/*
 * Shows the system's control strips in a details list and runs the strip commands on it: add, TD
 * add, edit, dot-proof strip, delete, import, export and preview replacement. Init must run first,
 * because it stores the ICPSystem that most methods read their pools from, creates the toolbar,
 * fills and sorts the list, and registers the command and update-UI handlers with MenuControl.
 * Each change made through a dialog ends, where needed, by rebuilding the strip cache and calling
 * ReloadStripsWithSort, which rebuilds the rows, keeps the selection by strip ID and refreshes
 * grouping and button states. Selection is published to the shared selection pool, and a timer
 * delays publishing a cleared selection so that moving from one row to another does not publish an
 * empty one in between.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.Drawing;
using System.Windows.Forms;

using QUARORIO.GUITools.ListView;
using QUARORIO.Dialogs.CaliWizard;
using static QUARORIO.CP.AppForm;
using QUARORIO.CP.Dialogs;
using QUARORIO.CP.ExportImportGUI.General;
using QUARORIO.CP.Strip;
using QUARORIO.CP.Strip.StripsTD;
using QUARORIO.CP.Strips.StripsTD;
using QUARORIO.CP.Strip.StripTD;
using QUARORIO.CP.Strips;
using QUARORIO.CPTypes.CustomStrip4PrinterMeasureDevice;
using QUARORIO.CPTypes.Strip;
using QUARORIO.CPTypes.EntityChange;
using QUARORIO.CPTypes.Interfaces.ExportImport;
using QUARORIO.CPTypes.System;
using QUARORIO.Localized.Resources.Properties;
using QUARORIO.Selection;


using QUARORIO.Tools.Attributes;
using BasicTools.Help;
using BasicTools.Logging;
using System.Diagnostics.CodeAnalysis;
using QUARORIO.CPTypes.Comparers;
using QUARORIO.CPTypes;
using QUARORIO.CPTypes.Types;
using QUARORIO.Colors;
using QUARORIO.Shared.Tools.Net.Email;


namespace QUARORIO.CP.GUIElements
{
    /// <summary>
    /// Gives the control a context help id; the same id string is also set on the import and export
    /// dialogs below.
    /// </summary>
    [QUARORIOContextHelp("61")]
    public class SystemStrips : UserControl, IOutputTabPage
    {
        #region "Constructor"

        /// <summary>
        /// Sets the control's background before InitializeComponent and the list colors after it,
        /// because lstViewStrips only exists once InitializeComponent has created it.
        /// </summary>
        public SystemStrips()
        {
            BackColor = Color.White;
            InitializeComponent();

            lstViewStrips.BackColor = Color.White;
            lstViewStrips.ForeColor = Color.Black;
        }

        #endregion

        #region "Members"

        /// <summary>
        /// Text written to the trace log when the selection pool hands back no publisher for
        /// strips.
        /// </summary>
        const string NO_SELECTION_MANAGER_INTERNAL_STR = "No Strips Selectioner available";

        /// <summary>
        /// Starts true; only assignments made through the Active setter trigger a reload.
        /// </summary>
        private bool _active = true;

        // Internal Constant STRINGS
        const string STRIPS_ADD_STR 		   = "Strips.Add";
        /// <summary>
        /// These command ids are the keys shared by InitStripsMenuHandlers, the
        /// MenuControl.UpdateUI calls in EnableDisableStripsButtons and the double-click handler,
        /// so a command and its enable check must use the same string.
        /// </summary>
        const string STRIPS_EDIT_CONTROL_STRIP = "Strips.EditControlStrip";
        const string STRIPS_ADD_CUSTOM_DP_STR  = "Strips.NewDotProofStrip";
        const string STRIPS_REMOVE_STR 		   = "Strips.Remove";
        const string STRIPS_EDIT_STR   		   = "Strips.Edit";
        const string STRIPS_EXPORT_STR 		   = "Strips.Export";
        const string STRIPS_IMPORT_STR         = "Strips.Import";
        const string STRIPS_ADD_TD_STR = "Strips.AddTD";

        /// <summary>
        /// GetStrip prepends this declaration to the stored strip description to form the text used
        /// for export and for the preview check.
        /// </summary>
        const string XML_HEADER_STR = @"<?xml version=""1.0"" encoding=""utf-16""?>";

        /// <summary>
        /// Used as the export default extension and in the open and save filters, which take the
        /// form "label (*.strip)|*.strip".
        /// </summary>
        const string STRIP_EXTENSION_STR = ".strip";
        const string QUARORIO_FILE_EXTENSION = ".quarorio";

        /// <summary>
        /// Set by Init; until then any method that reads the pools fails on null, which
        /// ReloadAfterFocused catches.
        /// </summary>
        ICPSystem _cpSystem = null;

        /// <summary>
        /// Created in Init; EnableDisableStripsButtons casts it to SystemStripsToolbar to set the
        /// button states.
        /// </summary>
        UserControl _toolBar = null;

        //
        //  For use with the selection manager....
        //
        private ISelectionPublish<SelectionItem> _PublishStrip = null;

        # endregion

        #region "Properties"

        /// <summary>
        /// Setting Active to true, even when it already is true, runs ReloadAfterFocused so that
        /// the list catches up with the strip pool.
        /// </summary>
        public bool Active
        {
            get
            {
                return _active;
            }
            set
            {
                _active = value;

                if ( _active )
                    this.ReloadAfterFocused();

            }
        }

        /// <summary>
        /// Exposes the toolbar created in Init; it is null before Init runs.
        /// </summary>
        public UserControl ToolBar
        {
            get
            {
                return _toolBar;
            }
        }

        #endregion

        #region Public Methods
        //
        //  THe SELECTION PUBLISH METHOD
        //
        //  Publish the currently selected strip to the shared selection pool
        //  so that other interested components can follow the selection.
        //  An empty selection is published when no strip is selected.
        // 

        private void SwitchStripDetails()
        {
            // Only the first selected row is published, even when several are selected; a row
            // without a tag leaves the ID empty and so leads to a deselection.
            Guid selStripID = Guid.Empty;

            if (lstViewStrips.SelectedItems.Count > 0)
            {
                TagInfo tagInfo = (TagInfo)lstViewStrips.SelectedItems[0].Tag;
                if (tagInfo != null)
                {
                    selStripID = tagInfo.ID;
                }
            }

            // The publisher is fetched lazily on first use and reused afterwards; _cpSystem must
            // already be set by Init.
            if (_PublishStrip == null)
            {
                // We create our publisher interface this time....
                ISelectionPool pool = _cpSystem.SystemPools.SelectionPool;
                _PublishStrip = pool.Publish(SelectableType.Strip);
            }

            // If the pool returned no publisher, the error is traced and nothing is published;
            // because the field stays null, the next call asks the pool again.
            if (_PublishStrip == null)
            {
                System.Diagnostics.Trace.TraceError(String.Format("{0}: {1}: {2}", this.GetType().ToString(), "SwitchStripDetails", NO_SELECTION_MANAGER_INTERNAL_STR));
                return;
            }

            List<SelectionItem> items = new List<SelectionItem>();

            if (selStripID != Guid.Empty)
            {
                items.Add(new SelectionItem(selStripID, SelectableType.Strip));
                // A real selection replaces the previous one.
                _PublishStrip.SetSelection(items, isSelected: true, deselectPrevious: true);
            }
            else
            {
                // An empty selection is published as a deselection, so listeners also learn
                // that nothing is selected.
                _PublishStrip.DeselectAll();
            }
        }

        //
        //  INIT
        //
        //  THis Worker method is called after the selection Mgr is created
        //  We must let the user conttrol toolbar know about this so that it can
        //  register its events for anything it might create including the menus
        //  too....
        // 
        public void Init(ICPSystem cpSystem)
        {
            // Must be stored first: InitStripsPage and everything it calls read the pools through
            // this field.
            _cpSystem = cpSystem;

            // The toolbar has to exist before InitStripsPage, because EnableDisableStripsButtons,
            // called at its end, casts ToolBar and sets its properties.
            _toolBar = new SystemStripsToolbar();
            _toolBar.TabStop = false;
            
            this.InitStripsPage();

            this.InitStripsMenuHandlers();

            // Re-evaluates the button states whenever the user mode changes, since Add and Import
            // depend on AdminMode; Exit removes this subscription again.
            QUARORIO.CP.AppForm.MenuActionHandler.OnUserModeChanged += this.EnableDisableStripsButtons;

            // Set context menu on ListViews
            lstViewStrips.ContextMenuStrip = Controling.Main.StripsContextMenu;
            ListViewHelper.EnableDoubleBuffer(lstViewStrips);
            TabStop  = false;
        }
        # endregion

        #region Exit

        //
        //  Exit
        //
        //  Later on we may need to do any clean up for our page exit...
        // 
        public void Exit()
        {
            // Without this removal the event source keeps a reference to this control and keeps
            // calling EnableDisableStripsButtons on it.
            QUARORIO.CP.AppForm.MenuActionHandler.OnUserModeChanged -= this.EnableDisableStripsButtons;
        }

        #endregion


        #region "Strips"

        /// <summary>
        /// Fills the list, then simulates a click on column 0 so that a sorter exists; on the first
        /// call there is no sorter yet, so the list is sorted ascending by name and grouped.
        /// </summary>
        public void InitStripsPage()
        {
            ReloadStrips();
            OnStripsColumnClick(this, new ColumnClickEventArgs(0));  // Column = 0 means Strip Name

            // The blank timer's Tick is wired here rather than in InitializeComponent; Dispose
            // removes it again.
            timerStripsBlank.Tick += new EventHandler(TimerStripsBlankTick);

            EnableDisableStripsButtons();
        }

        /// <summary>
        /// Enables/Disables menus and buttons of strips tool bar 
        /// </summary>
        private void EnableDisableStripsButtons()
        {
            // The three menu flags come from MenuControl.UpdateUI for those command ids; the same
            // struct object is passed to each call, and its Enabled value is read right after each
            // one.
            bool isRemoveEnabled = false;
            bool isExportEnabled = false;
            bool isEditEnabled = false;

            // Strip Menu
            UpdateUIStruct updateUIStruct = new UpdateUIStruct(false, false, string.Empty);

            MenuControl.UpdateUI(STRIPS_REMOVE_STR, updateUIStruct);
            isRemoveEnabled = updateUIStruct.Enabled;

            MenuControl.UpdateUI(STRIPS_EXPORT_STR, updateUIStruct);
            isExportEnabled = updateUIStruct.Enabled;

            MenuControl.UpdateUI(STRIPS_EDIT_STR, updateUIStruct);
            isEditEnabled = updateUIStruct.Enabled;

            // Strip Buttons

            SystemStripsToolbar tool = ToolBar  as SystemStripsToolbar;

            // Import and Add depend only on admin mode, not on the selection.
            tool.ImportEnabled = _cpSystem.AdminMode;
            tool.AddEnabled = _cpSystem.AdminMode;

            // With a selection, Remove follows only the first selected strip, enabled for a
            // user-defined strip and disabled for a built-in one; without a selection it takes the
            // menu's Remove state.
            if (lstViewStrips.SelectedItems.Count > 0)
            {
                Guid selStrips = ((TagInfo)lstViewStrips.SelectedItems[0].Tag).ID;
                // Assumes the selected ID is in the strip cache; the result is used without a null
                // check.
                StripCacheItem sci = _cpSystem.SystemPools.StripPool.GetStripInfo(selStrips);

                if (sci.UserDefined)
                {
                    tool.RemoveEnabled = true;
                }
                else
                {
                    tool.RemoveEnabled = false;
                }
            }
            else
            {
                tool.RemoveEnabled = isRemoveEnabled;
            }

            // Edit and Edit Control Strip share the Edit menu state, which needs the strips page,
            // admin mode and exactly one selected strip.
            tool.ExportEnabled = isExportEnabled;
            tool.EditEnabled   = isEditEnabled;
            tool.EditControlStripEnabled = isEditEnabled;
        }

        /// <summary>
        /// Reloads strips 
        /// </summary>
        private void ReloadStrips()
        {
            // Save current selected Strip;
            Guid selStrip = Guid.Empty;
            // The selection is remembered by strip ID, not by index, because the rows are cleared
            // and rebuilt in a new order.
            if (lstViewStrips.SelectedItems.Count > 0)
            {
                selStrip = ((TagInfo)lstViewStrips.SelectedItems[0].Tag).ID;
            }

            // BeginUpdate suppresses repainting while the rows are rebuilt; both exit paths below
            // call EndUpdate to resume it.
            lstViewStrips.BeginUpdate();
            lstViewStrips.Items.Clear();

            // Decode the Strip XML
            GUIControlingElement[] strips = _cpSystem.SystemPools.StripPool.GetStrips();   // get info from the DataBase

            // When the pool returns no array, the list is left empty and the button states are not
            // re-evaluated.
            if (strips == null)
            {
                lstViewStrips.EndUpdate();
                return;
            }

            List<ParamsStrip> paramsStrips = new List<ParamsStrip>();

            for (int i = 0; i < strips.GetLength(0); i++)
            {
                // Each strip's description is parsed into a ParamsStrip and given the pool's ID,
                // because that ID is what rows, selection and deletion use.
                ParamsStrip paramsStrip = _cpSystem.SystemPools.StripPool.GetParamsStrip(strips[i].description);

                paramsStrip.StripID = strips[i].id;

                paramsStrips.Add(paramsStrip);
            }

            // Rows are built name by name: for each distinct pool name, every ParamsStrip whose
            // StripName matches gets a row. For example, two strips named "A" give one entry in
            // stripsName but two rows, and a strip whose parsed StripName differs from its pool
            // name gets no row.
            List<string> stripsName = GetAllStripsName(_cpSystem);

            List<ListViewItem> stripsItemList = new List<ListViewItem>();

            for (int i = 0; i < stripsName.Count; i++)
            {
                foreach (ParamsStrip paramsStrip in paramsStrips)
                {
                    if (paramsStrip.ImportParams.StripName == stripsName[i])
                    {
                        ListViewItem li = CreateListItem(paramsStrip);
                        // Built-in strips get the localized read-only marker appended to the
                        // displayed text; the plain name stays in TagInfo.OrigName.
                        if (!paramsStrip.UserDefined)
                        {
                            li.Text = li.Text + " " + Resources.Dialogs_Papers_ReadOnly;
                        }
                        stripsItemList.Add(li);
                    }
                }
            }

            // ReloadStripsWithSort later re-sorts these rows with the sorter of the last clicked
            // column.
            stripsItemList.Sort(new ListViewItemComparer()); // sorted by strip name
            lstViewStrips.Items.AddRange(stripsItemList.ToArray());
            
            // Restore the current selection, if possible.
            if (selStrip != Guid.Empty)
            {
                // Restores the first row that has the saved ID; if that strip no longer exists,
                // nothing is selected.
                foreach (ListViewItem li in this.lstViewStrips.Items)
                {
                    if (((TagInfo)li.Tag).ID == selStrip)
                    {
                        this.lstViewStrips.SelectedIndices.Add(li.Index);
                        break;
                    }
                }
            }

            lstViewStrips.EndUpdate();

            // Called after the selection is restored, so the button states reflect it.
            EnableDisableStripsButtons();
        }

        /// <summary>
        /// Reloads strips and sort it afterwards
        /// </summary>
        private void ReloadStripsWithSort()
        {
            ReloadStrips();

            // Sort applies the ListViewItemSorter left by the last column click, so the chosen
            // column and direction survive a reload.
            lstViewStrips.Sort();

            // Falls back to column 0, the name column, when no sorter has been set yet.
            int currentSortedColumn = 0;

            if (lstViewStrips.ListViewItemSorter != null)
                currentSortedColumn = (lstViewStrips.ListViewItemSorter as ListViewItemComparer).Column;

            SystemControlsHelper.MakeGroupsForItems(lstViewStrips, currentSortedColumn);

            // Scrolls the restored selection into view; this is skipped when nothing is selected.
            if (lstViewStrips.SelectedIndices.Count != 0 && lstViewStrips.SelectedIndices[0] != -1)
            {
                lstViewStrips.EnsureVisible(lstViewStrips.SelectedIndices[0]);
            }
        }

        /// <summary>
        /// Creates the list of strips
        /// </summary>
        /// <param name="strip"></param>
        /// <returns></returns>

        private ListViewItem CreateListItem(ParamsStrip strip)
        {
            // ID and ID2 both hold the strip ID; System marks built-in strips, which DeleteStrips
            // treats as read-only.
            TagInfo tagInfo = new TagInfo(strip.StripID, false, false);
            tagInfo.OrigName = strip.ImportParams.StripName;
            tagInfo.System = !strip.UserDefined;
            tagInfo.ID2 = strip.StripID;

            ListViewItem li = new ListViewItem(strip.ImportParams.StripName);
            li.Tag = tagInfo;

            // Sub-items are added in the designer's column order (device, strip type, screening);
            // DeleteStrips reads SubItems[1], the device name, to label a strip in its reference
            // dialog.
            string measurementDevice = _cpSystem.SystemPools.MeasurementDevicePool.GetMeasurementDeviceName(strip.MeasurementDeviceID);
            ListViewItem.ListViewSubItem lsi = new ListViewItem.ListViewSubItem(li, measurementDevice);

            string stripType = string.Empty;

            // The enum value's name is turned into its display label for the type column.
            stripType = QUARORIOPropertyItemCollection.GetLabelForEnum(typeof(StripType), strip.TheStripType.ToString());

            ListViewItem.ListViewSubItem lsiStripType = new ListViewItem.ListViewSubItem(li, stripType);

            // Screening comes from the strip cache rather than from the parsed parameters, so the
            // strip ID has to be present in the cache.
            StripCacheItem sci = _cpSystem.SystemPools.StripPool.GetStripInfo(strip.StripID);

            string screening = sci.Screening;

            ListViewItem.ListViewSubItem lsiScreening = new ListViewItem.ListViewSubItem(li, screening);

            li.SubItems.Add(lsi);
            li.SubItems.Add(lsiStripType);
            li.SubItems.Add(lsiScreening);

            return li;
        }

        /// <summary>
        ///  Collects all strips names in system
        /// </summary>
        /// <returns></returns>
        public static List<string> GetAllStripsName(ICPSystem system)
        {
            // Returns the pool names without duplicates, in pool order, or null when the pool
            // returns no array; an empty array gives an empty list.
            List<string> stripsName = new List<string>();

            GUIControlingElement[] strips = system.SystemPools.StripPool.GetStrips();   // get info from the DataBase

            if (strips == null)
            {
                return null;
            }

            for (int i = 0; i < strips.Length; i++)
            {
                if (!IsStripExist(stripsName, strips[i].name))
                {
                    stripsName.Add(strips[i].name);
                }
            }

            return stripsName;
        }

        /// <summary>
        /// True if any entry equals listName under ordinal, case-sensitive string equality; an
        /// empty list gives false.
        /// </summary>
        public static bool IsStripExist(List<string> listStripsName, string listName)
        {
            bool isStrip = false;

            for (int i = 0; i < listStripsName.Count; i++)
            {
                if (listName == listStripsName[i])
                {
                    isStrip = true;
                }
            }

            return isStrip;
        }

        /// <summary>
        /// Finds the strip by ID and parses it with GetEditParamsStrip, the edit variant of the
        /// parser used by ReloadStrips; returns null when the ID is not in the pool, including when
        /// the pool returns no array.
        /// </summary>
        private ParamsStrip GetSelectedParamsStrip(Guid selStrips)
        {
            bool found = false;
            GUIControlingElement[] strips = _cpSystem.SystemPools.StripPool.GetStrips();

            if (strips == null)
                strips = new GUIControlingElement[0];

            ParamsStrip paramsStrip = new ParamsStrip();

            for (int i = 0; i < strips.GetLength(0); i++)
            {
                if (strips[i].id == selStrips)
                {
                    paramsStrip = _cpSystem.SystemPools.StripPool.GetEditParamsStrip(strips[i].description);
                    found = true;
                    break;
                }
            }

            if (!found)
            {
                return null;  // Strip not found!!!
            }

            return paramsStrip;
        }

        /// <summary>
        /// e is null when called from the menu and is the key event when called from the Delete
        /// key. Only Ctrl+Alt+Shift+Delete sets the override flag, which lets built-in strips skip
        /// the read-only block and go through the reference check like user strips.
        /// </summary>
        private void DeleteStrips(KeyEventArgs e)
        {
            bool wasShiftPressed = false;
            if (e != null && e.Alt && e.Control && e.Shift)
            {
                wasShiftPressed = true;
            }

            if (lstViewStrips.SelectedItems.Count > 0)
            {

                List<EntityReferenceList> stripReferenceLists = new List<EntityReferenceList>();
                List<Guid> toBeDeletedStripGUIDs = new List<Guid>();

                // Each selected strip ends up either in the blocked list, all shown in one
                // reference dialog, or in the deletion list, never in both.
                for (int i = 0; i < lstViewStrips.SelectedItems.Count; i++)
                {
                    Guid selectedStripID = ((TagInfo)lstViewStrips.SelectedItems[i].Tag).ID;

                    // The label joins name and measurement device, as in "Strip A - Device X", so
                    // strips with the same name can be told apart.
                    string selectedStripName = lstViewStrips.SelectedItems[i].Text + " - " + lstViewStrips.SelectedItems[i].SubItems[1].Text;
                    EntityReferenceList stripReferenceList = new EntityReferenceList(selectedStripName);

                    // A built-in strip without the override gets a single read-only entry, which
                    // also makes it skip the reference check below.
                    if (((TagInfo)lstViewStrips.SelectedItems[i].Tag).System && !wasShiftPressed)
                    {
                        stripReferenceList.ReferenceList.Add(new EntityReference(String.Format(Resources.SystemTab_DeleteEntity_ReferenceType_ReadOnly, Resources.SystemTab_DeleteEntity_ControlStrip_Singular), String.Empty, selectedStripID));
                    }

                    if (stripReferenceList.ReferenceList.Count == 0) // Only strip that are not SystemStrip may be checked.
                    {
                        List<EntityReference> references = CheckReferences(selectedStripID);
                        if (references.Count > 0)
                        {
                            stripReferenceList.ReferenceList.AddRange(references);
                        }
                    }

                    if (stripReferenceList.ReferenceList.Count > 0)
                    {
                        stripReferenceLists.Add(stripReferenceList);
                    }
                    else
                    {
                        toBeDeletedStripGUIDs.Add(selectedStripID);
                    }
                }

                // Blocked strips are reported first; the remaining strips still go on to the
                // deletion confirmation.
                if (stripReferenceLists.Count > 0)
                {
                    QuarorioShowReferencesDialog dlg = new QuarorioShowReferencesDialog();
                    dlg.Init(Resources.SystemTab_DeleteEntity_EntityCouldNotBeDeleted_DialogTitleFormat(Resources.SystemTab_DeleteEntity_ControlStrip_Singular),
                        Resources.SystemTab_DeleteEntity_EntityCouldNotBeDeleted_DialogText,
                        stripReferenceLists,
                        MessageBoxButtons.OK);

                    dlg.ShowDialog();
                }

                if (toBeDeletedStripGUIDs.Count > 0)
                {
                    // Any answer other than No proceeds; since Yes is the default button, Enter
                    // confirms.
                    string errMsg = string.Empty;

                    // Show confirmation dialog
                    if (MessageBox.Show(Resources.SystemTab_DeleteEntity_Custom, _cpSystem.ProductInfo.ProductCaption, MessageBoxButtons.YesNo, MessageBoxIcon.Exclamation, MessageBoxDefaultButton.Button1) != DialogResult.No)
                    {

                        foreach (Guid stripGuid in toBeDeletedStripGUIDs)
                        {
                            // A failed delete shows its message only when one was returned; the
                            // loop continues with the remaining strips.
                            if (!_cpSystem.SystemPools.StripPool.DeleteStrip(stripGuid, out errMsg)
                                && !string.IsNullOrEmpty(errMsg))
                            {
                                MessageBox.Show(errMsg, _cpSystem.ProductInfo.ProductCaption);
                            }
                        }

                        // delete from chartData and measureTab
                        ChartDataXML chartData = new ChartDataXML();
                        // Chart data is cleaned for every ID in the deletion list, then the list
                        // is rebuilt so the removed rows disappear.
                        chartData.DeleteStrips(toBeDeletedStripGUIDs, _cpSystem.PathTranslator);
                        this.ReloadStripsWithSort();
                    }
                }
            }

            // Started on every path, including when nothing is selected, so the next tick
            // refreshes the buttons and republishes the current selection.
            timerStripsBlank.Start();
        }

        /// <summary>
        /// Collects one EntityReference for each using workflow, printer, job and proof standard,
        /// in that order; an empty list means the strip can be deleted. The job lookup may return
        /// null, which counts as no jobs.
        /// </summary>
        private List<EntityReference> CheckReferences(Guid selStripID)
        {
            List<EntityReference> stripReferences = new List<EntityReference>();

            // 1. Check if strip is used in workflow
            IList<string> workflows = _cpSystem.SystemPools.WorkflowPool.InUseStrip(selStripID);

            // 2. Check if strip is used in printer
            IList<string> printers = _cpSystem.SystemPools.PrinterPool.InUseStrip(selStripID);

            // 3. Check if strip is used in job
            string[] jobs = GetAllReferencedJobs(selStripID);

            //4. Check if strip is used in Standard
            IList<string> standards = this.GetAllReferencedStandards(selStripID);
 
            if (workflows.Count > 0 || printers.Count > 0 || (jobs != null && jobs.Length > 0)  || standards.Count > 0)
            {
                if (workflows.Count > 0)
                {
                    foreach (string workflow in workflows)
                    {
                        stripReferences.Add(new EntityReference(Resources.SystemTab_DeleteEntity_ReferenceType_Workflow, workflow, selStripID));
                    }
                }

                if (printers.Count > 0)
                {
                    foreach (string printer in printers)
                    {
                        stripReferences.Add(new EntityReference(Resources.SystemTab_DeleteEntity_ReferenceType_Printer, printer, selStripID));
                    }
                }

                if (jobs != null && jobs.Length > 0)
                {
                    foreach (string job in jobs)
                    {
                        stripReferences.Add(new EntityReference(Resources.SystemTab_DeleteEntity_ReferenceType_Job, job, selStripID));
                    }
                }

                if (standards.Count > 0)
                {
                    foreach (string std in standards)
                    {
                        stripReferences.Add(new EntityReference(Resources.SystemTab_DeleteEntity_ReferenceType_ProofStandard, std, selStripID));
                    }
                }
            }

            return stripReferences;
        }

        /// <summary>
        /// Standards are matched against the strip's cached name through DefaultControlStrip, not
        /// by ID; an ID missing from the cache yields an empty list.
        /// </summary>
        private IList<string> GetAllReferencedStandards(Guid selStripID)
        {
            List<string> standards = new List<string>();

            StripCacheItem item = _cpSystem.SystemPools.StripPool.GetStripInfo(selStripID);

            if(item != null)
            {
                IEnumerable<QUARORIO.CP.Standard.Standard> stds = _cpSystem.SystemPools.StdPool.Get();
                foreach (QUARORIO.CP.Standard.Standard std in stds)
                {
                    if(std.DefaultControlStrip == item.Name)
                    {
                        standards.Add(std.Name);
                    }
                }
            }

            return standards;
        }

        /// <summary>
        /// The database call fills the array through its out parameter; it can stay null, which
        /// CheckReferences allows for.
        /// </summary>
        private string[] GetAllReferencedJobs(Guid stripId)
        {

            string[] jobsReferenecs = null;

            // Check DB references

            _cpSystem.SystemDB.DBGUI.GetJobNamesFromFramesForStripID(stripId, out jobsReferenecs);

            return jobsReferenecs;
        }

        /// <summary>
        /// Rebuilds only when the pool's strip count differs from the number of rows, so an edit
        /// that leaves the count unchanged does not trigger a reload here.
        /// </summary>
        private void ReloadAfterFocused()
        {
            try
            {
                GUIControlingElement[] strips = _cpSystem.SystemPools.StripPool.GetStrips();

                if (strips.Length != lstViewStrips.Items.Count)
                {
                    this.ReloadStripsWithSort();
                }
            }
            catch (NullReferenceException ex)
            {
                // The exception is only logged, and the list keeps its current rows.
                Logging.LogException(ex);
                //It is catch if try to reload after focus but system not configured and strippool does not exist
            }
        }

        /// <summary>
        /// Gets the definition of the selected strip
        /// </summary>
        /// <returns></returns>
        private string GetStrip()
        {
            // Needs at least one selected row and uses the first; returns an empty string when
            // that ID is no longer in the pool, which ReplaceStripPreview checks for.
            string xmlDesc = string.Empty;

            Guid selStrips = ((TagInfo)this.lstViewStrips.SelectedItems[0].Tag).ID;

            GUIControlingElement[] strips = _cpSystem.SystemPools.StripPool.GetStrips();
            
            for (int i = 0; i < strips.GetLength(0); i++)
            {
                if (strips[i].id == selStrips)
                {
                    xmlDesc = XML_HEADER_STR;
                    xmlDesc += strips[i].description;
                    break;
                }
            }
            return xmlDesc;
        }
        #endregion

        #region Handlers for Strips

        /// <summary>
        /// Execute handlers run the commands and update-UI handlers decide whether each command is
        /// enabled. Add and Import share the admin-only check, Remove has its own, and Export, Edit
        /// and Edit Control Strip need exactly one selected strip; the dot-proof and TD add
        /// commands get no update-UI handler here.
        /// </summary>
        public void InitStripsMenuHandlers()
        {
            //
            //  Register for strip Menu Events...
            //
            MenuControl.RegisterForExecuteCommand(STRIPS_ADD_STR, OnAddStrips);
            MenuControl.RegisterForExecuteCommand(STRIPS_EDIT_CONTROL_STRIP, OnEditControlStrip);
            MenuControl.RegisterForExecuteCommand(STRIPS_ADD_CUSTOM_DP_STR, OnAddCustomDotProofStrip);
            MenuControl.RegisterForExecuteCommand(STRIPS_REMOVE_STR, OnRemoveStrips);
            MenuControl.RegisterForExecuteCommand(STRIPS_IMPORT_STR, OnImportStrips);
            MenuControl.RegisterForExecuteCommand(STRIPS_EXPORT_STR, OnExportStrips);
            MenuControl.RegisterForExecuteCommand(STRIPS_EDIT_STR, ReplaceStripPreview);
            MenuControl.RegisterForExecuteCommand(STRIPS_ADD_TD_STR, OnAddStripsTD);

            MenuControl.RegisterForUpdateUI(STRIPS_REMOVE_STR, UpdateUISelectedStripRemove);
            MenuControl.RegisterForUpdateUI(STRIPS_EXPORT_STR, UpdateUISelectedStrip);
            MenuControl.RegisterForUpdateUI(STRIPS_IMPORT_STR, UpdateUISelectedStripAdd);
            MenuControl.RegisterForUpdateUI(STRIPS_ADD_STR, UpdateUISelectedStripAdd);
            MenuControl.RegisterForUpdateUI(STRIPS_EDIT_STR, UpdateUISelectedStrip);
            MenuControl.RegisterForUpdateUI(STRIPS_EDIT_CONTROL_STRIP, UpdateUISelectedStrip);

            SystemStripsToolbar tool = ToolBar as SystemStripsToolbar;
        }
        #region "OnAddStripsTD"

        /// <summary>
        /// Runs the TD strip dialog, then rebuilds the strip cache and the list. An exception while
        /// setting up or showing the dialog is logged and the refresh below still runs; only Cancel
        /// skips it.
        /// </summary>
        public void OnAddStripsTD(object sender, EventArgs e)
        {
            
            try
            {
                StripsControllerTD stripsController = new StripsControllerTD();

                StripsDialogTD dialog = new StripsDialogTD();

                // read email address
                string emailText = string.Empty;
                // The recipient comes from the app setting AddStripTDEmailToDev; when the key is
                // absent it stays empty.
                if (QUARORIO.CP.AppForm.Controller.CPSystem.SystemDefaults.Config.AppSettings.Settings["AddStripTDEmailToDev"] != null)
                {
                    emailText = QUARORIO.CP.AppForm.Controller.CPSystem.SystemDefaults.Config.AppSettings.Settings["AddStripTDEmailToDev"].Value;
                }

                IEmailClient emailClient = this.GetEmailClient();

                // The controller receives its pools, databases, path translator and mail settings
                // before dialog.Init hands it to the dialog.
                stripsController.Init(dialog, _cpSystem.SystemPools.MeasurementDevicePool, _cpSystem.Interop,
                    _cpSystem.SystemDB.DBCommon, _cpSystem.SystemPools.StripPool, _cpSystem.PathTranslator, emailClient, emailText, _cpSystem.CP05EmailSettings.SenderEmailAddress);

                dialog.Init(stripsController);

                if (dialog.ShowDialog() == DialogResult.Cancel)
                {
                    return;
                }
            }
            catch (Exception ex)
            {
                Logging.LogException(ex);
            }

            Control c = this;
            Cursor oldCursor = this.Cursor;

            try
            {
                System.Windows.Forms.Cursor.Current = Cursors.WaitCursor;
                QUARORIO.Tools.RefreshHelper.RefreshParent(c);

                // When the cache rebuild reports failure, the list is not reloaded; the finally
                // block still restores the cursor.
                if (!_cpSystem.SystemPools.StripPool.MakeStripCache())
                {
                    return;
                }

                this.ReloadStripsWithSort();
            }
            finally
            {
                System.Windows.Forms.Cursor.Current = oldCursor;
            }
        }

        /// <summary>
        /// Credentials are passed only when both user name and password are non-empty; otherwise
        /// the client is built from the OAuth, server, port and SSL settings alone.
        /// </summary>
        private IEmailClient GetEmailClient()
        {
            EmailClient emailClient = null;

            if (!string.IsNullOrEmpty(_cpSystem.CP05EmailSettings.UserName) &&
                !string.IsNullOrEmpty(_cpSystem.CP05EmailSettings.Password))
            {
                emailClient = new EmailClient(_cpSystem.CP05EmailSettings.oAuth, _cpSystem.CP05EmailSettings.SmtpServer, _cpSystem.CP05EmailSettings.SmtpPort, _cpSystem.CP05EmailSettings.UserName, _cpSystem.CP05EmailSettings.Password, _cpSystem.CP05EmailSettings.UseSSL);
            }
            else
            {
                emailClient = new EmailClient(_cpSystem.CP05EmailSettings.oAuth, _cpSystem.CP05EmailSettings.SmtpServer, _cpSystem.CP05EmailSettings.SmtpPort, _cpSystem.CP05EmailSettings.UseSSL);
            }

            return emailClient;
        }
        #endregion "OnAddStripsTD"
        # region "OnAddStrips"

        public void OnAddStrips(object sender, EventArgs e)
        {
            // Switches to the strips settings page if another page is shown, then opens the strip
            // dialog without strip parameters.
            if (!Controling.IsStripsSettingsSelected()) Controling.SelectStrips(); // Single instance anyway...

            StripsDialog dialog = new StripsDialog(_cpSystem, null);
       
            if (dialog.ShowDialog() == DialogResult.Cancel) return;

            Control c = this;
            Cursor oldCursor = this.Cursor;

            try
            {
                System.Windows.Forms.Cursor.Current = Cursors.WaitCursor;
                QUARORIO.Tools.RefreshHelper.RefreshParent(c);

                // After any dialog result other than Cancel, the strip cache is rebuilt before the
                // list reads it back, so that the new strip appears.
                if (!_cpSystem.SystemPools.StripPool.MakeStripCache())
                {
                    return;
                }

                this.ReloadStripsWithSort();
            }
            finally
            {
                System.Windows.Forms.Cursor.Current = oldCursor;
            }
        }

        # endregion


        # region "OnEditControlStrip"

        /// <summary>
        /// Same flow as OnAddStrips, but the dialog starts from the parameters of the first
        /// selected strip, so a selection must exist.
        /// </summary>
        public void OnEditControlStrip(object sender, EventArgs e)
        {
            if (!Controling.IsStripsSettingsSelected()) Controling.SelectStrips(); // Single instance anyway...

            Guid selStrips = ((TagInfo)this.lstViewStrips.SelectedItems[0].Tag).ID;

            ParamsStrip TDSelected = this.GetSelectedParamsStrip(selStrips);

            //start wizard but with selected;
            StripsDialog dialog = new StripsDialog(_cpSystem, TDSelected);

            if (dialog.ShowDialog() == DialogResult.Cancel) return;

            Control c = this;
            Cursor oldCursor = this.Cursor;

            try
            {
                System.Windows.Forms.Cursor.Current = Cursors.WaitCursor;
                QUARORIO.Tools.RefreshHelper.RefreshParent(c);

                if (!_cpSystem.SystemPools.StripPool.MakeStripCache())
                {
                    return;
                }

                this.ReloadStripsWithSort();
            }
            finally
            {
                System.Windows.Forms.Cursor.Current = oldCursor;
            }
        }

        # endregion // OnEditControlStrip


        # region "OnAddCustomDotProofStrip"

        /// <summary>
        /// This method initializes the CustomDotProofStripDialog
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        public void OnAddCustomDotProofStrip(object sender, EventArgs e)
        {
            // Only an OK result reloads the list; unlike the other add commands, this one does not
            // rebuild the strip cache.
            try
            {
                CustomDotProofStripDialog dialog = new CustomDotProofStripDialog(_cpSystem);

                if (dialog.ShowDialog(this) == DialogResult.OK)
                {
                    // refresh Strips table on System tab:
                    this.ReloadStripsWithSort();
                }
            }
            catch (Exception)
            {
                
            }
        }

        #endregion // OnAddCustomDotProofStrip

        private void OnRemoveStrips(object sender, EventArgs e)
        {
            // Passes no key event, so the Ctrl+Alt+Shift override never applies when deleting from
            // the menu.
            this.DeleteStrips(null);
        }

        # region "UpdateUISelectedStripAdd"
        public void UpdateUISelectedStripAdd( UpdateUIStruct uiStruct )
        {
            if (_cpSystem.AdminMode)
            {
                uiStruct.Enabled = true;
            }
            else
            {
                uiStruct.Enabled = false;
            }
        }
        # endregion // UpdateUISelectedStripAdd

        # region "UpdateUISelectedStripRemove"
        /// <summary>
        /// Remove needs the strips page, admin mode and at least one selected row, and then every
        /// selected strip must be user-defined; strips missing from the cache do not disable it.
        /// </summary>
        public void UpdateUISelectedStripRemove( UpdateUIStruct uiStruct )
        {
            this.UpdateUISelectedOrMultiSelectedStrip(uiStruct);

            if (!uiStruct.Enabled)
                return;

            this.UpdateUISelectedQUARORIOStrip(uiStruct);
        }
        # endregion // UpdateUISelectedStripRemove

        # region "UpdateUISelectedStrip"
        public void UpdateUISelectedStrip(UpdateUIStruct uiStruct)
        {
            // Check whether the Strips settings are selected or not...
            if (!Controling.IsStripsSettingsSelected())
            {
                uiStruct.Enabled = false;
                return;
            }

            if (!_cpSystem.AdminMode)
            {
                uiStruct.Enabled = false;
                return;
            }

            // Check whether a Strip is selected or not
            Guid selStrips = Guid.Empty;

            // Exactly one selected row is required; two or more disable the command just as none
            // does.
            if (this.lstViewStrips.SelectedItems.Count == 1)
            {
                selStrips = ((TagInfo)this.lstViewStrips.SelectedItems[0].Tag).ID;
            }

            if (selStrips == Guid.Empty)
            {
                // No selection...
                uiStruct.Enabled = false;
                return;
            }

            uiStruct.Enabled = true;
        }
        
        private void UpdateUISelectedQUARORIOStrip(UpdateUIStruct uiStruct)
        {
            foreach(ListViewItem li in lstViewStrips.SelectedItems)
            {
                // Stops at the first built-in strip it finds; a selected ID with no cache entry is
                // ignored.
                StripCacheItem sci = _cpSystem.SystemPools.StripPool.GetStripInfo(((TagInfo)li.Tag).ID);

                if (sci != null)
                {
                    if (!sci.UserDefined)
                    {
                        uiStruct.Enabled = false;
                        return;
                    }
                }
            }
        }
      

        /// <summary>
        /// Like UpdateUISelectedStrip, but any number of selected rows above zero enables the
        /// command.
        /// </summary>
        public void UpdateUISelectedOrMultiSelectedStrip(UpdateUIStruct uiStruct)
        {
            // Check whether the Strips settings are selected or not...
            if (!Controling.IsStripsSettingsSelected())
            {
                uiStruct.Enabled = false;
                return;
            }

            if (!_cpSystem.AdminMode)
            {
                uiStruct.Enabled = false;
                return;
            }

            // Check whether a Strip is selected or not
            if (this.lstViewStrips.SelectedItems.Count > 0)
            {
                uiStruct.Enabled = true;
                return;

            }

                // No selection...
            uiStruct.Enabled = false;
            return;
        }
        #endregion // UpdateUISelectedStrip

        # region "OnImportStrips"

        private void OnImportStrips(object sender, EventArgs e)
        {
            this.ImportStrips();
        }

        #endregion

        # region "OnExportStrips"
        private void OnExportStrips(object sender, EventArgs e)
        {
            this.ExportStrips();
        }
        # endregion

        #region Import/Export

        /// <summary>
        /// Imports specific Strip
        /// </summary>
        private void ImportStrips()
        {
            try
            {
                // A new export/import task is created for each import; it is handed to the
                // ImportControl and, if the user confirms with OK, to the progress dialog.
                QUARORIO.CPTypes.Interfaces.ExportImport.IExportImportStrip exportImportStrip = _cpSystem.ExportImportEngine.CreateExportImportStrip();

                ImportControl astUpd = new ImportControl();
                astUpd.OpenDialog.Title = Resources.SystemStrips_OnImportStrip_OpenDialogTitle;

                try
                {
                    // The filter comes from a localized label; if it is invalid, the
                    // ArgumentException is logged and the dialog keeps its previous filter.
                    astUpd.OpenDialog.Filter = String.Format("{0} (*{1})|*{2}", Resources.SystemStrips_OnExportStrip_SaveDialogFilter, STRIP_EXTENSION_STR, STRIP_EXTENSION_STR);
                }
                catch (ArgumentException argEx)
                {
                    Logging.LogException(argEx);
                }
                astUpd.ContextHelpId = "61";

                astUpd.ProductIcon = _cpSystem.ProductInfo.ProductIcon;
                astUpd.ExportImportTask = exportImportStrip;
                astUpd.OpenImgDlgMode = Dialogs.OpenImageDlg.OpenImageDlg.OpenImageDlgMode.ImportExport;

                // Only OK leads to the progress dialog; any exception during the whole import is
                // logged and not rethrown.
                DialogResult openDialogResult = astUpd.ShowDialog(this);

                if (openDialogResult == DialogResult.OK)
                {
                    ShowProgressDialog(exportImportStrip, ExportImportEnum.Import);
                }
            }
            catch (Exception ex)
            {
                Logging.LogException(ex);
                
            }
        }

        /// <summary>
        /// Exports the selected Strip
        /// </summary>
        private void ExportStrips()
        {
            try
            {
                // Requires a selected row; the first one supplies the suggested file name from
                // OrigName, which lacks the read-only marker shown in the list.
                IExportImportStrip exportImportStrip = _cpSystem.ExportImportEngine.CreateExportImportStrip();

                using (ExportControl astUpd = new ExportControl(_cpSystem.ProductInfo, exportImportStrip))
                {
                    astUpd.Title = Resources.SystemStrips_OnExportStrip_SaveDialogTitle;
                    astUpd.DefaultExt = STRIP_EXTENSION_STR;

                    astUpd.SetFileNameForSaveFileDialog(((TagInfo)this.lstViewStrips.SelectedItems[0].Tag).OrigName);

                    astUpd.ContextHelpId = "61";

                    astUpd.ProductIcon = _cpSystem.ProductInfo.ProductIcon;

                    try
                    {
                        astUpd.Filter = String.Format("{0} (*{1})|*{2}", Resources.SystemStrips_OnExportStrip_SaveDialogFilter, STRIP_EXTENSION_STR, STRIP_EXTENSION_STR);
                    }
                    catch (ArgumentException argEx)
                    {
                        Logging.LogException(argEx);
                    }
                    
                    DialogResult saveFileResult = astUpd.ShowDialog(this);

                    // The strip XML is read only after the user has confirmed a file, and it is
                    // attached to the task right before the progress dialog is shown.
                    if (saveFileResult == DialogResult.OK)
                    {
                        exportImportStrip.StripXmlDesc = this.GetStrip();
                        ShowProgressDialog(exportImportStrip, ExportImportEnum.Export);
                    }
                }
            }
            catch (Exception ex)
            {
                Logging.LogException(ex);
            }
        }

        /// <summary>
        /// Shows the progress dialog modally for either direction; only a successful import changes
        /// the set of strips, so only then is the list reloaded.
        /// </summary>
        private void ShowProgressDialog(IExportImportStrip exportImportStrip, ExportImportEnum exportOrImport)
        {
            // open progress dialog 
            using (QuarorioExportImportProgressDialog dlg = new QuarorioExportImportProgressDialog(_cpSystem, exportImportStrip, exportOrImport))
            {
                dlg.ShowDialog(this);

                if (exportOrImport == ExportImportEnum.Import && dlg.DialogResult == DialogResult.OK)
                {
                    Cursor oldCursor = Cursor;
                    // The wait cursor is shown while the list reloads.
                    Cursor = Cursors.WaitCursor;

                    ReloadStripsWithSort();

                    // Drops any blank tick still pending from an earlier deselection; the buttons
                    // are refreshed directly instead.
                    timerStripsBlank.Stop();
                    EnableDisableStripsButtons();

                    Cursor = oldCursor;
                }
            }
        }
        #endregion

       
        #region Strips Events

        /// <summary>
        /// Clicking the sorted column again flips its direction, and clicking another column sorts
        /// it ascending. For example, clicking the name column twice gives ascending then
        /// descending, and then clicking column 2 sorts by type ascending.
        /// </summary>
        private void OnStripsColumnClick(object sender, ColumnClickEventArgs e)
        {
            bool sortAscending = true;
            int newSortedColumn = e.Column;

            if (lstViewStrips.ListViewItemSorter != null)
            {
                if (newSortedColumn == (lstViewStrips.ListViewItemSorter as ListViewItemComparer).Column)
                {
                    // Reverse the current sort direction for this column.
                    sortAscending = !(lstViewStrips.ListViewItemSorter as ListViewItemComparer).SortAscending;
                }
            }

            // A new comparer is built on each click and carries column and direction, so
            // ReloadStripsWithSort can read the column back later.
            lstViewStrips.ListViewItemSorter = new ListViewItemComparer(this.lstViewStrips, newSortedColumn, sortAscending);

            lstViewStrips.Sort();

            // Groups are rebuilt to match the new sort column.
            SystemControlsHelper.MakeGroupsForItems(lstViewStrips, newSortedColumn);
        }

        /// <summary>
        /// Moving to another row raises a deselect for the old row, which starts the timer, and
        /// then a select for the new row, which stops it again; so an empty selection is published
        /// only when the timer fires while nothing is selected.
        /// </summary>
        private void OnStripsSelectionChanged(object sender, ListViewItemSelectionChangedEventArgs e)
        {
            if (e.IsSelected)
            {
                timerStripsBlank.Stop();

                // Selecting a strip also brings the strips settings page forward if it is not
                // already selected.
                if (!Controling.IsStripsSettingsSelected())
                    Controling.SelectStrips();

                this.SwitchStripDetails();

            }
            else
            {
                timerStripsBlank.Start();
            }
        }

        /// <summary>
        /// Event handler for selected strips list
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void OnStripsListSelectedChanged(object sender, EventArgs e)
        {
            // SelectedIndexChanged refreshes the buttons on every change of selection.
            EnableDisableStripsButtons();
        }

        /// <summary>
        /// Event Handler for selection begins ans ends
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void OnStripsListItemSelChanged(object sender, ListViewItemSelectionChangedEventArgs e)
        {
            if (e.IsSelected)
            {
                timerStripsBlank.Stop();

                EnableDisableStripsButtons();
            }
            else
            {
                timerStripsBlank.Start();
            }
        }

        /// <summary>
        /// Fires once per start: it stops itself, then refreshes the buttons and publishes the
        /// current selection, empty or not.
        /// </summary>
        private void TimerStripsBlankTick(object sender, EventArgs e)
        {
            timerStripsBlank.Stop();

            EnableDisableStripsButtons();
            this.SwitchStripDetails();
        }

        private void OnStripsKeyDown(object sender, KeyEventArgs e)
        {
            // The Delete key acts only in admin mode; the event is passed on so that DeleteStrips
            // can check the modifier keys.
            if (e.KeyCode == Keys.Delete && _cpSystem.AdminMode)
            {
                this.DeleteStrips(e);
            }
        }

        /// <summary>
        /// Moving the pointer over the list gives it focus; leaving the list hands focus to the
        /// toolbar.
        /// </summary>
        private void OnStripsMouseEnter(object sender, EventArgs e)
        {
            lstViewStrips.Select();
        }

        private void OnStripMouseLeave(object sender, EventArgs e)
        {
            _toolBar.Select();
        }

        private void OnControlStrip_MouseDoubleClick(object sender, MouseEventArgs e)
        {
            // A double-click runs the Edit Control Strip command through MenuControl, the same
            // path the menu uses.
            MenuControl.ExecuteCommand(this.Name, STRIPS_EDIT_CONTROL_STRIP);
        }

        #endregion
        #endregion // Handlers for Strips

        #region Handler for help

        /// <summary>
        /// F1 opens the context help for this control and returns true so the key is not processed
        /// further; all other keys go to the base class.
        /// </summary>
        protected override bool ProcessCmdKey(ref Message msg, Keys keyData)
        {
        // Call F1 Help
            if(keyData == Keys.F1) 
            {
                QuarorioRipHelp.Instance.ShowContextHelp(null, this);
                return true; // Dont pass
            }

        return base.ProcessCmdKey(ref msg, keyData);        
        }

        #endregion Handler for help

        #region "ReplaceStripPreview"

        /// <summary>
        /// GetStrip is called only to check that the selected strip still exists in the pool; the
        /// dialog receives the ID, the common database and the interop object, not the XML.
        /// </summary>
        private void ReplaceStripPreview(object sender, EventArgs e)
        {
            ReplaceStripPreviewDlg dialog = new ReplaceStripPreviewDlg();
            string xmlDesc = GetStrip();
            if (!string.IsNullOrEmpty(xmlDesc))
            {
                dialog.ID = ((TagInfo)this.lstViewStrips.SelectedItems[0].Tag).ID;
                dialog.DB = _cpSystem.SystemDB.DBCommon;
                dialog.Interop = _cpSystem.Interop;
                dialog.ShowDialog();
            }
            return;

        }
        #endregion

        #region Component Designer generated code

        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.ListView lstViewStrips;
        private System.Windows.Forms.ColumnHeader columnStripName;
        private System.Windows.Forms.ColumnHeader columnMeasurementDevices;
        private System.Windows.Forms.ColumnHeader columnStripType;
        /// <summary>
        /// Timer that delays publishing a cleared selection; it is created with components, so it
        /// is disposed along with them.
        /// </summary>
        private System.Windows.Forms.Timer timerStripsBlank;
        private System.Windows.Forms.ImageList imageListUpDown;
        private System.Windows.Forms.ColumnHeader columnScreening;

        /// <summary>
        /// Removing the handler through a new EventHandler works because delegates compare equal by
        /// target and method. Disposing components also disposes the timer and the image list
        /// created with it.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                if (timerStripsBlank != null)
                {
                    timerStripsBlank.Tick -= new EventHandler(TimerStripsBlankTick);
                }
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Designer-built layout: four columns in the order CreateListItem adds its sub-items,
        /// full-row selection, a selection that stays highlighted when focus leaves, and the list's
        /// events wired to the handlers above.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(SystemStrips));
            this.lstViewStrips = new System.Windows.Forms.ListView();
            this.columnStripName = new System.Windows.Forms.ColumnHeader();
            this.columnMeasurementDevices = new System.Windows.Forms.ColumnHeader();
            this.columnStripType = new System.Windows.Forms.ColumnHeader();
            this.columnScreening = new System.Windows.Forms.ColumnHeader();
            this.imageListUpDown = new System.Windows.Forms.ImageList(this.components);
            this.timerStripsBlank = new System.Windows.Forms.Timer(this.components);
            this.SuspendLayout();
            // 
            // lstViewStrips
            // 
            resources.ApplyResources(this.lstViewStrips, "lstViewStrips");
            this.lstViewStrips.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this.columnStripName,
            this.columnMeasurementDevices,
            this.columnStripType,
            this.columnScreening});
            this.lstViewStrips.FullRowSelect = true;
            this.lstViewStrips.HideSelection = false;
            this.lstViewStrips.Name = "lstViewStrips";
            this.lstViewStrips.SmallImageList = this.imageListUpDown;
            this.lstViewStrips.TabStop = false;
            this.lstViewStrips.UseCompatibleStateImageBehavior = false;
            this.lstViewStrips.View = System.Windows.Forms.View.Details;
            this.lstViewStrips.ColumnClick += new System.Windows.Forms.ColumnClickEventHandler(this.OnStripsColumnClick);
            this.lstViewStrips.ItemSelectionChanged += new System.Windows.Forms.ListViewItemSelectionChangedEventHandler(this.OnStripsSelectionChanged);
            this.lstViewStrips.SelectedIndexChanged += new System.EventHandler(this.OnStripsListSelectedChanged);
            this.lstViewStrips.KeyDown += new System.Windows.Forms.KeyEventHandler(this.OnStripsKeyDown);
            this.lstViewStrips.MouseDoubleClick += new System.Windows.Forms.MouseEventHandler(this.OnControlStrip_MouseDoubleClick);
            this.lstViewStrips.MouseEnter += new System.EventHandler(this.OnStripsMouseEnter);
            this.lstViewStrips.MouseLeave += new System.EventHandler(this.OnStripMouseLeave);
            // 
            // columnStripName
            // 
            resources.ApplyResources(this.columnStripName, "columnStripName");
            // 
            // columnMeasurementDevices
            // 
            resources.ApplyResources(this.columnMeasurementDevices, "columnMeasurementDevices");
            // 
            // columnStripType
            // 
            resources.ApplyResources(this.columnStripType, "columnStripType");
            // 
            // columnScreening
            // 
            resources.ApplyResources(this.columnScreening, "columnScreening");
            // 
            // imageListUpDown
            // 
            this.imageListUpDown.ColorDepth = System.Windows.Forms.ColorDepth.Depth8Bit;
            resources.ApplyResources(this.imageListUpDown, "imageListUpDown");
            this.imageListUpDown.TransparentColor = System.Drawing.Color.White;
            // 
            // SystemStrips
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Inherit;
            this.Controls.Add(this.lstViewStrips);
            resources.ApplyResources(this, "$this");
            this.Name = "SystemStrips";
            this.ResumeLayout(false);
        }

        #endregion
    }


}
