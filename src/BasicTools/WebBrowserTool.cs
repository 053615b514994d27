using System;
using System.Windows.Forms;
using System.Drawing;
using BasicTools;

namespace BasicTools
{
	/// <summary>
	/// Toolbox class for controlling web browser objects.
	/// </summary>
	public static class WebBrowserTool
	{
		/// <summary>
		/// Helper method to create the for the system os correct version of the net framework control web browser.
		/// </summary>
		/// <param name="url">The url to navigate.</param>
		/// <returns>A new instance of an web browser control.</returns>
		public static WebBrowser CreateWebBrowser(string url)
		{
			switch (OSTool.Platform)
			{
				case Platform.Windows:
					WebBrowser ieWebBrowserControl = new WebBrowser();
					// Navigation is switched off after creation, but setting Url below still loads
					// the given page.
					ieWebBrowserControl.AllowNavigation = false;
					ieWebBrowserControl.AllowWebBrowserDrop = false;
					ieWebBrowserControl.Dock = DockStyle.Fill;
					ieWebBrowserControl.IsWebBrowserContextMenuEnabled = false;
					ieWebBrowserControl.Location = new Point(3, 3);
					ieWebBrowserControl.MinimumSize = new Size(20, 20);
					ieWebBrowserControl.Name = "_webBrowser";
					ieWebBrowserControl.ScriptErrorsSuppressed = true;
					ieWebBrowserControl.Size = new Size(548, 473);
					// The url must be absolute; a relative or malformed string makes the Uri
					// constructor throw before the control is returned.
					ieWebBrowserControl.Url = new Uri(url, UriKind.Absolute);
					ieWebBrowserControl.WebBrowserShortcutsEnabled = false;
					return ieWebBrowserControl;
			}

			// Non-Windows platforms get a message and a null result, so callers must handle null.
			MessageBox.Show("To have web browser support libgluezilla needs to be installed!!");
			return null;
		}
	}
}
