/*
 * Parses a string into enum T only on an exact, case-sensitive name match. A numeric string such
 * as "1" returns false, and result is left unchanged on false.
 */
namespace BasicTools.Util
{
    using System;

    public class EnumUtil<T>
    {
        public static bool TryParse(string value, ref T result)
        {
            string[] names = Enum.GetNames(typeof(T));
            string foundStr = Array.Find(names, str => str == value);
            if (string.IsNullOrEmpty(foundStr))
            {
                return false;
            }
            result = (T)Enum.Parse(typeof(T), value);
            return true;
        }
    }
}
