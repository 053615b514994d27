/*
 * Walks a frame's element tree as a visitor and prepares its strips. Control strips are bound to
 * the default control strip of the job's standard, and each enabled strip is run through
 * StripVisitor. Start resolves the standard id from the frame's image children when none was
 * supplied, then dispatches through VisitChildPattern.VisitChild. VisitFrame stores the frame's
 * image in _currentImage while its children are visited, and VisitStrip passes that image on to
 * StripVisitor. Job and JobRoot visits only recurse, while Image, Label and JobStrip visits do
 * nothing. The first failed result ends the walk and is returned unchanged.
 */
using System;
using System.Diagnostics;
using QUARORIO.Caching.Globals;
using QUARORIO.Caching.Interfaces;
using QUARORIO.CacheStructure.Utilities;
using QUARORIO.CPTypes.QuarorioResult;
using QUARORIO.CPTypes.System;
using QUARORIO.CPTypes.Types;
using Standard = QUARORIO.CP.Standard.Standard;
using QUARORIO.BasicTypes.Types;

namespace QUARORIO.CacheStructure.Controllers
{
    /// <summary>
    /// Is used as a launcher (Start) and as the visitor that VisitChildPattern calls back into. It
    /// is built only through Create.
    /// </summary>
    internal sealed class ImageAddOnsVisitor : IVisitorLauncher<IFrame>, IVisitor
    {
        #region Variables

        /// <summary>
        /// Standards are looked up here first, and the context standards are used as a fallback.
        /// </summary>
        private IStandardPool _stdPool;
        private IStripPool    _stripPool;
        private IUnitPool     _units;
        /// <summary>
        /// Holds the image of the frame being visited. It is null outside a VisitFrame call.
        /// </summary>
        private IImage        _currentImage;
        /// <summary>
        /// Guid.Empty means the standard is not known yet. Start tries to fill it in, and
        /// VisitStrip disables control strips while it stays empty.
        /// </summary>
        private Guid          _standardId = Guid.Empty;

        #endregion

        private ImageAddOnsVisitor( IStandardPool stdPool, IStripPool stripPool, IUnitPool units, Guid standardId )
        {
            _stdPool    = stdPool;
            _stripPool  = stripPool;
            _units      = units;
            _standardId = standardId;
        }

        public static ImageAddOnsVisitor Create(IStandardPool stdPool, IStripPool stripPool, IUnitPool units, Guid standardId)
        {
            return new ImageAddOnsVisitor(  stdPool, stripPool, units, standardId );
        }

        #region IVisitorLauncher implementation
        
        /// <summary>
        /// Starts the specified image file.
        /// </summary>
        /// <param name="frimage">The frimage.</param>
        /// <returns></returns>
        public IQuarorioResult Start( IFrame frimage )
        {
            // Traces only when the switch level is exactly Info, not at higher levels.
            Trace.WriteLineIf( CacheGlobal.GeneralTraceSwitch.Level == TraceLevel.Info, ToString() + ".Start()" );

            // Each check returns an error result that wraps a NullReferenceException with a short
            // label, rather than throwing.
            if(frimage == null)
            {
                return QuarorioResultFactory.GetErrorFromException(new NullReferenceException("Frame Element"));
            }

            if(!(frimage is IVisited))
            {
                return QuarorioResultFactory.GetErrorFromException(new NullReferenceException("Visitor interface"));
            }

            // A concrete Frame is required because VisitChild casts frame elements to the Frame
            // class.
            if ( !( frimage is QUARORIO.Caching.JobElements.Frame ) )
            {
                return QuarorioResultFactory.GetErrorFromException( new NullReferenceException( "Frame interface" ) );
            }

            #region Find the standard id
            // Only runs the lookup while no standard id is known, so the first image whose detail
            // id resolves sets the id. An image that resolves in neither pool leaves the id empty,
            // and the next image is tried.
            foreach (IJobElement Image in frimage.ReadOnlyChildsList)
            {
                if (Image is IImage && _standardId == Guid.Empty)
                {
                    Guid standardDetailID = ( Image as IImage ).ColorProcess.StandardDetailID;
                    // The regular standard pool is asked first, and the context standards are
                    // asked only if that yields Guid.Empty.
                    _stdPool.GetStandardIDForStdDetail(standardDetailID, out _standardId);
                 
                    if(_standardId == Guid.Empty)
                    {
                        _stdPool.GetContextStandardIDForStdDetail( standardDetailID, out _standardId );
                    }
                }
            }
            #endregion

            return VisitChildPattern.VisitChild(this, frimage);
        }

        #endregion

        #region Job
        /// <summary>
        /// Visits the Job
        /// </summary>
        /// <param name="job">The Job.</param>
        /// <returns></returns>
        public IQuarorioResult VisitJob(QUARORIO.Caching.JobElements.Job job)
        {
            // Visits the job's children in order and stops at the first one that fails.
            foreach (IJobElement childElement in job.ReadOnlyChildsList)
            {
                IQuarorioResult result = VisitChildPattern.VisitChild( this, childElement );
                if ( !result.Succeeded )
                    return result;
            }
            return QuarorioResultFactory.GetSuccess();
        }
        #endregion Job

        #region Frame

        /// <summary>
        /// Visits the Frame.
        /// </summary>
        /// <param name="Frame">The Frame.</param>
        /// <returns></returns>
        public IQuarorioResult VisitFrame( QUARORIO.Caching.JobElements.Frame frame )
        {
            // Set before the children are visited so that strips under this frame can pass the
            // image to StripVisitor.
            _currentImage = frame.GetImageFromFrame();
            
            foreach ( IJobElement childElement in frame.ReadOnlyChildsList )
            {
                IQuarorioResult result = VisitChildPattern.VisitChild( this, childElement );
                if ( !result.Succeeded )
                    return result;
            }

            // Cleared only after every child has succeeded. An early failure return leaves the
            // image in place.
            _currentImage = null;

            return QuarorioResultFactory.GetSuccess();
        }
        #endregion Frame

        #region Image

        /// <summary>
        /// Visits the Image.
        /// </summary>
        /// <param name="Image">The Image.</param>
        /// <returns></returns>
        public IQuarorioResult VisitImage(QUARORIO.Caching.JobElements.ImageDef image)
        {
            return QuarorioResultFactory.GetSuccess();
        }
        #endregion Image

        #region Strip

        /// <summary>
        /// Visits the Strip.
        /// </summary>
        /// <param name="Strip">The Strip.</param>
        /// <returns></returns>
        public IQuarorioResult VisitStrip(QUARORIO.Caching.JobElements.Strip strip)
        {
            // A control strip stays enabled only if all of these are found: a standard id, a
            // standard (regular pool, then context pool), a non-empty default control strip name,
            // and a cached strip with that name for this strip's measurement device. If any of
            // them is missing, the strip is disabled.
            if(strip.StripDefaultType == StripDefaultType.ControlStrip)
            {
                if(_standardId != Guid.Empty)
                {
                    Standard standard = _stdPool.GetStandard(_standardId);

                    if (standard == null)
                        standard = _stdPool.GetContextStandard( _standardId );

                    if(standard != null && !String.IsNullOrEmpty(standard.DefaultControlStrip))
                    {
                        StripCacheItem stripcache = _stripPool.GetStripByName(standard.DefaultControlStrip, strip.MeasurementDevice);

                        if(stripcache != null)
                        {
                            // Copies the cached strip's name and id onto the job strip, and lets
                            // the user's enable choice decide Enable.
                            strip.Name = stripcache.Name;
                            strip.StripTypeID = stripcache.ID;
                            
                            if(strip.Enable != strip.UserEnabledStrip)
                            {
                                strip.Enable = strip.UserEnabledStrip;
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
                {
                    strip.Enable = false;
                }
            }
            else if(strip.UserEnabledStrip)
            {
                strip.Enable = true;
            }

            // Disabled strips skip StripVisitor and their children entirely, and still count as
            // success.
            if (!strip.Enable)
            {
                return QuarorioResultFactory.GetSuccess();
            }

            // _currentImage is null here when the strip is not reached through VisitFrame.
            var stripvis = new StripVisitor(_stripPool, _units, _currentImage);
            stripvis.VisitStrip(strip);

            // Applied after StripVisitor has run, so internally measured strips always end at
            // TopLeft.
            if (strip.MeasureInternal)
            {
                strip.Position = LabelStripPosition.TopLeft;
            }

            // Children of an enabled strip are visited in turn, and the first failure is returned.
            if (strip is IChilds)
            {
                foreach (IJobElement childElement in ( strip as IChilds ).ReadOnlyChildsList)
                {
                    IQuarorioResult result = VisitChildPattern.VisitChild( this, childElement );

                    if ( !result.Succeeded )
                    {
                        return result;
                    }
                }
            }

            return QuarorioResultFactory.GetSuccess( );
        }
        #endregion Strip

        #region Label

        /// <summary>
        /// Visits the Label.
        /// </summary>
        /// <param name="Label">The Label.</param>
        /// <returns></returns>
        public IQuarorioResult VisitLabel(QUARORIO.Caching.JobElements.Label label)
        {
            return QuarorioResultFactory.GetSuccess();
        }
        #endregion Label

        #region JobRoot
        /// <summary>
        /// Visits the Job
        /// </summary>
        /// <param name="jobRoot">The Job.</param>
        /// <returns></returns>
        public IQuarorioResult VisitJobRoot(QUARORIO.Caching.JobElements.JobRoot jobRoot)
        {
            // Visits the root's children in order and stops at the first failure.
            foreach (IJobElement childElement in jobRoot.ReadOnlyChildsList)
            {
                IQuarorioResult result = VisitChildPattern.VisitChild(this, childElement);
                if (!result.Succeeded)
                    return result;
            }
            return QuarorioResultFactory.GetSuccess();
        }
        #endregion Job

        #region JobStrip

        /// <summary>
        /// Visits the Jobstrip.
        /// </summary>
        /// <param name="Jobstrip">The Jobstrip.</param>
        /// <returns></returns>
        public IQuarorioResult VisitJobStrip(QUARORIO.Caching.JobElements.JobStrip jobStrip)
        {
            return QuarorioResultFactory.GetSuccess();
        }
        #endregion
    }
}
