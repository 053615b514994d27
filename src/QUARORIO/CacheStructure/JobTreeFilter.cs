using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using QUARORIO.Caching.Interfaces;

namespace QUARORIO.CacheStructure
{
    /// <summary>
    /// The job tree filter class allows filtering a job tree to a specified type using linq.
    /// </summary>
    /// <typeparam name="T">The resulting nodes will inherit from this type.</typeparam>
    public static class JobTreeFilter<T> where T : class
    {
        /// <summary>
        /// Process each child in the job element tree using the supplied Processor.
        /// </summary>
        /// <param name="treeRoot"></param>
        /// <param name="processor"></param>
        public static void Process(IJobElement treeRoot, Processor processor)
        {
            // Depth-first, pre-order: a node is processed before its children. A node that is both
            // T and IChilds is processed and then descended into. A null root does nothing.
            T typedNode = treeRoot as T;
            if((typedNode) != null)
            {
                processor(typedNode);
            }
            IChilds childContainer = treeRoot as IChilds;

            if(childContainer != null)
            {
                foreach (IJobElement child in childContainer.ReadOnlyChildsList)
                {
                    Process(child, processor);
                }
            }
        }

        
        /// <summary>
        /// Filter a job tree to any a specified job element, and uses a delegate to search for specified properties in the resulting elements.
        /// </summary>
        /// <param name="treeRoot">The tree root used for filtering.</param>
        /// <param name="match">A delegate specifying if an element managed should be included in the result.</param>
        /// <returns></returns>
        public static IList<T> FilterJobTree(IJobElement treeRoot, System.Predicate<T> match)
        {
            IList<T> typedElements = new List<T>();

            T typedNode = treeRoot as T;
            // The root is tested with "as" and the children with IsAssignableFrom. For class types
            // both accept exactly the non-null nodes assignable to T.
            if ((typedNode as T) != null && match(typedNode))
            {
                typedElements.Add(typedNode);
            }

            IChilds childContainer = treeRoot as IChilds;

            if(childContainer != null)
            {
               // Results are in pre-order, starting with the root. A null root yields an empty
               // list.
               FilterAllChildren(childContainer, match, typedElements);
            }

            return typedElements;
        }

        /// <summary>
        /// Filter a job tree to any a specified job element.
        /// </summary>
        /// <param name="treeRoot">The tree root used for filtering.</param>
        /// <returns></returns>
        public static IList<T> FilterJobTree(IJobElement treeRoot)
        {
            // Accepts every node of type T.
            return FilterJobTree(treeRoot, x => true);
        }

        private static void FilterAllChildren(IChilds parent, System.Predicate<T> match, IList<T> typedElements)
        {
            Type typeInstance = typeof(T);
            foreach (IJobElement child in parent.ReadOnlyChildsList)
            {
                if (typeInstance.IsAssignableFrom(child.GetType()))
                {
                    T typedNode = (T)child;
                    // The predicate is called only for nodes already of type T. Nodes it rejects
                    // are still descended into.
                    if (match(typedNode))
                    {
                        typedElements.Add(typedNode);
                    }
                }

                IChilds childContainer = child as IChilds;
                if (childContainer != null)
                {
                    // Recursion depth equals tree depth.
                    FilterAllChildren(childContainer, match, typedElements);
                }
            }
        }

        /// <summary>
        /// A delegate for typed tree node processing.
        /// </summary>
        /// <param name="obj">The next filtered tree node.</param>
        public delegate void Processor(T obj);
    }

}
