/*
 * Shows four rows of label pairs in a two-column table, with a bold description on the left and a
 * plain value on the right. Each label is reachable through a numbered text property. The fonts
 * are taken once, at construction, from the style control passed in.
 */
using System.Windows.Forms;

namespace QUARORIO.BaseWizard
{
    /// <summary>
    /// The status area of a wizard: four lines of description and value (e.g. printer, media).
    /// </summary>
    public class WizardStatusCtrl : Control
    {
        private readonly Label[] _descriptions = new Label[4];
        private readonly Label[] _values = new Label[4];

        public WizardStatusCtrl(BaseWizardControl style)
        {
            TableLayoutPanel table = new TableLayoutPanel() { Dock = DockStyle.Fill, ColumnCount = 2, RowCount = 4 };
            // The first column sizes to its widest description, and the second takes all the
            // remaining width.
            table.ColumnStyles.Add(new ColumnStyle(SizeType.AutoSize));
            table.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 100F));
            for (int i = 0; i < 4; i++)
            {
                _descriptions[i] = new Label() { AutoSize = true, Font = style.BoldStatusFont };
                _values[i] = new Label() { AutoSize = true, Font = style.StatusFont };
                table.Controls.Add(_descriptions[i], 0, i);
                table.Controls.Add(_values[i], 1, i);
            }
            Controls.Add(table);
        }

        /// <summary>
        /// The numbering starts at 1, so Description1 and Value1 form the top row, held at index 0.
        /// </summary>
        public string Description1 { get { return _descriptions[0].Text; } set { _descriptions[0].Text = value; } }
        public string Description2 { get { return _descriptions[1].Text; } set { _descriptions[1].Text = value; } }
        public string Description3 { get { return _descriptions[2].Text; } set { _descriptions[2].Text = value; } }
        public string Description4 { get { return _descriptions[3].Text; } set { _descriptions[3].Text = value; } }
        public string Value1 { get { return _values[0].Text; } set { _values[0].Text = value; } }
        public string Value2 { get { return _values[1].Text; } set { _values[1].Text = value; } }
        public string Value3 { get { return _values[2].Text; } set { _values[2].Text = value; } }
        public string Value4 { get { return _values[3].Text; } set { _values[3].Text = value; } }
    }
}
