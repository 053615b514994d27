using System.Drawing;
using System.Windows.Forms;
using QUARORIO.Localized.Resources.Properties;
using QUARORIO.Shared.Measurement;
using ValleTro.Controls.Table;

namespace QUARORIO.CP.AutoCaliWizard
{
    /// <summary>
    /// Shows the measured values of one calibration iteration and, when there is one, of the
    /// pre-linearisation, each in its own tab. The wizard keeps one instance and refreshes it with
    /// UpdateUI for every result request.
    /// </summary>
    public class AutoCaliIterationResultsForm : Form
    {
        private const string VERDANA_FONT_STR = "Verdana";

        private TabControl _tabControl;
        private TabPage _caliPage;
        private TabPage _preLinPage;
        private Table _caliTable;
        private Table _preLinTable;

        public AutoCaliIterationResultsForm(Icon icon)
        {
            InitializeComponent();
            Icon = icon;
        }

        /// <summary>
        /// Binds the tables to the profiles' tables. A null or table-less pre-linearisation profile
        /// removes its tab; a null calibration profile leaves its table empty.
        /// </summary>
        public void UpdateUI(IProfile iCaliProfile, IProfile iPreLinProfile)
        {
            Bind(_caliTable, iCaliProfile);

            bool hasPreLin = iPreLinProfile != null && iPreLinProfile.TableSource != null;
            if (hasPreLin)
            {
                if (!_tabControl.TabPages.Contains(_preLinPage))
                {
                    _tabControl.TabPages.Add(_preLinPage);
                }
                Bind(_preLinTable, iPreLinProfile);
            }
            else if (_tabControl.TabPages.Contains(_preLinPage))
            {
                _tabControl.TabPages.Remove(_preLinPage);
            }
        }

        private static void Bind(Table table, IProfile profile)
        {
            if (profile == null || profile.TableSource == null)
            {
                table.DataSource = null;
                table.Rows = null;
                table.DisplayData();
                return;
            }

            // Row headers go in before the source, as the table reads them while displaying.
            table.Columns = profile.TableColumns;
            table.Rows = profile.TableSource.GetRowHeaders();
            table.DataSource = profile.TableSource;
            table.Position = new object[] { 0 };
            table.SelectedPositionIndexes = new int[1];
            table.DisplayData();
        }

        private static Table CreateTable()
        {
            return new Table
            {
                Dock = DockStyle.Fill,
                ForeSelectedColor = Color.Empty,
                BackSelectedColor = SystemColors.InactiveCaption,
                BackColor = Color.White,
                CellFont = new Font(VERDANA_FONT_STR, 8.25F, FontStyle.Regular, GraphicsUnit.Point, 0),
                Orientation = TableOrientation.Columns,
                Sortable = false,
                ShowRowHeaders = false
            };
        }

        private void InitializeComponent()
        {
            _tabControl = new TabControl();
            _caliPage = new TabPage();
            _preLinPage = new TabPage();
            _caliTable = CreateTable();
            _preLinTable = CreateTable();
            SuspendLayout();

            _caliPage.Text = Resources.AutoCalibrationWizard1;
            _caliPage.Controls.Add(_caliTable);
            _preLinPage.Text = Resources.InfoMsg_AutoCaliWizard_Prelin;
            _preLinPage.Controls.Add(_preLinTable);

            _tabControl.Dock = DockStyle.Fill;
            _tabControl.TabPages.Add(_caliPage);
            _tabControl.TabPages.Add(_preLinPage);

            AutoScaleMode = AutoScaleMode.None;
            ClientSize = new Size(640, 480);
            Controls.Add(_tabControl);
            Font = new Font(VERDANA_FONT_STR, 8.25F);
            Name = "AutoCaliIterationResultsForm";
            ShowInTaskbar = false;
            StartPosition = FormStartPosition.CenterParent;
            Text = Resources.EvaluatingCaliResults;
            ResumeLayout(false);
        }
    }
}
