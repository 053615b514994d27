/*
 * Reads distortion settings from a text stream one line at a time and keeps each entry as a double
 * array that callers read by index or as the whole list. Each line is split on whitespace. Lines
 * that start with // or #, and lines whose first token is not "distortion", add nothing. A line
 * with exactly three numbers becomes one entry with its first two values rescaled. Derived classes
 * can also add two-value entries, which are stored unscaled.
 */
using System.Collections.Generic;
using System.IO;
using QUARORIO.PrnService.Driver.Api;
using QUARORIO.Shared.Tools;
using System;
using QUARORIO.PrnShared.Api.Capabilities;
using QUARORIO.PrnShared.Api.CpAction;

namespace QUARORIO.PrnService.Driver.Common.Config
{
  public class DistortionLoader : IDistortionList
  {
    private readonly char[] _separators = { ' ', '\b', '\t', '\n', '\r' };
    private List<double[]> _distortions = new List<double[]>();

    public int Count
    {
      get { return _distortions.Count; }
    }

    public double[] this[int index]
    {
      get { return _distortions[index]; }
    }

    public IList<double[]> List
    {
      get { return _distortions; }
    }

    protected void LoadExternalFile(Stream stream)
    {
      using (StreamReader sr = new StreamReader(stream))
      {
        string line = null;
        do
        {
          // At end of stream ReadLine returns null, and that null still goes to ParseLine, which
          // ignores it before the loop ends.
          line = sr.ReadLine();
          ParseLine(line);
        } while (line != null);
      }
    }

    protected void ParseLine(string line)
    {
      if (string.IsNullOrEmpty(line))
        return;

      line.Trim();

      if (line.StartsWith("//") || line.StartsWith("#"))
        return; // skip commented lines

      string[] tokens = line.Split(_separators, System.StringSplitOptions.RemoveEmptyEntries);

      if (tokens.Length == 0)
        return;

      ParseValues(tokens);
    }

    protected virtual void ParseValues(string[] tokens)
    {
      // The keyword is matched case-insensitively, and overrides can handle other keywords.
      if (!tokens[0].ToLower().Equals("distortion"))
        return;

      List<float> distortionValues = new List<float>();
      for (int index = 1; index < tokens.Length; index++)
      {
        float value = 0.0f;
        // Tokens that fail to parse are skipped, so a line with four value tokens, one of them not
        // numeric, still yields three values.
        if (float.TryParse(tokens[index], System.Globalization.NumberStyles.Float,
          System.Globalization.CultureInfo.InvariantCulture, out value))
          distortionValues.Add(value);
      }
      // Lines that leave fewer or more than three numbers are dropped without notice.
      if (distortionValues.Count == 3)
        AddDistortion(distortionValues.ToArray());
    }

    protected void AddDistortion(float[] distortion)
    {
      double[] distortionArray = new double[] { FixValue(distortion[0], 100.0f), FixValue(distortion[1], 50.0f), distortion[2] };
      _distortions.Add(distortionArray);
    }

    protected void AddDistortion(float value0, float value1, float value2)
    {
      AddDistortion(new float[] { value0, value1, value2 });
    }

    protected void AddDistortion(float value0, float value1)
    {
      double[] distortionArray = new double[] { value0, value1 };
      _distortions.Add(distortionArray);
    }

    int FixValue(float value, float range)
    {
      // The first value is scaled against 100 and the second against 50. For example, 50 with
      // range 100 gives 50*65535/100+0.5 = 32768. The +0.5 rounds before truncation, and results
      // above 65535 are clamped.
      double val = value * 65535.0f / range + 0.5;
      if (val > 65535)
        val = 65535;

      return (int)val;
    }
  }
}
