/*
 * Lets the user pick the folder to search for updates and choose whether updates install
 * automatically, and reports both choices through events. The auto-install choice persists in the
 * current user's registry. Init loads it into the checkbox, and each later change writes it back
 * before AutoInstallChanged is raised.
 */
using System;
using System.Windows.Forms;

using BasicTools.Logging;

using CPTools.ProductInfo.Boundaries;

using QUARORIO.CPTypes.ProductInfo;
using QUARORIO.Localized.Resources.Properties;
using QUARORIO.SDK.Controls;
using QUARORIO.Tools.Registry;

namespace QUARORIO.CP.Wizard.UpdateCenter.Pages
{
	public partial class SearchPathPage : StepPage, ISourcePage
	{
		// registry path for update center settings
		private const string RegPath = @"Software\QUARORIO\UpdateCenter";
		// registry key for auto install setting
		private const string RegKeyName = "AutoInstallFromFile";

		public SearchPathPage()
		{
			InitializeComponent();

			_titleLabel.Text = Resources.FileUpdateWizard_TitleSelectFolder;
			_descriptionLabel.Text = Resources.FileUpdateWizard_DescriptionEnterSearchFolder;
			_labelSearchFolderPath.Text = Resources.FileUpdateWizard_SearchFolderPath;
			_cbAutoInstall.Text = Resources.FileUpdateWizard_AutomaticallyInstalUpdates;
			_headerPanel.BackColor = ProductPalette.Current.GetColor(ProductColors.PageBorder);

			if (ProductPalette.Current.UseFlatButtons)
			{
				_headerPanel.GradientColor = ProductPalette.Current.GetColor(ProductColors.PageBorder);
			}
		}

		public event EventHandler<SourceChangedEventArgs> SourceChanged;
		public event EventHandler<CheckedChangedEventArgs> AutoInstallChanged;

		public string SearchPath
		{
			get { return _openDirBoxSearchFolderPath.folderName; }
			set { _openDirBoxSearchFolderPath.folderName = value; }
		}

		public void Init()
		{
			// Must be called to load the stored setting, because the constructor leaves the
			// checkbox unchecked.
			ReadAutoInstallFromRegistry();
		}

		private void _openDirBoxSearchFolderPath_FolderNameChanged(object sender, EventArgs e)
		{
			if (SourceChanged != null)
			{
				// Passes the folder box's current text, so subscribers get the new path on every
				// change.
				SourceChanged(this, new SourceChangedEventArgs(_openDirBoxSearchFolderPath.folderName));
			}
		}

		private void SaveAutoInstallToRegistry()
		{
			var autoInstall = _cbAutoInstall.Checked;
			try
			{
				RegTool.WriteRegistryObjectCurrentUser(RegPath, RegKeyName, autoInstall);
			}
			catch (System.Exception e)
			{
				Logging.LogException(e);
			}
		}

		private void ReadAutoInstallFromRegistry()
		{
			bool autoInstall = false;
			try
			{
				// A missing value falls back to "False". Text that bool.Parse cannot read is
				// logged and leaves the box unchecked.
				autoInstall = bool.Parse(RegTool.ReadRegistryStringCurrentUser(RegPath, RegKeyName, bool.FalseString));
			}
			catch (System.Exception e)
			{
				Logging.LogException(e);
			}

			// If this changes the checked state, CheckedChanged fires, so a stored true is written
			// back and AutoInstallChanged is raised during Init.
			_cbAutoInstall.Checked = autoInstall;
		}

		private void _cbAutoInstall_CheckedChanged(object sender, EventArgs e)
		{
			SaveAutoInstallToRegistry();
			if (AutoInstallChanged != null)
			{
				AutoInstallChanged(this, new CheckedChangedEventArgs(_cbAutoInstall.Checked));
			}
		}
	}
}
