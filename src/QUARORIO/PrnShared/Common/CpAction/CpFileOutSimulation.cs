/*
 * Holds serializable settings for sending output to a file instead of a printer. It has an enabled
 * flag that is off by default, a resolution that defaults to 300 DPI, an output folder, and a file
 * name.
 */
using System;
using System.Xml.Serialization;

using QUARORIO.PrnShared.Api.CpAction;

namespace QUARORIO.PrnShared.Common.CpAction {
	#region CpFileOutSimulation
	[XmlType(TypeName="FileOutSimulation")]
	[Serializable]
	public class CpFileOutSimulation : IcpFileOutSimulation {
		private bool _enabled = false;
		private int _resoulution = 300;
		private string _outputFile;
		private string _outputPath = @"C:\";

		public CpFileOutSimulation() { }

		public bool Enabled
		{
			get { return _enabled; }
			set { _enabled = value; }
		}
	
		public int ResolutionDPI
		{
			get { return _resoulution; }
			set { _resoulution = value; }
		}

		public string OutputPath
		{
			get { return _outputPath; }
			set { _outputPath = value; }
		}

		/// <summary>
		///Because cp03backend will try to update the parameter we will need to ignore other then needed
		///Parameters
		/// </summary>
		[XmlIgnore]
		public string OutputFile
		{
			get 
			{
				// For example, "Job_5" reads back as "__Job_5", and an unset or empty name gives
				// "__Job_000". Writing the getter's result back into the setter adds a second
				// prefix.
				if (string.IsNullOrEmpty(_outputFile))
					return "__Job_000";

				return "__" + _outputFile; 
			}
			set 
			{ 
				_outputFile = value; 
			}
		}
	}
	#endregion
}
