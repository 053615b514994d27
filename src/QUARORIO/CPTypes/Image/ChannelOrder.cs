namespace QUARORIO.CPTypes.Image
{
    public class ChannelOrder
    {
        public enum Method
        {
            /// <summary>
            /// take data from OpenColorProfile Db
            /// this method will be the default if a openColorProfile is available
            /// </summary>
            FromOpenColorProofStandard = 0,
            /// <summary>
            /// Custom order set manually either in a projcet file or in the GUI
            /// </summary>
            Custom = 1,
            /// <summary>
            /// info exists and is chosen manually
            /// </summary>
            FromXmp = 2 ,
            /// <summary>
            /// info exists and is chosen manually
            /// </summary>
            FromPdf2 = 3,
            /// <summary>
            /// Default channel order (C,M,Y,K,&lt;SPOT1&gt;,...)
            /// </summary>
            Default = 4,
            /// <summary>
            /// This value has no case in GetPreserveColorOrder4Val, so it gives false.
            /// </summary>
            FromFileOrFromOpenColorProofStandard=5,
            ColorEngine = 6,
            FromProfile = 7,
            SeparationToCmykDefinition = 8,
            FromXMPIgnoreMXN = 9,
            Plain = 10,
            CmykChannels = 11,
            Autodetect = 12,
            Catalog = 13,
            Unknown = 14,
            CH_ORDER_LOAD = 15,
            CH_ORDER_SYSTEM = 16,
            ChannelMapping = 17,
            ColorFactory = 18,
            CopyCxF = 19,
            FromXMPStrict = 20,
            Mixed = 21,
            MultiPageChannelOrder = 22,
            NONE = 23,
            NonPSXmpDynamicMxN = 24,
            None = 25,
            OUTPUT_INTENT = 26,
            OpenColorSeparationSet = 27,
            OpenColorXmpDynamicMxN = 28,
            OrderByXMP = 29,
            PdfDocument = 30,
            PdfFile = 31,
            ProfileName = 32,
            ProofTicket = 33,
            ReorderKeyColor = 34,
            XMPFile = 35,
        }
        

        public static string GetUIString4Val(Method val)
        {
            // Returns the enum identifier, not a localized text.
            return val.ToString();
        }


        /// <summary>
        /// This is true only for FromXmp, FromPdf2 and Custom. Any other value, including unlisted
        /// ones, gives false.
        /// </summary>
        public static bool GetPreserveColorOrder4Val(ChannelOrder.Method val)
        {
		    bool preserve = false;
		    switch (val)
		    {
			    case Method.FromOpenColorProofStandard:
				    preserve = false;
				    break;
			    case Method.Default:
				    preserve = false;
				    break;
			    case Method.FromXmp:
				    preserve = true;
				    break;
			    case Method.FromPdf2:
				    preserve = true;
				    break;
			    case Method.Custom:
				    preserve = true;
				    break;
		    }
		    return preserve;
	    }
    }
}
