/*
 * Lists the OpenColor projects held in the controller's MxnStandardModel and lets the user pick
 * the standard's project. Init stores the controller, subscribes to McpDatabaseChanged and fills
 * the list, and each later change event refills it on the UI thread. A pick by the user updates
 * the selected project and the printing condition figures in the controller, shows them, and then
 * raises OpenColorProjectChanged. List rebuilds run under _filling, so they never count as picks.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using QUARORIO.CP.Controller;
using QUARORIO.CP.Dialogs.StandardDialog.Args;

namespace QUARORIO.CP.Dialogs
{
    /// <summary>
    /// Printing condition page of an OpenColor proof standard: the projects found on the server,
    /// and the figures of the chosen one (spot colours, measurements, last change). Choosing a
    /// project makes it the standard's project and raises OpenColorProjectChanged, so the dialog
    /// can take over its name and calibration sets. The list follows every new connection.
    /// </summary>
    public class QuarorioStandardPrintingConditionCtrl : UserControl
    {
        private IStandardDialogController _controller;
        private readonly ListBox _projectListBox = new ListBox();
        private readonly Button _refreshButton = new Button();
        private readonly Label _detailsLabel = new Label();
        private bool _filling;

        /// <summary>
        /// Raised only after a user pick, with the project and its name.
        /// </summary>
        public event EventHandler<OpenColorProjectChangedEventArgs> OpenColorProjectChanged;

        public QuarorioStandardPrintingConditionCtrl()
        {
            _projectListBox.Bounds = new Rectangle(16, 16, 360, 220);
            _projectListBox.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            // Items are OpenColorProject objects, and the list shows their Name property.
            _projectListBox.DisplayMember = "Name";
            _projectListBox.SelectedIndexChanged += ProjectListBox_SelectedIndexChanged;
            _refreshButton.Text = "Refresh";
            _refreshButton.Bounds = new Rectangle(386, 16, 90, 24);
            _refreshButton.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            _refreshButton.Click += RefreshButton_Click;
            _detailsLabel.Bounds = new Rectangle(16, 244, 460, 60);
            _detailsLabel.Anchor = AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            Controls.Add(_projectListBox);
            Controls.Add(_refreshButton);
            Controls.Add(_detailsLabel);
        }

        public void Init(IStandardDialogController controller)
        {
            _controller = controller;
            _controller.McpDatabaseChanged += Controller_McpDatabaseChanged;
            FillProjects();
        }

        private void Controller_McpDatabaseChanged(object sender, EventArgs e)
        {
            // The event may arrive on another thread. BeginInvoke reposts the same handler to the
            // UI thread without waiting; there InvokeRequired is false and the list is refilled.
            if (InvokeRequired)
            {
                BeginInvoke(new EventHandler<EventArgs>(Controller_McpDatabaseChanged), sender, e);
                return;
            }
            FillProjects();
        }

        /// <summary>
        /// Lists the server's projects and marks the standard's project among them.
        /// </summary>
        private void FillProjects()
        {
            MxnStandardPropertiesModel model = _controller.MxnStandardModel;
            _filling = true;
            _projectListBox.Items.Clear();
            // Matching by Id finds the standard's project even when the list holds a different
            // object with that Id. The index stays -1 when no project matches or none is selected,
            // which clears the selection.
            int selectedIndex = -1;
            foreach (OpenColorProject project in model.ProjectList)
            {
                int index = _projectListBox.Items.Add(project);
                if (model.SelectedProject != null && model.SelectedProject.Id == project.Id)
                {
                    selectedIndex = index;
                }
            }
            // Without _filling, this would raise SelectedIndexChanged and be reported as a pick.
            _projectListBox.SelectedIndex = selectedIndex;
            _filling = false;
            ShowDetails();
        }

        private void ShowDetails()
        {
            MxnStandardPropertiesModel model = _controller.MxnStandardModel;
            // Shows three lines when the model says to show the figures and nothing otherwise; {3}
            // is the line break.
            _detailsLabel.Text = model.DisplayPrintingConditionValues
                ? string.Format("Spot colors: {0}{3}Measurements: {1}{3}Last change: {2}", model.TotalSpots, model.MeasurementData, model.LastChage, Environment.NewLine)
                : string.Empty;
        }

        private void ProjectListBox_SelectedIndexChanged(object sender, EventArgs e)
        {
            OpenColorProject project = _projectListBox.SelectedItem as OpenColorProject;
            // This also ignores a cleared selection, where SelectedItem is null.
            if (_filling || project == null)
            {
                return;
            }
            // The project is set first, so the printing condition figures are loaded for it before
            // ShowDetails reads them and before listeners get the event.
            _controller.UpdateSelectedOpenColorProject(project.Id);
            _controller.UpdateMcpPrintingConditionsProperties();
            ShowDetails();
            if (OpenColorProjectChanged != null)
            {
                // Passes the model's selected project after the update, falling back to the list
                // entry when the model holds none.
                OpenColorProjectChanged(this, new OpenColorProjectChangedEventArgs(_controller.MxnStandardModel.SelectedProject ?? project, project.Name));
            }
        }

        private void RefreshButton_Click(object sender, EventArgs e)
        {
            // This only reconnects with the current settings. The list is refilled when the
            // controller then raises McpDatabaseChanged.
            Cursor.Current = Cursors.WaitCursor;
            _controller.UpdateMcpDatabaseConnectionProperties();
            Cursor.Current = Cursors.Default;
        }
    }
}
