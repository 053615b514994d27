using System.Windows.Forms;

namespace QUARORIO.Controls.PropertyControls
{
    /// <summary>
    /// View control of the property editor that shows a button (a printer maintenance action, for
    /// example). A click reports a change with the control's name, which is the name of the
    /// property that carries out the action.
    /// </summary>
    public class QuarorioButtonViewControl : BaseQuarorioViewControl
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="QuarorioButtonViewControl"/> class.
        /// </summary>
        public QuarorioButtonViewControl()
        {
            QUARORIOTabButton button = new QUARORIOTabButton(null, string.Empty, OnButtonClick, string.Empty);
            button.Type = ButtonTypeTabCtrl.CommandButton;
            button.Dock = DockStyle.Fill;
            Controls.Add(button);
            StartBtn = button;
        }

        private void OnButtonClick(object sender, string descr, string id)
        {
            OnViewControlChanged(new QuarorioButtonViewControlEventDescription(Name));
        }
    }
}
