/*
 * Controller for the smart hotfolder rule list; only Delete returns a value, a bool.
 */
namespace QUARORIO.CP.Dialogs.SmartHotfolderRuleSet.Controllers
{
    public interface ISmartHotfolderRulesController
    {
        void Init();

        void Add();

        void Duplicate();

        bool Delete();

        void Edit();

        void Import();

        void Export();

        void Validate();

        void CreateEditController();
    }
}
