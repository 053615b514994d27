/*
 * Identifies an entity by a reference type and name plus an optional context object, and defines
 * when two such references count as equal.
 */
using System;

namespace QUARORIO.CPTypes.EntityChange
{
    public class EntityReference : IEquatable<EntityReference>
    {
        private readonly string _referenceType;
        private readonly string _referenceName;
        /// <summary>
        /// Mutable, unlike type and name; for equality only whether it is null matters.
        /// </summary>
        private object _context;

        public object Context
        {
            get { return _context; }
            set { _context = value; }
        }

        public string ReferenceType
        {
            get { return _referenceType; }
        }

        public string ReferenceName
        {
            get { return _referenceName; }
        }

        public EntityReference(string referenceType, string referenceName, object context)
        {
            _referenceType = referenceType;
            _referenceName = referenceName;
            _context = context;
        }

        /// <summary>
        /// Type and name are compared with ordinal, case-sensitive string Equals. Context counts
        /// only as null or non-null, so two references with different non-null contexts are equal.
        /// </summary>
        public bool Equals(EntityReference other)
        {
            // No operator overload is declared here, so this is a reference check that
            // short-circuits the comparison for the same instance.
            if (this == other)
            {
                return true;
            }

            if (other == null)
            {
                return false;
            }

            if (!_referenceType.Equals(other._referenceType))
            {
                return false;
            }

            if (!_referenceName.Equals(other._referenceName))
            {
                return false;
            }

            if (_context == null
                && other._context != null)
            {
                return false;
            }

            if (_context != null
                && other._context == null)
            {
                return false;
            }

            return true;
        }
    }
}
