/*
 * Lays out the fixed frame of a wizard window from docked panels and hands out its parts through
 * read-only properties. A wizard fills ContentPanel with its current page and drives the step
 * list, status lines and buttons directly. OnStyleChanged sets the background colours of the step
 * and status panels.
 */
using System.Drawing;
using System.Windows.Forms;

namespace QUARORIO.BaseWizard
{
    /// <summary>
    /// The frame of a wizard window: the list of steps (with the logo under it) on the left, the
    /// status on top, the Previous/Next buttons at the bottom and the current page in between.
    /// </summary>
    public class BaseWizardMainPage : BaseWizardControl
    {
        private readonly WizardStepCtrl _stepCtrl;
        private readonly WizardStatusCtrl _statusCtrl;
        private readonly WizardButtonCtrl _buttonCtrl = new WizardButtonCtrl();
        private readonly Panel _contentPanel = new Panel();
        private readonly Panel _stepPanel = new Panel();
        private readonly Panel _statusPanel = new Panel();
        private readonly PictureBox _logo = new PictureBox();

        public BaseWizardMainPage()
        {
            // These two are built in the constructor because they receive this as their style
            // source, which a field initializer cannot reference.
            _stepCtrl = new WizardStepCtrl(this) { Dock = DockStyle.Fill };
            _statusCtrl = new WizardStatusCtrl(this) { Dock = DockStyle.Fill };

            _logo.Dock = DockStyle.Bottom;
            _logo.Height = 80;
            _logo.SizeMode = PictureBoxSizeMode.Zoom;
            _stepPanel.Dock = DockStyle.Left;
            _stepPanel.Width = 200;
            _stepPanel.Controls.Add(_stepCtrl);
            // The logo is added after the filling step list, so it docks to the bottom first and
            // the list takes the space above it.
            _stepPanel.Controls.Add(_logo);

            _statusPanel.Dock = DockStyle.Top;
            _statusPanel.Height = 90;
            _statusPanel.Controls.Add(_statusCtrl);

            _buttonCtrl.Dock = DockStyle.Bottom;
            _buttonCtrl.Height = 50;
            _contentPanel.Dock = DockStyle.Fill;

            // Docking runs from the last added control back. The step panel takes the full height
            // on the left, the status panel and buttons then take the top and bottom of what is
            // left, and the content fills the remainder.
            Controls.Add(_contentPanel);
            Controls.Add(_buttonCtrl);
            Controls.Add(_statusPanel);
            Controls.Add(_stepPanel);
            OnStyleChanged();
        }

        public Image LogoBadge
        {
            get { return _logo.Image; }
            set { _logo.Image = value; }
        }

        public WizardStepCtrl StepCtrl
        {
            get { return _stepCtrl; }
        }

        public WizardStatusCtrl StatusCtrl
        {
            get { return _statusCtrl; }
        }

        public WizardButtonCtrl ButtonCtrl
        {
            get { return _buttonCtrl; }
        }

        public Panel ContentPanel
        {
            get { return _contentPanel; }
        }

        protected override void OnStyleChanged()
        {
            if (_statusPanel != null)
            {
                _statusPanel.BackColor = StatusBGC;
                _stepPanel.BackColor = StepBGC;
            }
            base.OnStyleChanged();
        }
    }
}
