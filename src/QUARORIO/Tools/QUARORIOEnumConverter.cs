/*
 * Looks up an enum member by the text its ToString produces, returning the boxed value, or null
 * when no member matches. One variant first requires and strips a leading type-name prefix
 * followed by one separator character.
 */
using System;


namespace QUARORIO.Tools
{
    /// <summary>
    /// Enumeration class.
    /// </summary>
    public class QUARORIOEnumConverter
    {

        #region static methods
            

        public static object GetEnumValueFromUnmanaged(Type enumType, string value)
        {
            if (!value.StartsWith(enumType.Name))
                return null;

            // Drops the type name and the single character after it, so "Color.Red" for an enum
            // named Color becomes "Red". A value equal to the bare type name is too short, and
            // Remove throws.
            value = value.Remove(0, enumType.Name.Length + 1);

            Array enumValues = Enum.GetValues(enumType);
            System.Collections.IEnumerator enumerator = enumValues.GetEnumerator();

            int count1 = 0;
            int count2 = enumValues.GetLength(enumValues.Rank - 1);

            while (enumerator.MoveNext())
            {
                if (count1 < count2)
                    count1++;
                else
                    count1 = 1;


                // The comparison is case-sensitive and against member names exactly as ToString
                // renders them.
                if (enumerator.Current.ToString() == value)
                    return enumerator.Current;
            }

            return null;
        }

        public static object GetEnumValue(Type enumType, string value)
        {
            Array enumValues = Enum.GetValues(enumType);
            System.Collections.IEnumerator enumerator = enumValues.GetEnumerator();

            int count1 = 0;
            int count2 = enumValues.GetLength(enumValues.Rank - 1);

            while (enumerator.MoveNext())
            {
                if (count1 < count2)
                    count1++;
                else
                    count1 = 1;

                if (enumerator.Current.ToString() == value)
                    return enumerator.Current;
            }

            return null;
        }
        #endregion
    }
}
