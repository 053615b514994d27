/*
 * Shows progress while updates install, with a fixed status text and a bar that the caller
 * advances through SetProgress.
 */
using System.Windows.Forms;

using CPTools.ProductInfo.Boundaries;

using QUARORIO.CPTypes.ProductInfo;
using QUARORIO.Localized.Resources.Properties;
using QUARORIO.SDK.Controls;

namespace QUARORIO.CP.Wizard.UpdateCenter.Pages
{
	public partial class InstallUpdatesPage : StepPage
	{
		public InstallUpdatesPage()
		{
			InitializeComponent();

			_titleLabel.Text = string.Empty;
			_descriptionLabel.Text = string.Empty;

			_labelFilesCopy.Text = Resources.FileUpdateWizard_InstallingUpdates;

			_headerPanel.BackColor = ProductPalette.Current.GetColor(ProductColors.PageBorder);
			if (ProductPalette.Current.UseFlatButtons)
			{
				_headerPanel.GradientColor = ProductPalette.Current.GetColor(ProductColors.PageBorder);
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

		public void SetProgress(int progress)
		{
			// The bar keeps the ProgressBar default range of 0 to 100, and a value outside it
			// makes ProgressBar throw ArgumentOutOfRangeException.
			_pbInstalling.Value = progress;
		}
	}
}
