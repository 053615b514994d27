/*
 * Turns raw job state and progress messages into localized resource strings. Translate trims the
 * input and matches it exactly and case-sensitively against the private constants. Input that
 * matches no constant is logged as a warning and returned trimmed, so untranslated text still
 * reaches the user.
 */
using System;
using BasicTools.Logging;
using CPProperties = QUARORIO.CPTypes.Properties;

namespace QUARORIO.CPTypes.Job
{
  [Log("Translation")]
  public class JobStates : global::BasicTools.TraceBase<JobStates>
  {
	public const string JobCreationMessage = "JobCreation";
		
	private const string Noise = "Noise";
	private const string AMF = "AMF";
	private const string Label = "Label";
	private const string ChainTo2Threads = " Chain to 2 Threads";
	private const string LoadingProfile = "Loading Profile...";
	private const string Tiff = " TIFF";
	private const string PaperTintArea = "Papertint Area";
	private const string LabelAndStrip = "Label and Strip";
	private const string MissingDots = "Missing_Dot";
		
	private const string RedefineColor = "Redefine Color";
	private const string InverseHalftone = "Inverse Halftone";
	private const string CalculatingProfile = "CalculatingProfile";

	private const string BackgroundStructure = "BackgroundStructure";


	private const string MxColor = "Mx Color";
	private const string MxcColor = "Mxc Color";
	private const string CalculatingDotProofProfile = "Calculating DotProof Profile...";

    private const string Resize = "Resize";
    private const string Strip = "Strip";

    private const string Usb = "USB";
	private const string CanceledByUserAction = "Canceled by user action";
    /// <summary>
    /// Matched only when the whole message, after trimming, equals this sentence character for
    /// character.
    /// </summary>
    private const string PrinterAdvancedSettingsError = "Invalid Settings. Please confirm your Job / Workflow settings (Advanced Printer Settings).";

	private const string EmptyMessage = "";

	private const string Image = "Image";
	private const string BitDoubler = "Bit Doubler";
	private const string ResizeNG = "ResizeNG";
	private const string Gradation = "Gradation";

	public static string Translate(string message)
	{
		// Null and empty input both give an empty string without logging.
		if (string.IsNullOrEmpty(message))
		{
		  return string.Empty;
		}

		// Trimming lets padded input match: "  Strip " becomes "Strip" and returns
		// JobState_Strip_Prog.
		message = message.Trim();
		switch (message)
		{
		  case Label:
			return CPProperties.Resources.JobState_Label_Prog;

		  case LoadingProfile:
			return CPProperties.Resources.JobState_LoadingProfile_Prog;

		  case ChainTo2Threads:
			return CPProperties.Resources.JobState_ChainTo2Threads_Prog;

		  case LabelAndStrip:
			return CPProperties.Resources.JobState_LabelAndStrip_Prog;

		  case PaperTintArea:
			return CPProperties.Resources.JobState_PaperTintArea_Prog;

		  case MissingDots:
			return CPProperties.Resources.JobState_MissingDots_Prog;

		  case Tiff:
			return CPProperties.Resources.JobState_Tiff_Prog;
				
      case InverseHalftone:
			 return CPProperties.Resources.JobState_InverseHalfTone_Prog;

		  case RedefineColor:
			return CPProperties.Resources.JobState_RedefineColor_Prog;

		  case CalculatingProfile:
			return CPProperties.Resources.JobState_CalculatingProfile_Prog;

			case BackgroundStructure:
				return CPProperties.Resources.JobState_BackgroundStructure_Prog;
					
      case CalculatingDotProofProfile:
			return CPProperties.Resources.JobState_CalculatingDotProofProfile_Prog;

		  case MxColor:
			return CPProperties.Resources.JobState_MxColor_Prog;

		  case MxcColor:
			return CPProperties.Resources.JobState_MxcColor_Prog;

		  case Strip:
			return CPProperties.Resources.JobState_Strip_Prog;

		  case Resize:
			return CPProperties.Resources.JobState_Resize_Prog;

		  case Usb:
			return CPProperties.Resources.JobState_usb_Prog;

		  case CanceledByUserAction:
			return CPProperties.Resources.JobState_CanceledByUserAction;

		  case AMF:
			return CPProperties.Resources.JobState_AMF_Prog;
				
      case Noise:
			return CPProperties.Resources.JobState_Noise_Prog;

      case PrinterAdvancedSettingsError:
        return CPProperties.Resources.JobState_PrinterAdvSettingsError;

		  // Reached by whitespace-only input such as "   ", which becomes empty after trimming and
		  // is returned without a warning.
		  case "":
			return "";
		  default:
			// Logs through the TraceBase helper so missing translations can be spotted, then
			// returns the trimmed original.
			JobStates.StaticTrace(TraceLevels.Warning, "Untranslated message: " + message);
			return message;
		}
	}
  }
}
