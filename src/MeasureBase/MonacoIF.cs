using System;
using System.Runtime.InteropServices;
using System.Windows.Forms;



/// <summary>
/// dummies for MonacoDE
/// </summary>

namespace MeasureBase
{
	#region colorfact
	/// <summary>
	/// Interface für intelligente Farbfelder
	/// </summary>
	[Guid("1AB8DB50-C9AC-11d3-B8D7-00AA00ACFD67")]
	[InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
	[ComVisible(true)]
	public interface IMeasureTemplate
	{
		/// <summary> Initialisiere das IMeasureDevice-Objekt mit Lichtart, Betrachtungswinkel und die Filter, die benutzt werden sollen. </summary>
		void Init(ushort Licht, ushort Winkel, ushort Filter,
			[MarshalAs(UnmanagedType.LPWStr)]string templateName);

		/// <summary>
		/// Raw pointers: the marshaller copies nothing, so the caller owns the memory behind them.
		/// </summary>
		void GetFields(IntPtr count, IntPtr pResults);

		/// <summary> Messe das Farbfeld mit einem HXG-Messgerät </summary>
		void Measure(
			[MarshalAs(UnmanagedType.Bool)] bool bIstMessung,
			IntPtr count,
			IntPtr pResults);
	}
	#endregion colorfact

	#region multiMeasure

	/// <summary>
	/// Sequential layout of four doubles, 32 bytes; the native side reads the fields by position,
	/// so their order is fixed.
	/// </summary>
	[StructLayout(LayoutKind.Sequential),Guid("7D648EB3-9386-4DCE-9FD7-F311CFFC2863"),ComVisible(true)]
	public struct _cmyk
	{
		public double c; 
		public double m; 
		public double y; 
		public double k;
	}

	/// <summary>
	/// Seven doubles, 56 bytes, in this exact order.
	/// </summary>
	[StructLayout(LayoutKind.Sequential)]
	public struct _labResult
	{
		public double c; 
		public double m; 
		public double y; 
		public double k;
		public double L; 
		public double a; 
		public double b;
	}

	/// <summary>
	/// Common interface for multiple monacomeasure activex's
	/// </summary>
	[Guid("323A3620-1D14-11d4-83DB-00A0C9446AB3")]
	[InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
	[ComVisible(true)]
	public interface IMultiMeasure2 
	{
		/// <summary> Die Messwerte direkt ausloesen </summary>
		void Init(ushort light, ushort angle, ushort filter);

		/// <summary>
		/// SizeParamIndex=1 takes the array length from noOfElements. UnmanagedType.Bool marshals
		/// as a 4-byte Win32 BOOL.
		/// </summary>
		void Measure(
			[MarshalAs(UnmanagedType.LPArray, SizeParamIndex=1)] 
			_cmyk[] toMeasure, 
			uint noOfElements,
			[MarshalAs(UnmanagedType.Bool)] 
			bool bSampleMeasurements,
			[MarshalAs(UnmanagedType.IUnknown)]
			object pResultInterface);

		/// <summary> Messung canceln </summary>
		void CancelMeasurement();
	}

	// derived from previous version
	[Guid("1C8E29E6-CD0B-4085-BC4C-6354FB6B2540"),InterfaceType(ComInterfaceType.InterfaceIsIUnknown),ComVisible(true)]
	public interface IMultiMeasure3:IMultiMeasure2 
	{
		void SetParams(
			[In] int param1, 
			[In] int param2);
	}

	/// <summary>
	/// ComImport: the result object is implemented on the COM side. The string parameter marshals
	/// as a BSTR by default.
	/// </summary>
	[Guid("357BB9D2-595C-40DC-AFAA-1D2D6D55F066"),ComImport(),InterfaceType(ComInterfaceType.InterfaceIsIUnknown),ComVisible(true)]
	public interface IMultiMeasureResult3
	{
		void MeasurementResult(
			[In] string xml);
	}

	#endregion multiMeasure

	#region isis

	/// <summary>
	/// Interface für das CyAgScan-Objekt
	/// </summary>
	[Guid("9E48A0A0-1F42-11d4-83DC-00A0C9446AB3")]
	[InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
	[ComVisible(true)]
	public interface ISpektralphotometer3
	{
		/// <summary> Interface zur Ansteuerung des I1-Pro und des Spectrolinos </summary>
		void Open(short pwPortNo, int pdwBaudrate);
		/// <summary> Device-Verbindung abbauen </summary>
		void Close(); 
		/// <summary> Name des Devices als String ausgeben </summary>
		void GetDeviceName(
			[MarshalAs(UnmanagedType.BStr)] out string pbstrDeviceName);
		/// <summary> Interface zur Ansteuerung des I1-Pro und des Spectrolinos </summary>
		void Init(ushort light, ushort angle, ushort filter); 
		/// <summary> Frage, ob der bGerät im Scanmodus ist </summary> 
		void IsSpectroScan(); 
		/// <summary> Frage ob Verbindung zum bGerät </summary>
		void IsOpen();
		/// <summary>
		/// The Lab values come back as three doubles here. ISpektralphotometer4 keeps the same
		/// slots but returns an XML BSTR instead.
		/// </summary>
		void GetLab(out double pd_L, out double pd_a, out double pd_b); 
		void GetLABAtPoint(double x, double y, out double pd_L, out double pd_a, out double pd_b); 
		/// <summary> Spectrolino online schalten </summary>
		void SetDeviceOnline();
		/// <summary> Spectrolino offline schalten </summary>
		void SetDeviceOffline(); 
		/// <summary> Das bGerät kalibrieren </summary> 
		void DoWhiteReferenz();
		/// <summary> Spectrolino Referenzpoint COM_HOME anfahren </summary> 
		void MoveHome();
		/// <summary> Spectrolino Referenzpoint Check  </summary>
		void CheckReferencePoint(
			double in_x, double in_y, out double pdOut_x, out double pdOut_y, 
			int withSight, string bstrPrompt);
		/// <summary> Spectrolino  Spot Check   </summary>
		void CheckFieldWithSight(
			double x, double y
			);
		/// <summary> Spektralphotometer-Seriennummer  </summary>
		void get_serial_no(
			[MarshalAs(UnmanagedType.BStr)] out string pbstrSerialNo);
	}

	/// <summary>
	/// Interface für das CyAgScan-Objekt
	/// </summary>
	[Guid("4C19C704-4A45-4F9E-B74E-508BBCF78004")]
	[InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
	[ComVisible(true)]
	public interface ISpektralphotometer4
	{
		/// <summary> Interface zur Ansteuerung des I1-Pro und des Spectrolinos </summary>
		void Open(short pwPortNo, int pdwBaudrate);
		/// <summary> Device-Verbindung abbauen </summary>
		void Close(); 
		/// <summary> Name des Devices als String ausgeben </summary>
		void GetDeviceName(
			[MarshalAs(UnmanagedType.BStr)] out string pbstrDeviceName);
		/// <summary> Interface zur Ansteuerung des I1-Pro und des Spectrolinos </summary>
		void Init(ushort light, ushort angle, ushort filter); 
		/// <summary> Frage, ob der bGerät im Scanmodus ist </summary> 
		void IsSpectroScan(); 
		/// <summary> Frage ob Verbindung zum bGerät </summary>
		void IsOpen();
		void GetLab([MarshalAs(UnmanagedType.BStr)] out string xml); 
		void GetLABAtPoint(double x, double y, [MarshalAs(UnmanagedType.BStr)] out string xml); 
		/// <summary> Spectrolino online schalten </summary>
		void SetDeviceOnline();
		/// <summary> Spectrolino offline schalten </summary>
		void SetDeviceOffline(); 
		/// <summary> Das bGerät kalibrieren </summary> 
		void DoWhiteReferenz();
		/// <summary> Spectrolino Referenzpoint COM_HOME anfahren </summary> 
		void MoveHome();
		/// <summary> Spectrolino Referenzpoint Check  </summary>
		void CheckReferencePoint(
			double in_x, double in_y, out double pdOut_x, out double pdOut_y, 
			int withSight, string bstrPrompt);
		/// <summary> Spectrolino  Spot Check   </summary>
		void CheckFieldWithSight(
			double x, double y
			);
		/// <summary> Spektralphotometer-Seriennummer  </summary>
		void get_serial_no(
			[MarshalAs(UnmanagedType.BStr)] out string pbstrSerialNo);
	}
	#endregion isis

	#region xmlmeasure
	// dummy
	[Guid("1D582608-1354-40e3-8776-E3596753F5BA")]
	[InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
	[ComVisible(true)]
	public interface IXMLMeasure 
	{
		/// <summary>
		/// Set takes a UTF-16 string; Get hands back a raw pointer without marshalling.
		/// </summary>
		void Set([MarshalAs(UnmanagedType.LPWStr)]string xml);
		void Get(IntPtr xml);
	}
	#endregion 

	#region measureparams
	[Guid("40B47FCC-F40E-4ccc-A099-6CE9E9F38C2A"),InterfaceType(ComInterfaceType.InterfaceIsIUnknown),ComVisible(true)]
	public interface IMeasureParams
	{
		void SetParams(
			[In] int param1, 
			[In] int param2);
	}
	#endregion
}
