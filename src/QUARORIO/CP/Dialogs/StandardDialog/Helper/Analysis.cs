/*
 * Static helpers that map AnalysisType values to rule positions. PreviewDarkBackground is the only
 * type IsGlobal rejects. The two counters walk the integer range up to that member through
 * IsGlobal. GetAtGlobalIndex turns an index back into a type, with -1 reserved for SpotColor and
 * out-of-range input falling back to TAC.
 */
using QUARORIO.Types;
using Enums = QUARORIO.Types.Enums;

namespace QUARORIO.CP.Dialogs.StandardDialog.Helper
{
    public class Analysis
    {
        /// <summary>
        /// Counts the integers 0 through PreviewDarkBackground that IsGlobal accepts; only the last
        /// is rejected, so the result equals that member's numeric value, e.g. 5 gives 5.
        /// </summary>
        public static int GlobalRulesCount
        {
            get
            {
                var count = 0;

                for (var i = 0; i <= (int)Enums.AnalysisType.PreviewDarkBackground; i++)
                {
                    if (IsGlobal((Enums.AnalysisType)i))
                    {
                        count++;
                    }
                }

                return count;
            }
        }

        public static int SpotColorRulesCount
        {
            get
            {
                var count = 0;

                // Starting at -1 accepts one more index than GlobalRulesCount, so this is always
                // that count plus one.
                for (var i = -1; i <= (int)Enums.AnalysisType.PreviewDarkBackground; i++)
                {
                    if (IsGlobal((Enums.AnalysisType)i))
                    {
                        count++;
                    }
                }

                return count;
            }
        }

        public static int Count { get { return System.Enum.GetNames(typeof(Enums.AnalysisType)).Length; } }

        public static bool IsGlobal(Enums.AnalysisType var)
        {
            if (var == Enums.AnalysisType.PreviewDarkBackground)
            {
                return false;
            }

            return true;
        }

        public static Enums.AnalysisType GetAtGlobalIndex(int index)
        {
            if (index == -1)
            {
                return Enums.AnalysisType.SpotColor;
            }

            // Anything below -1, or at or past the number of enum names, yields TAC instead of a
            // cast.
            if (index < -1 || index >= Count)
            {
                return Enums.AnalysisType.TAC;
            }

            return  (Enums.AnalysisType)index;
        }
    }
}
