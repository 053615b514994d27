/*
 * A warning entry made of a description, a WarningType and tooltip text, with equality and
 * ordering defined over those three fields. AreEqual, Equals and both CompareTo methods work
 * through IWarningDescription, so entries of other implementing types compare the same way; the
 * object-typed CompareTo hands off to the typed one for non-generic sorts.
 */
using QUARORIO.CPTypes;
using System;

namespace QUARORIO.Controls
{
    public class QuarorioWarningDescription : IWarningDescription, IComparable<IWarningDescription>, System.IComparable, IEquatable<IWarningDescription>
    {
        private string _description;
        private WarningType _type;
        private string _tooltipText;

        public string Description
        {
            get { return _description; }
            set { _description = value; }
        }

        public WarningType Type
        {
            get { return _type; }
            set { _type = value; }
        }

        public string TooltipText
        {
            get { return _tooltipText; }
            set { _tooltipText = value; }
        }

        public QuarorioWarningDescription(string description, WarningType type, string tooltipText)
        {
            _description = description;
            _tooltipText = tooltipText;
            _type = type;
        }

        /// <summary>
        /// Leaves Description and TooltipText null, and AreEqual and CompareTo dereference both, so
        /// both should be set before comparing.
        /// </summary>
        public QuarorioWarningDescription()
        {
        }

        /// <summary>
        /// Determines if the two objects are same meaning they have the same descripition, type and tooltip text. 
        /// </summary>
        public static bool AreEqual(IWarningDescription warningDescription1, IWarningDescription warningDescription2)
        {
            // Uses string Equals, so both texts must match exactly, including case; the first
            // argument's Description and TooltipText must be non-null.
            bool areEqual = false;

            if (warningDescription1.Description.Equals(warningDescription2.Description) 
                && warningDescription1.TooltipText.Equals(warningDescription2.TooltipText) 
                && warningDescription1.Type == warningDescription2.Type)
            {
                areEqual = true;
            }

            return areEqual;
        }

        #region IEquatable<WarningDescription> Members

        /// <summary>
        /// Hands off to AreEqual with this entry first, so other must be non-null.
        /// </summary>
        public bool Equals(IWarningDescription other)
        {
            return AreEqual(this, other);
        }

        #endregion

        #region IComparable<WarningDescription> Members

        /// <summary>
        /// Orders by Description, then TooltipText, then Type by its enum value. Example: with
        /// equal texts and Type values 1 and 2, the first entry sorts before the second and the
        /// result is -1.
        /// </summary>
        public int CompareTo(IWarningDescription other)
        {
            // String CompareTo is culture-sensitive, so the order of descriptions can vary with
            // the current culture.
            int result = this.Description.CompareTo(other.Description);
            if(0 == result)
            {
                result = this.TooltipText.CompareTo(other.TooltipText);
                if (0 == result)
                {
                    if (this.Type < other.Type)
                    {
                        result = -1;
                    }
                    else if(this.Type > other.Type)
                    {
                        result = 1;
                    }
                }
            }

            return result;
        }

        public int CompareTo(object obj)
        {
            // Any argument that is not an IWarningDescription ends in a plain Exception naming its
            // type.
            if(obj is IWarningDescription)
            {
                return CompareTo((IWarningDescription) obj);
            }
            else
            {
                throw new Exception(string.Format("Cannot compare QuarorioWarningDescription to object from type {0}", 
                    obj.GetType().ToString()));
            }
        }

        #endregion
    }
}
