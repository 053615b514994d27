using System;
namespace QUARORIO.PrnShared.Common.Types
{
    /// <summary>
    /// This type holds a flag <see cref="bool"/> but has a string representation
    /// "On" or "Off".
    /// All printshop Configfiles and DBs should store "On" or "Off" instead
    /// of a mix of e.g. values "0", "1", "On", "Off", "True" and "False".
    /// </summary>
    public class Flag : System.IComparable<bool>, IEquatable<bool>
    {
        /// <summary>
        /// The string representation of the bool uses these two fixed words:
        /// </summary>
        public const string On = "On", Off = "Off";

        /// <summary>
        /// Flag is a reference type, so a Flag variable can be null even though it wraps a bool.
        /// </summary>
        private bool _value;

        /// <summary>
        /// the default ctor sets value=false
        /// </summary>
        public Flag()
        {
            _value = false;
        }

        /// <summary>
        /// ctor which initializes the bool from a string: On or Off
        /// </summary>
        /// <param name="s">the string representation of the bool</param>
        public Flag(string s)
        {
            // Parse throws ArgumentException for text that does not start with On or Off; a null
            // string makes StartsWith throw instead.
            _value = (bool)Flag.Parse(s);
        }

        /// <summary>
        /// Simple ctor which sets the value.
        /// </summary>
        /// <param name="flag"></param>
        public Flag(bool flag)
        {
            _value = flag;
        }

        /// <summary>
        /// This method is useful for sorting data, where <see cref="QUARORIO.PrnShared.Common.Types.Flag"/>
        /// objects are used.
        /// </summary>
        /// <param name="other">The bool flag to compare with to check which value is greater.</param>
        /// <returns>-1, if other is greater, 0 if other equals and 1 if other is less than this instance.</returns>
        public int CompareTo(bool other)
        {
            // false sorts before true, for example Flag(false).CompareTo(true) gives -1.
            return _value.CompareTo(other);
        }

        /// <summary>
        /// Method belongs to the <see cref="System.IEquatable{T}"/> interface.
        /// </summary>
        /// <param name="other">The bool flag to compare with this instance.</param>
        /// <returns>true, if equals false otherwise</returns>
        public bool Equals(bool other)
        {
            return _value == other;
        }

        /// <summary>
        /// Depending on the internal bool value a string is returned.
        /// </summary>
        /// <returns>
        /// "On" if the internal bool value is <c>true</c>,
        /// "Off" if the internal bool value is <c>false</c>.
        /// </returns>
        public override string ToString()
        {
            if (_value)
            {
                return On;
            }
            return Off;
        }

        /// <summary>
        /// Convert a string to its <see cref="QUARORIO.PrnShared.Common.Types.Flag"/>
        /// object representation. Only "On" or "Off" can be used as input value.
        /// </summary>
        /// <param name="s">"On" or "Off"</param>
        /// <returns>A Flag object set to <value>true</value> if
        /// "On" was used as input value,
        /// <value>false</value> if
        /// "Off" is the input string.
        /// </returns>
        /// <exception cref="System.ArgumentException">
        /// if the input s is not build as "On" or "Off"
        /// </exception>
        public static Flag Parse(string s)
        {
            // Only the start is compared, ignoring case, so "on", "ONLINE" and "Offset" are all
            // accepted; "Off" does not start with "On", so the order of the tests does not matter.
            if (s.StartsWith(On, StringComparison.CurrentCultureIgnoreCase))
            {
                return new Flag(true);
            }
            else if (s.StartsWith(Off, StringComparison.CurrentCultureIgnoreCase))
            {
                return new Flag(false);
            }
            else
            {
                throw new ArgumentException("Flag value cannot be parsed from input string: \"" + s + "\".");
            }
        }

        /// <summary>
        /// Casts an object of this type back to a bool.
        /// </summary>
        /// <param name="f">the object of this type</param>
        /// <returns>the internal bool value of the Flag object</returns>
        public static implicit operator bool(Flag f)
        {
            // Converting a null Flag to bool throws NullReferenceException.
            return f.Equals(true);
        }

        /// <summary>
        /// Cast a bool to this type.
        /// </summary>
        /// <param name="value">the internal bool value of this object</param>
        /// <returns></returns>
        public static implicit operator Flag(bool value)
        {
            return new Flag(value);
        }

        /// <summary>
        /// Casts an object of this type back to a string.
        /// </summary>
        /// <param name="f">the object of this type</param>
        /// <returns>the string representation of the internal bool value of the Flag object
        /// </returns>
        public static implicit operator string(Flag f)
        {
            return f.ToString();
        }

        /// <summary>
        /// Casts a string to an object of this type.
        /// </summary>
        /// <param name="s">the string representation of a bool value</param>
        /// <returns>The object of this type with the represented bool value.</returns>
        public static implicit operator Flag(string s)
        {
            // Implicit conversion from a string can throw, for example assigning "1" or "True"
            // throws ArgumentException.
            return Flag.Parse(s);
        }
    }
}
