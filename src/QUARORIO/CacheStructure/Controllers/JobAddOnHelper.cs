/*
 * Works out how much space must be reserved below a job's image for its add-ons, and gives each
 * standard strip a provisional grid position. It is built either from a job, by wrapping its
 * job-strip and job-label frames, or from ready-made wrappers. Both paths go through Init, which
 * keeps one calibration strip, the standard strips and the first label, then calls
 * CalcLastBottomGap. The total is exposed through BottomGapForRoll. The nested wrappers read size
 * and offsets live from the frame layout, keep a computed position apart from the layout, and can
 * reset offsets and original sizes from a layout copy taken when they were created.
 */
using System;
using System.Collections.Generic;
using BasicTools;
using BasicTools.Logging;
using QUARORIO.BasicTypes.Types;
using QUARORIO.Caching.Interfaces;
using QUARORIO.CacheStructure.Utilities;
using QUARORIO.CPTypes.ImagePlacement;
using QUARORIO.CPTypes.Types;

namespace QUARORIO.CacheStructure.Controllers
{
    [Log( "CacheStructure" )]
    public class JobAddOnHelper : TraceBase<JobAddOnHelper>
    {
        #region variables

        /// <summary>
        /// Holds the first strip with calibration processing. Any further calibration strips are
        /// neither kept here nor counted as standard strips.
        /// </summary>
        protected IStripWrapperBase _stripCaliWrapper;
        protected ILabelWrapperBase _labelWrapper;
        /// <summary>
        /// Standard strips in their given order. That order decides where each strip lands in the
        /// grid.
        /// </summary>
        protected List<IStripWrapperBase> _stripsWrapperStds = new List<IStripWrapperBase>();

        /// <summary>
        /// Stays -1 until Init sets the gap for the length unit. The gap is added after each
        /// strip's width and height, and once to the total.
        /// </summary>
        private double _jobAddOnsGap = -1;
        protected double _lastBottomGap;
        protected LengthUnit _unit;

        protected double JobAddOnGap
        {
            get
            {
                return _jobAddOnsGap;
            }
        }

        /// <summary>
        /// Holds the result of CalcLastBottomGap after construction. Callers may overwrite it.
        /// </summary>
        public double BottomGapForRoll
        {
            get
            {
                return _lastBottomGap;
            }
            set
            {
                _lastBottomGap = value;
            }
        }

        #endregion

        #region initializers
        /// <summary>
        /// A null job, or any frame of unknown type, stops construction before Init runs, leaving
        /// the gap at -1 and the bottom gap at 0.
        /// </summary>
        public JobAddOnHelper( IJob job, LengthUnit unit )
        {
            if ( job == null )
            {
                Trace( TraceLevels.Error, "JobAddOnHelper: Job == null" );
                return;
            }

            var wrappers = new List<IFrameWrapperBase>();

            // Frame types other than job strips and job labels are skipped.
            foreach ( IFrame fr in JobTreeFilter<IFrame>.FilterJobTree( job ) )
            {
                switch ( fr.GetFrameType() )
                {
                    case FrameType.Unknown:
                        Trace( TraceLevels.Error, "JobAddOnHelper: Job containes unknown frames" );
                        return;

                    case FrameType.JobStripFrame:
                        TraceIf( fr == null, TraceLevels.Error, "JobAddOnHelper: JobStrip not found" );
                        wrappers.Add( new StripWrapper( fr ) );
                        break;

                    case FrameType.JobLabelFrame:
                        wrappers.Add( new LabelWrapper( fr ) );
                        break;
                }
            }

            // The job's layout width serves both as the job width and as the right edge the strips
            // may fill up to.
            Init( wrappers, job.Layout.Width, unit );
        }

        /// <summary>
        /// Constructor used by the DistributionOptimizer.
        /// </summary>
        /// <param name="wrappers">wrappers for SDF and CAT DynamicFrames</param>
        /// <param name="width">Width of the job (width of the main frame)</param>
        /// <param name="unit">LengthUnit</param>
        public JobAddOnHelper( List<IFrameWrapperBase> wrappers, double width, LengthUnit unit )
        {
            Init( wrappers, width, unit );
        }

        private void Init( List<IFrameWrapperBase> wrappers, double width, LengthUnit unit )
        {
            // Set before the wrappers are sorted because every gap calculation adds this value.
            _jobAddOnsGap = ImagePlacement.GetJobAddOnsGap( unit );
            _unit         = unit;

            // The as-cast yields null for label wrappers, and FindAll then drops those nulls.
            var stripStdWrappers = wrappers.ConvertAll( s => s as IStripWrapperBase ).FindAll(s => s != null);

            // If any strip has Unknown processing, Init returns early: no strips or label are kept
            // and the bottom gap stays 0.
            if ( stripStdWrappers.Exists( s => s.ProcessingType == StripProcessingType.Unknown ) )
            {
                Trace( TraceLevels.Error, "JobAddOnHelper: Job containes unknown frames" );
                return;
            }

            _stripCaliWrapper  = stripStdWrappers.Find( s => s.ProcessingType == StripProcessingType.JobCalibrationStrip );
            _stripsWrapperStds = stripStdWrappers.FindAll( s => s.ProcessingType != StripProcessingType.JobCalibrationStrip );
            // Only the first label wrapper is used.
            _labelWrapper      = wrappers.Find( s => s is ILabelWrapperBase ) as ILabelWrapperBase;
            
            if ( !CalcLastBottomGap( width, width ) )
            {
                Trace( TraceLevels.Error, "JobAddOnHelper initialization failed!" );
            }
        }
        #endregion

        #region helpers

        /// <summary>
        /// Calculates the gap at the bottom of the image required for strips 
        /// or for a label below the image
        /// </summary>
        /// <param name="jobWidth">Width of the job (width of the main frame)</param>
        /// <param name="maxRightStripEdge">maximum to which the strips can be filled to the right, either the image width or the job width</param>
        private bool CalcLastBottomGap( double jobWidth, double maxRightStripEdge )
        {
            // Reset first, so a false return leaves a gap of 0.
            _lastBottomGap = 0;

            if ( jobWidth <= 0 )
            {
                return false;
            }
            
            double stdGap    = 0;
            double calGap    = 0;
            double labelgap  = 0;

            if ( _stripsWrapperStds.Count > 0 )
            {
                stdGap = CalcLastBottomGapForStandardStrips( maxRightStripEdge );
            }

            if ( _stripCaliWrapper != null )
            {
                calGap = CalcCaliStripBottomGap();
            }

            // An inactive label reserves no space.
            if ( _labelWrapper != null && _labelWrapper.Active )
            {
                labelgap = CalcLabelBottomGap();
            }

            // For example, with a gap of 5, a standard-strip part of 40, a bottom calibration
            // strip of height 10 (10+5=15) and no label, the total is 5+40+15+0=60.
            _lastBottomGap =  _jobAddOnsGap + stdGap + calGap + labelgap;
            
            Trace( TraceLevels.Verbose, "BottomGap: " + _lastBottomGap );
            
            return true;
        }
  
        /// <summary>
        /// Works in two passes. The first pass fills rows from left to right, wrapping when the
        /// next strip plus a gap would pass maxRightStripEdge, and appends one entry per strip to
        /// linesHight giving the bottom of its row (row start + tallest height + gap). The second
        /// pass treats a change between consecutive entries as the start of a new row. Example:
        /// edge 100, gap 5, strips 40x10, 40x20, 40x10 give linesHight 0, 25, 25, 40, so the
        /// positions are (0,0), (45,0), (0,25) and the method returns 40.
        /// </summary>
        protected double CalcLastBottomGapForStandardStrips( double maxRightStripEdge )
        {
            // The maximum to which the strips can be filled to the right,
            // either the image width or the job width.

            int curRow = 0;
            // numInRow and curRow are used only in trace output.
            int numInRow = 0;
    
            double      curWidth    = 0;
            double      curHight    = 0;
            double      rowStart    = 0;
            var  linesHight = new List<double>();

            // The leading 0 is the top of the first row and the baseline that the second pass
            // compares against.
            linesHight.Add( 0 );
            Trace( TraceLevels.Verbose, "LineHeight" + (linesHight.Count - 1) + ": " + linesHight[linesHight.Count - 1] );
            

            // Standard strips will be placed in a left-justified grid
            // across the base of the job.  We have to find out how many rows 
            // are about to be used.

            foreach ( IFrameWrapperBase wrapper in _stripsWrapperStds )
            {
                Trace( TraceLevels.Verbose, "StripHeight: " + wrapper.LayoutHeight );
                
                double  height = 0; 

                numInRow++;

                // A strip wider than the edge on its own still wraps and takes a row by itself.
                if ( curWidth + wrapper.LayoutWidth + _jobAddOnsGap > maxRightStripEdge )
                {
                    curWidth = 0;
                    // The new row starts at the bottom of the previous row.
                    rowStart = linesHight[linesHight.Count - 1];
                    curHight = 0;
                    curRow++;
                    numInRow = 0;
                }

                height = Math.Max(curHight, rowStart + wrapper.LayoutHeight + _jobAddOnsGap);

                // When a taller strip joins a row, the entries that already hold the row's old
                // bottom are raised to the new bottom. The second pass needs this so that every
                // strip in one row has an equal entry.
                if(curHight != 0 && curHight < rowStart + wrapper.LayoutHeight + _jobAddOnsGap)
                {
                    for (int i = 0; i < linesHight.Count; i++)
                    {
                        if(linesHight[i] == curHight)
                        {
                            linesHight[i] = rowStart + wrapper.LayoutHeight + _jobAddOnsGap;
                        }
                    }
                }

                curHight =  height;


                curWidth += wrapper.LayoutWidth + _jobAddOnsGap;

                linesHight.Add( height );

                Trace( TraceLevels.Verbose, curRow + " " + (numInRow -1)  + " StandardStripsGap" + (linesHight.Count - 1) + ": " + linesHight[linesHight.Count - 1] );
              
            }

            double linehight = 0;
            double xpos = 0;
            double prevWidth = 0;
            for (int i = 0; i < _stripsWrapperStds.Count; i++)
            {
                IFrameWrapperBase wrapper = _stripsWrapperStds[i];

                // For a new row, y is the entry before this strip, which is the bottom of the row
                // above, or 0 for the first row.
                if (linesHight[i + 1] != linesHight[i])
                {
                    linehight = linesHight[i];
                    xpos = 0;
                }
                else
                {
                    // Moves x by the width of the strip before it plus one gap.
                    xpos += prevWidth + _jobAddOnsGap;
                }

                // Only the wrapper's unsaved position is set here. The frame's layout is not
                // changed.
                wrapper.UnsavedPosition =  new PositionItem( xpos, linehight );
                prevWidth = wrapper.LayoutWidth;

                Trace( TraceLevels.Verbose, "StandardStripsPos " + wrapper.UnsavedPosition );
            }
            
            // Now that we've calculated how much space a standard row will 
            // require plus some padding set it aside.

            return linesHight[linesHight.Count - 1];
        }

        /// <summary>
        /// Only a calibration strip placed at the bottom reserves space (its height plus one gap).
        /// Left or right placement reserves nothing.
        /// </summary>
        protected double CalcCaliStripBottomGap()
        {
            // Successfully positioning the calibration strip ("enhanced" version of the
            // "old" X-Rite v5 strip) will require that we set aside some padding 
            // below the image to accomodate it. Pad it.
            
            double jobCaliStripGap = 0;
            
            if ( _stripCaliWrapper.Position == ElementPostion.Bottom )
            {
                jobCaliStripGap = _stripCaliWrapper.LayoutHeight + _jobAddOnsGap;

                Trace( TraceLevels.Verbose, "StripCaliGap: " + jobCaliStripGap );
            }

            return jobCaliStripGap;
        }

        protected double CalcLabelBottomGap()
        {
            // The label would be a part of the job metadata.  Right now it
            // would probably make more sense to pass it in along with an
            // enumerable list of strip sizes.  From an OO perspective a 
            // passed-in class would be better, but it's not clear how often
            // a label will show up.

            double jobLabelGap = 0;

            // A label at the bottom reserves its height plus one gap. A label on the left reserves
            // nothing.
            if ( _labelWrapper.Position == ElementPostion.Bottom )
            {
                jobLabelGap =  _labelWrapper.LayoutHeight + _jobAddOnsGap;

                Trace( TraceLevels.Verbose, "JobLabelGap: " + jobLabelGap );
            } 

            return jobLabelGap;
        }
        #endregion
        
        #region FrameWrapper
        /// <summary>
        /// Reads size and offsets directly from the frame's current layout, so changes made
        /// elsewhere show up here. LayoutCopy is a snapshot taken at construction and is read only
        /// by Reset.
        /// </summary>
        private class FrameWrapper
        {
            private PositionItem _position;
            private readonly ILayout LayoutCopy;
            
            private readonly IFrame _element;

            public FrameWrapper( IFrame elem )
            {
                _element = elem;
                LayoutCopy = new QUARORIO.Caching.JobElements.Layout( elem.Layout );
            }

            public Guid ID
            {
                get
                {
                    return _element.ID;
                }
            }

            public double LayoutWidth
            {
                get
                {
                    return _element.Layout.Width;
                }
            }

            public double LayoutHeight
            {
                get
                {
                    return _element.Layout.Height;
                }
            }

            public double LayoutOffsetX
            {
                get
                {
                    return _element.Layout.OffsetX;
                }
                set
                {
                    _element.Layout.OffsetX = value;
                }
            }
            
            public double LayoutOffsetY
            {
                get
                {
                    return _element.Layout.OffsetY;
                }
                set
                {
                    _element.Layout.OffsetY = value;
                }
            }
            
            public double LayoutOrgHeight
            {
                set
                {
                    ( _element.Layout as QUARORIO.Caching.JobElements.ILayoutAdmin ).OrgHeight = value;
                }
            }

            public double LayoutOrgWidth
            {
                set
                {
                    (_element.Layout as QUARORIO.Caching.JobElements.ILayoutAdmin).OrgWidth = value;
                }
            }

            /// <summary>
            /// Restores the offsets and original sizes from the snapshot. Width and Height are not
            /// restored here.
            /// </summary>
            public void Reset()
            {
                _element.Layout.OffsetX = LayoutCopy.OffsetX;
                _element.Layout.OffsetY = LayoutCopy.OffsetY;

                (_element.Layout as QUARORIO.Caching.JobElements.ILayoutAdmin).OrgHeight = LayoutCopy.OrgHeight;
                (_element.Layout as QUARORIO.Caching.JobElements.ILayoutAdmin).OrgWidth = LayoutCopy.OrgWidth;
            }
            
            /// <summary>
            /// Holds a position computed by CalcLastBottomGapForStandardStrips without writing it
            /// to the layout.
            /// </summary>
            public PositionItem UnsavedPosition
            {
                get
                {
                    return _position;
                }
                set
                {
                    _position = value;
                }
            }
        }
        #endregion

        #region LabelWrapper
        /// <summary>
        /// Wraps a label frame whose first child is the label. cspLeft maps to Left, and every
        /// other label position maps to Bottom.
        /// </summary>
        private class LabelWrapper : FrameWrapper, ILabelWrapper
        {
            private readonly ILabel _jobLabel;
            private readonly ElementPostion _position;

            public LabelWrapper( IFrame elem )
                : base( elem )
            {
                _jobLabel = ( elem as IChilds ).ReadOnlyChildsList[0] as ILabel;
                _position = ElementPostion.Bottom;
                
                switch (_jobLabel.Position)
                {
                    case LabelStripPosition.cspLeft:
                        _position = ElementPostion.Left;
                        break;

                    default:
                        break;
                }
            }

            public ElementPostion Position
            {
                get
                {
                    return _position;
                }
            }

            public bool Active
            {
                get
                {
                    return _jobLabel.Active;
                }
            }
        }
        #endregion

        #region StripWrapper
        /// <summary>
        /// Wraps a strip frame whose first child is taken as the job strip. cspLeft and cspRight
        /// map to Left and Right, and all other positions map to Bottom.
        /// </summary>
        private class StripWrapper : FrameWrapper, IStripWrapper
        {
            private readonly IJobStrip _jobStrip;
            private readonly ElementPostion _position;

            public StripWrapper( IFrame elem )
                : base( elem )
            {
                if ( elem != null
                && ( elem as IChilds ).ReadOnlyChildsList[0] is IJobStrip )
                {
                    _jobStrip = ( elem as IChilds ).ReadOnlyChildsList[0] as IJobStrip;
                }

                _position = ElementPostion.Bottom;

                switch (_jobStrip.Position)
                {
                    case LabelStripPosition.cspLeft:
                        _position = ElementPostion.Left;
                        break;
                    
                    case LabelStripPosition.cspRight:
                        _position = ElementPostion.Right;
                        break;
                    
                    default:
                        break;
                }
            }

            public ElementPostion Position
            {
                get
                {
                    return _position;
                }
            }

            /// <summary>
            /// Reads the inner job strip's height, not the height of the enclosing frame.
            /// </summary>
            public double JobStripLayoutHeight
            {
                get
                {
                    return _jobStrip.Layout.Height;
                }
            }

            /// <summary>
            /// Reports Unknown when there is no job strip, and Init rejects any set of wrappers
            /// that contains such a strip.
            /// </summary>
            public StripProcessingType ProcessingType
            {
                get
                {
                    if ( _jobStrip != null )
                    {
                        return _jobStrip.TypeOfStripProcessing;
                    }

                    return StripProcessingType.Unknown;
                }
            }
            
        }
        #endregion  
    }
}
