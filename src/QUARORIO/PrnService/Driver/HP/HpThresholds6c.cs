/*
 * Supplies six threshold values, each 3, through IThreshold. The values sit in an untyped
 * ArrayList and are copied into a new int array on every read of Thresholds.
 */
using QUARORIO.PrnService.Driver.Common;
using System.Collections;
using System.Linq;

namespace QUARORIO.PrnService.Driver.HP
{
    class HpThresholds6c : IThreshold
    {
        private ArrayList _thresholds = new ArrayList();
        public HpThresholds6c()
        {
            _thresholds.Add(3);
            _thresholds.Add(3);
            _thresholds.Add(3);
            _thresholds.Add(3);
            _thresholds.Add(3);
            _thresholds.Add(3);
        }
        public int[] Thresholds
        {
            // ToArray with typeof(int) unboxes each element into a fresh array, so callers may
            // change the result without touching the stored values.
            get { return (int[])_thresholds.ToArray(typeof(int)); }
        }
    }
}
