/*
 * Supplies four threshold values, all 1. HpDotProofRasterBuilderExternal uses it when
 * OutputChannels is exactly 4.
 */
using QUARORIO.PrnService.Driver.Common;
using System.Collections;

namespace QUARORIO.PrnService.Driver.HP
{
    class HpThresholds4c : IThreshold
    {
        private ArrayList _thresholds = new ArrayList();

        #region Constructor - Destructor

        public HpThresholds4c()
        {
            _thresholds.Add(1);
            _thresholds.Add(1);
            _thresholds.Add(1);
            _thresholds.Add(1);
        }

        #endregion

        #region Methods - Public

        public int[] Thresholds
        {
            // Each read copies the ArrayList into a new int[], so changing the returned array
            // leaves the stored values unchanged.
            get { return (int[])_thresholds.ToArray(typeof(int)); }
        }
        #endregion
    }
}
