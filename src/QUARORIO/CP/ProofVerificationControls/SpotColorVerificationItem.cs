using System.Drawing;
using System.Windows.Forms;

namespace QUARORIO.CP.ProofVerificationControls
{
    /// <summary>
    /// One row of the verification info: name, tolerance (or percentage), measured value, and for
    /// the header rows an image showing whether the check passed.
    /// </summary>
    public class SpotColorVerificationItem : UserControl
    {
        private readonly Label _name = new Label();
        private readonly Label _tolerance = new Label();
        private readonly Label _value = new Label();
        private readonly PictureBox _result = new PictureBox();

        public SpotColorVerificationItem()
        {
            TableLayoutPanel table = new TableLayoutPanel() { Dock = DockStyle.Fill, ColumnCount = 4, RowCount = 1, Margin = new Padding(0) };
            table.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 50F));
            table.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 25F));
            table.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 25F));
            table.ColumnStyles.Add(new ColumnStyle(SizeType.Absolute, 20F));
            foreach (Label label in new[] { _name, _tolerance, _value })
            {
                label.Dock = DockStyle.Fill;
                label.AutoEllipsis = true;
                label.TextAlign = ContentAlignment.MiddleLeft;
                label.Margin = new Padding(0);
            }
            _result.Dock = DockStyle.Fill;
            _result.SizeMode = PictureBoxSizeMode.CenterImage;
            table.Controls.Add(_name, 0, 0);
            table.Controls.Add(_tolerance, 1, 0);
            table.Controls.Add(_value, 2, 0);
            table.Controls.Add(_result, 3, 0);
            Controls.Add(table);
            Margin = new Padding(0);
            Height = 18;
        }

        /// <summary>
        /// Shows a sample row (no result image).
        /// </summary>
        public void UpdateData(string name, string tolerance, string value)
        {
            UpdateData(name, tolerance, value, null);
        }

        /// <summary>
        /// Shows a row with the image of its result (passed or failed).
        /// </summary>
        public void UpdateData(string name, string tolerance, string value, Image result)
        {
            _name.Text = name;
            _tolerance.Text = tolerance;
            _value.Text = value;
            _result.Image = result;
        }
    }
}
