/*
 * Reconciles a workflow's per-printer paper settings with what each printer can do. For every
 * printer entry it loads the printer and the job's paper size, uses what ClonePrinter returns when
 * the media paper size differs, then normalizes the borderless flags, sets or clamps the margins
 * in the job's length unit and records the printer and borderless margins on the job paper
 * settings. Flags are fixed before margins because every margin branch tests them, and the stored
 * printer margins are written last because the next visit compares against them. Printers
 * implementing IPrinterMarginRestriction may then adapt the margins; the first failure ends the
 * visit and returns that error, leaving entries already handled as changed.
 */
using System;
using System.Collections.Generic;

using QUARORIO.BasicTypes.Types;
using QUARORIO.CPTypes.QuarorioResult;
using QUARORIO.CPTypes.PaperSettings;
using QUARORIO.CPTypes.Printer;
using QUARORIO.CPTypes.StaticFct;
using QUARORIO.CPTypes.System;
using QUARORIO.CPTypes.Types;
using QUARORIO.Caching.Interfaces;
using QUARORIO.Workflow;
using IVisitor = QUARORIO.Workflow.IVisitor;
using IVisited = QUARORIO.Workflow.IVisited;
using QUARORIO.Nesting;

namespace QUARORIO.Types
{
    /// <summary>
    ///     Responsible for visiting paper settings of a Workflow Element
    /// </summary>
    /// <remarks>
    ///     Henceforth known as the "Visitor" to support ease of redability
    /// </remarks>
    [System.Runtime.InteropServices.ComVisible(false)]
    class WorkflowPaperSizeVisitor : IVisitorLauncher<IWorkflowElement>, IVisitor
    {
        #region Fields
        /// <summary>
        /// object managing candidate system elements
        /// </summary>
        private ICPSystem _cpSystem;
        #endregion

        #region Constructors
        /// <summary>
        /// Initializes a new instance of the <see cref="WorkflowPaperSizeVisitor" /> class.
        /// </summary>
        /// <param name="iCpSystem">The c p system.</param>
        internal WorkflowPaperSizeVisitor( ICPSystem iCpSystem )
        {
            // Stored without a check; VisitWorkflow dereferences it for every printer entry.
            this._cpSystem = iCpSystem;
        }
        #endregion

        #region Methods

        #region Public Methods
        /// <summary>
        /// Starts the specified i workflow.
        /// </summary>
        /// <param name="iWorkflow">The i workflow.</param>
        /// <returns></returns>
        public IQuarorioResult Start( IWorkflowElement iWorkflow )
        {
            // Stays the result when iWorkflow is null, so a null element yields a NullReference
            // error result instead of an exception.
            IQuarorioResult result = QuarorioResultFactory.GetError( QuarorioResultType.NullReference );
            if( iWorkflow != null )
            {
                if( !( iWorkflow is IVisited ) )
                {
                    // A non-IVisited element is reported through a wrapped ArgumentNullException,
                    // distinct from the null case.
                    result = QuarorioResultFactory.GetErrorFromException( new ArgumentNullException( "workflow interface" ) );
                }
                else
                {
                    // Only an IVisited element reaches the dispatch; its result is returned
                    // unchanged.
                    result = VisitChildPttern.VisitChild( this, iWorkflow );
                }
            }
            return result;
        }

        /// <summary>
        /// Visiting a hotfolder
        /// </summary>
        /// <param name="aHotfolder">a hotfolder</param>
        /// <returns>Success</returns>
        public IQuarorioResult VisitHotfolder( Hotfolder aHotfolder )
        {
            // Hotfolders carry no printer paper settings, so nothing is changed.
            return QuarorioResultFactory.GetSuccess();
        }

        /// <summary>
        ///     visiting a Workflow
        ///     balances necessary workflow's printersettings
        /// </summary>
        /// <param name="aWorkflow">workflow</param>
        public IQuarorioResult VisitWorkflow( WorkflowDef aWorkflow )
        {
            // One pass per printer id in WFPrinterSettings; all changes below are written through
            // that entry's PaperSettings.
            foreach( KeyValuePair<Guid, IWFPrinterProperties> pair in aWorkflow.WFPrinterSettings )
            {
                // Looked up by the dictionary key; the code below dereferences it without a null
                // check, so every key must resolve to a printer.
                QUARORIO.CP.Printer.PrinterBase printer = _cpSystem.SystemPools.PrinterPool.GetPrinter( pair.Key );
                // Same entry as pair.Value, fetched again through the indexer; only its PaperSize
                // id is used.
                IWFPrinterProperties printerProperties = aWorkflow.WFPrinterSettings[pair.Key];
                IJobPaperSettings jobPaperSettings = pair.Value.PaperSettings;
                // Paper size settings for the job; its ID is compared with the printer media and
                // its Roll flag picks roll or sheet margins below.
                PaperSizeSettings jobPaperSize = _cpSystem.SystemPools.PaperPool.GetPaperSizeSettings( printerProperties.PaperSize );

                //Balance printer paper size for preview and console real...
                if( printer.Media.PaperSize != jobPaperSize.ID )
                {
                    //request printer paper size update
                    printer = _cpSystem.SystemPools.PrinterPool.ClonePrinter( pair.Key );
                    // From here on this iteration reads margins and capabilities from the returned
                    // printer, whose media paper size now equals the job's.
                    printer.Media.PaperSize = jobPaperSize.ID;
                }

                // Margins below are converted from the printer's length unit to the workflow's
                // unit, so values stored on the job are in the job's unit.
                Dictionary<LengthUnit, Guid> validUnitsDictionary = _cpSystem.SystemPools.Units.GetPoolDic();
                LengthUnit jobLengthUnit = aWorkflow.Unit;
                LengthUnit printerLengthUnit = UnitConverter.GetUnitFromID( printer.PrinterTypeSettings.Unit, validUnitsDictionary );

                //borderless negalted if HasHorizontalBorderless is false for a Printer. 
                if( !printer.PrinterTypeSettings.HasHorizontalBorderless )
                {
                    // Drops a horizontal borderless request the printer type cannot serve.
                    jobPaperSettings.HorizontalBorderless = false;
                }
                //borderless negalted if HasVerticalBorderless is false for a Printer. 
                if( !printer.PrinterTypeSettings.HasVerticalBorderless )
                {
                    // Drops a vertical borderless request the printer type cannot serve.
                    jobPaperSettings.VerticalBorderless = false;
                }
                //check horizBorderlessWithoutVertical.
                if( printer.Model.HorizBorderlessWithoutVertical == false )
                {
                    // For models that cannot do horizontal borderless alone, vertical follows
                    // horizontal: H=true,V=false becomes V=true, and H=false,V=true becomes
                    // V=false.
                    jobPaperSettings.VerticalBorderless = jobPaperSettings.HorizontalBorderless;
                }
                //it's call from VisitWorkflow continously while printer property is changing , getting data wrong because of data convert.   
                if( jobPaperSettings.HorizontalBorderless == false && jobPaperSettings.VerticalBorderless == true )
                {
                    // Final guard against vertical-only borderless; after it the flags are
                    // (false,false), (true,false) or (true,true).
                    jobPaperSettings.VerticalBorderless = false;
                }

                //compute paper size switched margins
                double switchMarginLeft = UnitConverter.Convert( ( jobPaperSize.Roll ? printer.PrinterTypeSettings.RollMargins.RollMarginLeft : printer.PrinterTypeSettings.SheetMargins.SheetMarginLeft ) + printer.Media.DynamicalMarginOffset.OffsetLeft, printerLengthUnit, jobLengthUnit );
                // Each switch margin is the roll or sheet margin for that side, chosen by
                // jobPaperSize.Roll, plus that side's dynamic media offset, then converted; e.g.
                // roll right 3 plus offset 1 gives 4 in printer units before conversion.
                double switchMarginRight = UnitConverter.Convert( ( jobPaperSize.Roll ? printer.PrinterTypeSettings.RollMargins.RollMarginRight : printer.PrinterTypeSettings.SheetMargins.SheetMarginRight ) + printer.Media.DynamicalMarginOffset.OffsetRight, printerLengthUnit, jobLengthUnit );
                double switchMarginTop = UnitConverter.Convert( ( jobPaperSize.Roll ? printer.PrinterTypeSettings.RollMargins.RollMarginTop : printer.PrinterTypeSettings.SheetMargins.SheetMarginTop ) + printer.Media.DynamicalMarginOffset.OffsetTop, printerLengthUnit, jobLengthUnit );
                double switchMarginBottom = UnitConverter.Convert( ( jobPaperSize.Roll ? printer.PrinterTypeSettings.RollMargins.RollMarginBottom : printer.PrinterTypeSettings.SheetMargins.SheetMarginBottom ) + printer.Media.DynamicalMarginOffset.OffsetBottom, printerLengthUnit, jobLengthUnit );
                //if paper selection requests borderless margins, they are used automatically (regardless of printer caps!)
                if( jobPaperSettings.HorizontalBorderless )
                {
                    // Clamps the left margin into [Min+OffsetLeft, Max+OffsetLeft] in job units;
                    // e.g. Max 5, Min 0, offset 1: left 8 becomes 6 and left -1 becomes 1.
                    if( jobPaperSettings.LeftMargin > UnitConverter.Convert( printer.PrinterTypeSettings.HorizontalBorderlessMargins.BorderlessMarginMax + printer.Media.DynamicalMarginOffset.OffsetLeft, printerLengthUnit, jobLengthUnit ) )
                    {
                        jobPaperSettings.LeftMargin = UnitConverter.Convert( printer.PrinterTypeSettings.HorizontalBorderlessMargins.BorderlessMarginMax + printer.Media.DynamicalMarginOffset.OffsetLeft, printerLengthUnit, jobLengthUnit );
                    }

                    // The minimum is checked after the maximum, so if Min exceeds Max the minimum
                    // wins.
                    if( jobPaperSettings.LeftMargin < UnitConverter.Convert( printer.PrinterTypeSettings.HorizontalBorderlessMargins.BorderlessMarginMin + printer.Media.DynamicalMarginOffset.OffsetLeft, printerLengthUnit, jobLengthUnit ) )
                    {
                        jobPaperSettings.LeftMargin = UnitConverter.Convert( printer.PrinterTypeSettings.HorizontalBorderlessMargins.BorderlessMarginMin + printer.Media.DynamicalMarginOffset.OffsetLeft, printerLengthUnit, jobLengthUnit );
                    }
                    // Borderless right margin  > Borderless lef margin
                    jobPaperSettings.RightMargin = UnitConverter.Convert( printer.PrinterTypeSettings.HorizontalBorderlessMargins.BorderlessMarginMin + printer.Media.DynamicalMarginOffset.OffsetRight, printerLengthUnit, jobLengthUnit );
                }

                // Vertical borderless does not clamp: top and bottom are always overwritten with
                // the maximum plus their offsets.
                if( jobPaperSettings.VerticalBorderless )
                {
                    jobPaperSettings.TopMargin = UnitConverter.Convert( printer.PrinterTypeSettings.VerticalBorderlessMargins.BorderlessMarginMax + printer.Media.DynamicalMarginOffset.OffsetTop, printerLengthUnit, jobLengthUnit );
                    jobPaperSettings.BottomMargin = UnitConverter.Convert( printer.PrinterTypeSettings.VerticalBorderlessMargins.BorderlessMarginMax + printer.Media.DynamicalMarginOffset.OffsetBottom, printerLengthUnit, jobLengthUnit );
                }

                //if paper selection does not request borderless margins, the borderless margins won't be accepted
                //regarding the printer margins different than borderless margins
                if( jobPaperSettings.HorizontalBorderless == false )
                {
                    // The left margin is reset when the printer margin stored on the last visit
                    // differs from the current one, or the user value lies inside the printer
                    // margin; e.g. switch 5: stored 5 and left 10 keeps 10, left 3 becomes 5,
                    // stored 4 forces 5.
                    if( ( jobPaperSettings.PrinterLeftMargin != switchMarginLeft ) || ( jobPaperSettings.LeftMargin < switchMarginLeft ) )
                    {
                        jobPaperSettings.LeftMargin = switchMarginLeft;
                    }
                    // Same rule for the right side, compared against switchMarginRight.
                    if( ( jobPaperSettings.PrinterRightMargin != switchMarginRight ) || ( jobPaperSettings.RightMargin < switchMarginRight ) )
                    {
                        jobPaperSettings.RightMargin = switchMarginRight;
                    }
                }
                // Same reset rule for top and bottom when vertical borderless is off.
                if( jobPaperSettings.VerticalBorderless == false )
                {
                    if( ( jobPaperSettings.PrinterTopMargin != switchMarginTop ) || ( jobPaperSettings.TopMargin < switchMarginTop ) )
                    {
                        jobPaperSettings.TopMargin = switchMarginTop;
                    }
                    if( ( jobPaperSettings.PrinterBottomMargin != switchMarginBottom ) || ( jobPaperSettings.BottomMargin < switchMarginBottom ) )
                    {
                        jobPaperSettings.BottomMargin = switchMarginBottom;
                    }
                }

                //arrange settings for controls which might need them
                jobPaperSettings.BorderlessLeftMargin = UnitConverter.Convert( printer.PrinterTypeSettings.HorizontalBorderlessMargins.BorderlessMarginLeft + printer.Media.DynamicalMarginOffset.OffsetLeft, printerLengthUnit, jobLengthUnit );
                // Borderless margins are recorded whatever the flags, with the same
                // offset-plus-conversion as the other margins.
                jobPaperSettings.BorderlessRightMargin = UnitConverter.Convert( printer.PrinterTypeSettings.HorizontalBorderlessMargins.BorderlessMarginRight + printer.Media.DynamicalMarginOffset.OffsetRight, printerLengthUnit, jobLengthUnit );
                jobPaperSettings.BorderlessTopMargin = UnitConverter.Convert( printer.PrinterTypeSettings.VerticalBorderlessMargins.BorderlessMarginTop + printer.Media.DynamicalMarginOffset.OffsetTop, printerLengthUnit, jobLengthUnit );
                jobPaperSettings.BorderlessBottomMargin = UnitConverter.Convert( printer.PrinterTypeSettings.VerticalBorderlessMargins.BorderlessMarginBottom + printer.Media.DynamicalMarginOffset.OffsetBottom, printerLengthUnit, jobLengthUnit );
                // Written only after the comparisons above, so on the next visit a change of
                // printer, paper or offsets shows up as a mismatch and resets the margins.
                jobPaperSettings.PrinterLeftMargin = switchMarginLeft;
                jobPaperSettings.PrinterRightMargin = switchMarginRight;
                jobPaperSettings.PrinterTopMargin = switchMarginTop;
                jobPaperSettings.PrinterBottomMargin = switchMarginBottom;

                #region card: 0004840 printer pool return interface and not a concrete printer object
                // Only printers implementing IPrinterMarginRestriction get this extra adaption,
                // after all generic margin rules have been applied.
                if( printer is IPrinterMarginRestriction )
                {
                    IQuarorioResult result = ( printer as IPrinterMarginRestriction ).AdaptMarginsForJobPaperSettings( jobPaperSettings, jobPaperSize, jobLengthUnit );
                    if( !result.Succeeded )
                    {
                        // Returning here skips the remaining printer entries.
                        return result;
                    }
                }
                #endregion                
            }
            // Reached only when every printer entry was handled without an adaption failure,
            // including when the workflow has no printer settings.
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

        #endregion
    }
}
