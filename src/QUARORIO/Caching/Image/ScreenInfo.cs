/*
 * Holds descreening values: screen frequency, angle, frequency unit (lpi unless set otherwise),
 * screen state and the search mode that produced them. The class is serializable and uses XML root
 * "Descreening". The copy constructor goes through the property setters, so a copied frequency is
 * rounded in the same way as a directly assigned one.
 */
using System;
using QUARORIO.BasicTypes.Types;
using QUARORIO.CP.Proxy;
using QUARORIO.CPTypes.Types;
using System.Xml.Serialization;
using QUARORIO.CP;
using QUARORIO.CP.Workflow;
using QUARORIO.Caching.Interfaces;
using QUARORIO.CPInterop;

namespace QUARORIO.Caching.Image
{
    /// <summary>
    /// XML serialization writes instances under a root element named "Descreening" instead of the
    /// class name.
    /// </summary>
    [Serializable]
    [XmlRoot("Descreening")]
    public class ScreenInfo : SyncItemBase, QUARORIO.Caching.Interfaces.IScreenInfo
    {
        #region --- properties ------------
        protected double _screenFreq;
        protected double _screenAngle;
        protected QUARORIO.BasicTypes.Types.ScreenSizeUnit _freqUnit = QUARORIO.BasicTypes.Types.ScreenSizeUnit.lpi;
        protected SearchMode _searchMode;
        protected ScreenState _screenType;

        public ScreenInfo() : 
            base() 
        {
        }

        /// <summary>
        /// Copies each value through its setter, so the source frequency is rounded to two decimals
        /// again.
        /// </summary>
        public ScreenInfo(Interfaces.IScreenInfo source)
            : this() 
        {
            ScreenFreq = source.ScreenFreq;
            ScreenAngle = source.ScreenAngle;
            FreqUnit = source.FreqUnit;
            ScreenType = source.ScreenType;
            ModeOfLastSearch = source.ModeOfLastSearch;
        }

        public double ScreenFreq 
        {
            get { return _screenFreq; }
            // Math.Round without a mode rounds midpoints to even; setting 133.3333 stores and
            // later returns 133.33, so a read can differ from the value written.
            set { _screenFreq = Math.Round(value, 2);  }// Round to 2. This is same as C# A2 decoder while writting to Xml
        }
        public double ScreenAngle 
        {
            get { return _screenAngle; }
            set { _screenAngle = value; }
        }
        public ScreenSizeUnit FreqUnit 
        {
            get { return _freqUnit; }
            set { _freqUnit = value; }
        }
        public ScreenState ScreenType 
        {
            get { return _screenType; }
            set { _screenType = value; }
        }
        /// <summary>
        /// Mode of search under which final screening values are calculated
        /// </summary>
        public SearchMode ModeOfLastSearch 
        {
            get { return _searchMode; }
            set { _searchMode = value; }
        }
        #endregion
    }
}
