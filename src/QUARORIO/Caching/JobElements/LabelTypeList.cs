using System;
using System.IO;
using System.Text;

using QUARORIO.BasicTypes.Types;

namespace QUARORIO.Caching.JobElements
{
    /// <summary>
    /// The definition list of the label fields (LabelTypes.xml beside the program: a Labels
    /// element per field, Groups/Group per group) and the display names of fields and groups.
    /// </summary>
    public static class LabelTypeList
    {
        public const string FileName = "LabelTypes.xml";

        /// <summary>
        /// The text of LabelTypes.xml in the program folder; empty when there is none.
        /// </summary>
        public static string GetLabelList()
        {
            string path = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, FileName);
            return File.Exists(path) ? File.ReadAllText(path) : string.Empty;
        }

        /// <summary>
        /// The name of the field as words, e.g. "Run Date Short" for RunDateShort.
        /// </summary>
        public static string GetLabelName(LabelContentType content)
        {
            return ToWords(content.ToString());
        }

        /// <summary>
        /// The name of the group as words, e.g. "Calibration Information".
        /// </summary>
        public static string GetGroupName(LabelGroupType group)
        {
            return ToWords(group.ToString());
        }

        private static string ToWords(string name)
        {
            StringBuilder sb = new StringBuilder();
            for (int i = 0; i < name.Length; i++)
            {
                if (i > 0 && char.IsUpper(name[i]) && (char.IsLower(name[i - 1]) || (i + 1 < name.Length && char.IsLower(name[i + 1]))))
                {
                    sb.Append(' ');
                }
                sb.Append(name[i] == '_' ? ' ' : name[i]);
            }
            return sb.ToString();
        }
    }
}
