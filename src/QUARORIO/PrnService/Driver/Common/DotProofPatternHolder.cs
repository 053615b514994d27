using System;
using quarorio.PixelLib;

namespace QUARORIO.PrnService.Driver.Common
{
    /// <summary>
    /// Container for the native pattern. Can be passed around.
    /// </summary>
    public class DotProofPatternHolder : IDisposable
    {
        /// <summary>
        /// Construct from inner pattern notation. The constructor is responsible.
        /// </summary>
        /// <param name="pattern">Inner pattern - use of new defines, character set and format.</param>
        public unsafe DotProofPatternHolder(string pattern)
        {
            // Build the native string holding the pattern notation.
            ATL.FormatPair* inMemory = (ATL.FormatPair*)Module1.New(8ul);
            // Stays null when allocation returns null; later steps must accept a null string.
            ATL.FormatPair* inStr = null;
            // The flag is set only after construction succeeds, so the finally block frees the raw
            // memory only when the constructor threw.
            bool inStrBuilt = false;
            try
            {
                if (inMemory != null)
                {
                    // Constructs the native string in place inside the 8-byte block allocated
                    // above.
                    inStr = Module1.FormatPairCtor(inMemory, pattern);
                }
                inStrBuilt = true;
            }
            finally
            {
                if (!inStrBuilt)
                {
                    // Frees the raw block on failure; a partly built object is not destroyed.
                    Module1.DeleteSized(inMemory, 8ul);
                }
            }

            // Build the native pattern from the string.
            DotProofPattern* patternMemory = (DotProofPattern*)Module1.New(16ul);
            // Stays null when allocation fails, leaving the holder without a pattern.
            DotProofPattern* created = null;
            bool patternBuilt = false;
            try
            {
                if (patternMemory != null)
                {
                    // The pattern is built from the string buffer, so the string must outlive this
                    // call and is released only afterwards.
                    created = Module1.DotProofPatternCtor(patternMemory, Module1.GetFqBuffer((ATL.FormatQueue*)inStr));
                }
                patternBuilt = true;
            }
            finally
            {
                if (!patternBuilt)
                {
                    // Frees the 16-byte block when the pattern constructor threw; the string built
                    // above is then not released.
                    Module1.DeleteSized(patternMemory, 16ul);
                }
            }

            // The holder owns the pattern from here on and frees it in ReleaseUnmanaged.
            _pattern = created;

            if (inStr != null)
            {
                // The string data is released before its 8-byte holder is freed; the order matters
                // because the data is reached through the holder.
                Module1.ReleaseStringWrapper(inStr);
                Module1.DeleteSized(inStr, 8ul);
            }
        }

        #region IPattern Members

        #region Destructor

        /// <summary>
        /// Destroys the kneaded native pattern.
        /// </summary>
        protected unsafe void ReleaseUnmanaged()
        {
            // Read into a local, then the field is cleared, so a second Dispose call finds null
            // and does nothing.
            DotProofPattern* pattern = _pattern;
            if (pattern != null)
            {
                Module1.DotProofPatternDtor(pattern);
                // The size must match the 16 bytes allocated in the constructor.
                Module1.DeleteSized(pattern, 16ul);
            }
            _pattern = null;
        }

        #endregion

        #region IPattern Members


        public unsafe int GetInColorCount()
        {
            return Module1.DotProofPatternInColorCount(_pattern);
        }


        public unsafe int GetOutColorCount()
        {
            return Module1.DotProofPatternOutColorCount(_pattern);
        }


        /// <summary>
        /// Fills exactly thresholds.Length entries, indexes 0 to Length-1; the caller sizes the
        /// array, and an empty array reads nothing.
        /// </summary>
        public unsafe void GetThresholds(ref int[] thresholds)
        {
            int i = 0;
            for (; i < thresholds.Length; i++)
            {
                int val = Module1.DotProofPatternGetThreshold(_pattern, i);
                thresholds[i] = val;
            }
        }

        #endregion

        #region IPattern Private Members

        /// <summary>
        /// Pattern initialized at construction.
        /// </summary>
        private unsafe DotProofPattern* _pattern;

        #endregion

        /// <summary>
        /// Property to access the defined pattern.
        /// </summary>
        public virtual unsafe DotProofPattern* Patternizer
        {
            // Returns the pattern without transferring ownership; it becomes invalid once this
            // holder is disposed.
            get { return _pattern; }
        }

        #endregion

        #region IDisposable Members

        /// <summary>
        /// Dispose.
        /// </summary>
        /// <param name="disposing">in managed state or not.</param>
        [System.Runtime.ExceptionServices.HandleProcessCorruptedStateExceptions]
        protected virtual void Dispose(bool disposing)
        {
            // Both paths free the native pattern, so a finalizer also releases it.
            if (disposing)
            {
                // Unmanaged part
                ReleaseUnmanaged();
            }
            else
            {
                // Unmanaged part
                ReleaseUnmanaged();
            }
        }

        /// <summary>
        /// Deterministic cleanup the unmanaged part.
        /// </summary>
        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        #endregion
    }
}
