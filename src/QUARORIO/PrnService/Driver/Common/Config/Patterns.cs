using System.IO;
using System.Text;
using QUARORIO.PrnService.Driver.Api;
using QUARORIO.PrnShared.Printer;
using QUARORIO.Shared.Tools;

namespace QUARORIO.PrnService.Driver.Common.Config
{
	/// <summary>
	/// Summary description for Patterns.
	/// </summary>
	class Patterns : IPattern
	{
	    /// <summary>
	    /// Pattern object, storing patterns etc.
	    /// </summary>
	    protected DotProofPatternHolder _patternHolder;

	    /// <summary>
	    /// A null print mode leaves the pattern holder unset; NumInks, Steps and PatternHolder then
	    /// fail or return null.
	    /// </summary>
	    public Patterns(PrintMode printMode)
	    {
	        if (printMode == null)
	            return;
			
			// The pattern file is located through the print mode's external dot-proof file id and
			// read from disk.
			LoadExternalFiles(ExternalFileReader.ReadFile(printMode.ExternalFiles.DotProofFiles.Patterns.Id));		
	    }

	    #region IPattern Members

	    /// <summary>
	    /// Ink count equals the number of in-color entries in the pattern holder.
	    /// </summary>
	    public virtual int NumInks
		{
			get
            {
                /* Return the number of processes in the patternHolder */
            	return _patternHolder.GetInColorCount();
            }
		}

		public virtual IThreshold Steps
		{
			get
            {
                /* Create int array, big enough to hold the number of processes in the printmode 
                 * Writing threshold data to that object, using the pattern holder.
                 */
            	int[] thresholds = new int[_patternHolder.GetInColorCount()];
            	// The array is sized to the in-color count before being filled, so the holder
            	// writes one threshold per ink.
            	_patternHolder.GetThresholds(ref thresholds);
                /* Return the new container object with the threshold array filled in. */
                return new Thresholds(thresholds);
            }
        }


        #endregion


        /// <summary>
        /// Get the pattern holding object.
        /// </summary>
        public DotProofPatternHolder PatternHolder 
        {
        	get 
        	{
        		/* return this */
                return _patternHolder;
            }
        }

        protected void LoadPattern(string pattern)
        {
            InitPatternHolder(pattern);
        }


        protected void LoadExternalFiles(string patternFile)
        {
            // Read with the system default code page, not UTF-8.
            InitPatternHolder(File.ReadAllText(patternFile, Encoding.Default));
        }

        protected void LoadExternalFiles(Stream stream)
        {
            // Disposing the reader also closes the passed stream.
            using (var r = new StreamReader(stream))
            {
                InitPatternHolder(r.ReadToEnd());
            }
        }

        /// <summary>
        /// Each load replaces the holder; earlier pattern data is dropped.
        /// </summary>
        private void InitPatternHolder(string pattern)
        {
            /* Sets the pattern data in the patternHolder, this pattern hold does a lot of averagin and calulations based on 
             * that data. */
            _patternHolder = new DotProofPatternHolder(pattern);
        }
    }
}
