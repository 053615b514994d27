namespace MeasureBase
{
	/// <summary>
	/// Members after UNKNOWN continue from 100: BARBIERI is 101, ERROR_UNDEFINED 102, OTHERS
	/// 103 and RefDevice 104. Reordering them changes those numbers.
	/// </summary>
	public enum DeviceType
	{
		XRGA = 0,
		GMDI,
		XRDI,
		NIST,
		//
		// extension for foreign device 
		//
		UNKNOWN = 100,
		BARBIERI,
		ERROR_UNDEFINED,
		OTHERS,
		RefDevice
	}

	/// <summary>
	/// common wrapper interface for all supported measuremdent device
	/// </summary>
	public interface IDeviceWrapper
	{
		void			Init();
		int				SearchDevice();
		string			ReadDeviceOption( string key );
		void			SetChartParams( int rows, int cols, int pages, double sizex, double sizey );
		void			SetMeasureParams( int mode, int type, int observer, int illuminant, int uvcut, int polfilter, int aperture );
		void			SetMeasurementCondition( int condition );
		bool			StartMeasuremet();
		void			CancelMeasurement();
		/// <summary>
		/// All results come back through the ref arguments; their prior values are passed in too.
		/// </summary>
		void			GetMeasurement(ref int pDataAvailable, ref int px, ref int py, ref double pl, ref double pa, ref double pb);
		void			GetLastError( ref string message );
		int				GetSerialNumber();
	}

}
