/*
 * Holds a dotted version as a list of integers and orders versions part by part. Create and
 * CreateFromVariable parse text and return null unless there are exactly four parts, while the
 * public constructors accept any part count and let parse errors escape. The comparison operators
 * and Equals all go through CompareTo, and the operators place null below any version. Increment
 * and Decrement build new instances from a copy of the list.
 */
using System;
using System.Collections.Generic;

namespace DbSetup
{
    public class VersionNumber : IComparable<VersionNumber>, IComparable
    {
        /// <summary>
        /// Major, Minor, Build, Revision, Increment and Decrement index up to position 3, so they
        /// need at least four parts.
        /// </summary>
        List<int> _numbers = new List<int>();
        private const string ConcatConstStr = "{0}.{1}";

        public static VersionNumber CreateFromVariable(string variable)
        {
            return VersionNumber.Create(variable.Replace("GMGVAR(", string.Empty).Replace(")", string.Empty));
        }

        /// <summary>
        /// Returns null both for a part count other than four and for any exception, such as a
        /// non-numeric part.
        /// </summary>
        public static VersionNumber Create(string versionString)
        {
            try
            {
                string[] numbers = versionString.Split('.');
                if (numbers.Length != 4) return null;
                return new VersionNumber(numbers);
            }
            catch (Exception)
            {
                return null;
            }
        }

        public VersionNumber(string versionString)
            : this(versionString.Split('.'))
        { }

        /// <summary>
        /// Convert.ToInt32 throws FormatException on a part like "" or "x", so "1..2" fails here.
        /// </summary>
        public VersionNumber(string[] numbersAsString)
        {
            foreach (string s in numbersAsString)
            {
                int tmp = Convert.ToInt32(s);
                _numbers.Add(tmp);
            }
        }

        public VersionNumber(int[] number)
        {
            _numbers = new List<int>(number);
        }

        /// <summary>
        /// Null sorts below any version, and two nulls are not less than each other.
        /// </summary>
        static public bool operator <(VersionNumber l, VersionNumber r)
        {
            if ((object)l == null)
            {
                if ((object)r == null) return false;
                else return true;
            }
            if ((object)r == null) return false;
            if (l.CompareTo(r) < 0) return true;
            return false;
        }
        static public bool operator >(VersionNumber l, VersionNumber r)
        {
            if ((object)l == null) return false;
            if ((object)r == null) return true; 
            if (l.CompareTo(r) > 0) return true;
            return false;
        }

        /// <summary>
        /// Casting to object avoids calling this operator again while checking for null.
        /// </summary>
        static public bool operator ==(VersionNumber l, VersionNumber r)
        {
            if ((object)l == null && (object)r != null) return false;
            if ((object)l != null && (object)r == null) return false;
            if ((object)l == null && (object)r == null) return true; 
            if (l.CompareTo(r) == 0) return true;
            return false;
        }

        static public bool operator !=(VersionNumber l, VersionNumber r)
        {
            // These comparisons go through the overloaded == above, which handles null.
            if (l == null && r == null) return false;
            if (l == null || r == null) return true;
            if (l.CompareTo(r) != 0) return true;
            return false;
        }

        public override bool Equals(object obj)
        {
            // Any argument that is not a VersionNumber, null included, gives -1 and therefore
            // false.
            return (CompareTo(obj) == 0);
        }
        public override int GetHashCode()
        {
            if (_numbers.Count == 0) return 0;
            int result = 0;
            // Summing the parts keeps equal versions on equal hashes, since equal versions have
            // the same parts.
            foreach (int i in _numbers)
            {
                result = result + i;
            }
            return result;
        }

        public override string ToString()
        {
            if (_numbers.Count == 0) return string.Empty;
            string s = _numbers[0].ToString();
            for (int i = 1, iMax = _numbers.Count; i < iMax; i++)
            {
                // Joins the parts with dots, so { 1, 2, 3 } gives "1.2.3".
                s = string.Format(ConcatConstStr, s, _numbers[i]);
            }
            return s;
        }
        public int Major { get { return (_numbers[0]); } }
        public int Minor { get { return (_numbers[1]); } }
        public int Build { get { return (_numbers[2]); } }
        public int Revision { get { return (_numbers[3]); } }
        public VersionNumber Increment()
        {
            List<int> tmpList = new List<int>(_numbers);
            tmpList[3] = tmpList[3] + 1;
            return new VersionNumber(tmpList.ToArray());
        }
        public VersionNumber Decrement()
        {
            List<int> tmpList = new List<int>(_numbers);
            if (tmpList[3] < 2) throw new System.NotSupportedException();
            tmpList[3] = tmpList[3] - 1;
            return new VersionNumber(tmpList.ToArray());
        }
        /// <summary>
        /// Appends to the parts already in the list instead of replacing them.
        /// </summary>
        protected void InitFromString(string versionString)
        {
            char[] delimiter = new char[] { '.' };
            string[] tmpStrings = versionString.Split(delimiter);
            foreach (string s in tmpStrings)
            {
                int tmp = Convert.ToInt32(s);
                _numbers.Add(tmp);
            }
        }
        #region IComparable<VersionNumber> Members

        public int CompareTo(VersionNumber other)
        {
            if (other._numbers.Count == _numbers.Count)
            {
                for (int i = 0; i < _numbers.Count; i++)
                {
                    if (_numbers[i] > other._numbers[i]) return 1;
                    if (_numbers[i] < other._numbers[i]) return -1;
                }
                return 0;
            }
            else
            {
                int iMax = other._numbers.Count < _numbers.Count ? other._numbers.Count : _numbers.Count;
                for (int i = 0; i < iMax; i++)
                {
                    if (_numbers[i] > other._numbers[i]) return 1;
                    if (_numbers[i] < other._numbers[i]) return -1;
                }
                // When the shared prefix matches, the shorter version is less, so "1.2" compares
                // below "1.2.0".
                if (_numbers.Count < other._numbers.Count) return -1;
                return 1;
            }
        }

        #endregion
        #region IComparable Members

        public int CompareTo(object obj)
        {
            if (obj is VersionNumber)
                return CompareTo(obj as VersionNumber);
            else
                return -1;
        }
        #endregion
    }
}
