/*
 * Checks whether a job element may be placed under a given parent next to given earlier siblings,
 * and checks a whole tree against those placement rules. IsAllowed2AddAsChild picks one rule
 * method by the type of the element being added, and each rule method looks only at the parent's
 * type and at the siblings passed in. IsJobTreeConsistent walks the tree depth-first through
 * checkChildNodes, which gives each child only the siblings that come before it, so the result
 * depends on child order. Two instance fields carry state between these calls during one check.
 */
using System;

using System.Collections.Generic;
using QUARORIO.Caching.Interfaces;
using QUARORIO.Caching.JobElements;
using QUARORIO.Caching.Globals;

namespace QUARORIO.Caching.Controllers
{
    public class JobTreeRules:IJobTreeRules
    {
        /// <summary>
        /// Set by checkChildNodes when any child fails its rule; cleared at the start of
        /// IsJobTreeConsistent and decides its return value.
        /// </summary>
        private bool _inconsistencyCatched;
        /// <summary>
        /// Counts the children visited in the current IsJobTreeConsistent run; reset to zero when
        /// the run starts.
        /// </summary>
        private int _childsCheckedCount;
        /// <summary>
        /// The sibling list is not consulted; a root is accepted only when there is no parent.
        /// </summary>
        bool compliesJobRootRules(IJobElement parentJobElement, IEnumerable<IJobElement> sisterJobElements) //Root can be added to nothing
        {
            return (parentJobElement == null); 
        }

        bool compliesJobRules(IJobElement parentJobElement, IEnumerable<IJobElement> sisterJobElements) //Job can only be added to JobRoot
        {
            return (parentJobElement is IJobRoot);
        }

        bool compliesFrameRules(IJobElement parentJobElement, IEnumerable<IJobElement> sisterJobElements) //Frames can only be added to job
        {
            return (parentJobElement is IJob);
        }

        bool compliesImageRules(IJobElement parentJobElement, IEnumerable<IJobElement> sisterJobElements)//Image can be added to image & frame
        {
            if (parentJobElement is IFrame)
            {
                //Image in a frame cannot have sister
                IEnumerator<IJobElement> enumerator = sisterJobElements.GetEnumerator();
                int count = 0;
                while (enumerator.MoveNext())
                    count++;
                if (count > 0)
                    return false;
                
                return true;
            }
            
            
            if (parentJobElement is IImage)
            {
                //Image in an image can have only image sisters
                IEnumerator<IJobElement> enumerator = sisterJobElements.GetEnumerator();
                while (enumerator.MoveNext())
                    if (!(enumerator.Current is IImage))
                        return false;
                
                return true;
            }

            return false;
        }

        bool compliesStripRules(IJobElement parentJobElement, IEnumerable<IJobElement> sisterJobElements)//Strip can be added to frame
        {
            if (!(parentJobElement is IFrame))
                return false;
            //Check whether only 1 image and 1 strip sister
            IEnumerator<IJobElement> enumerator = sisterJobElements.GetEnumerator();
            int imageCount = 0;
            int stripCount = 0;
            while (enumerator.MoveNext())
            {
                if (enumerator.Current is IImage)
                    imageCount++;
                if (enumerator.Current is IStrip)
                    stripCount++;
            }

            if (imageCount == 1 && stripCount <= 1)
                return true;
            
            return false;
        }

        bool compliesJobStripRules(IJobElement parentJobElement, IEnumerable<IJobElement> sisterJobElements)//JobStrip can be added to frame
        {
            if (!(parentJobElement is IFrame))
                return false;
            //Check whether no image, no strip and at most 1 label sister
            IEnumerator<IJobElement> enumerator = sisterJobElements.GetEnumerator();
            int imageCount = 0;
            int stripCount = 0;
            int labelCount = 0;
            while (enumerator.MoveNext())
            {
                if (enumerator.Current is IImage)
                    imageCount++;
                if (enumerator.Current is IStrip)
                    stripCount++;
                if (enumerator.Current is ILabel)
                    labelCount++;
            }

            if (imageCount == 0 && stripCount == 0 && labelCount <= 1)
                return true;
            
            return false;
        }

        bool compliesLabelRules(IJobElement parentJobElement, IEnumerable<IJobElement> sisterJobElements)//Label can be added to frame
        {
            if (!(parentJobElement is IFrame))
                return false;
            //Check whether at most 1 image, at most 1 job strip and no label sister
            IEnumerator<IJobElement> enumerator = sisterJobElements.GetEnumerator();
            int imageCount = 0;
            int labelCount = 0;
            int jobStripCount = 0;
            while (enumerator.MoveNext())
            {
                if (enumerator.Current is IImage)
                    imageCount++;
                if (enumerator.Current is ILabel)
                    labelCount++;


                if (enumerator.Current is IJobStrip)
                    jobStripCount++;

            }

            if (imageCount <= 1 && jobStripCount <= 1 && labelCount == 0)
                return true;
            
            return false;
        }

        /// <summary>
        /// Each child is checked against the siblings before it, then its own subtree is checked,
        /// then it joins the sibling list. A failing child's ID is appended and the walk goes on,
        /// so one run collects every failure. Nodes that do not implement IChilds are treated as
        /// leaves.
        /// </summary>
        void checkChildNodes(IJobElement nodeJobElement, ref IList<Guid> inconsistentElements)
        {

            if (nodeJobElement is IChilds)
            {
                IEnumerator<IJobElement> childsEnumerator = ((IComposite)nodeJobElement).ChildsList.GetEnumerator(); //Childlist of a compose
                List<IJobElement> sisterJobElements = new List<IJobElement>();
                while (childsEnumerator.MoveNext())
                {
                    if (!IsAllowed2AddAsChild(nodeJobElement, sisterJobElements, childsEnumerator.Current))
                    {
                        _inconsistencyCatched = true;
                        inconsistentElements.Add(childsEnumerator.Current.ID);
                    }

                    // Recursing before the child joins the sibling list keeps the subtree check
                    // separate from this level's siblings.
                    checkChildNodes(childsEnumerator.Current, ref inconsistentElements);
                    sisterJobElements.Add(childsEnumerator.Current);
                    _childsCheckedCount++;
                }
            }
        }

        #region IJobTreeRules Members

        /// <summary>
        /// Type tests run in this order and the first match wins, so an element implementing
        /// several of these interfaces is judged by the earliest one. Any other type is refused.
        /// </summary>
        public bool IsAllowed2AddAsChild(IJobElement parentJobElement, IEnumerable<IJobElement> sisterJobElements, IJobElement jobElement2Add)
        {
            if (jobElement2Add is IJobRoot)
                return compliesJobRootRules(parentJobElement, sisterJobElements);
            if (jobElement2Add is IJob)
                return compliesJobRules(parentJobElement, sisterJobElements);
            if (jobElement2Add is IFrame)
                return compliesFrameRules(parentJobElement, sisterJobElements);
            if (jobElement2Add is IImage)
                return compliesImageRules(parentJobElement, sisterJobElements);
            if (jobElement2Add is IStrip)
                return compliesStripRules(parentJobElement, sisterJobElements);
            if (jobElement2Add is IJobStrip)
                return compliesJobStripRules(parentJobElement, sisterJobElements);
            if (jobElement2Add is ILabel)
                return compliesLabelRules(parentJobElement, sisterJobElements);

            return false;
        }

        /// <summary>
        /// The root itself never goes through IsAllowed2AddAsChild; only its descendants do. IDs
        /// are appended to the caller's list, which is not cleared first.
        /// </summary>
        public bool IsJobTreeConsistent(IJobElement rootJobElement, ref IList<Guid> inconsistentElements)
        {
            _inconsistencyCatched = false;
            _childsCheckedCount = 0;
            if (!(rootJobElement is IChilds))
            {
                inconsistentElements.Add(rootJobElement.ID);
                return false;
            }
            // The root's ID is recorded here without setting _inconsistencyCatched, so the return
            // value reflects only the child checks.
            if (!(rootJobElement is IJob))
                inconsistentElements.Add(rootJobElement.ID);

            checkChildNodes(rootJobElement, ref inconsistentElements);
            
            return !_inconsistencyCatched;
        }

        #endregion
    }
}
