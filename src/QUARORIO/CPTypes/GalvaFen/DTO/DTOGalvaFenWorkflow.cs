/*
 * Adds a workflow id to the shared item fields; the empty constructor sets nothing, so the id
 * starts as Guid.Empty.
 */
using System;

namespace QUARORIO.CPTypes.GalvaFen.DTO
{
    public class DTOGalvaFenWorkflow : DTOGalvaFenItem
    {
        private Guid _workflowId;

        public DTOGalvaFenWorkflow()
        {

        }

        public Guid WorkflowId
        {
            get { return _workflowId; }
            set { _workflowId = value; }
        }
    }
}
