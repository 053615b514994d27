/*
 * Opens a remote-client web link in a browser each time the auth client's settings raise their
 * portal-pairing event. The constructor subscribes the handler to that event and the finalizer
 * removes it. The handler reads the link from the settings and passes it to LaunchRC. LaunchRC
 * picks an executable from the current user's http association in the registry and starts it with
 * the link, or hands the link to the shell when no executable is known. A failed launch brings up
 * a dialog offering to copy the link to the clipboard, and any other error is logged and shown.
 */
using BasicTools.Logging;
using QUARORIO.CP.Amazon;
using Microsoft.Win32;
using System;
using System.Diagnostics;
using System.Windows.Forms;

namespace QUARORIO.CP.Amazon
{
    public class AmazonPairing : AmazonBase
    {
        #region Members
        private AmazonAuthClient _auth;
        #endregion

        #region Constructors
        public AmazonPairing(AmazonAuthClient auth)
        {
            _auth = auth;
            _auth.Settings.WebPortalPairingInvoked += settings_WebPortalPairingInvoked;
        }

        ~AmazonPairing()
        {
            _auth.Settings.WebPortalPairingInvoked -= settings_WebPortalPairingInvoked;
        }
        #endregion

        #region Methods and Events
        void settings_WebPortalPairingInvoked(object sender, EventArgs e)
        {
            try
            {
                Trace(TraceLevels.Info, "Pair");
                string url = _auth.Settings.AmazonRemoteClientUri;

                // The inner try keeps browser-launch failures, which get the copy-to-clipboard
                // offer, apart from failures reading the settings or showing dialogs, which the
                // outer catch logs and reports as a plain error.
                try
                {
                    LaunchRC(url);
                }
                catch (Exception ex)
                {
                    Trace(ex, url);

                    if (MessageBox.Show(string.Format("{0}\n\nPress OK to copy the link to your clipboard. Please open it in your browser.", url), "Opening Browser failed", MessageBoxButtons.OKCancel)
                        == DialogResult.OK)
                    {
                        // The link is copied only when the user answers OK; Cancel leaves the
                        // clipboard unchanged.
                        System.Windows.Forms.Clipboard.SetText(url);
                    }
                }
            }
            catch (Exception ex)
            {
                Logging.Log(ex);
                MessageBox.Show(ex.Message, @"Error");
            }
        }

        /// <summary>
        /// Returns an empty string when the UserChoice key or its Progid value is missing, or when
        /// the lowercased ProgId contains none of the listed substrings. The checks run in order,
        /// so the first match wins.
        /// </summary>
        static string GetDefaultBrowser()
        {
            string browserName = string.Empty;

            using (RegistryKey userChoiceKey = Registry.CurrentUser.OpenSubKey(@"Software\Microsoft\Windows\Shell\Associations\UrlAssociations\http\UserChoice"))
            {
                if (userChoiceKey != null)
                {
                    object progIdValue = userChoiceKey.GetValue("Progid");
                    if (progIdValue != null)
                    {
                        if (progIdValue.ToString().ToLower().Contains("chrome"))
                            browserName = "chrome.exe";
                        else if (progIdValue.ToString().ToLower().Contains("firefox"))
                            browserName = "firefox.exe";
                        else if (progIdValue.ToString().ToLower().Contains("safari"))
                            browserName = "safari.exe";
                        else if (progIdValue.ToString().ToLower().Contains("opera"))
                            browserName = "opera.exe";
                        else if (progIdValue.ToString().ToLower().Contains("AppXq0fevzme2pys62n3e0fbqa7peapykr8v")) //MS Edge browser
                            browserName = "microsoft-edge:";
                    }
                }
            }

            return browserName;
        }

        void LaunchRC(string url)
        {
            string browser = GetDefaultBrowser();
            // An empty name means no known executable, so the URL goes to the shell, which opens
            // it with whatever is registered for its scheme.
            if (String.IsNullOrEmpty(browser))
            {
                //let windows figure out
                new Process
                {
                    StartInfo = new ProcessStartInfo(url) { UseShellExecute = true }
                }.Start();
                return;
            }
            // Otherwise the chosen name is started with the URL as its argument string.
            Process.Start(new ProcessStartInfo(browser, url));
        }

        #endregion
    }
}
