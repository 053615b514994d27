using QUARORIO.CP.Standard;
using QUARORIO.CPTypes.QuarorioResult;
using QUARORIO.CPTypes.System;
using QUARORIO.Caching.Interfaces;
using QUARORIO.Workflow;
using IVisitor = QUARORIO.Workflow.IVisitor;
using IVisited = QUARORIO.Workflow.IVisited;
using QUARORIO.CPTypes.Types;
using QUARORIO.Nesting;
using System.Diagnostics;
using System;
using QUARORIO.BasicTypes.Types;

namespace QUARORIO.Types
{
    /// <summary>
    ///     Responsible for visiting the ImageAddOns of a Workflow Element
    /// </summary>
    /// <remarks>
    ///     Henceforth known as the "Visitor" to support ease of readability
    /// </remarks>
    [System.Runtime.InteropServices.ComVisible(false)]
    internal sealed class WorkflowImageAddOnsVisitor : IVisitorLauncher<IWorkflowElement>, IVisitor
    {
        #region Fields
        /// <summary>
        ///     Object managing candidate system elements
        /// </summary>
        private ICPSystem _iSystem;
        #endregion

        #region Constructors
        /// <summary>
        /// Constructs a new instance of type WorkflowImageAddOnsVisitor.
        /// </summary>
        /// <param name="iSystem">i system</param>
        public WorkflowImageAddOnsVisitor( ICPSystem iSystem )
        {
            // A null system is only traced; VisitWorkflow would then fail with a
            // NullReferenceException when it reaches the pools.
            if (iSystem == null)
            {
                Trace.TraceError(string.Format("{0}: {1}: {2}", GetType().ToString(),
                    "WorkflowImageAddOnsVisitor", "Variable iSystem is null."));
            }

            this._iSystem = iSystem;
        }
        #endregion

        #region Methods

        #region Public Methods
        /// <summary>
        ///     Visiting the ImageAddOns of a Workflow Element
        /// </summary>
        /// <param name="iWorkflow">Workflow Element</param>
        /// <returns>Result</returns>
        public IQuarorioResult Start( IWorkflowElement iWorkflow )
        {
            if( iWorkflow == null )
            {
                return QuarorioResultFactory.GetErrorFromException( new NullReferenceException( "Workflow Element" ) );
            }
            if( !( iWorkflow is IVisited ) )
            {
                return QuarorioResultFactory.GetErrorFromException( new NullReferenceException( "Workflow Visitor interface" ) );
            }

            return VisitChildPttern.VisitChild( this, iWorkflow );
        }

        /// <summary>
        /// Visiting a hotfolder
        /// </summary>
        /// <param name="aHotfolder">a hotfolder</param>
        /// <returns>Succsess</returns>
        public IQuarorioResult VisitHotfolder( Hotfolder aHotfolder )
        {
            return QuarorioResultFactory.GetSuccess();
        }

        /// <summary>
        /// Visiting a Workflow
        /// </summary>
        /// <param name="wf">Workflow element</param>
        public IQuarorioResult VisitWorkflow( WorkflowDef wf )
        {
            // Each default strip is resolved and then always passed to FillStrip, whether it ends
            // up enabled or not.
            foreach( var strip in wf.PrerequisiteJobElements.DefaultStripList )
            {
                if( strip.StripDefaultType == StripDefaultType.ProofStandardStrip )
                {
                    // Proof-standard strips depend on a chosen standard; with no standard, a
                    // missing standard or no default strip name, the strip is forced off.
                    if( wf.ColorManagementSettings.ProofStandardID != Guid.Empty )
                    {
                        QUARORIO.CP.Standard.Standard standard = _iSystem.SystemPools.StdPool.GetStandard( wf.ColorManagementSettings.ProofStandardID );

                        if( standard != null && !string.IsNullOrEmpty( standard.DefaultControlStrip ) )
                        {
                            // The lookup uses both the standard's strip name and the strip's
                            // measurement device, so the same name can resolve differently per
                            // device.
                            StripCacheItem strCacheItem = _iSystem.SystemPools.StripPool.GetStripByName( standard.DefaultControlStrip, strip.MeasurementDevice );

                            if( strCacheItem != null )
                            {
                                strip.Name = strCacheItem.Name;
                                strip.StripTypeID = strCacheItem.ID;
                                strip.TypeOfStrip = strCacheItem.Type;
                                // When the strip resolves, the enabled state follows the user's
                                // choice again, undoing an earlier forced disable.
                                if( strip.Enable != strip.UserEnabledStrip )
                                {
                                    strip.Enable = strip.UserEnabledStrip;
                                }
                            }
                            else
                            {	//It is supossed to use standard's default color control strip
                                // The standard names a strip that is not in the pool for this
                                // device, so the strip cannot be used.
                                strip.Enable = false;
                            }
                        }
                        else
                        {
                            strip.Enable = false;
                        }
                    }
                    else
                    {
                        strip.Enable = false;
                    }
                }
                else
                {  // It can never disable a user defined strip
                    // A user-enabled strip is turned back on, while a strip the user did not
                    // enable keeps its current state.
                    if( strip.UserEnabledStrip == true )
                    {
                        strip.Enable = ( bool )strip.UserEnabledStrip;
                    }
                }

                //Filling strips info is necessary
                _iSystem.JobManager.FillStrip( strip );
            }
            return QuarorioResultFactory.GetSuccess();
        }

        /// <summary>
        ///     Visiting Filter Template
        /// </summary>
        /// <param name="aFilterTemplate"></param>
        /// <returns></returns>
        public IQuarorioResult VisitFilterTemplate( FilterTemplate aFilterTemplate )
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

        #region Private Methods
        /// <summary>
        ///     Returns the unit id from the right length unit
        /// </summary>
        /// <param name="strUnit">string</param>
        /// <returns>unit id as guid</returns>
        private Guid GetUnitIDFromString( string strUnit )
        {
            LengthUnit lenUnit = LengthUnit.NotSet;
            try
            {
                // A string that is not a LengthUnit name leaves the unit as NotSet instead of
                // throwing.
                lenUnit = ( LengthUnit )Enum.Parse( typeof( LengthUnit ), strUnit );
            }
            catch( Exception )
            {
            }
            return _iSystem.SystemPools.Units.GetLengthUnitID( lenUnit );
        }
        #endregion

        #endregion
    }
}
