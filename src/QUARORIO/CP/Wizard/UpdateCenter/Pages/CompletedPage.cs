/*
 * Shows the final wizard page: a caller-set title and description above a read-only grid of
 * updated entities. InitTableUpdateResult fills the grid by rebuilding its three bound columns,
 * turning each item into a display row grouped by entity type, and hiding the grid when there is
 * nothing to list.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;

using CPTools.ProductInfo.Boundaries;

using QUARORIO.CPTypes.FileLoadService;
using QUARORIO.CPTypes.ProductInfo;
using QUARORIO.CPTypes.UploadContainerWizard;
using QUARORIO.GUITools.CustomGridView;
using QUARORIO.Localized.Resources.Properties;
using QUARORIO.SDK.Controls;
using QUARORIO.Tools.Attributes;

namespace QUARORIO.CP.Wizard.UpdateCenter.Pages
{
	public partial class CompletedPage: WizardEndPage
	{
		public CompletedPage()
		{
			InitializeComponent();

			// Clears the designer placeholder texts, so nothing shows until the caller sets Title
			// and Description.
			_titleLabel.Text = string.Empty;
			_descriptionLabel.Text = string.Empty;

			_updateResultTable.EdgeColor = ProductPalette.Current.GetColor(ProductColors.PageBorder);
			_updateResultTable.BackColor = ProductPalette.Current.GetColor(ProductColors.ContainersWizardUpload);
			_leftSidePanel.BackColor = ProductPalette.Current.GetColor(ProductColors.PageBorder);

			// With flat buttons the gradient uses the same color as the background, so the side
			// panel paints as one flat color.
			if (ProductPalette.Current.UseFlatButtons)
			{
				_leftSidePanel.GradientColor = ProductPalette.Current.GetColor(ProductColors.PageBorder);
			}
		}

		public string Description
		{
			get { return _descriptionLabel.Text; }
			set { _descriptionLabel.Text = value; }
		}

		public string Title
		{
			get { return _titleLabel.Text; }
			set { _titleLabel.Text = value; }
		}


		private void CreateUpdateResultTableColumns()
		{
			try
			{
				// Clearing first lets each InitTableUpdateResult call rebuild the columns without
				// stacking duplicates. The designer turns AutoGenerateColumns off, so these three
				// are the only columns shown.
				_updateResultTable.Columns.Clear();

				// Each column binds by DataPropertyName to a property of
				// UploadDownloadResultTableItem, so these strings must match those property names
				// exactly.
				var resultFilesColumnDefinition = new System.Windows.Forms.DataGridViewTextBoxColumn
				{
					AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.Fill,
					ReadOnly = true,
					SortMode = System.Windows.Forms.DataGridViewColumnSortMode.NotSortable,
					DataPropertyName = "EntityName",
					HeaderCell = new CustomGridHeaderCell(),
					HeaderText = Resources.UploadWizard_UploadResultPage_EntityColumn,
					ToolTipText = Resources.UploadWizard_UploadResultPage_EntityColumn
				};

				_updateResultTable.Columns.Add(resultFilesColumnDefinition);

				var fileTypeColunDefinition = new System.Windows.Forms.DataGridViewTextBoxColumn
				{
					AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.Fill,
					ReadOnly = true,
					SortMode = System.Windows.Forms.DataGridViewColumnSortMode.NotSortable,
					DataPropertyName = "EntityType",
					HeaderCell = new CustomGridHeaderCell(),
					HeaderText = Resources.ContainerServer_UploadDownload_ColumnName_FileType,
					ToolTipText = Resources.ContainerServer_UploadDownload_ColumnName_FileType
				};

				_updateResultTable.Columns.Add(fileTypeColunDefinition);

				var fileVersionColumnDefinition = new System.Windows.Forms.DataGridViewTextBoxColumn
				{
					AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.Fill,
					ReadOnly = true,
					SortMode = System.Windows.Forms.DataGridViewColumnSortMode.NotSortable,
					DataPropertyName = "Version",
					HeaderCell = new CustomGridHeaderCell(),
					HeaderText = Resources.ContainerServer_UploadDownload_ColumnName_FileVersion,
					ToolTipText = Resources.ContainerServer_UploadDownload_ColumnName_FileVersion
				};

				_updateResultTable.Columns.Add(fileVersionColumnDefinition);
			}
			catch (System.Exception e)
			{
				// Logs the page type and the method name, then rethrows so the caller still sees
				// the failure.
				System.Diagnostics.Trace.TraceError(string.Format("{0}: {1}: {2}", this.GetType(), "CreateUpdateResultTableColumns", e.Message));
				throw;
			}
		}


		public void InitTableUpdateResult(List<SelectUpdatesDialogItem> itemsFromSearchFolder)
		{
			CreateUpdateResultTableColumns();

			// GroupBy keeps the order in which each type first appears and keeps input order
			// within a type, so items of types A, B, A become rows A, A, B.
			var groupedByEntityType = itemsFromSearchFolder.GroupBy(r => r.EntityType);

			List<UploadDownloadResultTableItem> updatedWorkflows = new List<UploadDownloadResultTableItem>();

			foreach (var group in groupedByEntityType)
				foreach (var resultItem in group)
				{
					// The grid shows the string that GetLabelForEnumItem returns for the entity
					// type, not the raw enum value.
					updatedWorkflows.Add(new UploadDownloadResultTableItem()
					{
						EntityName = resultItem.EntityName,
						EntityType = QUARORIOLabelAttribute.GetLabelForEnumItem(resultItem.EntityType),
						Version = resultItem.Version
					});
				}


			_updateResultTable.DataSource = updatedWorkflows;
			// The designer starts the grid hidden, and it becomes visible only when at least one
			// item was passed.
			_updateResultTable.Visible = itemsFromSearchFolder.Count > 0;
		}
	}
}
