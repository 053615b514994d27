/*
 * Hosts a save/cancel/reset/help dialog around a button tab control and turns a shared list of
 * warnings into the state of its save controls and the colour of its status row. Subclasses reach
 * the designer-built controls through protected properties and report problems with AddWarning,
 * RemoveWarning and ClearWarnings. Each add or remove that changes the list reruns
 * UpdateErrorVisualiser, which sets the save button, save menu item and background colour, then
 * refreshes the layout panel so tableLayoutPanel_CellPaint repaints the status cell in that
 * colour.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using QUARORIO.Controls;
using CPTypes = QUARORIO.CPTypes;
using QUARORIO.Tools.ControlUtilties;

namespace QUARORIO.CP.Dialogs
{
    public partial class ButtonTabControlDialog : Form
    {
        #region fields
        /// <summary>
        /// Created in the constructor and holds the warning list that every warning method reads
        /// and changes.
        /// </summary>
        private QUARORIO.UIErrorUpdater.DbDialogsErrorObserver _errorObserver;
        /// <summary>
        /// Starts at the same value that UpdateErrorVisualiser uses when a Red warning blocks
        /// saving, and is read on each paint of the status cell.
        /// </summary>
        private Color _errorVisualizerBackColor = Color.FromArgb(255, 214, 177);
        #endregion
        #region properties        
        /// <summary>
        /// These properties expose designer controls to derived dialogs so they can attach handlers
        /// or change visibility without touching the generated fields.
        /// </summary>
        protected ButtonTabControl DialogTabControl
        {
            get { return this.mButtonTabControl; }
        }

        protected QUARORIO.Controls.QuarorioToolStripButton CancelButton
        {
            get { return this.cancelToolStripButton; }
        }

        protected QUARORIO.Controls.QuarorioToolStripButton OkButton
        {
            get { return this.saveToolStripButton; }
        }

        protected QUARORIO.Controls.QuarorioToolStripButton HelpButton
        {
            get { return this.helpToolStripButton; }
        }

        protected QUARORIO.Controls.QuarorioToolStripButton ResetButton
        {
            get { return this.resetToolStripButton; }
        }

        protected ToolStripMenuItem CancelToolStripMenuItem
        {
            get{return this.cancelToolStripMenuItem;}
        }

        protected ToolStripMenuItem SaveToolStripMenuItem
        {
            get { return this.saveToolStripMenuItem; }
        }

        protected ToolStripMenuItem HelpToolStripMenuItem
        {
            get { return this.showHelpToolStripMenuItem; }
        }

        protected ToolStripMenuItem ResetToolStripMenuItem
        {
            get { return this.resetToolStripMenuItem; }
        }

        /// <summary>
        /// Returns only the first separator; the one before the help button has no accessor.
        /// </summary>
        protected QuarorioToolStripButtonSeparator QuarorioToolStripButtonSeparator
        {
            get { return this.quarorioToolStripButtonSeparator1; }
        }

        protected ToolStripMenuItem JobDefaultsToolStripMenuItem
        {
            get{return this.jobDefaultsToolStripMenuItem;}
        }
        #endregion

        #region constructor
        public ButtonTabControlDialog()
        {
            InitializeComponent();
            // Palette colours replace the colours set by the designer, so this must run after
            // InitializeComponent has created the controls.
            toolStrip.BackColor = global::CPTools.ProductInfo.Boundaries.ProductPalette.Current.GetColor(CPTypes.ProductInfo.ProductColors.NavbarBackground);
            printerPropertiesToolStripMenuItem.ForeColor = global::CPTools.ProductInfo.Boundaries.ProductPalette.Current.GetColor(CPTypes.ProductInfo.ProductColors.NavbarForecolor);
            jobDefaultsToolStripMenuItem.ForeColor = global::CPTools.ProductInfo.Boundaries.ProductPalette.Current.GetColor(CPTypes.ProductInfo.ProductColors.NavbarForecolor);
            helpToolStripMenuItem.ForeColor = global::CPTools.ProductInfo.Boundaries.ProductPalette.Current.GetColor(CPTypes.ProductInfo.ProductColors.NavbarForecolor);

            //Apply QA Namer
            QATools.Namer.ApplyTo(this);
            
            // The visualizer is bound to the observer before the first update, so the initial
            // empty list shows the enabled-save state and its colour.
            _errorObserver = new QUARORIO.UIErrorUpdater.DbDialogsErrorObserver();
            printerPropertiesErrorVisualizer.Init(_errorObserver);
            UpdateErrorVisualiser();
            _errorObserver.ErrorListChangedFireUp();

        }
        #endregion

        #region warning box
        protected void ClearWarnings()
        {
            // Empties the observer and re-enables both save controls directly, without recomputing
            // the status colour or raising the list-changed notification.
            _errorObserver.CleanUp();
            this.saveToolStripButton.Enabled = true;
            this.saveToolStripMenuItem.Enabled = true;
        }

        protected void AddWarning(QuarorioWarningDescription iWarning)
        {
            //if NeedsAttention or Warning is already added, then don't add it again
            bool exists = false;
            // A warning counts as a duplicate when Description, TooltipText and Type all match an
            // existing one; duplicates are ignored with no update or notification.
            foreach (QuarorioWarningDescription w in _errorObserver.GetAllErrors())
            {
                if (w.Description == iWarning.Description &&
                    w.TooltipText == iWarning.TooltipText &&
                    w.Type == iWarning.Type)
                {
                    exists = true;
                    break;
                }
            }
            if (!exists)
            {
                _errorObserver.AddError(iWarning);
                UpdateErrorVisualiser();
                _errorObserver.ErrorListChangedFireUp();
            }
        }

        protected void RemoveWarning(QuarorioWarningDescription iWarning)
        {
            foreach (QuarorioWarningDescription w in _errorObserver.GetAllErrors())
            {
                if (w.Description == iWarning.Description &&
                    w.TooltipText == iWarning.TooltipText &&
                    w.Type == iWarning.Type)
                {
                    // Passes the caller's instance rather than the matched one to the observer,
                    // and stops after the first match.
                    _errorObserver.RemoveError(iWarning);
                    UpdateErrorVisualiser();
                    _errorObserver.ErrorListChangedFireUp();
                    break;
                }
            }
        }

        /// <summary>
        /// Despite its name, removeSaveButton true means saving stays allowed. A null or empty list
        /// leaves saving enabled with colour (187, 255, 184).
        /// </summary>
        private void UpdateErrorVisualiser()
        {
            // Whether the saveToolStripButton on the tabedButton control stays enabled
            bool removeSaveButton = true;
            // Warning value whether we need to 'highlight' the background of the errorVisualiser strip
            bool highlightError = false;

            List<IWarningDescription> warnings = _errorObserver.GetAllErrors();
            if (warnings != null)
            {
                // if we have a red warning in the errors list we need to cancel the save option altogether 
                //(that means on the disabling of the saveToolStripButton, which is the signal that displayed warnings are preventing saving User's data)
                foreach (IWarningDescription w in warnings)
                {
                    // Example: list [Orange, Red] sets highlightError, then Red clears
                    // removeSaveButton and breaks, so save is disabled and the colour is (255,
                    // 214, 177); list [Orange] alone keeps save enabled and picks LemonChiffon.
                    CPTypes.WarningType wType = (CPTypes.WarningType)w.Type;
                    if (wType == CPTypes.WarningType.Red)
                    {
                        removeSaveButton = false;
                        break;
                    }
                    if (wType == CPTypes.WarningType.Orange)
                    {
                        highlightError = true;
                    }
                }
            }
            // finish the calculation of the consecvences of the matter ...
            // apply (user accessible) consequences
            this.saveToolStripButton.Enabled = removeSaveButton;
            // Menu item and toolbar button are kept in step so neither path can save while a Red
            // warning is listed.
            this.saveToolStripMenuItem.Enabled = removeSaveButton;

            //depress tabs (logical consequences)
            this.printerPropertiesErrorVisualizer.TabStop = !removeSaveButton;

            // A Red warning decides the colour even if an Orange one was seen first, because this
            // branch ignores highlightError.
            if (removeSaveButton)
            {
                // Set the Yellow color to the visualizer
                if (highlightError)
                {
                    _errorVisualizerBackColor = System.Drawing.Color.LemonChiffon;
                }
                else
                {
                    this._errorVisualizerBackColor = System.Drawing.Color.FromArgb(187, 255, 184);
                }
            }
            else
            {
                // Set the RED color to the dialog.
                this._errorVisualizerBackColor = System.Drawing.Color.FromArgb(255, 214, 177);
            }
            // Forces a repaint so tableLayoutPanel_CellPaint draws the new colour at once.
            this.tableLayoutPanel.Refresh();
        }

        //because we need to redrew the Action Messages Status Strip when we show an error message in the tooltip
        private void tableLayoutPanel_CellPaint(object sender, TableLayoutCellPaintEventArgs e)
        {
            // Row 2, column 0 is the cell holding printerPropertiesErrorVisualizer; other cells
            // keep their default painting.
            if (e.Column == 0 && e.Row == 2)
            {
                // The brush is disposed after each fill because this runs on every repaint of the
                // cell.
                using (SolidBrush brush = new SolidBrush(_errorVisualizerBackColor))
                {
                    e.Graphics.FillRectangle(brush, e.CellBounds);
                }
            }
        }
        #endregion
    }
}
