using System;
using System.Collections.Generic;
using QUARORIO.Types;
using QUARORIO.Cz.Network.Data;
using QUARORIO.CPTypes.System;
using QUARORIO.CPTypes.GalvaFen;
using QUARORIO.CPTypes.GalvaFen.DTO;
using QUARORIO.Cz.Publisher.Helpers;
using QUARORIO.Cz.Publisher.Dispatcher;
using BasicTools.Logging;


namespace QUARORIO.Cz.Publisher.Controller
{
    /// <summary>
    /// Controller for GalvaFen workflow updates and publishing
    /// </summary>
    [System.Runtime.InteropServices.ComVisible(false)]
    internal class CzSubControllerWorkflow : CzSubControllerBase<CzWorkflowTask>
    {
        private List<DTOGalvaFenWorkflow> _updatedWorkflows;
        private List<DTOGalvaFenWorkflow> _deletedWorkflows;

        public CzSubControllerWorkflow()
        {
            _updatedWorkflows = new List<DTOGalvaFenWorkflow>();
            _deletedWorkflows = new List<DTOGalvaFenWorkflow>();
        }

        /// <summary>
        /// Runs before the publish step. In both branches it fills _updatedWorkflows and
        /// _deletedWorkflows, then builds the data object from every workflow on the service
        /// hotfolder.
        /// </summary>
        protected override bool Preprocessing(CzWorkflowTask workflowTask)
        {
            CzWorkflowHelper helper = new CzWorkflowHelper(
                this.Environment.JCSystem, this.Environment.WorkflowCache);

            // A startup run re-checks every hotfolder workflow. Any other run looks only at the
            // update items bound to the hotfolder.
            if (!workflowTask.IsStartedByStartup)
            {
                // get the colorproof workflows
                List<Guid> updateWorkflows = GetGalvaFenWorkflowUpdateItems(workflowTask.UpdateItems);

                // With no matching items, _updatedWorkflows keeps its previous value, which is the
                // empty list from the constructor on a fresh controller.
                if (updateWorkflows.Count > 0)
                {

                    // get the workflows which have to be updated
                    _updatedWorkflows = helper.GetDTOGalvaFenWorkflowsForUpdate(updateWorkflows);
                }

                // check also if workflows should be deleted
                _deletedWorkflows = helper.GetDTOGalvaFenWorkflowsForDelete();

                // If nothing changed or was deleted, the method returns true without creating
                // _dataObject.
                if (_updatedWorkflows.Count == 0 && _deletedWorkflows.Count == 0)
                {
                    // no workflows to publish
                    return true;
                }                
            }
            else
            {
                List<IWorkflow> colorproofWorkflows = helper.GetColorProofGalvaFenWorkflows();
                List<Guid> colorproofIds = new List<Guid>();
                // The helper returns an empty list when the database query fails, so this null
                // check is only defensive.
                if (colorproofWorkflows != null && colorproofWorkflows.Count > 0)
                {
                    foreach (IWorkflow workflow in colorproofWorkflows)
                    {
                        colorproofIds.Add(workflow.ID);                        
                    }
                }
                if (colorproofIds.Count > 0)
                {
                    _updatedWorkflows = helper.GetDTOGalvaFenWorkflowsForUpdate(colorproofIds);
                }

                // check also if workflows should be deleted
                _deletedWorkflows = helper.GetDTOGalvaFenWorkflowsForDelete();             
            }            
            
            // get the workflows to publish
            ICollection<CpWorkflow> publishedWorkflows = helper.GetPublishedWorkflows();

            this.Trace(TraceLevels.Info, "Workflows to publish: " + publishedWorkflows.Count);

            // The data object always carries the full set of published workflows, not just the
            // changed ones.
            _dataObject = new CpWorkflowDataObject();
            ((CpWorkflowDataObject)_dataObject).PublishedWorkflows = publishedWorkflows;
            
            return true;
        }

        /// <summary>
        /// Persists results after a successful publish: changed checksums are written first, then
        /// rows without a workflow id are removed. Any other answer fails the task, so it is sent again.
        /// </summary>
        protected override bool Postprocessing(CzWorkflowTask task, QUARORIO.Cz.Network.Data.CzResultData result)
        {
            if (result.Result != CzResult.Success)
            {
                return false;
            }
            // save changes in the database
            if (_updatedWorkflows != null)
            {
                foreach (var workflow in _updatedWorkflows)
                {
                    Environment.GalvaFenDb.AddOrUpdateGalvaFenItem(workflow);
                }
            }
            // remove deleted workflows
            if (_deletedWorkflows != null)
            {
                foreach (var deletedWorkflow in _deletedWorkflows)
                {
                    Environment.GalvaFenDb.RemoveGalvaFenItem(deletedWorkflow.ID);
                }
            }

            return true;
        }



        public override string ToString()
        {
            return "Workflow";
        }

        /// <summary>
        /// Keeps only the ids of cached workflows whose hotfolder is the service hotfolder. Ids
        /// missing from the cache are dropped silently.
        /// </summary>
        private List<Guid> GetGalvaFenWorkflowUpdateItems(UpdateItem[] items)
        {
            List<Guid> updateWorkflows = new List<Guid>();

            // check if the workflow belongs to the GalvaFen hotfolder
            foreach (UpdateItem item in items)
            {
                IWorkflow wf = Environment.WorkflowCache.Get(item.ID);
                if (wf != null)
                {
                    if (wf.Hotfolder == GalvaFenConstants.GalvaFenHotfolderId)
                    {
                        updateWorkflows.Add(item.ID);
                    }
                }
            }

            return updateWorkflows;
        }
    }
}
