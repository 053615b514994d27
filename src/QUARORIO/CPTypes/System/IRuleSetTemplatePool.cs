/*
 * Lists, saves, updates and deletes rule set templates; the three write operations report no
 * outcome through a return value.
 */
using System.Collections.Generic;
using QUARORIO.CP.Standard;

namespace QUARORIO.CPTypes.System
{
    public interface IRuleSetTemplatePool
    {
        List<RuleSetTemplate> GetAllRuleSetTemplates();

        void SaveRuleSetTemplate(RuleSetTemplate newRuleSetTemplate);

        void UpdateRuleSetTemplate(RuleSetTemplate updatedRuleSetTemplate);

        void DeleteRuleSetTemplate(RuleSetTemplate ruleSetTemplate);
    }
}
