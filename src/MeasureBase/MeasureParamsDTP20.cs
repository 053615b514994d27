/*
 * Supplies the DTP20 measuring head command for the light and observer angle held in the
 * MeasureParams base fields.
 */
using System;

namespace MeasureBase
{
	/// <summary>
	/// Messparameter für den DTP20.
	/// </summary>
	public class MeasureParamsDTP20 : MeasureParams
	{
		public override string GetCFCommand()
		{	
			string sCommand;
			// Each pair of sLight and sAngle ("2" or "10") selects its own fixed command string.
			// The comparisons are exact and case-sensitive, so any other light, angle or spelling
			// throws ArgumentException. All combinations that LoadPEParams can set (D65, D50, A
			// and C, each with 2 or 10) are covered.
			if((sLight == "A") && (sAngle == "2"))
			{
				sCommand = "0016CF";
			}
			else if((sLight == "A") && (sAngle == "10"))
			{
				sCommand = "0116CF";
			}
			else if((sLight == "C") && (sAngle == "2"))
			{
				sCommand = "0216CF";
			}
			else if((sLight == "C") && (sAngle == "10"))
			{
				sCommand = "0316CF";
			}
			else if((sLight == "D50") && (sAngle == "2"))
			{
				sCommand = "0416CF";
			}
			else if((sLight == "D50") && (sAngle == "10"))
			{
				sCommand = "0516CF";
			}
			else if((sLight == "D65") && (sAngle == "2"))
			{
				sCommand = "0616CF";
			}
			else if((sLight == "D65") && (sAngle == "10"))
			{
				sCommand = "0716CF";
			}
			else if((sLight == "F2") && (sAngle == "2"))
			{
				sCommand = "0816CF";
			}
			else if((sLight == "F2") && (sAngle == "10"))
			{
				sCommand = "0916CF";
			}
			else if((sLight == "F7") && (sAngle == "2"))
			{
				sCommand = "0A16CF";
			}
			else if((sLight == "F7") && (sAngle == "10"))
			{
				sCommand = "0B16CF";
			}
			else if((sLight == "F11") && (sAngle == "2"))
			{
				sCommand = "0C16CF";
			}
			else if((sLight == "F11") && (sAngle == "10"))
			{
				sCommand = "0D16CF";
			}
			else if((sLight == "F12") && (sAngle == "2"))
			{
				sCommand = "0E16CF";
			}
			else if((sLight == "F12") && (sAngle == "10"))
			{
				sCommand = "0F16CF";
			}
			else if((sLight == "D75") && (sAngle == "2"))
			{
				sCommand = "1016CF";
			}
			else if((sLight == "D75") && (sAngle == "10"))
			{
				sCommand = "1116CF";
			}
			else if((sLight == "D55") && (sAngle == "2"))
			{
				sCommand = "1216CF";
			}
			else if((sLight == "D55") && (sAngle == "10"))
			{
				sCommand = "1316CF";
			}
			else
			{
				// Also reached when sLight or sAngle is null, because every equality test then
				// fails.
				throw new ArgumentException();
			}
			return sCommand;
		}

	}
}
