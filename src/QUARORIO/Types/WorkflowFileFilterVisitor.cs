/*
 * Adjusts hotfolder and workflow filter settings according to whether the connected hotfolder is
 * an input, update or output folder. Start checks the element and hands it with this visitor to
 * VisitChildPttern.VisitChild, whose result it returns; VisitHotfolder and VisitWorkflow are the
 * methods here that change anything, while the template visits only report success. VisitHotfolder
 * edits the hotfolder's name, prefix and appendix ignore lists. VisitWorkflow looks up the
 * workflow's hotfolder in the system's hotfolder pool and edits the workflow's file format, color
 * depth and color space filter collections. The add helpers check Contains first, so visiting the
 * same element again adds no duplicate entries.
 */
using QUARORIO.CPTypes.QuarorioResult;
using QUARORIO.Caching.Interfaces;
using QUARORIO.Workflow;
using IVisitor = QUARORIO.Workflow.IVisitor;
using IVisited = QUARORIO.Workflow.IVisited;
using QUARORIO.CPTypes.System;
using System;
using System.Collections.Generic;
using QUARORIO.Nesting;

namespace QUARORIO.Types
{
    /// <summary>
    ///     Responsible for visiting the file filter of a Workflow Element
    /// </summary>
    /// <remarks>
    ///     Henceforth known as the "Visitor" to support ease of redability
    /// </remarks>
    public class WorkflowFileFilterVisitor : IVisitorLauncher<IWorkflowElement>, IVisitor
    {
        #region Fields
        /// <summary>
        ///     Object managing candidate system elements
        /// </summary>
        private ICPSystem _cpSystem;
        /// <summary>
        /// Exact file names merged into every visited hotfolder's NameIgnoreFilters by
        /// SetDefaultUnwantedsFilter.
        /// </summary>
        private static string _thumbsdbNoLocalization = "Thumbs.db";
        private static string _dsstoreNoLocalization = ".DS_Store";
        /// <summary>
        /// Goes into PrefixIgnoreFilters rather than the name list, so it is matched as the start
        /// of a name, not as a whole name.
        /// </summary>
        private static string _unwantedInvisiblePrefixNoLocalization = ".";
        #endregion

        #region Constructors
        /// <summary>
        ///     Constructs a new instance of type WorkflowFileFilterVisitor.
        /// </summary>
        /// <param name="cpSystem"></param>
        public WorkflowFileFilterVisitor( ICPSystem cpSystem )
        {
            // Stored as given; VisitWorkflow reads SystemPools from it, so it must be set before a
            // workflow is visited.
            this._cpSystem = cpSystem;
        }
        #endregion

        #region Methods

        #region Public Methods
        /// <summary>
        ///     Visiting the file filter of a Workflow Element
        /// </summary>
        /// <param name="workflowElement">Workflow Element</param>
        /// <returns>Result</returns>
        public IQuarorioResult Start( IWorkflowElement workflowElement )
        {
            // A null element comes back as an error result wrapping the exception rather than as a
            // thrown exception.
            if( workflowElement == null )
            {
                return QuarorioResultFactory.GetErrorFromException( new ArgumentNullException( "workflow element" ) );
            }

            // An element that is not IVisited gets its own parameter name in the error, so callers
            // can tell this case from the null case above.
            if( ( workflowElement is IVisited ) == false )
            {
                return QuarorioResultFactory.GetErrorFromException( new ArgumentNullException( "workflow interface" ) );
            }

            // The dispatch and its result belong to VisitChildPttern; this visitor only supplies
            // the Visit methods below.
            return VisitChildPttern.VisitChild( this, workflowElement );
        }

        /// <summary>
        ///     Visit a Hotfolder
        /// </summary>
        /// <param name="hotfolder">Hotfolder</param>
        /// <returns>Result</returns>
        public IQuarorioResult VisitHotfolder( Hotfolder hotfolder )
        {
            // Runs before the switch, so every hotfolder type, including any not listed below,
            // gets the default ignore entries.
            SetDefaultUnwantedsFilter(hotfolder);

            // Input and Update folders must accept XML files, so XML is taken out of the appendix
            // ignore list; Output folders ignore them instead.
            switch (hotfolder.HotfolderType)
            {
                case HotfolderType.Input:
                    RemoveXmlExtensionFromIgnoreFilter(hotfolder);
                    break;

                case HotfolderType.Update:
                    RemoveXmlExtensionFromIgnoreFilter(hotfolder);
                    break;

                case HotfolderType.Output:
                    AddXmlExtensionToIgnoreFilter(hotfolder);
                    break;
            }

            return QuarorioResultFactory.GetSuccess();
        }

        /// <summary>
        ///     Visit a Workflow Element
        /// </summary>
        /// <param name="workflow">Workflow Element</param>
        /// <returns>Result</returns>
        public IQuarorioResult VisitWorkflow( WorkflowDef workflow )
        {
            // retrieve the hotfolder 
            IHotfolder connectedHotfolder = _cpSystem.SystemPools.HotfolderPool.GetHotfolder( workflow.Hotfolder );

            // When the pool has no hotfolder for workflow.Hotfolder, the workflow's filters are
            // left exactly as they were.
            if( connectedHotfolder == null ) //Cloned workflow, return succsess
            {
                return QuarorioResultFactory.GetSuccess();
            }

            // Any hotfolder type not listed here leaves the workflow's filters unchanged.
            switch( connectedHotfolder.HotfolderType )
            {
                // Existing entries stay; only missing 8/16-bit depth and Proof format entries are
                // added.
                case HotfolderType.Input:
                    this.AddEightSixteenBitColorDepthFilters( workflow );
                    this.AddProofImageTypeToFileFormatFilter( workflow );
                    break;

                case HotfolderType.Update:
                    // Clearing first means that afterwards Proof is the only file format entry,
                    // whatever was there before.
                    workflow.Filter.FileFormatFilterCollection.Clear();
                    this.AddProofImageTypeToFileFormatFilter( workflow );
                    // Depth and color space collections are not cleared, so these calls only add
                    // what is missing, e.g. depths {OneBit} become {OneBit, EightSixteenBit}.
                    this.AddOneBitColorDepthFilters( workflow );
                    this.AddEightSixteenBitColorDepthFilters( workflow );
                    this.AddcsRGBToWorkflowColorSpace( workflow );
                    break;

                case HotfolderType.Output:
                    // Only the Proof format is removed; depth and color space filters are kept.
                    this.RemoveProofImageTypeFromFileFormatFilter( workflow );
                    break;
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
        /// <param name="aNestingTemplate"></param>
        /// <returns></returns>
        public IQuarorioResult VisitNestingTemplate( NestingTemplate aNestingTemplate )
        {
            return QuarorioResultFactory.GetSuccess();
        }
        #endregion

        #region Private Methods

        #region Utils
        /// <summary>
        /// Merges the defaults into the existing lists instead of replacing them, so user-added
        /// ignore entries survive.
        /// </summary>
        private void SetDefaultUnwantedsFilter(Hotfolder hotfolder)
        {
            SetFilterList(new List<string>() { _thumbsdbNoLocalization, _dsstoreNoLocalization }, hotfolder.Filter.NameIgnoreFilters);
            SetFilterList(new List<string>() { _unwantedInvisiblePrefixNoLocalization }, hotfolder.Filter.PrefixIgnoreFilters);
        }      

        private void RemoveXmlExtensionFromIgnoreFilter(Hotfolder hotfolder)
        {
            // Does nothing when XML is not in the list.
            RemoveFilter(CPTypes.ImageTypes.FileExtension.XML, hotfolder.Filter.AppendixIgnoreFilters);
        }

        private void AddXmlExtensionToIgnoreFilter(Hotfolder hotfolder)
        {
            // Does nothing when XML is already in the list.
            SetFilter(CPTypes.ImageTypes.FileExtension.XML, hotfolder.Filter.AppendixIgnoreFilters);
        }

        /// <summary>
        ///     Adds the proof image type to the workflow's file filter
        /// </summary>
        /// <param name="connectedWorkflow">Connected Workflow</param>
        private void AddProofImageTypeToFileFormatFilter( IWorkflow connectedWorkflow )
        {
            // The guard keeps a single Proof entry however often the workflow is visited.
            if( !connectedWorkflow.Filter.FileFormatFilterCollection.Contains( CPTypes.ImageTypes.ImageTypes.Proof ) )
            {
                connectedWorkflow.Filter.FileFormatFilterCollection.Add( CPTypes.ImageTypes.ImageTypes.Proof );
            }
        }

        /// <summary>
        ///     Removes the proof image type to the workflow's file filter
        /// </summary>
        /// <param name="connectedWorkflow">Connected Workflow</param>
        private void RemoveProofImageTypeFromFileFormatFilter( IWorkflow connectedWorkflow )
        {
            // The guard makes removal a no-op when Proof is absent.
            if( connectedWorkflow.Filter.FileFormatFilterCollection.Contains( CPTypes.ImageTypes.ImageTypes.Proof ) )
            {
                connectedWorkflow.Filter.FileFormatFilterCollection.Remove( CPTypes.ImageTypes.ImageTypes.Proof );
            }
        }

        /// <summary>
        ///     Adds the 1bit to color depth filters
        /// </summary>
        /// <param name="connectedWorkflow">Connected Workflow</param>
        private void AddOneBitColorDepthFilters( IWorkflow connectedWorkflow )
        {
            // Same add-if-missing rule as the other helpers, keeping at most one OneBit entry.
            if( !connectedWorkflow.Filter.ColorDepthFilterCollection.Contains( WorkflowColorDepth.OneBit ) )
            {
                connectedWorkflow.Filter.ColorDepthFilterCollection.Add( WorkflowColorDepth.OneBit );
            }
        }

        /// <summary>
        ///     Adds the 8 and 16 to color depth filters
        /// </summary>
        /// <param name="connectedWorkflow">Connected Workflow</param>
        private void AddEightSixteenBitColorDepthFilters( IWorkflow connectedWorkflow )
        {
            if( !connectedWorkflow.Filter.ColorDepthFilterCollection.Contains( WorkflowColorDepth.EightSixteenBit ) )
            {
                connectedWorkflow.Filter.ColorDepthFilterCollection.Add( WorkflowColorDepth.EightSixteenBit );
            }
        }

        /// <summary>
        /// Adds the cs rg BT o workflow color space.
        /// </summary>
        /// <param name="connectedWorkflow">The connected workflow.</param>
        private void AddcsRGBToWorkflowColorSpace( IWorkflow connectedWorkflow )
        {
            // Adds RGB only when missing, so repeated Update visits leave one RGB entry.
            if( !connectedWorkflow.Filter.ColorSpaceFilterCollection.Contains( WorkflowColorSpace.RGB ) )
            {
                connectedWorkflow.Filter.ColorSpaceFilterCollection.Add( WorkflowColorSpace.RGB );
            }
        }

        /// <summary>
        /// Idempotent add: calling it twice with "x" leaves one "x".
        /// </summary>
        private void SetFilter(string filter, List<string> filterlist)
        {
            if (!filterlist.Contains(filter))
            {
                filterlist.Add(filter);
            }
        }

        /// <summary>
        /// List.Remove drops only the first match; since SetFilter never creates duplicates, that
        /// is the only copy written by this class.
        /// </summary>
        private void RemoveFilter(string filter, List<string> filterlist)
        {
            if (filterlist.Contains(filter))
            {
                filterlist.Remove(filter);
            }
        }

        /// <summary>
        /// Each candidate is checked against the list as it grows, e.g. merging {"Thumbs.db",
        /// ".DS_Store"} into {"Thumbs.db"} adds only ".DS_Store", and a candidate repeated in
        /// filters is added once.
        /// </summary>
        private void SetFilterList(List<string> filters, List<string> filterlist)
        {
            foreach (var filter in filters)
            {
                if (!filterlist.Contains(filter))
                {
                    filterlist.Add(filter);
                }
            }
        }

        #endregion
        #endregion

        #endregion
    }
}
