/*
 * View for the smart hotfolder rules dialog, bound to its controller through Init. Besides filling
 * itself and its validation results from the dialog model, it shows yes/no and OK messages, opens
 * the rule edit dialog with a rule, a dialog mode and the existing rule set names, and shows
 * export, import and progress dialogs for an export/import object.
 */
using System.Collections.Generic;
using System.Windows.Forms;
using QUARORIO.CP.Dialogs.SmartHotfolderRuleSet.Controllers;
using QUARORIO.CP.Dialogs.SmartHotfolderRuleSet.Model;
using QUARORIO.CPTypes.Classes;
using QUARORIO.CPTypes.Interfaces.ExportImport;
using QUARORIO.CPTypes.System;

namespace QUARORIO.CP.Dialogs.SmartHotfolderRuleSet.Views
{
    public interface ISmartHotfolderRulesDlg
    {
        void CallShowDialog();

        void Init(ISmartHotfolderRulesController controller);

        bool ShowYesNoMessage(string message, string caption);

        void ShowOkMessage(string message, string caption);

        DialogResult ShowSmartHotfolderRuleEditDlg(ICPSystem cpSystem, SmartHotfolderRuleEntity rule, SmartHotfolderRuleDialogMode mode, List<string> existingRuleSets);

        void SetupViewFromModel(SmartHotfolderRulesDialogModel model);

        void SetValidationResults(SmartHotfolderRulesDialogModel model);

        bool ShowExportDialog(IExportImportSmartHotfolderRule exportImportMappingRule, ICPSystem iCPSystem, string name);

        void ShowProgressDialog(IExportImportSmartHotfolderRule exportImportMappingRule, ICPSystem iCPSystem, ExportImportEnum exportImportEnum);

        bool ShowImportDialog(IExportImportSmartHotfolderRule exportImportMappingRule, ICPSystem iCPSystem);
    }
}
