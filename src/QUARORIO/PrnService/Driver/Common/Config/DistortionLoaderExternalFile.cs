/*
 * Fills the base distortion list from a text file on disk, parsed in the constructor. A path that
 * does not exist leaves the list empty without raising an error.
 */
using System.IO;

namespace QUARORIO.PrnService.Driver.Common.Config
{
    public class DistortionLoaderExternalFile : DistortionLoader
    {
      public DistortionLoaderExternalFile(string file)
    {
      if (File.Exists(file))
      {
        LoadExternalFile(file);
      }
    }

      void LoadExternalFile(string distortionFile)
      {
        using (StreamReader sr = File.OpenText(distortionFile))
        {
          string line = sr.ReadLine();

          while (line != null)
          {
            ParseLine(line);
            line = sr.ReadLine();
          }
        }
      }

    }
}
