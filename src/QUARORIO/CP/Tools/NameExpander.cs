/*
 * Makes a name unique within a list. While the name is found, it is replaced with the base plus a
 * space and a counter, using a static counter shared across calls.
 */
using System.Collections.Generic;
using System.Runtime.InteropServices;

namespace QUARORIO.CP.Tools
{
    [ComVisible(false)]
    public static class NameExpander
    {
        #region Members

        /// <summary>
        /// Reset to 1 once a free name is found, so the next expansion starts at 1 again. As static
        /// state it is shared by all callers and threads.
        /// </summary>
        private static int _counter = 1;

        #endregion

        #region Public methods

        /// <param name="nameCollection">(assumed unique name set)</param>
        /// <param name="uniqueNameBase">(base of the new name we want set)</param>
        public static void ExpandWithCounter(IList<string> nameCollection, string uniqueNameBase, ref string newUniqueNameWithCounter)
        {
            // Example with list {A, A 1}, base A and name A: A is found, so the name becomes A 1
            // and the counter 2. A 1 is found, so the name becomes A 2 and the counter 3. A 2 is
            // free, so it stays and the counter resets. Matching is case-sensitive.
            int nameCount = -1;

            for (int i = 0; i < nameCollection.Count; i++)
            {
                if (string.Compare(nameCollection[i], newUniqueNameWithCounter) == 0)
                {
                    nameCount = i;
                    break;
                }
            }

            if (nameCount == -1)
            {
                _counter = 1;
                return;
            }

            newUniqueNameWithCounter = uniqueNameBase + " " + _counter.ToString();

            ++_counter;

            ExpandWithCounter(nameCollection, uniqueNameBase, ref newUniqueNameWithCounter);
        }

        #endregion
    }
}
