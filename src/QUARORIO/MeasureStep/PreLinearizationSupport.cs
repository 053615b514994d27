/*
 * Finds the pre-linearisation profile that belongs with a calibration profile. The file name comes
 * from the pre-linearisation type, and the directory and extension come from the input profile.
 * When no such file exists next to the input, the directory of the container's first detail's
 * initial calibration is tried instead.
 */
using System.IO;
using QUARORIO.CP.CaliContainers;
using QUARORIO.BasicTypes.States;
using ESS = QUARORIO.BasicTypes.States.PreLinType;

namespace QUARORIO.MeasureStep
{
  public class PreLinearizationSupport
  {
    /// <summary>
    /// Returns true only with newPrelinFile naming an existing file. On false, newPrelinFile still
    /// holds the candidate built from inputProfile (empty for a null or empty input), not the
    /// fallback.
    /// </summary>
    public static bool TryGetPreLinProfileFilePathName(CaliContainer container, string inputProfile, PreLinType preLinType, out string newPrelinFile)
    {
      newPrelinFile = GetPreLinProfileFilePathName(inputProfile, preLinType);
      if (!File.Exists(newPrelinFile))
      {
        // Without a container or any details there is no fallback location to try.
        if (container == null || container.Details.Length == 0)
          return false;

        var firstProfileLine = GetPreLinProfileFilePathName(container.Details[0].InitialCalibration, preLinType);
        if(!File.Exists(firstProfileLine))
          return false;
        newPrelinFile = firstProfileLine;
      }

      return true;
    }

    /// <summary>
    /// Example: profile C:\Profiles\A.icc with White gives C:\Profiles\White_Prelinearisation.icc.
    /// </summary>
    private static string GetPreLinProfileFilePathName(string profile, PreLinType preLinType)
    {
      if (string.IsNullOrEmpty(profile))
        return string.Empty;

      var dirName = Path.GetDirectoryName(profile);
      var prelinName = GetPreLinProfileName(preLinType);
      var ext = Path.GetExtension(profile);

      return Path.Combine(dirName,prelinName+ext);
    }

    public static string GetPreLinProfileName(PreLinType linType)
    {
      switch (linType)
      {
        case ESS.RGB:
          return "RGB_Prelinearisation";
        case ESS.OG:
          return "OG_Prelinearisation";
        case ESS.OGV:
          return "OGV_Prelinearisation";
        case ESS.OR:
          return "OR_Prelinearisation";
        case ESS.White:
          return "White_Prelinearisation";
      }
      // Unlisted types give an empty name, so the built path is just the directory plus the
      // extension.
      return "";
    }
  }
}
