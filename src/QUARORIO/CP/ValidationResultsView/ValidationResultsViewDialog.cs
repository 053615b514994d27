/*
 * Shows a validation result list as a popup window tied to another form, called the related
 * dialog. Create builds it and subscribes to the related dialog's activation, size, position and
 * close events. UpdateData fills the list from an error list, and Display turns the borderless
 * form into a top-most, sizable tool window. After that, the event handlers re-show or hide it as
 * focus moves. The _activatedByErrorVisualizer flag gates the handlers; the close button and user
 * closing clear it again.
 */
using System;
using System.Windows.Forms;
using System.Drawing;
using System.Diagnostics;
using QUARORIO.CPTypes.QuarorioResult;
using QUARORIO.UIErrorUpdater;
using QUARORIO.Tools.ControlUtilties;
using BasicTools;

namespace QUARORIO.CP.ValidationResultsView
{
    public partial class ValidationResultsViewDialog : Form, IDisposable
    {
        /// <summary>
        /// The form this popup follows; its events drive showing, hiding, moving and closing.
        /// </summary>
        private Form _relatedModalDialog;
        /// <summary>
        /// Set only while OnRelatedModalDialog_Activated reorders windows, so the Activated events
        /// raised during the reorder return early.
        /// </summary>
        private bool _reactivate;
        /// <summary>
        /// True between Display and a dismissal (close button, user close or IDisposable.Dispose);
        /// most related-dialog handlers do nothing while it is false.
        /// </summary>
        private bool _activatedByErrorVisualizer;
        /// <summary>
        /// Set when either window's handle is destroyed, so the deactivate handlers stop reading
        /// Handle.
        /// </summary>
        private bool _handleDestroyed;
        /// <summary>
        /// Vertical offset in pixels from the related dialog's top edge.
        /// </summary>
        private const int _upperDistanceToModalClient = 25;

        public ValidationResultsViewDialog()
        {
            InitializeComponent();
            QATools.Namer.ApplyTo(this);
        }

        /// <summary>
        /// Any exception during construction or event wiring is traced and null is returned, so
        /// callers must check the result.
        /// </summary>
        public static ValidationResultsViewDialog Create(Form relatedModalDialog)
        {
            try
            {
                ValidationResultsViewDialog validationResultsViewDialog = new ValidationResultsViewDialog();
                validationResultsViewDialog._relatedModalDialog = relatedModalDialog;

                if (relatedModalDialog != null)
                {
                    validationResultsViewDialog.LogIn(relatedModalDialog);
                }

                validationResultsViewDialog._relatedModalDialog.HandleDestroyed += new EventHandler(validationResultsViewDialog._relatedModalDialog_HandleDestroyed);
                validationResultsViewDialog.HandleDestroyed += new EventHandler(validationResultsViewDialog.ValidationResultsViewDialog_HandleDestroyed);

                return validationResultsViewDialog;
            }
            catch (Exception ex)
            {
                Trace.TraceError(ex.Message);
                return null;
            }
        }

        /// <summary>
        /// Clears the list, then files each entry by rank: Error, Warning or Info; entries of any
        /// other rank are skipped. UpdateDisplay runs once after all items are added. A failure is
        /// traced and returned as an error result instead of being thrown.
        /// </summary>
        public IQuarorioResult UpdateData(IErrorList errorList)
        {
            try
            {
                _validationResultsViewCtrl.ClearAll();

                for (int i = 0; i < errorList.GetNumberOfErrors(); i++)
                {
                    if (errorList.GetErrorMessageRank(i) == MsgRank.Error)
                    {
                        _validationResultsViewCtrl.AddItem(errorList.GetErrorDescription(i), ItemGroups.Errors);
                    }
                    else if (errorList.GetErrorMessageRank(i) == MsgRank.Warning)
                    {
                        _validationResultsViewCtrl.AddItem(errorList.GetErrorDescription(i), ItemGroups.Warnings);
                    }
                    else if (errorList.GetErrorMessageRank(i) == MsgRank.Info)
                    {
                        _validationResultsViewCtrl.AddItem(errorList.GetErrorDescription(i), ItemGroups.Information);
                    }

                }

                _validationResultsViewCtrl.UpdateDisplay();

                return QuarorioResultFactory.GetSuccess();
            }
            catch(Exception ex)
            {
                Trace.TraceError(ex.Message);
                return QuarorioResultFactory.GetErrorFromException(ex);
            }

        }

        /// <summary>
        /// Repeated calls while already shown return early, so the window keeps the position and
        /// size the user gave it. Example: a related dialog at (100, 200) puts the popup at (100,
        /// 225), sized 330 by 600.
        /// </summary>
        public void Display()
        {
            try
            {
                if (_activatedByErrorVisualizer && Visible)
                {   
                    return;
                }

                TopMost = true;
                Location = new Point(_relatedModalDialog.Location.X, _relatedModalDialog.Location.Y + _upperDistanceToModalClient);
                FormBorderStyle = FormBorderStyle.SizableToolWindow;
                _disappearButton.Visible = false;
                ControlBox = true;
                Width = 330;
                Height = 600;
                Show();

                _activatedByErrorVisualizer = true;
                _validationResultsViewCtrl.Scrollable = true;
            }
            catch (Exception ex)
            {
                Trace.TraceError(ex.Message);
            }

        }

        #region Interface
        #region IDisposable Members

            /// <summary>
            /// Explicit reimplementation, so a call through an IDisposable reference only clears
            /// the activation flag and does not dispose the form.
            /// </summary>
            void IDisposable.Dispose()
        {
            _activatedByErrorVisualizer = false;
        }

        #endregion

        #endregion

        #region Events

        private void LogIn(Form relatedModalDialog)
        {
            relatedModalDialog.Activated += new EventHandler(OnRelatedModalDialog_Activated);
            relatedModalDialog.Deactivate += new EventHandler(OnRelatedModalDialog_Deactivate);
            relatedModalDialog.SizeChanged += new EventHandler(OnRelatedModalDialog_SizeChanged);
            relatedModalDialog.FormClosed += new FormClosedEventHandler(OnRelatedModalDialog_FormClosed);

            relatedModalDialog.LocationChanged += new EventHandler(OnRelatedModalDialog_LocationChanged);
        }

        /// <summary>
        /// Applies only while the form is still borderless; it places the popup to the left of the
        /// related dialog. Example: related X = 500 and Width = 330 give X = 170.
        /// </summary>
        private void OnRelatedModalDialog_LocationChanged(object sender, EventArgs e)
        {
            if (FormBorderStyle == FormBorderStyle.None)
            {
                Location = new Point(_relatedModalDialog.Location.X - Width, _relatedModalDialog.Location.Y + _upperDistanceToModalClient);
            }
        }

        /// <summary>
        /// Closing the related dialog also closes this popup.
        /// </summary>
        private void OnRelatedModalDialog_FormClosed(object sender, FormClosedEventArgs e)
        {
            Close();
        }

        private void OnRelatedModalDialog_SizeChanged(object sender, EventArgs e)
        {
            if (FormBorderStyle != FormBorderStyle.None)
            {
                return;
            }

            if (!_activatedByErrorVisualizer)
            {
                return;
            }

            // Example: a related dialog 700 pixels tall gives a height of 650.
            Height = _relatedModalDialog.Height - 50;
        }

        private void OnRelatedModalDialog_Deactivate(object sender, EventArgs e)
        {
            if (!_activatedByErrorVisualizer)
            {
                return;
            }

            if (_handleDestroyed)
            {
                return;
            }

            // Find active window 
            IntPtr topWnd = NativeOSCalls.GetWindowThreadProcessId();
            IntPtr pId = NativeOSCalls.GetWindowThreadProcessId(Handle);
            // If the process is different hide the control
            // Nothing to do if the form is deactivated but the new active window belong to same process
            if (topWnd != pId)
            {
                Hide();
            }
        }

        void ValidationResultsViewDialog_HandleDestroyed(object sender, EventArgs e)
        {
            _handleDestroyed = true;
        }

        void _relatedModalDialog_HandleDestroyed(object sender, EventArgs e)
        {
            _handleDestroyed = true;
        }

        /// <summary>
        /// Re-shows the popup each time the related dialog is activated after Display. The
        /// _reactivate guard stops the BringToFront calls from re-entering this handler.
        /// </summary>
        void OnRelatedModalDialog_Activated(object sender, EventArgs e)
        {
            if (!_activatedByErrorVisualizer)
            {
                return;
            }

            if (_reactivate)
            {
                return;
            }

            Show();

            if (!this.TopMost)
            {
                _reactivate = true;
                TopMost = true;
                BringToFront();
                // Brings the related dialog back to the front so it keeps focus over the popup.
                _relatedModalDialog.BringToFront();
                _reactivate = false;
            }
        }

        /// <summary>
        /// Clearing the flag stops later related-dialog activations from re-showing the popup.
        /// </summary>
        private void _disappearButton_Click(object sender, EventArgs e)
        {
            _activatedByErrorVisualizer = false;
            _validationResultsViewCtrl.Scrollable = false;

            if (FormBorderStyle != FormBorderStyle.None)
            {
                this.Visible = false;
            }
            else
            {
                this.Visible = false;
            }

            _validationResultsViewCtrl.Scrollable = true;
        }

        /// <summary>
        /// Hides the popup when the two values from NativeOSCalls differ, whether or not Display
        /// has run.
        /// </summary>
        private void ValidationResultsViewDialog_Deactivate(object sender, EventArgs e)
        {
            if (_handleDestroyed)
            {
                return;
            }

            IntPtr topWnd = NativeOSCalls.GetWindowThreadProcessId();
            IntPtr pId = NativeOSCalls.GetWindowThreadProcessId(Handle);

            if (topWnd != pId)
            {
                Hide();
            }
        }

        private void ValidationResultsViewDialog_FormClosing(object sender, FormClosingEventArgs e)
        {
            // A user close in tool-window mode is turned into a hide, so the form stays alive and
            // can be shown again by Display.
            if (FormBorderStyle != FormBorderStyle.None &&
                e.CloseReason == CloseReason.UserClosing)
            {
                // Detached during Hide so the related dialog's activation cannot re-show the
                // popup, then re-attached afterwards.
                _relatedModalDialog.Activated -= new EventHandler(OnRelatedModalDialog_Activated);
                this.Hide();
                e.Cancel = true;
                _activatedByErrorVisualizer = false;
                _relatedModalDialog.Activated += new EventHandler(OnRelatedModalDialog_Activated);
            }   
        }
        #endregion
    }
}
