using System.Collections.Generic;
using System.Linq;
using QUARORIO.BasicTypes.Definitions;
using QUARORIO.CP.ColorEvaluation;
using QUARORIO.CP.Dialogs;
using QUARORIO.CP.Standard;
using QUARORIO.CPTypes.Types;
using QUARORIO.Localized.Resources.Properties;
using QUARORIO.Shared.Measurement;
using QUARORIO.Types.Enums;

namespace CPTools.Controller
{
	/// <summary>
	/// Checks measured strips against a proof-control standard and builds a standard whose patch
	/// targets are the average of several strips.
	/// </summary>
	public class MeasurementData
	{	
		private const double HighDiffernceTreshold = 5;

		/// <summary>
		/// The patch's ink as CMYK, so that it compares with a measured patch through Cmyk.Equals.
		/// </summary>
		private static Cmyk InkCmyk(PCIMultiColorIndex ink)
		{
			return new Cmyk(ink.Cyan, ink.Magenta, ink.Yellow, ink.Black);
		}

		/// <summary>
		/// Returns false as soon as any standard patch has no matching CMYK patch in a strip, or
		/// differs from it by more than the threshold.
		/// </summary>
		public static bool CheckMeasurementData(List<MeasuredStripsGUIContainer> selectedMeasuredStrips, StandardProofControlWrapper standard)
		{
			//every container contains many measurement data
			foreach (MeasuredStripsGUIContainer msg in selectedMeasuredStrips)
			{
				MeasurementDataConversion measurementConversion = new MeasurementDataConversion(msg.MeasurementDataXml);
				
				// Patches are matched by ink value, not by position, so strips may list patches in
				// any order.
				for (int i = 0; i < standard.Patches.Count; i++)
				{
					Lab sum = null;

					for (int j = 0; j < measurementConversion.GetSize(); j++)
					{
						double[] tempcmyk = measurementConversion.GetCmyk(j);
						Cmyk ss = new Cmyk(tempcmyk[0], tempcmyk[1], tempcmyk[2], tempcmyk[3]);

						// When the same ink occurs several times in a strip, the last match is
						// the compared value; the standard's target stays as it is.
						if (ss.Equals(InkCmyk(standard.Patches[i].Ink)))
						{
							double[] templab = measurementConversion.GetLab(j);
							sum = new Lab(templab[0], templab[1], templab[2]);
						}
					}
					if (sum == null)
					{
						return false;
					}

					DeltaLab deltaLab = new DeltaLab(standard.Patches[i].Target, sum);

					if (deltaLab.Calculate(AnalysisConvert.ToColorDifferenceMetric(standard.Analysis)) > HighDiffernceTreshold)
					{
						return false;
					}
				}
			}
			return true;
		}

		/// <summary>
		/// Sums each patch's Lab over all strips and then divides by the strip count; returns null
		/// with errorMessage set when a strip lacks a patch the standard needs.
		/// </summary>
		public static StandardProofControlWrapper SetStandardAndCalculateAverageOfTargetValuesForPatches(List<MeasuredStripsGUIContainer> selectedMeasuredStrips, 
			string ProofControlStandardTemplate, string outputFileName, ref string errorMessage) 
		{
			StandardProofControlWrapper standard = null;

			foreach (MeasuredStripsGUIContainer msg in selectedMeasuredStrips)
			{
				MeasurementDataConversion measurementConversion = new MeasurementDataConversion(msg.MeasurementDataXml);

				//load standard each time the first time
				if (standard == null)
				{
					standard = new StandardProofControlWrapper();
					//load standard proof control standard
					standard.LoadStandard(ProofControlStandardTemplate, out errorMessage, false);
					standard.StandardPath = outputFileName;

					//loop the patchest in the standard
					for (int i = 0; i < standard.Patches.Count; i++)
					{
						// GetCmyk(i) assumes each strip has at least as many patches as the
						// standard; the positional lookup is tried first and the full search is
						// the fallback.
						double[] tempcmyk = measurementConversion.GetCmyk(i);
						Cmyk cmyk = new Cmyk(tempcmyk[0], tempcmyk[1], tempcmyk[2], tempcmyk[3]);

						//if the i-th patch is the same as the i-th patchest in the measurement data -> works correctly!
						if (cmyk.Equals(InkCmyk(standard.Patches[i].Ink)))
						{
							double[] templab = measurementConversion.GetLab(i);
							//setting lab value of the actual patch to the actual value in the standard
							Lab lab = new Lab(templab[0], templab[1], templab[2]);
							standard.Patches[i].ChangeTargetLab(lab);
						}
						else
						{
							//if the i-th patch is nt the same with i-th patch in the measurement data, then we have to loop and search for the correct patch
							bool isSameColorPatchWasFound = false;
							for (int j = 0; j < measurementConversion.GetSize(); j++)
							{
								tempcmyk = measurementConversion.GetCmyk(j);
								cmyk = new Cmyk(tempcmyk[0], tempcmyk[1], tempcmyk[2], tempcmyk[3]);

								if (cmyk.Equals(InkCmyk(standard.Patches[i].Ink)))
								{
									double[] templab = measurementConversion.GetLab(j);
									Lab sum = new Lab(templab[0], templab[1], templab[2]);
									standard.Patches[i].ChangeTargetLab(sum);
									isSameColorPatchWasFound = true;
								}
							}

							//the patch was not found in the measurement data (MeasurementController it is not enough!)
							if (!isSameColorPatchWasFound)
							{
								errorMessage = Resources.Dialog_Standard_MeasurementTemplateMismatch;
								return null;
							}
						}
					}

					// Illumination, observer, filter and device type are cast straight from the
					// measurement codes, so their numbering must line up with these enums.
					standard.Light = LightConvert.ToEnum(((MeasurementConstants.Illumination)measurementConversion.GetIllumination()).ToString());
					standard.Angle = (Angle)measurementConversion.GetObserver();
					standard.Filter = GetStandardProofControlFilterFromDeviceFilter(measurementConversion.GetFilter());
					// M1 measurements get a white backing; every other filter gets black.
					standard.Backing = (standard.Filter == StandardProofControlFilter.M1) ? StandardProofControlBacking.White : StandardProofControlBacking.Black;
					standard.MsrDeviceCS = (DeviceTypeForMeasurementDataWrapper)measurementConversion.GetDeviceType();
				}
				else
				{
					//loop the patchest in the standard
					for (int i = 0; i < standard.Patches.Count; i++)
					{
						double[] tempcmyk = measurementConversion.GetCmyk(i);
						Cmyk cmyk = new Cmyk(tempcmyk[0], tempcmyk[1], tempcmyk[2], tempcmyk[3]);

						//if the i-th patch is the same as the i-th patchest in the measurement data -> works correctly!
						if (cmyk.Equals(InkCmyk(standard.Patches[i].Ink)))
						{
							double[] templab = measurementConversion.GetLab(i);
							Lab lab = new Lab(templab[0], templab[1], templab[2]);
							// Adds to the running sum; the division happens once all strips are
							// summed, e.g. L values 50, 52 and 54 over three strips give 156 / 3 =
							// 52.
							standard.Patches[i].ChangeTargetLab(standard.Patches[i].Target + lab);
						}
						else
						{
							//if the i-th patch is nt the same with i-th patch in the measurement data, then we have to loop and search for the correct patch
							bool isSameColorPatchWasFound = false;
							Lab lab = null;
							for (int j = 0; j < measurementConversion.GetSize(); j++)
							{
								tempcmyk = measurementConversion.GetCmyk(j);
								cmyk = new Cmyk(tempcmyk[0], tempcmyk[1], tempcmyk[2], tempcmyk[3]);

								if (cmyk.Equals(InkCmyk(standard.Patches[i].Ink)))
								{
									double[] templab = measurementConversion.GetLab(j);
									// As in the first strip, the last match of the strip is the one that counts.
									lab = new Lab(templab[0], templab[1], templab[2]);
									isSameColorPatchWasFound = true;
								}
							}
							//the patch was not found in the measurement data (MeasurementController it is not enough!)
							if (!isSameColorPatchWasFound)
							{
								errorMessage = Resources.Dialog_Standard_MeasurementTemplateMismatch;
								return null;
							}
							standard.Patches[i].ChangeTargetLab(standard.Patches[i].Target + lab);
						}
					}
				}
			}
			//loop the patchest in the standard
			for (int i = 0; i < standard.Patches.Count; i++)
			{
				//calculate the average of the patches colors in the strips -> to be consistent
				if (standard.Patches[i].Target.IsInitialized())
				{
					// Each strip adds one match of the patch, so the sum is divided by the strip count.
					standard.Patches[i].ChangeTargetLab(standard.Patches[i].Target / selectedMeasuredStrips.Count);
				}
			}
			return standard;
		}

		private static StandardProofControlFilter GetStandardProofControlFilterFromDeviceFilter(ushort deviceFilter)
		{
			switch (deviceFilter)
			{
				// Maps the device filter code to the standard's filter; any unknown code falls
				// back to M1.
				case 0:
					return StandardProofControlFilter.M0;
				case 1:
					return StandardProofControlFilter.M1;
				case 2:
					return StandardProofControlFilter.M2;
				case 3:
					return StandardProofControlFilter.M3;
				case 4:
					return StandardProofControlFilter.NotDefined;
				case 5:
					return StandardProofControlFilter.MUV;
				default:
					return StandardProofControlFilter.M1;
			}
		}
	}
}
