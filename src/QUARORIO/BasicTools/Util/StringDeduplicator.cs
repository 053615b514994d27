namespace QUARORIO.BasicTools.Util
{
    using System.Collections.Generic;

    /// <summary>
    /// Hands out one shared instance for equal strings, so many rows with the same text keep a
    /// single copy in memory.
    /// </summary>
    public class StringDeduplicator
    {
        private readonly Dictionary<string, string> _strings = new Dictionary<string, string>();

        /// <summary>
        /// Returns the instance already seen for an equal text, else keeps and returns this one.
        /// A null text is returned as it is.
        /// </summary>
        public string Deduplicate(string text)
        {
            if (text == null)
                return null;

            string known;
            if (_strings.TryGetValue(text, out known))
                return known;

            _strings.Add(text, text);
            return text;
        }
    }
}
