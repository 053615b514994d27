/*
 * Connects job elements to visitors. VisitChild picks the IVisitor method that matches an
 * element's runtime type, and VisitChilds applies VisitChild to each child of an element in order.
 * Visitors recurse through these helpers, and failed results pass back up unchanged.
 */
using System;
using QUARORIO.Caching.Interfaces;
using QUARORIO.CPTypes.QuarorioResult;

namespace QUARORIO.CacheStructure.Controllers
{
    public class VisitChildPattern
    {
        /// <summary>
        /// An element without children, or with an empty child list, yields success. Otherwise the
        /// loop stops at the first failure and returns it, or returns the last child's result.
        /// </summary>
        public static IQuarorioResult VisitChilds( IVisitor visitor, IJobElement jobElement )
        {
            IQuarorioResult result = null;

            var childs = jobElement as IChilds;

            if ( childs != null )
            {
                foreach ( IJobElement child in childs.ReadOnlyChildsList )
                {
                    result = VisitChild( visitor, child );
                    if ( !result.Succeeded )
                    {
                        break;
                    }
                }
            }

            return result ?? QuarorioResultFactory.GetSuccess();
        }

        /// <summary>
        /// Visits the child.
        /// </summary>
        /// <param name="visitor">The visitor.</param>
        /// <param name="childElement">The child element.</param>
        /// <returns></returns>
        public static IQuarorioResult VisitChild( IVisitor visitor, IJobElement childElement )
        {
            // A null visitor gives an error result instead of an exception.
            if ( visitor == null )
            {
                return QuarorioResultFactory.GetErrorFromException( new NotImplementedException( "No implementation for this jobElement (Visitor)" ) );
            }

            IQuarorioResult result = null;
            Type aType        = childElement.GetType();

            // Interfaces are tested in this order, and the first match wins, so an element
            // implementing several of them goes to the earliest branch. Each branch casts to the
            // concrete class, so an element that implements the interface through another class
            // throws InvalidCastException.
            if ( typeof ( IImage ).IsAssignableFrom( aType ) )
            {
                result = visitor.VisitImage( (QUARORIO.Caching.JobElements.ImageDef)childElement );
                if ( !result.Succeeded ) return result;
            }
            else if ( typeof ( IFrame ).IsAssignableFrom( aType ) )
            {
                result = visitor.VisitFrame( (QUARORIO.Caching.JobElements.Frame)childElement );
                if ( !result.Succeeded ) return result;
            }
            else if ( typeof ( IStrip ).IsAssignableFrom( aType ) )
            {
                result = visitor.VisitStrip( (QUARORIO.Caching.JobElements.Strip)childElement );
                if ( !result.Succeeded ) return result;
            }
            else if ( typeof ( ILabel ).IsAssignableFrom( aType ) )
            {
                result = visitor.VisitLabel( (QUARORIO.Caching.JobElements.Label)childElement );
                if ( !result.Succeeded ) return result;
            }
            else if ( typeof( IJobStrip ).IsAssignableFrom ( aType ) )
            {
                result = visitor.VisitJobStrip( (QUARORIO.Caching.JobElements.JobStrip)childElement );
                if ( !result.Succeeded ) return result;
            }
            else if ( typeof ( IJobRoot ).IsAssignableFrom( aType ) )
            {
                result = visitor.VisitJobRoot( (QUARORIO.Caching.JobElements.JobRoot)childElement );
                if ( !result.Succeeded ) return result;
            }
            else if ( typeof ( IJob ).IsAssignableFrom( aType ) )
            {
                result = visitor.VisitJob( (QUARORIO.Caching.JobElements.Job)childElement );
                if ( !result.Succeeded ) return result;
            }
            else if ( typeof ( ILayerJob ).IsAssignableFrom( aType ) )
            {
                // Layer jobs, side jobs and cut images are visited only by an IRelatedJobsVisitor.
                // Other visitors skip them, and the result stays null, which becomes success.
                if ( visitor is IRelatedJobsVisitor )
                {
                    result = ( visitor as IRelatedJobsVisitor ).VisitLayerJob( (QUARORIO.Caching.JobElements.LayerJob)childElement );
                    if ( !result.Succeeded ) return result;
                }
            }
            else if ( typeof( ISideJob ).IsAssignableFrom( aType ) )
            {
                if ( visitor is IRelatedJobsVisitor )
                {
                    result = ( visitor as IRelatedJobsVisitor ).VisitSideJob( (QUARORIO.Caching.JobElements.SideJob)childElement );
                    if ( !result.Succeeded ) return result;
                }
            }
            else if ( typeof( ICutImage ).IsAssignableFrom( aType ) )
            {
                if( visitor is IRelatedJobsVisitor )
                {
                    result = ( visitor as IRelatedJobsVisitor ).VisitCutImage( (QUARORIO.Caching.JobElements.CutImage)childElement );
                    if ( !result.Succeeded ) return result;
                }
            }
            else
            {
                // Any element type not listed above produces an error result.
                return QuarorioResultFactory.GetErrorFromException( new NotImplementedException( "No implementation for this jobElement (Visitor)" ) );
            }

            // The result is null only when a related-job element was skipped, and that case counts
            // as success.
            return result ?? QuarorioResultFactory.GetSuccess();
        }
    }
}
