/*
 * Controller for editing one smart hotfolder rule, which can also build an empty rule detail with
 * spot sets.
 */
using QUARORIO.CPTypes.Classes;

namespace QUARORIO.CP.Dialogs.SmartHotfolderRuleSet.Controllers
{
    public interface ISmartHotfolderRuleEditController
    {
        void Init();

        void Add();

        void Update();

        void Validate();

        void RefreshTest();

        SmartHotfolderRuleDetailsEntity CreateNewEmptyDetailWithSpotSets();
    }
}
