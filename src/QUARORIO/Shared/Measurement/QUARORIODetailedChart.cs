using System;
using System.Collections.Generic;
using QUARORIO.CPTypes.CustomStrip4PrinterMeasureDevice;
using QUARORIO.CPTypes.System;

namespace QUARORIO.Shared.Measurement
{
    /// <summary>
    /// A chart as a collection of chart pages, i.e. charts in one physically file.
    /// </summary>
    public class QUARORIODetailedChart : IMeasureableChart
    {
        private List<IDetailedChartPage> _pages;
        /// <summary>
        /// -1 means no page is current yet; NextPage must be called once before CurrentPage returns
        /// the first page.
        /// </summary>
        private int _currentChartPageNum = -1;
        private bool? _isGradientType;
        private bool? _isFullToneType;

        /// <summary>
        /// Initializes a new instance of the <see cref="QUARORIODetailedChart"/> class.
        /// </summary>
        public QUARORIODetailedChart()
        {
            _pages = new List<IDetailedChartPage>();
        }

        /// <summary>
        /// Gets the index of the current chart page.
        /// </summary>
        /// <value>The index of the current chart page.</value>
        public int CurrentPageNum
        {
            get { return _currentChartPageNum; }
        }

        public IDetailedChartPage CurrentPage
        {
            get
            {
                // Returns null instead of throwing once NextPage has moved past the last page.
                if (_currentChartPageNum < 0 || Pages.Count <= _currentChartPageNum)
                    return null;

                return Pages[_currentChartPageNum];
            }
        }

        /// <summary>
        /// Gets the pages.
        /// </summary>
        /// <value>The pages.</value>
        public List<IDetailedChartPage> Pages
        {
            get { return _pages; }
            set { _pages = value; }
        }

        /// <summary>
        /// Gets the number of pages.
        /// </summary>
        /// <value>The number of pages.</value>
        public int PageNumber
        {
            get { return _pages.Count; }
        }
        

        /// <summary>
        /// Gets a value indicating whether this <see cref="QUARORIODetailedChart"/> is measured.
        /// </summary>
        /// <value>
        /// <c>true</c> if measured; otherwise, <c>false</c>.
        /// </value>
        public bool Measured
        {
            // A chart with no pages counts as measured, as the loop has nothing to reject.
            get
            {
                foreach (IDetailedChartPage page in _pages)
                {
                    if (!page.Measured)
                        return false;
                }
                return true;
            }
        }

        /// <summary>
        /// Go to the next page.
        /// </summary>
        public void NextPage()
        {
            // There is no upper bound here; going past the end is reported by CurrentPage
            // returning null.
            _currentChartPageNum++;
        }

        /// <summary>
        /// Resets this instance.
        /// </summary>
        public void Reset()
        {
            // Rewinds to before the first page and clears every page's results, so the whole chart
            // must be measured again.
            _currentChartPageNum = -1;
            foreach (IDetailedChartPage page in Pages)
            {
                page.Measured = false;
                page.MeasureXml = string.Empty;
            }
        }

        public string Name
        {
            // Chart-wide values are taken from the first page and throw on an empty chart. The
            // setter ignores the value.
            get { return _pages[0].Name; }
            set { }
        }

        public ChartType ChartType
        {
            get { return Pages[0].ChartType; }
        }

        public int ChannelNumber
        {
            get { return Pages[0].ChannelNumber; }
        }
        public ChartTemplate ChartTemplate
        {
            get { return Pages[0].ChartTemplate; }
        }
        public bool IsGradientType
        {
            get
            {
                if (!_isGradientType.HasValue)
                {
                    // Cached after the first read. One field is set aside and the rest divided by
                    // the channels beyond four, e.g. 5 channels and 11 fields give 10 / 1 = 10.
                    // With 4 channels the divisor is zero and the double division gives infinity
                    // or NaN, not an exception.
                    double fieldPerChannel = (ChartTemplate.Fields.Length - 1) / (double)(ChannelNumber - 4);
                    // Only a five-channel chart with at least one field per extra channel is
                    // gradient.
                    if (ChannelNumber == 5 && fieldPerChannel >= 1)
                        _isGradientType = true;
                    else _isGradientType = false;
                }

                return _isGradientType.Value;
            }
        }
        public bool IsFullToneType
        {
            get
            {
                if (!_isFullToneType.HasValue)
                {
                    // Counts all fields per channel beyond four, e.g. 6 channels and 2 fields give
                    // 1 and so full tone. Exactly 1 is required.
                    double fieldPerChannel = (ChartTemplate.Fields.Length) / (double)(ChannelNumber - 4);
                    if (ChannelNumber >= 1 && fieldPerChannel == 1D)
                        _isFullToneType = true;
                    else _isFullToneType = false;
                }

                return _isFullToneType.Value;
            }
        }
    }
}
