/*
 * Shows an Amazon service's connection and job-sync state in a status strip through the label
 * text, back color, an optional non-production image and a hover tooltip carrying the settings'
 * information string. Init stores the service and subscribes to its settings, authorization and
 * connection events. Each of those events, and Init itself, calls RefreshAWSConnectionState and
 * logs any exception instead of throwing. The refresh moves to the parent's UI thread when needed
 * and builds a Status snapshot. It updates the UI and sends a tracking event only when that
 * snapshot differs from the last one shown.
 */
using System;
using System.Windows.Forms;
using System.Drawing;
using QUARORIO.CP.Amazon;
using BasicTools.Logging;
using QUARORIO.CP.Revulytics;
using QUARORIO.Localized.Resources.Properties;

namespace QUARORIO.CP.GUIElements
{
    public class AWSToolStripStatusLabel : ToolStripStatusLabel
    {
        #region Private fields

        /// <summary>
        /// Displays a tool tip for the AWSStripContainer
        /// </summary>
        private ToolTip _ToolTip = new ToolTip();

        /// <summary>
        /// The Amazon SWF/Web Service
        /// </summary>
        private IAmazonService _service;

        /// <summary>
        /// Gets the revulytics interface
        /// </summary>
        private IRevulytics _revulytics;

        /// <summary>
        /// Holds the initial system color
        /// </summary>
        private Color _systemColor;

        #endregion
        /// <summary>
        /// Holds the connect button message  
        /// </summary>
        private string _lastConnectStr = string.Empty;

        /// <summary>
        /// Holds the sync status
        /// </summary>
        private string _lastSyncStr = string.Empty;

        /// <summary> 
        /// Tooltip text for this object
        /// </summary>
        private string _toolTipText;

        /// <summary>
        /// When a service was set, removes the three handlers that Init added, then runs the base
        /// disposal.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (_service != null)
            {
                if (_service.Settings != null)
                {
                    _service.Settings.Changed -= new EventHandler(awsSettings_Changed);
                }
                _service.AuthChanged -= new EventHandler(_auth_AuthChanged);
                _service.ConnectionChanged -= new EventHandler(Service_ConnectionChanged);

            }
            base.Dispose(disposing);
        }

        public void Init(IAmazonService service, IRevulytics revulytics)
        {
            // Both the service and its Settings are required, because the subscriptions and every
            // refresh dereference them.
            if (service == null || service.Settings == null)
            {
                throw new ArgumentNullException();
            }

            _revulytics = revulytics;
            // The current back color is kept as the neutral color for states that are neither
            // synced nor paused, so Init has to run before any state color is applied.
            _systemColor = BackColor;

            _service = service;

            service.Settings.Changed += new System.EventHandler(awsSettings_Changed);
            service.AuthChanged += new System.EventHandler(_auth_AuthChanged); 
            service.ConnectionChanged += new System.EventHandler(Service_ConnectionChanged);


            try
            {
                // The first refresh happens here so the label is correct before any event arrives.
                // A failure is logged and Init still returns normally.
                RefreshAWSConnectionState();
            }
            catch (Exception ex)
            {
                Logging.LogException(ex);
            }            
   
        }

        private void Service_ConnectionChanged(object sender, System.EventArgs e)
        {
            try
            {
                RefreshAWSConnectionState();
            }
            catch (Exception ex)
            {
                Logging.LogException(ex);
            }   
        }

        private void _auth_AuthChanged(object sender, System.EventArgs e)
        {
            try
            {
                RefreshAWSConnectionState();
            }
            catch (Exception ex)
            {
                Logging.LogException(ex);
            }
        }
        
        protected override void OnMouseHover(System.EventArgs e)
        {
                if (!string.IsNullOrEmpty(_toolTipText))
                {

                    int offset = 20;
                    // The tooltip is placed 20 pixels above the cursor. The screen position is
                    // converted to the parent's client coordinates because the tooltip is shown
                    // relative to the parent.
                    Point mouse = new Point(Control.MousePosition.X, Control.MousePosition.Y - offset);
                    mouse = Parent.PointToClient(mouse);
                    _ToolTip.Show(_toolTipText, Parent, mouse);
                }
                else
                {
                    base.OnMouseHover(e);
                }
        }
        
        protected override void OnMouseLeave(System.EventArgs e)
        {
                // When a tooltip is in use it is hidden instead of running the base behaviour;
                // otherwise the base handles the leave.
                if (!string.IsNullOrEmpty(_toolTipText))
                {
                    _ToolTip.Hide(Parent);
                }
                else
                {
                    base.OnMouseLeave(e);
                }
        }

        /// <summary>
        /// This method handles the AWS settings changed Event
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void awsSettings_Changed(object sender, System.EventArgs e)
        {
            try
            {
                RefreshAWSConnectionState();
            }
            catch (Exception ex)
            {
                Logging.LogException(ex);
            }    
        }

        /// <summary>
        /// Refreshes the displayed AWS connection state.
        /// </summary>
        private void RefreshAWSConnectionState()
        {
            // Events may arrive on other threads, so the refresh is queued on the parent's UI
            // thread and this pass returns. Without a parent, it runs on the current thread.
            if (Parent != null && Parent.InvokeRequired)
            {
                Parent.BeginInvoke(new HandleAWSStateChangedCallback(RefreshAWSConnectionState));
                return;
            }

            try
            {
                // Starts from the disconnected, no-sync defaults; the checks below only overwrite
                // fields.
                var st = new Status {
                    connectStr = CP05ConnectorResource.Connect_Disconnected,
                    connectDevStr = "Disconnected",
                    syncStr = CP05ConnectorResource.WebPortal_NoJobSync, 
                    syncDevStr = "No Job Sync", 
                    backColor = _systemColor,
                    awsInformationString = _service.Settings.GetInformationString()
                };

                // Not authorized stays Disconnected. Authorized and connected shows Connected, and
                // with settings enabled also Job Sync, in green when licensed and coral when not.
                // Authorized but not connected with settings enabled shows Paused in coral, and
                // any other case stays Disconnected.
                if (_service.IsAuthorized)
                {
                    if (_service.IsConnected)
                    {
                        st.connectStr = CP05ConnectorResource.Connect_Connected;
                        st.connectDevStr = "Connected";

                        if (_service.Settings.Enabled)
                        {
                            st.syncStr = CP05ConnectorResource.WebPortal_JobSync;
                            st.syncDevStr = "Job Sync";
                            st.backColor = _service.IsLicensed ? Color.LightGreen : Color.LightCoral;
                        }
                    }

                    else if (_service.Settings.Enabled)
                    {
                        st.connectStr = CP05ConnectorResource.Connect_Paused;
                        st.connectDevStr = "Paused";
                        st.backColor = Color.LightCoral;
                    }
                }

                if (_service.Settings.ProdEnv)
                {
                    st.tipText = string.Format(CP05ConnectorResource.WebPortalMsg, st.connectStr, st.syncStr);
                }
                else
                {
                    // Outside production the message gets a NonProdEnv prefix and the snapshot
                    // asks for the NonProd image.
                    st.tipText = string.Format("NonProdEnv. " + CP05ConnectorResource.WebPortalMsg, st.connectStr, st.syncStr);
                    st.stageImage = Status.Images.NonProd;
                }

                try
                {
                    // Status is a struct, so Equals compares it field by field. _last starts as
                    // the default struct with null strings, and since connectDevStr is always set
                    // to a literal, the first refresh always counts as a change.
                    if (!st.Equals(_last))
                    {
                        BackColor = st.backColor;
                        Text = st.tipText;

                        // The image is swapped only when the stage image changes. The old image is
                        // disposed before the new one is taken from GetImage.
                        if (st.stageImage != _last.stageImage)
                        {
                            if (Image != null)
                            {
                                Image.Dispose();
                                Image = null;
                            }
                            Image = st.GetImage;
                        }
                        _toolTipText = st.awsInformationString;

                        _last = st;

                        RevLogGO revLogGO = new RevLogGO();
                        revLogGO.Sync = st.syncDevStr;
                        revLogGO.Authentication = st.connectDevStr;

                        // The tracking event carries the fixed English strings rather than the
                        // localized ones, and it is sent once per visible change.
                        _revulytics.TrackEvent(EventGroup.AddJob, EventName.AWSConnectivity, revLogGO);
                    }

                }
                catch (Exception ex)
                {
                    Logging.LogException(ex);
                }
            }
            catch (Exception ex)
            {
                Logging.LogException(ex);
            }
        }

        private class RevLogGO
        {
            public string Sync;
            public string Authentication;
        }

        private Status _last;

        /// <summary>
        /// Snapshot of everything the label shows; comparing whole snapshots decides whether to
        /// redraw and report.
        /// </summary>
        private struct Status
        {
            public enum Images
            {
                None,
                NonProd,
            }
            public string connectDevStr;
            public string connectStr;
            public string syncStr;

            public string syncDevStr;
            public Color backColor;
            public string tipText;
            public Images stageImage;

            public string awsInformationString;

            /// <summary>
            /// Returns the resource image for NonProd and null for None, so a return to production
            /// clears the image.
            /// </summary>
            public Image GetImage
            {
                get
                {
                    switch (stageImage)
                    {
                        case Images.NonProd:
                            return Resources.NonProdArrow;
                        default:
                            return null;
                    }
                }
            }
        }

        private delegate void HandleAWSStateChangedCallback();
    }
}
