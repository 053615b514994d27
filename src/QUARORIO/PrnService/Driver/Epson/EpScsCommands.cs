namespace QUARORIO.PrnService.Driver.Epson
{
	/// <summary>
	/// Each array is a full command: a two-letter code, a 2-byte little-endian length, then that
	/// many parameter bytes.
	/// </summary>
	public class EpScsCommands
	{
		public static readonly byte[] NozzlePattern = new byte[] { 0x4E, 0x43,
																   0x02, 0x00,
																   0x00, 0x00 };

		/// <summary>
		/// This differs from NozzlePattern only in its last parameter byte.
		/// </summary>
		public static readonly byte[] AutoNozzleCheck = new byte[] { 0x4E, 0x43,
																	 0x02, 0x00,
																	 0x00, 0x10 };

		//print normal cleaning
		public static readonly byte[] NormalClean = new byte[] { 0x43, 0x48, //command
																 0x02, 0x00, //length
																 0x00, 0x00 };

		//C7 & 9100 Clean
		public static readonly byte[] Clean9100 = new byte[] { 0x43, 0x48, //command
																0x02, 0x00, //length
																0x00, 0xF0 };

		//print medium cleaning
		public static readonly byte[] MediumClean = new byte[] { 0x43, 0x48, //command
																 0x02, 0x00, //length
																 0x00, 0x10 };

		//print strong cleaning
		public static readonly byte[] StrongClean = new byte[] { 0x43, 0x48, //command
																 0x02, 0x00, //length
																 0x00, 0x20 };

		//ink circulation cleaning
		public static readonly byte[] InkCirculation = new byte[] { 0x43, 0x48, //command
																	0x02, 0x00, //length
																	0x00, 0x80 };

		/// <summary>
		/// The length is 3, which covers the three bytes that follow it.
		/// </summary>
		public static readonly byte[] TestPatternPrint = new byte[] { 0x44, 0x54, //command
																	  0x03, 0x00, //length
																	  0x00, //parameter0 
																	  0x01, 0x00 //parameter1
																	};
		//SC-9100: Pre-heating (ON)
		public static readonly byte[] PreHeating = new byte[] { 0x45, 0x58, //command
																0x06, 0x00, //length
																0x00, 0x00, 0x00, 0x00,  //parameters
																0x39, 0x00 };
	}
}
