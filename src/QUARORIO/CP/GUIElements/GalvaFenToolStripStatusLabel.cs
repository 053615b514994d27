/*
 * Shows the GalvaFen connection state as the text of a status-bar label, with a progress suffix
 * while a task runs on a connected link. Init stores the database, updates collector and settings,
 * subscribes to the collector's update event and renders once. After that, each update event and
 * each SetMessageAndProgress call re-renders through RefreshGalvaFenConnectionState, which
 * re-queues itself on the parent's UI thread when called from another thread. Progress and message
 * are shared between calling threads and the UI thread, and the progress value is guarded by
 * _statusLock. Dispose detaches from the collector event.
 */
using System.Windows.Forms;

using BasicTools.Logging;

using QUARORIO.CP.Dialogs;
using QUARORIO.CPTypes.GalvaFen;
using QUARORIO.CPTypes.Interfaces.GalvaFen;
using QUARORIO.CPTypes.System;
using QUARORIO.Db;
using QUARORIO.Localized.Resources.Properties;


namespace QUARORIO.CP.GUIElements
{
    /// <summary>
    /// Status-bar label showing the GalvaFen connection state and, while connected, the progress of
    /// the running task.
    /// </summary>
    public class GalvaFenToolStripStatusLabel : ToolStripStatusLabel
    {
        #region Fields

        /// <summary>
        /// Parameterless delegate that lets RefreshGalvaFenConnectionState be queued to the UI
        /// thread with BeginInvoke.
        /// </summary>
        private delegate void HandleGalvaFenStateChangedCallback();

        /// <summary>
        /// Guards _statusProgress between the writes in SetMessageAndProgress and the read in the
        /// Connected branch of the refresh.
        /// </summary>
        private readonly object _statusLock = new object();

        private QUARORIO.Db.IDbGUI _db;
        private IUpdatesCollector _collector;
        private IGalvaFenSettings _czSettings;
        /// <summary>
        /// Percentage of the running task; both 0 and 100 mean no progress suffix is shown.
        /// </summary>
        private int _statusProgress;
        private string _statusMessage = string.Empty;

        #endregion

        #region Methods

        /// <summary>
        /// Unhooks the collector event so the collector stops calling into a disposed label;
        /// skipped when Init never ran.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (_collector != null) _collector.UpdatesInfoDetailsEvent -= UpdatesCollector_UpdatesInfoDetailsEvent;

            base.Dispose(disposing);
        }

        public void SetMessageAndProgress(int statusProgress, string statusMessage)
        {
            // sometimes two datasets (progress + message) are immediately following each other
            // in that case we might rewrite the progress to lower value due to thread asynchronisities;
            // thus progress messages lower (not equal) than current progress are ignored
            // only new tasks (when progress is 100, which is completely finished) are able to set lower progress values then 100

            lock (_statusLock)
            {
                // Example: from 40, a late 30 is dropped and 55 is taken; at 100, a following 20
                // is ignored and only 0 resets, after which 20 is accepted again.
                if (statusProgress > _statusProgress || (_statusProgress == 100 && statusProgress == 0))
                    _statusProgress = statusProgress;
            }
            // The message is replaced even when the progress value was rejected, and it is written
            // outside the lock.
            _statusMessage = statusMessage;

            RefreshGalvaFenConnectionState();
        }

        public void Init(
            IDbGUI db,
            IUpdatesCollector collector,
            IGalvaFenSettings czSettings)
        {
            // Init must run before any refresh, because RefreshGalvaFenConnectionState dereferences
            // the settings and the database without checks.
            if (db == null || collector == null || czSettings == null)
                throw new System.ArgumentNullException();

            _db = db;
            _collector = collector;
            _czSettings = czSettings;

            // Subscribing only after the fields are assigned means a handler-triggered refresh
            // finds them set.
            _collector.UpdatesInfoDetailsEvent += UpdatesCollector_UpdatesInfoDetailsEvent;

            // First render; errors are logged, not rethrown, so Init finishes with the
            // subscription in place.
            try { RefreshGalvaFenConnectionState(); }
            catch (System.Exception ex) { Logging.LogException(ex); }
        }

        /// <summary>
        /// Ignores which items changed and whether the refresh is full; any collector update
        /// re-renders the label.
        /// </summary>
        private void UpdatesCollector_UpdatesInfoDetailsEvent(UpdateItem[] updateIDs, bool fullRefresh)
        {
            try { RefreshGalvaFenConnectionState(); }
            catch (System.Exception ex) { Logging.LogException(ex); }
        }

        private void RefreshGalvaFenConnectionState()
        {
            // Off the UI thread, the same method is queued on the parent's thread and this call
            // returns at once; with no parent the text is set on the calling thread.
            if (Parent != null && Parent.InvokeRequired)
            {
                Parent.BeginInvoke(new HandleGalvaFenStateChangedCallback(RefreshGalvaFenConnectionState));
                return;
            }
            try
            {
                // A disabled connection always shows Disconnected without reading the database
                // state.
                var czState = GalvaFenConnectionState.Disconnected;

                if (_czSettings.GalvaFenConnectionEnabled)
                    czState = _db.Entities.GalvaFen.GalvaFenConnectionState;


                // A state not listed here leaves Text unchanged.
                switch(czState)
                {
                    case GalvaFenConnectionState.Connected:
                        var connectedText = string.Format(Resources.Main_System_GalvaFen, Resources.AppForm_GalvaFen_Connected);
                        lock (_statusLock)
                        {
                            // Example: progress 45 with message M yields the connected text
                            // followed by ", M (45%)"; at 0 or 100 the plain connected text is
                            // shown.
                            if (_statusProgress > 0 && _statusProgress != 100)
                                connectedText = string.Format("{0}, {1} ({2}%)", connectedText, _statusMessage, _statusProgress);
                        }
                        Text = connectedText;
                        break;
                    case GalvaFenConnectionState.Disconnected:
                        Text = string.Format(Resources.Main_System_GalvaFen, Resources.AppForm_GalvaFen_Disconnected);
                        break;
                    case GalvaFenConnectionState.WrongUsername:
                        Text = string.Format(Resources.Main_System_GalvaFen, Resources.AppForm_GalvaFen_WrongUsername);
                        break;
                    case GalvaFenConnectionState.WrongPassword:
                        Text = string.Format(Resources.Main_System_GalvaFen, Resources.AppForm_GalvaFen_WrongPassword);
                        break;
                    case GalvaFenConnectionState.UnspecifiedError:
                        Text = string.Format(Resources.Main_System_GalvaFen, Resources.AppForm_GalvaFen_UnspecifiedError);
                        break;
                    case GalvaFenConnectionState.Timeout:
                        Text = string.Format(Resources.Main_System_GalvaFen, Resources.AppForm_GalvaFen_Timeout);
                        break;
                    case GalvaFenConnectionState.DomainError:
                        // DomainError is shown with the generic connection-failed text.
                        Text = string.Format(Resources.Main_System_GalvaFen, Resources.AppForm_GalvaFen_ConnectionFailed);
                        break;
                    case GalvaFenConnectionState.UriAddressEmpty:
                        Text = string.Format(Resources.Main_System_GalvaFen, Resources.AppForm_GalvaFen_UriAddressEmpty);
                        break;
                    case GalvaFenConnectionState.UriAddressWrong:
                        Text = string.Format(Resources.Main_System_GalvaFen, Resources.AppForm_GalvaFen_UriAddressWrong);
                        break;
                    case GalvaFenConnectionState.ServiceNotAvailable:
                        Text = string.Format(Resources.Main_System_GalvaFen, Resources.AppForm_GalvaFen_ServiceNotAvailable);
                        break;
                }
            }
            catch (System.Exception ex) { Logging.LogException(ex); }
        }

        #endregion
    }
}
