/*
 * Gives every wizard page a controller reference, two virtual hooks and setters that work from any
 * thread. Assigning CaliWizard raises OnCaliWizardChanged, so a page can rewire itself to the new
 * controller. BackEnabled and NextEnabled only raise events, and the subscribing form decides what
 * happens to its buttons. Each Set... helper checks InvokeRequired. If it is set, the helper
 * re-enters itself through Invoke on the UI thread; otherwise it applies the value directly. This
 * lets worker-thread callbacks update the page.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

using QUARORIO.Shared.Measurement;
using QUARORIO.Shared.Measurement.Events;

namespace QUARORIO.Dialogs.CaliWizard
{
    /// <summary>
    /// Base of every page of a calibration wizard. The wizard form assigns the controller, calls
    /// InitStep when the page is shown and ResetStep when the wizard starts over; the page asks the
    /// form to enable or disable its Back and Next buttons. The Set... helpers change a control
    /// from any thread.
    /// </summary>
    public class BaseCaliWizardStep : UserControl
    {
        /// <summary>
        /// Subclasses read this through CaliWizard. It stays null until the form assigns a
        /// controller.
        /// </summary>
        private ICaliWizardBaseController _caliWizard;

        /// <summary>
        /// Each delegate has the signature of one Set... helper, so Invoke can call that same
        /// helper again on the UI thread.
        /// </summary>
        private delegate void SetMessageCallback(Control ctrl, string message);
        private delegate void SetEnabledCallback(Control ctrl, bool enabled);
        private delegate void SetVisibleCallback(Control ctrl, bool visible);
        private delegate void SetImageCallback(PictureBox ctrl, Image image);
        private delegate void SetCursorCallback(Cursor cursor);

        /// <summary>
        /// Raised on every assignment of CaliWizard, including null or the same controller again.
        /// It carries no data, so handlers read CaliWizard.
        /// </summary>
        public event EventHandler<CaliWizardChangedEventArgs> OnCaliWizardChanged;
        /// <summary>
        /// Raised by BackEnabled and NextEnabled. With no subscriber, the request is dropped.
        /// </summary>
        public event EventHandler<BackEnabledEventArgs> OnBackEnabledChanged;
        public event EventHandler<NextEnabledEventArgs> OnNextEnabledChanged;

        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public ICaliWizardBaseController CaliWizard
        {
            get { return _caliWizard; }
            set
            {
                // The field is stored before the event fires, so handlers already see the new
                // controller.
                _caliWizard = value;
                if (OnCaliWizardChanged != null)
                {
                    OnCaliWizardChanged(this, new CaliWizardChangedEventArgs());
                }
            }
        }

        /// <summary>
        /// Called each time the page becomes the active page of the wizard.
        /// </summary>
        public virtual void InitStep()
        {
        }

        /// <summary>
        /// Called when the wizard starts over; a page drops what it showed for the last run.
        /// </summary>
        public virtual void ResetStep()
        {
        }

        /// <summary>
        /// Only raises OnBackEnabledChanged on the caller's thread. The page never touches the
        /// form's button itself.
        /// </summary>
        protected void BackEnabled(bool enabled)
        {
            if (OnBackEnabledChanged != null)
            {
                OnBackEnabledChanged(this, new BackEnabledEventArgs(enabled));
            }
        }

        protected void NextEnabled(bool enabled)
        {
            if (OnNextEnabledChanged != null)
            {
                OnNextEnabledChanged(this, new NextEnabledEventArgs(enabled));
            }
        }

        protected void SetMessage(Control ctrl, string message)
        {
            try
            {
                // Off the UI thread, the call is re-entered through Invoke. On the second pass
                // InvokeRequired is false, so the text is set.
                if (ctrl.InvokeRequired)
                {
                    // Invoke marshals to the thread that owns this step, not ctrl, and blocks the
                    // caller until the text is set.
                    Invoke(new SetMessageCallback(SetMessage), new object[] { ctrl, message });
                }
                else
                {
                    ctrl.Text = message;
                }
            }
            catch (InvalidOperationException exc)
            {
                // Invoke throws InvalidOperationException when no window handle exists. Such an
                // exception goes to ExceptionHandler instead of the caller; other exception types
                // propagate.
                ExceptionHandler.HandleException(exc);
            }
        }

        /// <summary>
        /// Behaves exactly like SetMessage, including the thread marshalling.
        /// </summary>
        protected void SetTextMessage(Control ctrl, string message)
        {
            SetMessage(ctrl, message);
        }

        /// <summary>
        /// SetEnabled, SetVisible and SetImage follow the same invoke-or-set pattern as SetMessage.
        /// </summary>
        protected void SetEnabled(Control ctrl, bool enabled)
        {
            try
            {
                if (ctrl.InvokeRequired)
                {
                    Invoke(new SetEnabledCallback(SetEnabled), new object[] { ctrl, enabled });
                }
                else
                {
                    ctrl.Enabled = enabled;
                }
            }
            catch (InvalidOperationException exc)
            {
                ExceptionHandler.HandleException(exc);
            }
        }

        protected void SetVisible(Control ctrl, bool visible)
        {
            try
            {
                if (ctrl.InvokeRequired)
                {
                    Invoke(new SetVisibleCallback(SetVisible), new object[] { ctrl, visible });
                }
                else
                {
                    ctrl.Visible = visible;
                }
            }
            catch (InvalidOperationException exc)
            {
                ExceptionHandler.HandleException(exc);
            }
        }

        protected void SetImage(PictureBox ctrl, Image image)
        {
            try
            {
                if (ctrl.InvokeRequired)
                {
                    Invoke(new SetImageCallback(SetImage), new object[] { ctrl, image });
                }
                else
                {
                    ctrl.Image = image;
                }
            }
            catch (InvalidOperationException exc)
            {
                ExceptionHandler.HandleException(exc);
            }
        }

        /// <summary>
        /// Unlike the other helpers, this one sets the cursor of the step itself and checks the
        /// step's own InvokeRequired.
        /// </summary>
        protected void SetCursor(Cursor cursor)
        {
            try
            {
                if (InvokeRequired)
                {
                    Invoke(new SetCursorCallback(SetCursor), new object[] { cursor });
                }
                else
                {
                    Cursor = cursor;
                }
            }
            catch (InvalidOperationException exc)
            {
                ExceptionHandler.HandleException(exc);
            }
        }
    }
}
