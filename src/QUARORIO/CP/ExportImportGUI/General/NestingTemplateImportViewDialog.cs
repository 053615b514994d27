/*
 * Builds each template view in code as a panel of labelled rows, inside a window with an OK button
 * docked at the bottom. In side-by-side mode two views are built, the stored one first and the
 * imported one second. The comparison then colours the imported view's controls, which the fields
 * point to because that view was built last.
 */
using System.Drawing;
using System.Windows.Forms;
using QUARORIO.CPTypes.Interfaces.ExportImport;
using QUARORIO.Localized.Resources.Properties;
using QUARORIO.Nesting;
using QUARORIO.Tools.ControlUtilties;

namespace QUARORIO.CP.ExportImportGUI.General
{
    /// <summary>
    /// Shows an imported nesting template: its name, strategy and options. When a stored template
    /// with the same ID exists and the import is possible, the stored one is shown beside it and
    /// the imported values that differ are highlighted.
    /// </summary>
    public class NestingTemplateImportViewDialog : Form
    {
        private const string VERDANA_FONT = "Verdana";

        /// <summary>
        /// These fields are overwritten on every CreateView call, so they always point to the
        /// controls of the view built last.
        /// </summary>
        private TextBox _name;
        private TextBox _strategy;
        private CheckBox _visibleToClients;
        private CheckBox _holdFinishedJob;
        private CheckBox _jobLabel;
        private CheckBox _jobControlStrip;
        private CheckBox _measurableArea;

        public NestingTemplateImportViewDialog(INestingTemplate nestingTemplateFromDb, INestingTemplate nestingTemplate, IQuarorioImportCompareResult compareResult)
        {
            Button okButton = new Button { Text = "OK", Size = new Size(75, 25), DialogResult = DialogResult.OK, Anchor = AnchorStyles.Bottom | AnchorStyles.Right };
            Panel buttonPanel = new Panel { Dock = DockStyle.Bottom, Height = 40 };
            buttonPanel.Controls.Add(okButton);

            // Side by side only when a stored template exists and the compare result says the
            // import is possible. Otherwise only the imported template is shown, without any
            // highlighting.
            bool sideBySide = nestingTemplateFromDb != null && compareResult != null && compareResult.ImportPossible;
            if (sideBySide)
            {
                TableLayoutControl tableLayoutControl = new TableLayoutControl { Dock = DockStyle.Fill };
                tableLayoutControl.LeftPanel.Controls.Add(CreateView(nestingTemplateFromDb));
                // Must come after the stored view and before VisualizeDifferences, so the fields
                // point to the imported controls when they are coloured.
                tableLayoutControl.RightPanel.Controls.Add(CreateView(nestingTemplate));
                VisualizeDifferences(nestingTemplateFromDb, nestingTemplate, QuarorioExportImportGUIConstants.HIGHLIGHT_COLOR);
                Controls.Add(tableLayoutControl);
                ClientSize = new Size(980, 360);
            }
            else
            {
                Controls.Add(CreateView(nestingTemplate));
                ClientSize = new Size(500, 360);
            }
            // Added after the content, so it is docked first, and the filled view takes only the
            // space above it.
            Controls.Add(buttonPanel);
            // Placed from the width set above. At 980 wide, for example, the button's left edge is
            // at 892, and its bottom-right anchor keeps that gap when the window is resized.
            okButton.Location = new Point(ClientSize.Width - 88, 8);

            AcceptButton = okButton;
            AutoScaleMode = AutoScaleMode.None;
            BackColor = Color.White;
            Font = new Font(VERDANA_FONT, 11f, FontStyle.Regular, GraphicsUnit.Pixel, 0);
            MinimizeBox = false;
            Name = "NestingTemplateImportViewDialog";
            ShowInTaskbar = false;
            StartPosition = FormStartPosition.CenterParent;
            Text = Resources.Nesting;

            QATools.Namer.ApplyTo(this);
        }

        /// <summary>
        /// Builds the view of one template; the controls of the last built view are the ones
        /// VisualizeDifferences highlights, so the imported template is built last.
        /// </summary>
        private Control CreateView(INestingTemplate nestingTemplate)
        {
            Panel panel = new Panel { Dock = DockStyle.Fill, AutoScroll = true, BackColor = Color.White };
            ViewControlRows rows = new ViewControlRows(panel);
            rows.AddHeader(Resources.Nesting);
            _name = rows.AddValue(Resources.Name, nestingTemplate.Name);
            // A template without a strategy shows an empty box.
            _strategy = rows.AddValue(Resources.NestingStrategyAuto, nestingTemplate.Strategy != null ? nestingTemplate.Strategy.Name : string.Empty);
            _visibleToClients = rows.AddCheckBox("Visible to clients", nestingTemplate.IsVisibleToClients);
            _holdFinishedJob = rows.AddCheckBox("Hold finished job", nestingTemplate.HoldFinishedJob);
            _jobLabel = rows.AddCheckBox(Resources.NestingTemplateImportViewControl_JobLabel_CheckboxText, nestingTemplate.IsJobLabelDefinitionUsed);
            _jobControlStrip = rows.AddCheckBox(Resources.NestingTemplateImportViewControl_JobControlStrip_CheckboxText, nestingTemplate.IsJobControlStripDefinitionUsed);
            _measurableArea = rows.AddCheckBox(Resources.NestingTemplateImportViewControl_UseMeasurableAreaForNestingStrips_CheckboxText, nestingTemplate.IsMeasurableAreaUsedForNestingInternalStrips);
            return panel;
        }

        private void VisualizeDifferences(INestingTemplate db, INestingTemplate import, Color color)
        {
            // Names are compared with the string operator, which compares characters exactly, so a
            // difference only in case is highlighted.
            if (db.Name != import.Name)
                _name.BackColor = color;
            // A missing strategy is compared as null. So no strategy and a strategy with an empty
            // name are highlighted as different, even though both boxes show empty.
            if ((db.Strategy != null ? db.Strategy.Name : null) != (import.Strategy != null ? import.Strategy.Name : null))
                _strategy.BackColor = color;
            if (db.IsVisibleToClients != import.IsVisibleToClients)
                _visibleToClients.BackColor = color;
            if (db.HoldFinishedJob != import.HoldFinishedJob)
                _holdFinishedJob.BackColor = color;
            if (db.IsJobLabelDefinitionUsed != import.IsJobLabelDefinitionUsed)
                _jobLabel.BackColor = color;
            if (db.IsJobControlStripDefinitionUsed != import.IsJobControlStripDefinitionUsed)
                _jobControlStrip.BackColor = color;
            if (db.IsMeasurableAreaUsedForNestingInternalStrips != import.IsMeasurableAreaUsedForNestingInternalStrips)
                _measurableArea.BackColor = color;
        }
    }
}
