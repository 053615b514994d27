/*
 * Shows a link and a count label whose texts the caller sets, along with the title and
 * description. Clicks on the link are forwarded through SelectFilesLinkClicked so the wizard can
 * react.
 */
using System;
using System.Windows.Forms;

using CPTools.ProductInfo.Boundaries;

using QUARORIO.CPTypes.ProductInfo;
using QUARORIO.SDK.Controls;

namespace QUARORIO.CP.Wizard.UpdateCenter.Pages
{
	public partial class SelectEntitiesPage : StepPage
	{
		public SelectEntitiesPage()
		{
			InitializeComponent();

			_titleLabel.Text = string.Empty;
			_descriptionLabel.Text = string.Empty;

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

		public event EventHandler<EventArgs> SelectFilesLinkClicked;

		public void SetDialogLinkText(string text)
		{
			_linkLabelSelectFiles.Text = text;
		}

		public void SetNumberOfSelectedLabel(string text)
		{
			_labelNumberOfSelectedEntites.Text = text;
		}

		private void _linkLabelSelectFiles_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
		{
			if (SelectFilesLinkClicked != null)
			{
				// The page, not the link label, is passed as sender, and the original
				// LinkLabelLinkClickedEventArgs is passed on as plain EventArgs.
				SelectFilesLinkClicked(this, e);
			}
		}
	}
}
