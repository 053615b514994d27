/*
 * A mutable record of a printer queue's identity, status, progress and message, held in public
 * fields. Equals compares every field.
 */
using System;
using QUARORIO.BasicTypes.States;

namespace QUARORIO.CPTypes.Types
{
    public class PrinterProperties
    {
        #region Public Fields

        /// <summary>
        /// The string fields start as empty strings rather than null, which lets Equals call Equals
        /// on them directly.
        /// </summary>
        public Guid id = Guid.Empty;
        public string name = "";
        public string description = "";
        public QueueStatus status;
        public int progress;
        public string message = "";

        #endregion Public Fields

        #region Public Methods

        /// <summary>
        /// Fields are compared in order, and the first mismatch returns false. A null argument
        /// returns false. Strings are compared ordinally and case-sensitively. Equals is an
        /// overload, not an override of Object.Equals, so it runs only when called with a
        /// PrinterProperties-typed argument. If name, message or description on this instance is
        /// set to null, the call on that field throws NullReferenceException.
        /// </summary>
        public bool Equals(PrinterProperties other)
        {
            bool areEqual = true;
            if (other == null)
            {
                areEqual = false;
            }
            else if (progress != other.progress)
            {
                areEqual = false;
            }
            else if (status != other.status)
            {
                areEqual = false;
            }
            else if (!message.Equals(other.message))
            {
                areEqual = false;
            }
            else if (!description.Equals(other.description))
            {
                areEqual = false;
            }
            else if (!name.Equals(other.name))
            {
                areEqual = false;
            }
            else if (!id.Equals(other.id))
            {
                areEqual = false;
            }
            return areEqual;
        }

        #endregion Public Methods
    }
}
