/*
 * Shows the final upload-wizard step: localized title, description and messages, plus a read-only
 * table of the entities that the controller's model reports as uploaded. The constructor builds
 * the designer controls and then runs Initialise with the still-unset controller, so texts and
 * columns are ready but no rows are bound. Calling Initialise again with a controller stores it
 * and binds the model's UploadedEntities. Each Initialise call rebuilds the three columns from
 * scratch before binding.
 */
using System;
using System.Diagnostics;
using System.Windows.Forms;
using QUARORIO.SDK.Controls;
using QUARORIO.CP.Wizard.UploadWizard;
using QUARORIO.CPTypes.Interfaces.Controller.Upload;
using QUARORIO.Localized.Resources;
using QUARORIO.GUITools;
using CPTools.ProductInfo.Boundaries;
using QUARORIO_CPTypes = QUARORIO.CPTypes;
using QUARORIO.GUITools.CustomGridView;

namespace QUARORIO.CP.Wizard.UploadWizard.Pages
{
    public partial class UploadResultPage : StepPage
    {
        #region Fields

        /// <summary>
        /// Read by InitTableUploadResult to reach the model; null until Initialise receives a
        /// controller.
        /// </summary>
        IUploadControllerUI _controller;

        #endregion

        #region Constructors
        public UploadResultPage()
        {
            InitializeComponent();
            // _controller is still null here, so this pass sets texts and columns but skips data
            // binding.
            this.Initialise(_controller);
        }

        public void Initialise(IUploadControllerUI controller)
        {
            _controller = controller;
            // The edge color comes from the current product palette at run time and replaces the
            // fixed color set in InitializeComponent.
            _uploadResultTable.EdgeColor = ProductPalette.Current.GetColor(QUARORIO_CPTypes.ProductInfo.ProductColors.GridColor);
            _titleLabel.Text = QUARORIO.Localized.Resources.Properties.Resources.UploadWizard_UploadResultPage_Title;
            _descriptionLabel.Text = QUARORIO.Localized.Resources.Properties.Resources.UploadWizard_UploadResultPage_Description;
            _lblResult.Text = QUARORIO.Localized.Resources.Properties.Resources.UploadWizard_UploadResultPage_InfoLabel;
            _lblMessage.Text = QUARORIO.Localized.Resources.Properties.Resources.UploadWizard_UploadResultPage_Message;

            // Must come after _controller is assigned, because the binding step reads it.
            InitTableUploadResult();
        }

        private void InitTableUploadResult()
        {
            // With automatic columns off, only the three columns built below appear, whatever
            // other properties the bound items have.
            _uploadResultTable.AutoGenerateColumns = false;
            _uploadResultTable.ShowSortBar = false;
            // Overrides the header height of 18 set in InitializeComponent.
            _uploadResultTable.ColumnHeadersHeight = 24;
            CreateUploadResultTableColumns();
            // Both the controller and its Model must be non-null; otherwise DataSource is left
            // untouched.
            if (_controller != null && _controller.Model != null)
                _uploadResultTable.DataSource = _controller.Model.UploadedEntities;
        }

        private void CreateUploadResultTableColumns()
        {
            try
            {
                // Clearing first stops repeated Initialise calls from stacking duplicate columns.
                _uploadResultTable.Columns.Clear();

                DataGridViewTextBoxColumn DataGridViewTextBoxColumn_EntityName = new DataGridViewTextBoxColumn();
                // All three columns use Fill with the default equal fill weight of 100, so each
                // takes about a third of the width left inside the table.
                DataGridViewTextBoxColumn_EntityName.AutoSizeMode = DataGridViewAutoSizeColumnMode.Fill;
                DataGridViewTextBoxColumn_EntityName.ReadOnly = true;
                DataGridViewTextBoxColumn_EntityName.SortMode = DataGridViewColumnSortMode.NotSortable;
                // Binds this column to the EntityName property of each item in the data source.
                DataGridViewTextBoxColumn_EntityName.DataPropertyName = "EntityName";
                // The custom header cell is assigned before HeaderText, because HeaderText is
                // stored on the header cell and would be lost if the cell were replaced
                // afterwards.
                DataGridViewTextBoxColumn_EntityName.HeaderCell = new CustomGridHeaderCell();
                DataGridViewTextBoxColumn_EntityName.HeaderText = QUARORIO.Localized.Resources.Properties.Resources.UploadWizard_UploadResultPage_EntityColumn;
                DataGridViewTextBoxColumn_EntityName.ToolTipText = QUARORIO.Localized.Resources.Properties.Resources.UploadWizard_UploadResultPage_EntityColumn;
                _uploadResultTable.Columns.Add(DataGridViewTextBoxColumn_EntityName);

                DataGridViewTextBoxColumn DataGridViewTextBoxColumn_EntityType = new DataGridViewTextBoxColumn();
                DataGridViewTextBoxColumn_EntityType.AutoSizeMode = DataGridViewAutoSizeColumnMode.Fill;
                DataGridViewTextBoxColumn_EntityType.ReadOnly = true;
                DataGridViewTextBoxColumn_EntityType.SortMode = DataGridViewColumnSortMode.NotSortable;
                DataGridViewTextBoxColumn_EntityType.DataPropertyName = "EntityType";
                DataGridViewTextBoxColumn_EntityType.HeaderCell = new CustomGridHeaderCell();
                // The type and version headers reuse resource strings from the container server's
                // upload/download columns.
                DataGridViewTextBoxColumn_EntityType.HeaderText = QUARORIO.Localized.Resources.Properties.Resources.ContainerServer_UploadDownload_ColumnName_FileType;
                DataGridViewTextBoxColumn_EntityType.ToolTipText = QUARORIO.Localized.Resources.Properties.Resources.ContainerServer_UploadDownload_ColumnName_FileType;
                _uploadResultTable.Columns.Add(DataGridViewTextBoxColumn_EntityType);

                DataGridViewTextBoxColumn DataGridViewTextBoxColumn_Version = new DataGridViewTextBoxColumn();
                DataGridViewTextBoxColumn_Version.AutoSizeMode = DataGridViewAutoSizeColumnMode.Fill;
                DataGridViewTextBoxColumn_Version.ReadOnly = true;
                DataGridViewTextBoxColumn_Version.SortMode = DataGridViewColumnSortMode.NotSortable;
                DataGridViewTextBoxColumn_Version.DataPropertyName = "Version";
                DataGridViewTextBoxColumn_Version.HeaderCell = new CustomGridHeaderCell();
                DataGridViewTextBoxColumn_Version.HeaderText = QUARORIO.Localized.Resources.Properties.Resources.ContainerServer_UploadDownload_ColumnName_FileVersion;
                DataGridViewTextBoxColumn_Version.ToolTipText = QUARORIO.Localized.Resources.Properties.Resources.ContainerServer_UploadDownload_ColumnName_FileVersion;
                _uploadResultTable.Columns.Add(DataGridViewTextBoxColumn_Version);
            }
            catch (Exception ex)
            {
                // Logs the page's runtime type, a fixed label and the exception message before
                // rethrowing.
                Trace.TraceError("{0}: {1}: {2}", this.GetType().ToString(), "CreateUpdateResultTableColumns", ex.Message);
                // A bare throw keeps the original stack trace, so the failure still reaches the
                // caller of Initialise.
                throw;
            }

        }

        #endregion
    }
}
