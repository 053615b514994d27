/*
 * Wizard end page showing an error message; ErrorText reads and writes the text of the
 * designer-built error control, and Initialise does nothing.
 */
using System.Windows.Forms;

namespace QUARORIO.CP.Wizard.SpotColorIteration.Pages
{
    public partial class ErrorPage : SDK.Controls.WizardEndPage
    {
        public ErrorPage()
        {
            InitializeComponent();
        }

        public void Initialise()
        {
            
        }

        public string ErrorText
        {
            set { _errorWizardText.DisplayText = value; }
            get { return _errorWizardText.DisplayText;}
        }

    }
}
