/*
 * Gives a workflow's one-bit screen set four channels when it has none. The channels are cloned
 * from the pool set the workflow references, else from the first set in the pool, else from a new
 * set of four default channels. The cloned channels are then renamed and colored cyan, magenta,
 * yellow and black by position. When a bundler was supplied, the workflow is synced and the
 * bundler is told that the one-bit screen set changed. A workflow whose screen set already has
 * channels is left untouched.
 */
using System;
using System.Drawing;

using QUARORIO.CP.Proxy;
using QUARORIO.CP.Validation;
using QUARORIO.CP.Validation.Interfaces;
using QUARORIO.CPTypes.QuarorioResult;
using QUARORIO.CPTypes.System;
using QUARORIO.Caching.Interfaces;
using QUARORIO.Caching.JobElements;
using QUARORIO.Caching.Controllers;
using QUARORIO.Workflow;
using IVisitor = QUARORIO.Workflow.IVisitor;
using IVisited = QUARORIO.Workflow.IVisited;
using QUARORIO.Nesting;

namespace QUARORIO.Types
{
    /// <summary>
    ///     Responsible for visiting ScreenSet of a Workflow Element
    /// </summary>
    /// <remarks>
    ///     Henceforth known as the "Visitor" to support ease of redability
    /// </remarks>
    [System.Runtime.InteropServices.ComVisible(false)]
    class WorkflowScreenSetVisitor : IVisitorLauncher<IWorkflowElement>, IVisitor
    {
        #region Constants
        /// <summary>
        /// Parameter name placed in the error when the visited element is not IVisited.
        /// </summary>
        private const string ARGUMENT_NULL_EXCEPTION_PARAM = "workflow interface";
        /// <summary>
        /// Number of channels copied and colored; a source set must hold at least this many
        /// channels, since indexes 0 to 3 are read.
        /// </summary>
        private const int MAX_CHANNEL_COUNT = 4;
        #endregion
        #region Fields
        /// <summary>
        /// Object managing candidate system elements
        /// </summary>
        private ICPSystem mCpSystem;

        /// <summary>
        /// Bundler notified about parameter changes
        /// </summary>
        private IBundler<IWorkflowElement> mBundler;
        #endregion

        #region Constructors
        /// <summary>
        ///     Constructs a new instance of type WorkflowScreenSetVisitor.
        /// </summary>
        /// <param name="iCpSystem">cp system</param>
        /// <param name="iBundler">bundler</param>
        internal WorkflowScreenSetVisitor( ICPSystem iCpSystem, IBundler<IWorkflowElement> iBundler )
        {
            this.mCpSystem = iCpSystem;
            // May be null; then channels are still added but no sync or change notification
            // happens.
            this.mBundler = iBundler;
        }
        #endregion

        #region Methods

        #region Public Methods
        /// <summary>
        ///     Visiting the ScreenSet of a Workflow Element
        /// </summary>
        /// <param name="iWorkflow">Workflow Element</param>
        /// <returns>result</returns>
        public IQuarorioResult Start( IWorkflowElement iWorkflow )
        {
            // Stays the result for a null element, giving a NullReference error result instead of
            // an exception.
            IQuarorioResult result = QuarorioResultFactory.GetError( QuarorioResultType.NullReference );
            if( iWorkflow != null )
            {
                if( !( iWorkflow is IVisited ) )
                {
                    result = QuarorioResultFactory.GetErrorFromException( new ArgumentNullException( ARGUMENT_NULL_EXCEPTION_PARAM ) );
                }
                else
                {
                    // Only IVisited elements are dispatched; the dispatch result is returned as
                    // is.
                    result = VisitChildPttern.VisitChild( this, iWorkflow );
                }
            }
            return result;
        }

        /// <summary>
        ///     Visiting the hotfolder
        /// </summary>
        /// <param name="iHotfolder">a hotfolder</param>
        /// <returns>succsess</returns>
        public IQuarorioResult VisitHotfolder( Hotfolder iHotfolder )
        {
            return QuarorioResultFactory.GetSuccess();
        }
        /// <summary>
        ///     Visiting the workflow
        /// </summary>
        /// <param name="iWorkflow">Workflow element</param>
        public IQuarorioResult VisitWorkflow( WorkflowDef iWorkflow )
        {
            // Only an empty channel list is filled, so existing or user-edited channels are never
            // overwritten and a second visit changes nothing.
            if( iWorkflow.OneBitSearchModes.ScreenSetOneBit.ScreenChannelList.Count == 0 )
            {
                // The set referenced by SetID is the preferred source.
                IScreenSet oSet = mCpSystem.SystemPools.ScreenSetPool.GetScreenSet( iWorkflow.OneBitSearchModes.ScreenSetOneBit.SetID );
                // The channels come from the referenced set when the pool has it, else from a
                // fallback set.
                if( oSet == null )
                {
                    // Takes the first set in ScreenSetList enumeration order and stops.
                    foreach( IScreenSet set in mCpSystem.SystemPools.ScreenSetPool.ScreenSetList )
                    {
                        oSet = set;
                        break;
                    }
                    if( oSet == null )
                    {
                        // Last resort when the pool is empty; four default channels are added so
                        // the copy loop has indexes 0 to 3 to read.
                        oSet = new ScreenSet();                
                        oSet.AddScreenChannel( new ScreenSetChannel() );
                        oSet.AddScreenChannel( new ScreenSetChannel() );
                        oSet.AddScreenChannel( new ScreenSetChannel() );
                        oSet.AddScreenChannel( new ScreenSetChannel() );
                    }
                }
                AddScreenSetChannels( iWorkflow, oSet );
                // Sync and notification run only with a bundler, and the sync runs before the
                // bundler is told.
                if( mBundler != null )
                {
                    SyncReflector.DoSync( iWorkflow );
                    // Identifies the change as the ScreenSetOneBit property within the
                    // OneBitSearchMode update group.
                    ProxyArgs arg = new ProxyArgs( iWorkflow, UpdateGroup.OneBitSearchMode, (int)WorkflowDef.OneBitSearchModesPropertyKeys.ScreenSetOneBit );
                    mBundler.ParameterChange( this, arg );
                }
            }
            return QuarorioResultFactory.GetSuccess();
        }

        /// <summary>
        ///     Visiting Filter Template
        /// </summary>
        /// <param name="iFilterTemplate"></param>
        /// <returns></returns>
        public IQuarorioResult VisitFilterTemplate( FilterTemplate iFilterTemplate )
        {
            return QuarorioResultFactory.GetSuccess();
        }

        /// <summary>
        ///     Visiting Nesting Template
        /// </summary>
        /// <param name="iNestingTemplate"></param>
        /// <returns></returns>
        public IQuarorioResult VisitNestingTemplate( NestingTemplate iNestingTemplate )
        {
            return QuarorioResultFactory.GetSuccess();
        }

        #endregion
        #region Helpers

        /// <summary>
        /// Adds the screen set channels to workflow.
        /// </summary>
        /// <param name="iWorkflow">The current workflow.</param>
        /// <param name="iScreenSet">The screen set.</param>
        void AddScreenSetChannels( WorkflowDef iWorkflow, IScreenSet iScreenSet )
        {
            for( int i = 0; i < MAX_CHANNEL_COUNT; i++ )
            {
                // Each source channel is cloned through GetClonedChannel(true), and the clone is
                // what goes into the workflow's set.
                IScreenSetChannel channel = iScreenSet.ScreenChannelList[i].GetClonedChannel( true );
                iWorkflow.OneBitSearchModes.ScreenSetOneBit.AddScreenChannel( channel );
            }

            // Guards the four index writes below, so they run only when at least four channels are
            // present.
            if( iWorkflow.OneBitSearchModes.ScreenSetOneBit.ScreenChannelList.Count >= MAX_CHANNEL_COUNT )
            {
                // Positions are fixed: 0 cyan, 1 magenta, 2 yellow, 3 black; each ChannelName is
                // the Color's Name, e.g. "Cyan", replacing the source channel's name and color.
                iWorkflow.OneBitSearchModes.ScreenSetOneBit.ScreenChannelList[0].ShowColor = Color.Cyan;
                iWorkflow.OneBitSearchModes.ScreenSetOneBit.ScreenChannelList[0].ChannelName = Color.Cyan.Name;
                iWorkflow.OneBitSearchModes.ScreenSetOneBit.ScreenChannelList[1].ShowColor = Color.Magenta;
                iWorkflow.OneBitSearchModes.ScreenSetOneBit.ScreenChannelList[1].ChannelName = Color.Magenta.Name;
                iWorkflow.OneBitSearchModes.ScreenSetOneBit.ScreenChannelList[2].ShowColor = Color.Yellow;
                iWorkflow.OneBitSearchModes.ScreenSetOneBit.ScreenChannelList[2].ChannelName = Color.Yellow.Name;
                iWorkflow.OneBitSearchModes.ScreenSetOneBit.ScreenChannelList[3].ShowColor = Color.Black;
                iWorkflow.OneBitSearchModes.ScreenSetOneBit.ScreenChannelList[3].ChannelName = Color.Black.Name;
            }
        }
        #endregion


        #endregion

    }
}
