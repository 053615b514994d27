// The native hotfolder engine is not present here (see HFTools), so this is a plain stand-in for
// its generation: the combinations are kept, but Generate reports that it is not supported, no
// example pattern is offered and no expression is known.
using System;
using System.Collections.Generic;
using QUARORIO.CP.Patterns;
using QUARORIO.CPTypes;
using QUARORIO.CPTypes.QuarorioResult;

namespace CPTools.Pools.Pools
{
    /// <summary>
    /// The pattern wizard's generator: it collects the file combinations (and the CMYK colour
    /// names) the user picked and lets the hotfolder engine derive file name patterns from them.
    /// </summary>
    internal class PatternGenerator : IPatternGenerator
    {
        private readonly List<List<string>> _fileCombinations = new List<List<string>>();
        private readonly List<string> _cmykColorStrings = new List<string>();
        private readonly List<string> _examples = new List<string>();

        public Guid ID { get; set; }

        public string Description { get; set; }

        public bool UseFixedLength { get; set; }

        public void AddCombination(List<string> files)
        {
            _fileCombinations.Add(files);
        }

        public void AddCmykColorStrings(List<string> colorStrings)
        {
            _cmykColorStrings.AddRange(colorStrings);
        }

        /// <summary>
        /// Empty: without the engine no pattern is generated.
        /// </summary>
        public List<string> Examples
        {
            get { return _examples; }
        }

        public string Pattern
        {
            get { return string.Empty; }
        }

        public List<List<string>> FileCombinations
        {
            get { return _fileCombinations; }
        }

        public IQuarorioResult Generate()
        {
            return QuarorioResultFactory.GetError(QuarorioResultType.NotSupported);
        }

        /// <summary>
        /// Null: no generated expression is known, so the wizard reports the pattern as invalid.
        /// </summary>
        public PatternData GetData(string example)
        {
            return null;
        }

        public string GetXml(string selectedExample)
        {
            return string.Empty;
        }
    }
}
