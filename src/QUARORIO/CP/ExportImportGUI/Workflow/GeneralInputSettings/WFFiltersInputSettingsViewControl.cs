/*
 * Builds a two-part read-only page for a workflow's filter. A top panel 40 pixels high holds the
 * template name, and under it a FiltersInputSettingsImportViewControl is filled from the same
 * filter. The group box properties pass through to the inner view, so a page comparing two
 * workflows can colour its parts. The one Highlight method here colours only the name field.
 */
using System.Drawing;
using System.Windows.Forms;
using QUARORIO.Controls.OptionGroupBox;
using QUARORIO.CP.ExportImportGUI.FilterTemplates;
using QUARORIO.CP.ExportImportGUI.General;
using QUARORIO.CPTypes.System;
using QUARORIO.Localized.Resources.Properties;
using QUARORIO.Types;

namespace QUARORIO.CP.ExportImportGUI.Workflow.GeneralInputSettings
{
    /// <summary>
    /// Read-only view of a workflow's input filters: the filter template it uses and that
    /// template's filters, shown as FiltersInputSettingsImportViewControl shows them.
    /// </summary>
    public class WFFiltersInputSettingsViewControl : UserControl
    {
        private readonly TextBox _filterTemplate;
        private readonly FiltersInputSettingsImportViewControl _filterView;

        public WFFiltersInputSettingsViewControl(IWorkflow workflow, ICPSystem cpSystem)
        {
            AutoScaleMode = AutoScaleMode.None;
            BackColor = Color.White;
            Font = new Font("Verdana", 8.25F);
            Name = "WFFiltersInputSettingsViewControl";
            Size = new Size(587, 447);

            // The name row gets its own ViewControlRows on this panel, apart from the filter
            // view's layout.
            Panel top = new Panel { Dock = DockStyle.Top, Height = 40 };
            ViewControlRows rows = new ViewControlRows(top);
            _filterTemplate = rows.AddValue(Resources.Filters, GetFilterTemplateName(workflow.Filter, cpSystem));

            _filterView = new FiltersInputSettingsImportViewControl(cpSystem) { Dock = DockStyle.Fill };
            _filterView.FillControlFromEntity(workflow.Filter);

            // The fill view is added first because WinForms docks the last added control first;
            // the top panel takes its 40 pixels and the filter view fills what is left.
            Controls.Add(_filterView);
            Controls.Add(top);
        }

        /// <summary>
        /// The template's name from the pool; a template the pool does not list is shown by its ID.
        /// </summary>
        private static string GetFilterTemplateName(IFilterTemplate filter, ICPSystem cpSystem)
        {
            // A workflow without a filter shows an empty template name.
            if (filter == null)
            {
                return string.Empty;
            }

            string name;
            // The pool's list is keyed by the ID's string form, the same text that is shown when
            // no name is found.
            string id = filter.ID.ToString();
            // A null system skips the lookup and also shows the ID.
            if (cpSystem != null && cpSystem.SystemPools.FilterTemplatePool.GetFilterTemplateList().TryGetValue(id, out name))
            {
                return name;
            }
            return id;
        }

        /// <summary>
        /// These return the inner view's group boxes as they are, read from _filterView on every
        /// call.
        /// </summary>
        public OptionGroupBoxCtrl IccProfileGroupBox { get { return _filterView.IccProfileGroupBox; } }
        public OptionGroupBoxCtrl ColorDepthGroupBox { get { return _filterView.ColorDepthGroupBox; } }
        public OptionGroupBoxCtrl ColourSpaceGroupBox { get { return _filterView.ColourSpaceGroupBox; } }
        public OptionGroupBoxCtrl FileFormatGroupBox { get { return _filterView.FileFormatGroupBox; } }
        public OptionGroupBoxCtrl IgnoreFileNameGroupBox { get { return _filterView.IgnoreFileNameGroupBox; } }
        public OptionGroupBoxCtrl IncludeFileNameGroupBox { get { return _filterView.IncludeFileNameGroupBox; } }
        public OptionGroupBoxCtrl PdfPropertyGroupBox { get { return _filterView.PdfPropertyGroupBox; } }

        /// <summary>
        /// Marks the filter template field when the import uses another template.
        /// </summary>
        public void HighlightPredefinedSystemSettingsCheckbox(Color color)
        {
            _filterTemplate.BackColor = color;
        }
    }
}
