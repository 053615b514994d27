/*
 * View for the rule edit dialog: Init binds the controller, the model fills the view and its
 * validation results, and CallShowDialog returns a DialogResult.
 */
using System.Windows.Forms;
using QUARORIO.CP.Dialogs.SmartHotfolder.Model;
using QUARORIO.CP.Dialogs.SmartHotfolderRuleSet.Controllers;

namespace QUARORIO.CP.Dialogs.SmartHotfolderRuleSet.Views
{
    public interface ISmartHotfolderRuleEditDlg
    {
        DialogResult CallShowDialog();

        void Init(ISmartHotfolderRuleEditController controller);

        void SetupViewFromModel(SmartHotfolderRuleEditModel model);

        void SetValidationResults(SmartHotfolderRuleEditModel model);
    }
}
