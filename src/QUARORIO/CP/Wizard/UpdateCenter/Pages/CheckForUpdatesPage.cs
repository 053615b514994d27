/*
 * Wizard step page that shows a title, a description and a progress bar while a search for updates
 * runs. The constructor clears the title and description, so the owning wizard fills them through
 * Title and Description. The header takes its colour from the product palette, and SetProgress
 * only ever moves the bar forward.
 */
using QUARORIO.SDK.Controls;
using QUARORIO.Localized.Resources.Properties;
using CPTools.ProductInfo.Boundaries;
using QUARORIO.CPTypes.ProductInfo;

namespace QUARORIO.CP.Wizard.UpdateCenter.Pages
{
	public partial class CheckForUpdatesPage : StepPage
	{
		#region Constructor

		public CheckForUpdatesPage()
		{
			InitializeComponent();
			this._titleLabel.Text = string.Empty;
			this._descriptionLabel.Text = string.Empty;
			this._labelProgresTitle.Text = Resources.FileUpdateWizard_CheckingForUpdates;
			this._headerPanel.BackColor = ProductPalette.Current.GetColor(ProductColors.ForgroundColorIndex1);

			if (ProductPalette.Current.UseFlatButtons)
			{
				// With flat buttons the gradient end colour matches the back colour, so the header
				// is drawn in one solid colour.
				this._headerPanel.GradientColor = ProductPalette.Current.GetColor(ProductColors.ForgroundColorIndex1);
			}
		}

		#endregion

		#region Properties

		public string Description
		{
			get { return this._descriptionLabel.Text; }
			set
			{
				this._descriptionLabel.Text = value;
			}
		}

		public string Title
		{
			get { return this._titleLabel.Text; }
			set
			{
				this._titleLabel.Text = value;
			}
		}

		#endregion

		#region Methods

		public void SetProgress(int progress)
		{
			// Values at or below the current one are ignored, so a late report cannot pull the bar
			// back: at 40, a report of 35 leaves 40. Nothing here resets the bar.
			// ProgressBar.Value throws outside Minimum..Maximum (0..100 unless changed), so
			// callers must stay in that range.
			if (progress > _pbChecking.Value)
			{
				_pbChecking.Value = progress;
			}
		}

		#endregion
	}
}
