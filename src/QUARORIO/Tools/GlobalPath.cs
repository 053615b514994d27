/*
 * Holds a file-system path as an ordered list of segments rather than as one string. Setting
 * FullPath splits the text on the platform directory separator, or on the alternate one if the
 * first is absent, and drops empty segments. Reading FullPath joins the segments with
 * CurrentSeparator. Custom serialization stores only the joined FullPath string, and the
 * deserializing constructor parses it back into segments. Equality and hashing both walk the
 * segments in order, so two paths are equal only when their segments match one by one,
 * case-sensitively.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.Serialization;
using System.IO;

namespace QUARORIO.Tools
{
    [Serializable()]
    public class GlobalPath : ISerializable
    {
        #region fields

        /// <summary>
        /// Separator used by CreateFullPath when joining segments. Every constructor chains to the
        /// parameterless one, which replaces this default through the CurrentSeparator setter.
        /// </summary>
        [NonSerialized]
        private char _currentSeparator = Path.DirectorySeparatorChar;
        [NonSerialized]
        List<string> _parts = new List<string>();

        #endregion

        #region constructors

        public GlobalPath()
        {
            CurrentSeparator = GetCurrentSeparator();
        }

        public GlobalPath(string path)
            :
            this()
        {
            FullPath = path;
        }

        /// <summary>
        /// Deserialization entry point. It reads back the single FullPath value written by
        /// GetObjectData and reparses it, so the separator is recomputed on the receiving side
        /// rather than restored.
        /// </summary>
        public GlobalPath(SerializationInfo info, StreamingContext ctxt)
            :
            this()
        {
            FullPath = (string)info.GetValue("FullPath", typeof(string));
        }

        #endregion

        #region properties

        public List<string> Parts
        {
            get 
            {
                return _parts;
            }
            set { _parts = value; }
        }

        public string FullPath
        {
            get 
            {
                return CreateFullPath();
            }
            set 
            {
                Parts = SplitPath(value);
            }
        }

        public char CurrentSeparator
        {
            get 
            {
                return _currentSeparator;
            }
            // Assigning any value re-runs GetCurrentSeparator, so the stored character depends
            // only on the application base directory.
            set 
            {
                _currentSeparator = GetCurrentSeparator();
            }
        }

        #endregion

        #region methodes

        public override bool Equals(object obj)
        {
            if (!(obj is GlobalPath))
                return false;

            if(!(obj as GlobalPath).Parts.Count.Equals(Parts.Count))
                return false;

            for (int i = 0; i < (obj as GlobalPath).Parts.Count; i++)
            {
                if ((obj as GlobalPath).Parts[i] != Parts[i])
                    return false;
            }

            return true; 
        }


        public override int GetHashCode()
        {
            if (Parts == null)
                return 0;

            unchecked
            {
                int hash = 17;
                foreach (var part in Parts)
                    hash = hash * 31 + (part == null ? 0 : part.GetHashCode());
                return hash;
            }
        }

        public void GetObjectData(SerializationInfo info, StreamingContext context)
        {
            info.AddValue("FullPath", FullPath);
        }

        #region helpers

        private char GetCurrentSeparator()
        {
            string altSep = new string(Path.AltDirectorySeparatorChar, 1);

            return AppDomain.CurrentDomain.BaseDirectory.Contains(altSep) ? Path.AltDirectorySeparatorChar : Path.DirectorySeparatorChar;

        }

        /// <summary>
        /// Splits on one kind of separator only. The platform separator wins if present, so in a
        /// mixed path the alternate characters stay inside segments. Input with neither separator
        /// becomes a single segment, even when it is empty, and null input throws from Contains.
        /// </summary>
        private List<string> SplitPath(string path)
        {
            string currentSep = new string(Path.DirectorySeparatorChar, 1);
            string altSep = new string(Path.AltDirectorySeparatorChar, 1);

            if (path.Contains(currentSep))
            {
                var strArr = path.Split(Path.DirectorySeparatorChar);
                return RemoveEmpty(ToList(strArr));
            }
            else if (path.Contains(altSep))
            {
                var strArr = path.Split(Path.AltDirectorySeparatorChar);
                return RemoveEmpty(ToList(strArr));
            }
            else
            {
                return new List<string>() { path };
            }
        }

        private List<string> ToList(string[] strArr)
        {
            var res = new List<string>();

            for (int i = 0; i < strArr.Length; i++)
            {
                res.Add(strArr[i]);
            }

            return res;
        }


        /// <summary>
        /// Removing in place and stepping i back keeps adjacent empty entries from being skipped.
        /// As a result, leading, trailing and doubled separators all vanish: with backslash as the
        /// separator, \a\\b\ splits to "", a, "", b, "" and ends as [a, b], which rejoins as a\b.
        /// </summary>
        private List<string> RemoveEmpty(List<string> list)
        {
            for (int i = 0; i < list.Count; i++)
            {
                if (string.IsNullOrEmpty(list[i]))
                {
                    list.RemoveAt(i);
                    --i;
                }
            }

            return list;
        }

        private string CreateFullPath()
        {
            if (Parts == null)
                return string.Empty;


            string res = string.Empty; 

            for (int i = 0; i < Parts.Count; i++)
            {
                res += Parts[i];
                if(i < Parts.Count - 1)
                    res += CurrentSeparator.ToString();
            }

            return res;
        }


        #endregion

        #endregion
    }
}
