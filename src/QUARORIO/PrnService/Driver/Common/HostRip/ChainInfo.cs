using System;

namespace QUARORIO.PrnService.Driver.Common.HostRip
{
    /// <summary>
    /// ChainInformation
    /// </summary>
    public class ChainInfo
    {
        public ChainType    chainType;          // what chain are we dealing with
        public Boolean      isMultiThreaded;    // if the chain is part of  a multipleThreadedChain           
        public string tmpFile;

        #region Public Methods

        /// <summary>
        /// Is print chain
        /// </summary>
        public Boolean IsPrinterChain
        {
            get 
            {
                // Layer chains count as printer chains too.
                return (chainType == ChainType.ctPrint || chainType == ChainType.ctLayer);
            }
        }

        /// <summary>
        /// Is Layer Chain
        /// </summary>
        public Boolean IsLayerChain
        {
            get
            {
                return (chainType == ChainType.ctLayer);
            }
        }

        #endregion

        #region Enumerations

        /// <summary>
        ///  When creating different chains pass this enum.
        /// </summary>
        public enum ChainType
        {
	        ctUnknown,
	        ctPrint,
	        ctRotate,
	        ctConvert,
	        ctImpose,
	        ctRip,
            ctLayer
        }
        #endregion
    }
}
