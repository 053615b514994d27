using System.Windows.Forms;

namespace QUARORIO.CP.ExportImportGUI.General
{
    /// <summary>
    /// Two panels of equal width side by side, for the import views: the existing settings on the
    /// left, the imported ones on the right.
    /// </summary>
    public class TableLayoutControl : UserControl
    {
        private readonly Panel _leftPanel;
        private readonly Panel _rightPanel;

        public TableLayoutControl()
        {
            TableLayoutPanel table = new TableLayoutPanel();
            table.Dock = DockStyle.Fill;
            table.ColumnCount = 2;
            table.RowCount = 1;
            table.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 50F));
            table.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 50F));
            table.RowStyles.Add(new RowStyle(SizeType.Percent, 100F));

            _leftPanel = new Panel() { Dock = DockStyle.Fill, AutoScroll = true };
            _rightPanel = new Panel() { Dock = DockStyle.Fill, AutoScroll = true };
            table.Controls.Add(_leftPanel, 0, 0);
            table.Controls.Add(_rightPanel, 1, 0);
            Controls.Add(table);
        }

        public Panel LeftPanel
        {
            get { return _leftPanel; }
        }

        public Panel RightPanel
        {
            get { return _rightPanel; }
        }
    }
}
