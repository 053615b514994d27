/*
 * Supplies thresholds for Canon dot proof rasters, sized from the output channel count. Thresholds
 * returns a threshold of 1 for each output channel, and builds a new array on every read. A second
 * private table derives per-ink values from the channel count.
 */
using System.Collections;

namespace QUARORIO.PrnService.Driver.Canon.Config
{
    class CnThresholds : Common.IThreshold
    {
        /// <summary>
        /// Read again on every Thresholds access, so the array length follows the current
        /// OutputChannels value.
        /// </summary>
        PrnShared.Api.Capabilities.ICapChannelCount _channelCount;

        public CnThresholds(PrnShared.Api.Capabilities.ICapChannelCount channelCount)
        {
            _channelCount = channelCount;
        }
        #region IThreshold Member
        public int[] Thresholds { get { return ThresholdsLinear; } }

        #endregion
        /// <summary>
        /// Example: 8 output channels give {1,1,1,1,1,1,1,1}; a count of zero or less gives an
        /// empty array.
        /// </summary>
        private int[] ThresholdsLinear
        {
            get
            {
                ArrayList list = new ArrayList();

                for (int i = 0; i < _channelCount.OutputChannels; i++)
                {
                    list.Add(1);
                }

                // ToArray with typeof(int) copies the boxed values into a typed array, which is
                // what allows the cast to int[].
                return (int[])list.ToArray(typeof(int));
            }
        }
        /// <summary>
        /// Starts with four 1s. With 7 or more channels, entries 0 and 1 become 2, and entry 3
        /// becomes 3 for exactly 8 channels and 2 otherwise. Exactly 11 channels appends three more
        /// 1s. Examples: 6 gives {1,1,1,1}, 8 gives {2,2,1,3}, 9 gives {2,2,1,2}, and 11 gives
        /// {2,2,1,2,1,1,1}.
        /// </summary>
        private int[] ThresholdsAllInks
        {
            get
            {
                ArrayList list = new ArrayList();

                list.Add(1);
                list.Add(1);
                list.Add(1);
                list.Add(1);

                if (_channelCount.OutputChannels >= 7)
                {
                    list[0] = 2;
                    list[1] = 2;

                    if (_channelCount.OutputChannels == 8)
                        list[3] = 3;
                    else
                        list[3] = 2;

                    if (_channelCount.OutputChannels == 11)
                    {
                        list.Add(1);
                        list.Add(1);
                        list.Add(1);
                    }
                }

                return (int[])list.ToArray(typeof(int));
            }
        }
    }
}
