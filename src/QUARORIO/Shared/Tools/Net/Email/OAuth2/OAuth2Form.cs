/*
 * Hosts an embedded web browser that takes a user through an OAuth2 authorization page and
 * captures the outcome from the redirect. The caller builds the form with the redirect URI, calls
 * NavigateToAuthorizationUri and shows the form. Each finished navigation is checked against that
 * URI, and on a match the code or error description is stored and the form closes.
 * AuthorizationCode and Error both stay null if the redirect carried neither.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Net;
using System.Windows.Forms;

namespace QUARORIO.Shared.Tools.Net.Email.OAuth2
{
    public class OAuth2Form : Form
    {
        private WebBrowser _browser;
        private string _redirectUri;
        private IContainer components;

        public string AuthorizationCode { get; private set; }
        public string Error { get; private set; }

        public OAuth2Form(string redirectUri)
        {
            _redirectUri = redirectUri ?? throw new ArgumentNullException(nameof(redirectUri));
            InitializeComponent();
            // Runs after InitializeComponent, so the 420x580 window size set here replaces the
            // 800x450 client size set there.
            InitializeComponentWebBrowser();
        }

        private void InitializeComponentWebBrowser()
        {
            Size = new System.Drawing.Size(420, 580);
            StartPosition = FormStartPosition.CenterScreen;

            _browser = new WebBrowser();
            _browser.Navigated += browser_Navigated;
            _browser.Dock = DockStyle.Fill;
            Controls.Add(_browser);
        }

        /// <summary>
        /// Launches the provided authentication URL in the browser.
        /// </summary>
        /// <param name="authorizationUri">Authentication URL to navigate to.</param>
        public void NavigateToAuthorizationUri(string authorizationUri)
        {
            _browser.Navigate(authorizationUri);
        }

        private void browser_Navigated(object sender, WebBrowserNavigatedEventArgs e)
        {
            if (InvokeRequired)
            {
                // Re-enters this handler on the UI thread so the properties are set and Close runs
                // there.
                Invoke(new Action(() => browser_Navigated(sender, e)));
                return;
            }
            Dictionary<string, string> queryString = null;
            if (!string.IsNullOrEmpty(e.Url.Query))
            {
                // Splitting on both '?' and '&' drops the leading '?'; "?code=ab%2Fc&state=x"
                // yields code "ab%2Fc" and state "x".
                queryString = ParseFragment(e.Url.Query, new[] { '&', '?' });
            }
            // Case-insensitive prefix match, so any page whose URL begins with the redirect URI
            // closes the form, with or without a code.
            if (e.Url.AbsoluteUri.StartsWith(_redirectUri, StringComparison.OrdinalIgnoreCase))
            {
                if (queryString != null)
                {
                    // A code wins over an error_description when both are present.
                    if (queryString.ContainsKey("code"))
                    {
                        AuthorizationCode = WebUtility.UrlDecode(queryString["code"]);
                    }
                    else if (queryString.ContainsKey("error_description"))
                    {
                        Error = WebUtility.UrlDecode(queryString["error_description"]);
                    }
                }

                Close();
            }
        }

        /// <summary>
        /// Splits a query string into its key and value pairs.
        /// </summary>
        /// <param name="queryString"></param>
        /// <param name="delimiters"></param>
        private Dictionary<string, string> ParseFragment(string queryString, char[] delimiters)
        {
            var fragmentList = new Dictionary<string, string>();

            var fragments = queryString.Split(delimiters, StringSplitOptions.RemoveEmptyEntries);
            foreach (var fragment in fragments)
            {
                // A limit of 2 keeps any later '=' inside the value; pieces with no '=' are
                // skipped.
                var keyAndValue = fragment.Split(new[] { '=' }, 2);
                if (keyAndValue.Length == 2)
                {
                    // Add throws if a key appears twice in the query.
                    fragmentList.Add(keyAndValue[0], keyAndValue[1]);
                }
            }

            return fragmentList;
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            components = new Container();
            AutoScaleMode = AutoScaleMode.Font;
            ClientSize = new System.Drawing.Size(800, 450);
            Text = "OAuth2Form";
        }
    }
}
