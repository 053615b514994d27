/*
 * Groups entity references under a list name; two lists are equal when they hold equal references
 * in the same order.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace QUARORIO.CPTypes.EntityChange
{
    public class EntityReferenceList : IEquatable<EntityReferenceList>
    {
        private readonly string _listName;
        private readonly List<EntityReference> _referenceList;

        public string ListName
        {
            get { return _listName; }
        }

        public List<EntityReference> ReferenceList
        {
            get { return _referenceList; }
        }

        public EntityReferenceList(string listName)
        {
            _listName = listName;
            _referenceList = new List<EntityReference>();
        }

        /// <summary>
        /// Keeps the caller's list object itself, so later changes made through either side are
        /// visible to both.
        /// </summary>
        public EntityReferenceList(string listName, List<EntityReference> referenceList)
        {
            _listName = listName;
            _referenceList = referenceList;
        }

        public bool Equals(EntityReferenceList other)
        {
            if (other == null)
            {
                return false;
            }

            // SequenceEqual compares element by element with EntityReference.Equals, and the list
            // name is ignored. Order matters: [A, B] does not equal [B, A].
            return _referenceList.SequenceEqual(other._referenceList);
        }
    }
}
