/*
 * Hosts a caller-supplied PrintLayerView in a dialog: Init must run before showing, adding the
 * view and filling the title; closing detaches the view again, and F1 opens context help.
 */
using System.Windows.Forms;
using BasicTools.Help;
using QUARORIO.Tools.Attributes;

namespace QUARORIO.CP.LayeredPrinting
{
    [QUARORIOContextHelp("86")]
    public partial class PrintLayerDialog : Form
    {
        private PrintLayerView _view;

        public PrintLayerDialog ()
        {
            InitializeComponent();
            QUARORIO.Tools.ControlUtilties.QATools.Namer.ApplyTo(this);
        }

        public void Init ( PrintLayerView view )
        {
            view.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            SuspendLayout();
            Controls.Add(view);
            ResumeLayout(true);

            _view = view;

            // The title from the designer resources is used as a format string, so its placeholder
            // receives the layer base name.
            Text = string.Format(Text, view.LayerBaseName);
        }

        private void _buttonOK_Click ( object sender, System.EventArgs e )
        {
            Close();
        }

        private void PrintLayerDialog_FormClosing ( object sender, FormClosingEventArgs e )
        {
            // Detaching the view keeps it out of the form's controls, so disposing the form does
            // not dispose the view.
            Controls.Remove(_view);
        }

        protected override bool ProcessCmdKey ( ref Message msg, Keys keyData )
        {
            if ( keyData == Keys.F1 )
            {
                QuarorioRipHelp.Instance.ShowContextHelp(this, this);
                // Returning true marks F1 as handled, so it is not passed on to the focused
                // control.
                return true;
            }
            return base.ProcessCmdKey(ref msg, keyData);
        }
    }
}
