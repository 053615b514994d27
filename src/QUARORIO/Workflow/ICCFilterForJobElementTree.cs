/*
 * Filters job element trees by the embedded ICC profile name of their image child. The static
 * Create builds a filter only when the profile list has entries, and it reports through necessary
 * whether one was built. AcceptJobElementTree searches the tree's direct children for an image. It
 * accepts the tree only if such an image exists and its embedded profile name matches one of the
 * listed profile file names. An accepted tree is then passed on to the next filter in the chain,
 * whose answer becomes the final one. Exceptions turn into error results with the tree rejected.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.InteropServices;
using System.Diagnostics;

using QUARORIO.Caching.Interfaces;

using LRes = QUARORIO.Localized.Resources.Properties;
using T = QUARORIO.Types;

using QUARORIO.CPTypes.QuarorioResult;

namespace QUARORIO.Workflow
{
    [ComVisibleAttribute(false)]
    internal class ICCFilterForJobElementTree : T.IFilterJobElementTree
    {
        #region private fields

        private T.IFilterJobElementTree _nextFilter;
        /// <summary>
        /// This holds the list passed to Create by reference, not a copy. When the filter is built
        /// through Create, the list is never null or empty.
        /// </summary>
        private IList<T.IICCProfileFilter> _ICCProfileCollection;
        
        #endregion

        #region C'tors

        internal ICCFilterForJobElementTree(IList<T.IICCProfileFilter> ICCProfileCollection)
        {
            _ICCProfileCollection = ICCProfileCollection;
        }       

        #endregion C'tors

        internal static IQuarorioResult Create(IList<T.IICCProfileFilter> ICCProfileCollection, out bool necessary, out T.IFilterJobElementTree filter)
        {
            necessary = false;
            filter = null;

            // A null or empty profile list means no ICC filtering. The result is success with
            // necessary false and filter null, so the factory leaves this filter out of the chain.
            if (ICCProfileCollection == null || ICCProfileCollection.Count == 0) 
            {
                necessary = false;
                return QuarorioResultFactory.GetSuccess();
            }
 
            necessary = true;
            filter = new ICCFilterForJobElementTree(ICCProfileCollection);
            return QuarorioResultFactory.GetSuccess();
        }

        #region T.IFilterJobElementTree

        T.IFilterJobElementTree T.IFilterJobElementTree.NextFilter
        {
            get { return  _nextFilter; }
            set { _nextFilter = value; }
        }

        IQuarorioResult T.IFilterJobElementTree.AcceptJobElementTree(IJobElement jobElementTree, out bool acceptedByFilter)
        {
            acceptedByFilter = false;
            try
            {
                if (jobElementTree == null)
                {
                    Trace.TraceError(string.Format("{0}: {1}: {2}", GetType().ToString(), "AcceptJobElementTree", "Variable jobElementTree is null."));
                }

                IChilds jobElementTreeWithChilds = null;
                // Only a tree that exposes children can be searched. A null tree fails this type
                // test, so it ends up rejected with a success result.
                if (jobElementTree is IChilds)
                {
                    jobElementTreeWithChilds = jobElementTree as IChilds;
                }

                IImage rootImage = null;
                if (jobElementTreeWithChilds != null)
                {
                    // Only direct children are checked. If several children are images, the last
                    // one found is used.
                    foreach (IJobElement actChild in jobElementTreeWithChilds.ReadOnlyChildsList)
                    {
                        if (actChild is IImage)
                        {
                            rootImage = actChild as IImage;
                        }
                    }
                }
              
                if (rootImage != null)
                {
                    acceptedByFilter = true;
                    List<string> profileNames = new List<string>();

                    foreach (T.IICCProfileFilter actProfile in _ICCProfileCollection)
                    {
                        profileNames.Add(actProfile.ICCProfileFile);
                    }
                    // List<string>.Contains compares exact, case-sensitive strings. For example, a
                    // list holding "A.icc" rejects an image whose embedded name is "a.icc".
                    if (profileNames.Contains(rootImage.SourceImageDescription.EmbeddedProfileName))
                    {
                        acceptedByFilter = true;
                    }
                    else
                    {
                        acceptedByFilter = false;
                    }
                  
                }
                
                // A tree with no image child, or with an unmatched profile, stops here: the result
                // is success, the tree is not accepted, and later filters are not asked.
                if (!acceptedByFilter)
                {
                    return QuarorioResultFactory.GetSuccess();
                }

                if (_nextFilter != null)
                {
                    // The next filter sets acceptedByFilter itself, so the chain as a whole
                    // accepts a tree only if every filter accepts it.
                    return _nextFilter.AcceptJobElementTree(jobElementTree, out acceptedByFilter);
                }

                return QuarorioResultFactory.GetSuccess();
            }
            catch (Exception ex)
            {
                // Any exception during matching, such as a null image description, rejects the
                // tree and returns an error result.
                acceptedByFilter = false;
                return (QuarorioResultFactory.GetErrorFromException(ex));
            }
       }

        #endregion T.IFilterJobElementTree
    }
}
