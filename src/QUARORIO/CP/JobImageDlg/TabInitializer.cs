/*
 * Builds the tool tabs of an image dialog inside a caller-supplied tab control and wires them to
 * the dialog's controller and action handler. InitTab adds five groups and seven tool panels,
 * collecting each returned tab button. It then walks the tab control's whole control tree to call
 * Init on every IDialogControlInit control and hooks TabActivated on each button. TabActivated
 * later activates or deactivates the tool controls of the page whose button changed. The scale and
 * crop controls are kept in fields so callers can reach them after InitTab through the CropControl
 * and ScaleControl properties.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using QUARORIO.Controls;

using QUARORIO.CP.JobImageDlg.ImageTools;

using QUARORIO.CP.Boundaries;

#region Resources

using QUARORIO.Caching.Interfaces;
using QUARORIO.CP.Properties;
using ResourcesLocalized = QUARORIO.Localized.Resources.Properties.Resources;
using System.Drawing;

#endregion

using QUARORIO.CPTypes.System;

namespace QUARORIO.CP.JobImageDlg
{
    public class TabInitializer
    {
        #region Variables

        /// <summary>
        /// Kept from InitTab so TabActivated can report the selected tab back to the same tab
        /// control.
        /// </summary>
        private QUARORIOTabCtrl _tabControl;
        /// <summary>
        /// Read only once, at the end of InitTab, so it has to be set before InitTab is called to
        /// have any effect.
        /// </summary>
        private bool _readOnly = false;
        /// <summary>
        /// Replaced by a new instance each time CreateCropPanel runs, so it holds the control from
        /// the latest InitTab call.
        /// </summary>
        private CropControl _cropControl;
        /// <summary>
        /// Replaced by a new instance each time CreateScalePanel runs, which happens once per
        /// InitTab call.
        /// </summary>
        private ScaleControl _scaleControl;
        #endregion

        #region Properties

        public bool ReadOnly
        {
            get
            {
                return _readOnly;
            }
            set
            {
                _readOnly = value;
            }
        }

        public CropControl CropControl
        {
            get { return _cropControl; }
            set { _cropControl = value; }
        }

        public ScaleControl ScaleControl
        {
            get { return _scaleControl; }
            set { _scaleControl = value; }
        }
        #endregion

        #region Public Methods

        /// <summary>
        /// Builds every group and tab, and each tool event raised by zoom, position, mirror or
        /// magnet lines is forwarded to fct. The order matters: the panels have to be in the
        /// control tree before RecursiveLogin4Updates runs, and the buttons have to exist before
        /// their events are hooked.
        /// </summary>
        public void InitTab(QUARORIOTabCtrl tabControl, TabActionHandler fct,
                            IDialogController<IJobElement> controller)
        {
            _tabControl = tabControl;

            // The first group holds four tabs (scale, position, multi-copy and center). Its name
            // is also what SelectTab uses to pick the tab shown first.
            QUARORIOTabGroup2 grpScale = new QUARORIOTabGroup2();
            grpScale.Name = "tabTools1";
            grpScale.AlwaysVisible = true;
            grpScale.TabStop = false;
            tabControl.AddGroup(grpScale, false);

            List<QUARORIOTabButton> buttonList = new List<QUARORIOTabButton>();

            // Scale Group
            buttonList.Add(tabControl.AddTabToGroup(grpScale.Name,
                                                    CreateScalePanel(controller.CPSystem),
                                                    Resources._0296_Skalieren,
                                                    ResourcesLocalized.Scaling,
                                                    "Scaling"));

            // Reposition Group
            buttonList.Add(tabControl.AddTabToGroup(grpScale.Name,
                                                    CreatePositionRotateMirrorPanel(fct),
                                                    Resources._0296_Position,
                                                    ResourcesLocalized.Position,
                                                    "Position"));

            // Clone Group
            buttonList.Add(tabControl.AddTabToGroup(grpScale.Name,
                                                    CreateMultiCopyPanel(),
                                                    Resources._0296_Mehrfachkopien,
                                                    ResourcesLocalized.MultiCopy,
                                                    "MultiCopy"));


            // Center Group
            buttonList.Add(tabControl.AddTabToGroup(grpScale.Name,
                                                    CreateCenterPanel(),
                                                    Resources._0296_Zentrieren,
                                                    ResourcesLocalized.Center,
                                                    "Center"));

            // Each later group holds a single tab and follows the same setup as the first: always
            // visible and left out of keyboard tab order.
            QUARORIOTabGroup2 untilDisplayOnly = new QUARORIOTabGroup2();
            untilDisplayOnly.Name = "tabTools2";
            untilDisplayOnly.AlwaysVisible = true;
            untilDisplayOnly.TabStop = false;
            tabControl.AddGroup(untilDisplayOnly, false);

            // Magnet Lines Group
            buttonList.Add(tabControl.AddTabToGroup(untilDisplayOnly.Name,
                                                    CreateMagnetLinesPanel(fct, controller.CPSystem),
                                                    Resources._0296_Magnetlinien,
                                                    ResourcesLocalized.MagnetLines,
                                                    "MagnetLines"));

            QUARORIOTabGroup2 grpCrop = new QUARORIOTabGroup2();
            grpCrop.Name = "tabTools3";
            grpCrop.AlwaysVisible = true;
            grpCrop.TabStop = false;
            tabControl.AddGroup(grpCrop, false);

            // Crop Group
            buttonList.Add(tabControl.AddTabToGroup(grpCrop.Name,
                                                    CreateCropPanel(),
                                                    Resources._0296_Beschneiden,
                                                    ResourcesLocalized.Crop,
                                                    "Crop"));

            QUARORIOTabGroup2 grpAutoPlacement = new QUARORIOTabGroup2();
            grpAutoPlacement.Name = "tabTools4";
            grpAutoPlacement.AlwaysVisible = true;
            grpAutoPlacement.TabStop = false;
            tabControl.AddGroup(grpAutoPlacement, false);

            // Auto Placement
            buttonList.Add(tabControl.AddTabToGroup(grpAutoPlacement.Name,
                                                    CreateAutoPlacementPanel(),
                                                    Resources._0296_Automatische_Platzierung,
                                                    ResourcesLocalized.AutoPlacement,
                                                    "AutoPlacement"));

            QUARORIOTabGroup2 grpZoom = new QUARORIOTabGroup2();
            grpZoom.Name = "tabTools5";
            grpZoom.AlwaysVisible = true;
            grpZoom.TabStop = false;
            tabControl.AddGroup(grpZoom, false);

            // Zoom Group
            buttonList.Add(tabControl.AddTabToGroup(grpZoom.Name,
                                                    CreateZoomPanel(fct),
                                                    Resources._0296_Zoom,
                                                    ResourcesLocalized.Zoom,
                                                    "Zoom"));

            #region GUI Login for Data Changes

            // Only controls that are already inside the tab control's tree at this point receive
            // the controller, which is why this call comes after every tab has been added.
            RecursiveLogin4Updates(tabControl, controller);

            #endregion

            #region Tab Activated EventHandler

            // Every button gets the same TabActivated handler, which tells the pages apart by
            // sender.
            foreach (QUARORIOTabButton button in buttonList)
            {
                if (button != null)
                {
                    button.TabActivated += TabActivated;
                }

                // Keeps the tab buttons out of keyboard focus cycling, matching the groups above.
                button.TabStop = false;
            }

            #endregion

            // Selects the first group, so scaling is the page shown when the dialog opens.
            tabControl.SelectTab(grpScale.Name);

            if (_readOnly)
            {
                DisableMenuButtons(buttonList);
            }
        }

        /// <summary>
        /// For the page of the button that changed, every IDialogControlInit control on its
        /// function panel is activated or deactivated according to args.Active. When a page becomes
        /// active, its button Description is passed to OnTabSelected once per such control. A page
        /// with one tool control therefore reports once.
        /// </summary>
        void TabActivated(object sender, ActivationEventArgs args)
        {
            try
            {
                // The sender is always a tab button, since this handler is attached only to
                // buttons in InitTab.
                Panel selectedFuncPanel = ((QUARORIOTabButton)sender).Page.FuncPanel;
                foreach (Control control in selectedFuncPanel.Controls)
                {
                    if (control is IDialogControlInit<IJobElement>)
                    {
                        if (args.Active)
                        {
                            (control as IDialogControlInit<IJobElement>).Activate();
                            string name = ((QUARORIOTabButton)sender).Description;

                            _tabControl.OnTabSelected(name);
                        }
                        else
                        {
                            (control as IDialogControlInit<IJobElement>).DeActivate();
                        }
                    }
                    else if (selectedFuncPanel.Name == "Magnet Lines Panel" && args.Active)
                    {
                        string name = ((QUARORIOTabButton)sender).Description;

                        _tabControl.OnTabSelected(name);                        
                    }

                }
            }
            catch (Exception ex)
            {
                // Any failure while switching tools is shown to the user rather than passed on to
                // the tab control that raised the event.
                MessageBox.Show(ex.Message);
            }
        }

        #endregion

        #region Private Methods

        /// <summary>
        /// Walks the tree depth-first: Init is called on a control before its own children are
        /// visited. A control nested in another tool control is therefore initialised as well.
        /// </summary>
        static void RecursiveLogin4Updates(Control control, IDialogController<IJobElement> controller)
        {
            foreach (Control subControl in control.Controls)
            {
                IDialogControlInit<IJobElement> initProvider = subControl as IDialogControlInit<IJobElement>;
                if (initProvider != null)
                {
                    initProvider.Init(controller);
                }
                RecursiveLogin4Updates(subControl, controller);
            }
        }

        /// <summary>
        /// Unlike the other tabs, this page builds its own panel instead of using CreateTabPanel.
        /// It sets a zero margin and an explicit top-left location, and it initialises the control
        /// with the system right away rather than waiting for the controller.
        /// </summary>
        static Panel CreateMagnetLinesPanel(TabActionHandler fct, ICPSystem cpSystem)
        {
            Panel magnetLinesPanel = new Panel();
            magnetLinesPanel.AutoScroll = true;
            magnetLinesPanel.Margin = new Padding(0, 0, 0, 0);
            // TabActivated compares against this exact string, so the two must stay identical.
            magnetLinesPanel.Name = "Magnet Lines Panel";
            magnetLinesPanel.BackColor = Color.Transparent;

            //Magnet Lines Control
            MagnetLinesControl magnetLinesControl = new MagnetLinesControl();
            magnetLinesControl.Location = new Point(0, 0);
            magnetLinesControl.Anchor = AnchorStyles.Top | AnchorStyles.Left;
            magnetLinesPanel.Controls.Add(magnetLinesControl);
            // The control's change event is forwarded to the dialog's action handler, the same way
            // the zoom and mirror events are.
            magnetLinesControl.OnChange +=
                new TabActionHandler(fct.Invoke);
            magnetLinesControl.Init(cpSystem);
            
            return magnetLinesPanel;
        }

        /// <summary>
        /// All five zoom and background events go to the single handler fct, which has to tell them
        /// apart itself.
        /// </summary>
        static Panel CreateZoomPanel(TabActionHandler fct)
        {
            ZoomControl zoomControl = new ZoomControl();
            zoomControl.OnZoomIn += new TabActionHandler(fct.Invoke);
            zoomControl.OnZoomOut += new TabActionHandler(fct.Invoke);
            zoomControl.OnFitToWidth += new TabActionHandler(fct.Invoke);
            zoomControl.OnFitToHeight += new TabActionHandler(fct.Invoke);
            zoomControl.OnChangeBackground += new TabActionHandler(fct.Invoke);

            return CreateTabPanel("ZoomPanel", zoomControl);
        }

        /// <summary>
        /// Only the two mirror events are forwarded here, so the other actions of this control do
        /// not go through fct.
        /// </summary>
        static Panel CreatePositionRotateMirrorPanel(TabActionHandler fct)
        {
            PositionRotateMirrorControl positionRotateMirrorControl = new PositionRotateMirrorControl();
            positionRotateMirrorControl.OnMirrorHorizontal +=
                new TabActionHandler(fct.Invoke);

            positionRotateMirrorControl.OnMirrorVertical +=
                new TabActionHandler(fct.Invoke);

            return CreateTabPanel("PositionRotateMirrorPanel", positionRotateMirrorControl);
        }

        /// <summary>
        /// An instance method, unlike most factories here, because it stores the new control in the
        /// field exposed through ScaleControl.
        /// </summary>
        private Panel CreateScalePanel(ICPSystem system)
        {
            _scaleControl = new ScaleControl(system);
            return CreateTabPanel("ScalePanel", _scaleControl);
        }

        /// <summary>
        /// Stores the new control in the field exposed through CropControl, so callers use the
        /// instance that is actually on screen.
        /// </summary>
        private Panel CreateCropPanel()
        {
            _cropControl = new CropControl();
            return CreateTabPanel("CropPanel", _cropControl);
        }

        static Panel CreateCenterPanel()
        {
            return CreateTabPanel("CenterPanel", new CenterControl());
        }

        static Panel CreateAutoPlacementPanel()
        {
            return CreateTabPanel("AutoPlacementPanel", new AutoPlacementControl());
        }

        static Panel CreateMultiCopyPanel()
        {
            return CreateTabPanel("MultiCopyPanel", new MultiCopyControl());
        }

        /// <summary>
        /// Shared wrapper for most pages: a scrollable, transparent panel named for lookup, holding
        /// one control pinned to its top-left corner.
        /// </summary>
        static Panel CreateTabPanel(String name, Control control)
        {
            Panel panel = new Panel();
            panel.AutoScroll = true;
            panel.Name = name;
            panel.BackColor = Color.Transparent;

            panel.Controls.Add(control);
            control.Anchor = AnchorStyles.Top | AnchorStyles.Left;

            return panel;
        }

        /// <summary>
        /// Disables only the buttons whose description text matches one of the four localized
        /// strings checked here. Any other button stays enabled, and a null list is ignored.
        /// </summary>
        private void DisableMenuButtons(List<QUARORIOTabButton> buttonList)
        {
            if (buttonList != null)
            {
                for (int i = 0; i < buttonList.Count; i++)
                {
                    if (buttonList[i].GetDescr() == ResourcesLocalized.AddImagesToJob ||
                        buttonList[i].GetDescr() == ResourcesLocalized.RemoveImagesFromJob ||
                        buttonList[i].GetDescr() == ResourcesLocalized.Redo ||
                        buttonList[i].GetDescr() == ResourcesLocalized.Undo)
                    {
                        buttonList[i].Enabled = false;
                    }
                }
            }
        }
        #endregion
    }
}
