using System;
using QUARORIO.CPTypes.System;
using QUARORIO.Types;
using System.Collections.Generic;

namespace QUARORIO.CPTypes.Helpers
{
    /// <summary> Helper class for nesting templates operations. </summary>
    public class NestingTemplateHelper
    {
        /// <summary>
        /// This function check if a template is in use or not.
        /// </summary>
        /// <param name="temporaryWF">
        /// Relevant when any control elements are swiched.
        /// When this paramenter is null check all workflows.
        /// Otherwise check except workflow with the same ID.
        /// </param>
        /// <param name="templateID">The selected template to be checked is in use or not</param>
        /// <param name="workflowPool">Workflow pool</param>
        /// <returns>Returns true if the template is in use, otherwise false</returns>
        public static bool IsTemplateInUse(IWorkflow temporaryWF, Guid templateID, IWorkflowPool workflowPool)
        {
            bool isInUse = false;
            foreach (var wf in workflowPool.GetAllWorkflows())
            {
                // For the workflow whose ID matches temporaryWF, the template of temporaryWF is
                // checked instead of the pooled copy's, so its pending template counts. If
                // temporaryWF's ID is not in the pool, its template is not checked at all.
                if (temporaryWF != null && temporaryWF.ID == wf.ID)
                {
                    if (temporaryWF.NestingTemplate == templateID)
                    {
                        isInUse = true;
                        break;
                    }
                }
                else if (wf.NestingTemplate == templateID)
                {
                    isInUse = true;
                    break;
                }
            }

            // Stays false for an empty pool.
            return isInUse;
        }

        /// <summary>
        /// Get workflow's list which using provided nesting template
        /// </summary>
        /// <param name="templateID">ID of current template</param>
        /// <param name="workflowPool">Workflow pool</param>
        /// <returns>List with workflows names</returns>
        public static List<string> GetWFListWhereTemplateIsUsed(Guid templateID, IWorkflowPool workflowPool)
        {
            var list = new List<string>();
            // Names are added in pool order. A name is listed twice if two workflows share it, and
            // the list is empty when no workflow matches.
            foreach (var wf in workflowPool.GetAllWorkflows())
            {
                if (wf.NestingTemplate == templateID)
                {
                    list.Add(wf.Name);
                }
            }
            return list;
        }
    }
}
