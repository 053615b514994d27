using System;
using System.Diagnostics;

using QUARORIO.CPTypes.QuarorioResult;
using QUARORIO.CPTypes.System;
using QUARORIO.Caching.Interfaces;
using QUARORIO.Workflow;
using IVisitor = QUARORIO.Workflow.IVisitor;
using IVisited = QUARORIO.Workflow.IVisited;
using QUARORIO.Nesting;
using QUARORIO.CacheStructure.Image.Channel;
using QUARORIO.CP.CaliContainers;
using QUARORIO.CacheStructure;
using QUARORIO.CPTypes.Interfaces;

namespace QUARORIO.Types
{
    /// <summary>
    ///     Responsible for visiting the background channel of a Workflow Element
    /// </summary>
    /// <remarks>
    ///     Henceforth known as the "Visitor" to support ease of redability
    /// </remarks>
    [System.Runtime.InteropServices.ComVisible(false)]
    internal class WorkflowBackgroundChannelVisitor : IVisitorLauncher<IWorkflowElement>, IVisitor
    {
        #region Fields
        /// <summary>
        ///     Object managing candidate system elements
        /// </summary>
        private ICPSystem _cpSystem;
        #endregion

        #region Constructors
        /// <summary>
        ///     Constructs a new instance of type WorkflowBackgroundChannelVisitor.
        /// </summary>
        /// <param name="cpSystem"></param>
        internal WorkflowBackgroundChannelVisitor( ICPSystem cpSystem )
        {
            // A null system is only traced, not rejected, so construction always succeeds; this
            // visitor never dereferences it.
            if( cpSystem == null )
            {
                Trace.TraceError( String.Format( "{0}: {1}: {2}", GetType().ToString(),
                    "WorkflowBackgroundChannelVisitor", "Variable cpSystem is null." ) );
            }

            this._cpSystem = cpSystem;
        }
        #endregion

        #region Methods

        #region Public Methods
        /// <summary>
        ///     Visiting the background channel of a Workflow Element
        /// </summary>
        /// <param name="workflow">Workflow Element</param>
        /// <returns>Result</returns>
        public IQuarorioResult Start( IWorkflowElement workflow )
        {
            // Start is the only entry that validates input; the Visit methods assume a non-null
            // element.
            if( workflow == null )
            {
                return QuarorioResultFactory.GetErrorFromException( new ArgumentNullException() );
            }

            // Only elements implementing IVisited can dispatch back to this visitor, so anything
            // else is reported as an error result instead of throwing.
            if( ( workflow is IVisited ) == false )
            {
                return QuarorioResultFactory.GetErrorFromException( new ArgumentNullException() );
            }

            // Dispatch picks the matching Visit method for the element's concrete type.
            return VisitChildPttern.VisitChild( this, workflow );
        }

        /// <summary>
        ///     Visit a Workflow Element
        /// </summary>
        /// <param name="workflow">Workflow Element</param>
        /// <returns>Result</returns>
        public IQuarorioResult VisitWorkflow( WorkflowDef workflow )
        {
            // Every Visit method returns success without touching the element, so running this
            // visitor leaves the workflow unchanged.
            return QuarorioResultFactory.GetSuccess();
        }

        /// <summary>
        ///     Visit a Hotfolder
        /// </summary>
        /// <param name="hotfolder">Hotfolder</param>
        /// <returns>Result</returns>
        public IQuarorioResult VisitHotfolder( Hotfolder hotfolder )
        {
            return QuarorioResultFactory.GetSuccess();
        }

        /// <summary>
        ///     Visiting Filter Template
        /// </summary>
        /// <param name="filterTemplate"></param>
        /// <returns></returns>
        public IQuarorioResult VisitFilterTemplate( FilterTemplate filterTemplate )
        {
            return QuarorioResultFactory.GetSuccess();
        }

        /// <summary>
        ///     Visiting Nesting Template
        /// </summary>
        /// <param name="nestingTemplate"></param>
        /// <returns></returns>
        public IQuarorioResult VisitNestingTemplate( NestingTemplate nestingTemplate )
        {
            return QuarorioResultFactory.GetSuccess();
        }
        #endregion

        #endregion
    }
}
