using QUARORIO.CPInterop;
using QUARORIO.CPTypes.Properties;
using IInteropHFTools = QUARORIO.CPInterop.IInteropHFTools;
using static QUARORIO.CPTypes.Strip.ParamsStrip;

namespace QUARORIO.CPTypes.Strip
{
  public class StripImporter
  {
    public static ImportStrip.ImportResult Import(ParamsStrip paramsStrip, IInteropHFTools hfTools)
    {
      // FilePathName is the first entry, so an empty list or an empty first path ends here.
      if (string.IsNullOrEmpty(paramsStrip.ImportParams.FilePathName))
      {
        // Failed to import file ..., no file/name specified
        return ImportStrip.ImportResult.srNoStrip;
      }
      // A single file skips the one-bit check and is sent with the ContoneProof context.
      if (paramsStrip.ImportParams.AllFilePathNames.Length > 1)
      {
        if (!StripDefinitions.IsOneBitStrip(paramsStrip.ImportParams.AllFilePathNames))
        {
          // Failed to import file ..., somehow we have 1bit channel information available, but missing some
          // channels for a complete strip
          return ImportStrip.ImportResult.srNoStrip;
        }
      }
      string stripName = StripDefinitions.GetStripName(paramsStrip.ImportParams.FilePathName);
      // Set before MakeStrip runs, so it stays set even when that call fails. It carries no
      // extension.
      paramsStrip.ImportParams.OutputFilePathName = StripDefinitions.GetStripPath() + stripName;

      var filenames = StripDefinitions.GetOrientatedOneBitStrip(paramsStrip.ImportParams.AllFilePathNames, "0");
      var rotfilenames = StripDefinitions.GetOrientatedOneBitStrip(paramsStrip.ImportParams.AllFilePathNames, "90");
      string userDefined = paramsStrip.UserDefined.ToString();
      // Without _K0 files, such as a single .tif, every file is sent as the unrotated list.
      if (filenames == null || filenames.Length == 0)
      {
        filenames = paramsStrip.ImportParams.AllFilePathNames;
      }

      // Passed as the Screening argument of the request.
      var context = StripDefinitions.IsOneBitStrip(paramsStrip.ImportParams.AllFilePathNames)
                      ? Resources.DotProof
                      : Resources.ContoneProof;

      string s = StripDefinitions.GetMakeStripXML(paramsStrip.StripID.ToString(),
                                                  stripName,
                                                  paramsStrip.ImportParams.ProofControlDefinition,
                                                  filenames,
                                                  rotfilenames,
                                                  StripDefinitions.GetStripPath(),
                                                  paramsStrip.TheStripType.ToString(),
                                                  paramsStrip.MeasurementDeviceID.ToString(),
                                                  userDefined,
                                                  string.Empty, // PDF FilePathnameName - no longer supported
                                                  context,
                                                  paramsStrip.Screenings);

      var checkXml = string.Empty;
      try
      {
        // An answer in checkXml (a file the engine can't make a strip of) is told as no import,
        // and any exception maps to srUnexpected. Imported is not set here.
        hfTools.MakeStrip(s, out checkXml);
      }
      catch
      {
        return ImportStrip.ImportResult.srUnexpected;
      }
      return string.IsNullOrEmpty(checkXml) ? ImportStrip.ImportResult.srOK : ImportStrip.ImportResult.NoInput;
    }
  }
}
