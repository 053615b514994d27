/*
 * Recognises one-bit strip channel files by name, groups them by channel and orientation, and
 * builds the XML requests that describe a strip to make or a stored strip. Channel names follow
 * the pattern prefix, channel, "_K" plus digits, ".tif", where the channel is cyan, magenta,
 * yellow, black, spotN, spot-N- or channel_N. The Get1Bit helpers pull the prefix, channel and
 * orientation out of such a name and return an empty string when it doesn't fit. IsOneBitStrip and
 * IsOneBitCmykStrip count the distinct channel-and-orientation pairs in a file set, and
 * GetOrientatedOneBitStrip splits a set into its k0 and k90 halves for GetMakeStripXML.
 * GetStripName combines these helpers with the strips folder from GetStripPath to pick an output
 * name no existing file uses, and all members are static with no shared state.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text.RegularExpressions;
using BasicTools.Logging;
using BasicTools.Logging.Extensions;
using QUARORIO.BasicTools;
using QUARORIO.CPTypes.Interfaces.Strip;
using QUARORIO.CPTypes.Properties;
using QUARORIO.CPTypes.Types;
using QUARORIO.Tools.XML;

namespace QUARORIO.CPTypes.Strip
{  
  public static class StripDefinitions
  {    
    /// <summary>
    /// Returns a fresh array of the eight CMYK channel names, the four colours at k0 followed by
    /// the same four at k90, so a caller may change it without affecting later calls.
    /// </summary>
    public static string[] GetOneBitStripChannelDefs()
    {
      return new string[] { "ch_cyan_k0", "ch_magenta_k0", "ch_yellow_k0", "ch_black_k0", 
                            "ch_cyan_k90", "ch_magenta_k90", "ch_yellow_k90", "ch_black_k90" };
    }

    /// <summary>
    /// The pattern has no anchors, so a match anywhere in the path is enough and text after ".tif"
    /// is not checked. K[09]{1,2} accepts one or two digits drawn from 0 and 9, such as K0, K9, K90
    /// or K09, and case is ignored, so "Job_Cyan_k90.TIF" counts. A null path makes Regex throw;
    /// that is logged and reported as false.
    /// </summary>
    public static bool Is1BitStripChannel(string filePath)
    {
      try
      {
        return Regex.IsMatch(filePath, ".*((cyan)|(magenta)|(yellow)|(black)|(spot[0-9]+)|(spot-[0-9]+-)|(channel_[0-9]+))_K[09]{1,2}\\.tif", RegexOptions.IgnoreCase);
      }
      catch (Exception ex)
      {
        ex.LogException();
        return false;
      }
    }

    /// <summary>
    /// Same test as Is1BitStripChannel but limited to the four process colours, so
    /// "Job_spot1_K0.tif" is false here while it is true there.
    /// </summary>
    public static bool Is1BitStripCmykChannel(string filePath)
    {
      try
      {
        return Regex.IsMatch(filePath, ".*((cyan)|(magenta)|(yellow)|(black))_K[09]{1,2}\\.tif", RegexOptions.IgnoreCase);
      }
      catch (Exception ex)
      {
        ex.LogException();
        return false;
      }
    }
    
    /// <summary>
    /// Anchored at both ends, so the path must end in ".tif" (case ignored); "Job_Cyan_K90.tif"
    /// gives "k90", lower-cased so callers can compare with "k0" or "k90". No channel name is
    /// required, so "x_K0.tif" also gives "k0".
    /// </summary>
    public static string Get1BitStripOrientation(string filePath)
    {
      try
      {
        Regex rx = new Regex("^.*_(?<ori>(K[90]{1,2}))\\.tif$", RegexOptions.IgnoreCase | RegexOptions.Compiled);
        Match m = rx.Match(filePath);
        return (!m.Success) ? string.Empty : m.Result("${ori}").ToLower();
      }
      catch (Exception ex)
      {
        ex.LogException();
        return string.Empty;
      }
    }

    /// <summary>
    /// Returns the channel part lower-cased: "D:\in\Job_ch_Cyan_K90.tif" gives "cyan" and
    /// "Job_spot-3-_K0.tif" gives "spot-3-", trailing dash kept. Names that fail the anchored
    /// pattern give an empty string rather than null.
    /// </summary>
    public static string Get1BitStripChannel(string filePath)
    {
      try
      {
        Regex rx = new Regex("^.*(?<color>((cyan)|(magenta)|(yellow)|(black)|(spot[0-9]+)|(spot-[0-9]+-)|(channel_[0-9]+)))_K[90]{1,2}\\.tif$", RegexOptions.IgnoreCase | RegexOptions.Compiled);
        Match m = rx.Match(filePath);
        return (!m.Success) ? string.Empty : m.Result("${color}").ToLower();
      }
      catch (Exception ex)
      {
        ex.LogException();
        return string.Empty;
      }
    }

    /// <summary>
    /// Returns everything before the channel, directory included and case unchanged:
    /// "D:\in\Job_ch_Cyan_K90.tif" gives "D:\in\Job_ch_". The .+ needs at least one character, so a
    /// bare "cyan_K0.tif" does not match and yields an empty string.
    /// </summary>
    public static string Get1BitStripFilename(string filePath)
    {
      try
      {
        Regex rx = new Regex("^(?<filename>(.+))((cyan)|(magenta)|(yellow)|(black)|(spot[0-9]+)|(spot-[0-9]+-)|(channel_[0-9]+))_K[90]{1,2}\\.tif$", RegexOptions.IgnoreCase | RegexOptions.Compiled);
        Match m = rx.Match(filePath);
        return (!m.Success) ? string.Empty : m.Result("${filename}");
      }
      catch (Exception ex)
      {
        ex.LogException();
        return string.Empty;
      }
    }

    /// <summary>
    /// Counts distinct channel-plus-orientation keys such as "cyank0" among files that pass
    /// Is1BitStripChannel; other files are ignored and a repeated file counts once. The set
    /// qualifies with at least eight keys and an even number of them: four colours at k0 and k90
    /// give 8 and pass, seven or nine keys fail, and a null array gives 0 and fails. Only the count
    /// is tested, not that each channel appears in both orientations.
    /// </summary>
    public static bool IsOneBitStrip(string[] filePaths)
    {
      var stripColors = new List<string>();
      if (filePaths != null)
      {
        foreach (string file in filePaths)
        {
          try
          {
            if (Is1BitStripChannel(file))
            {
              string colors = Get1BitStripChannel(file);
              string ori = Get1BitStripOrientation(file);
              if (!stripColors.Contains(colors + ori))
              {
                stripColors.Add(colors + ori);
              }
            }
          }
          catch (Exception ex)
          {
            // An exception from one file ends the scan and the whole set is reported as not
            // one-bit.
            ex.LogException();
            return false;
          }
        }
      }
      return (stripColors.Count >= 8) && ((stripColors.Count % 2) == 0);
    }

    /// <summary>
    /// Returns the first file whose channel and orientation equal the arguments, ignoring case, or
    /// an empty string when none does. The orientation must be given with its letter, as "k90",
    /// because that is the form Get1BitStripOrientation returns; "90" alone never matches.
    /// </summary>
    public static string GetFilePathForChannelNameAndOrientation(string[] filePaths, string channelName, string orientation)
    {
      string result = string.Empty;
      if (filePaths != null)
      {
        foreach (string file in filePaths)
        {
          try
          {
            if (Is1BitStripChannel(file))
            {
              string colors = Get1BitStripChannel(file);
              string ori = Get1BitStripOrientation(file);
              if (channelName.Equals(colors, StringComparison.InvariantCultureIgnoreCase) && 
                  orientation.Equals(ori, StringComparison.InvariantCultureIgnoreCase))
              {
                result = file;
                break;
              }
            }
          }
          catch (Exception ex)
          {
            // A null channelName throws once the first one-bit file is reached; the error is
            // logged and the still empty result is returned.
            ex.LogException();
            return result;
          }
        }
      }
      return result;
    }

    /// <summary>
    /// Same counting as IsOneBitStrip, but only cyan, magenta, yellow and black files are keyed, so
    /// spot or channel_N files never help reach the eight keys.
    /// </summary>
    public static bool IsOneBitCmykStrip(string[] filePaths)
    {
      var stripColors = new List<string>();
      if (filePaths != null)
      {
        foreach (string file in filePaths)
        {
          try
          {
            if (Is1BitStripCmykChannel(file))
            {
              string colors = Get1BitStripChannel(file);
              string ori = Get1BitStripOrientation(file);
              if (!stripColors.Contains(colors + ori))
              {
                stripColors.Add(colors + ori);
              }
            }
          }
          catch (Exception ex)
          {
            ex.LogException();
            return false;
          }
        }
      }
      return (stripColors.Count >= 8) && ((stripColors.Count % 2) == 0);
    }

    /// <summary>
    /// Keeps, in input order, the files whose orientation is "k" followed by the given digits: "0"
    /// selects _K0 files and "90" selects _K90 files, while _K00 or _K09 match neither. Files that
    /// are not one-bit names have an empty orientation and are dropped, so a plain .tif set gives
    /// an empty array.
    /// </summary>
    public static string[] GetOrientatedOneBitStrip(string[] filePaths, string orientation)
    {
      var result = new List<string>();
      foreach (string file in filePaths)
      {
        try
        {
          string quarorioFilePath = string.Format("k{0}", orientation);
          string inputFilePath = Get1BitStripOrientation(file);
          if (inputFilePath.ToLower() == quarorioFilePath)
          {
            result.Add(file);
          }
        }
        catch (Exception)
        {
        }
      }
      return result.ToArray();
    }

    /// <summary>
    /// Writes a MakeStrip request. Only the unrotated files set StripChannels and are written as
    /// FilePathName, FilePathName1, FilePathName2 and so on; rotated files go in a K90 element with
    /// the counter carried on, so with four unrotated files the K90 children are FilePathName4 to
    /// FilePathName7. A null filePathNames throws at its Length, while a null or empty
    /// rotFilePathNames just omits K90.
    /// </summary>
    public static string GetMakeStripXML(string id,                                         // id 
                                         string name,                                       // Name
                                         string proofControlDefinitionFilePath,             // ProofControlDefinitionFile
                                         string[] filePathNames,                            // FilePathName
                                         string[] rotFilePathNames,                         // FilePathName for rotated 
                                         string stripPath,                                  // Output.tif
                                         string stripType,                                  // StripType
                                         string measurementDeviceID,                        // MeasurementDeviceID
                                         string userDefined,                                // UserDefined
                                         string filePathNamePDF,                            // FilePathName for PDF strip
                                         string screening,                                  // Screening Params - only needed for PDF strip creation
                                         IList<IStripScreenInfo> screenings)      // Screening Params - only needed for PDF strip creation
    {
      var xtwStr = new XmlTextWriterString();
      xtwStr.WriteStartDocument();
      xtwStr.WriteStartElement("MakeStrip");
      xtwStr.WriteElementString("ID", id);
      xtwStr.WriteElementString("Name", name);
      xtwStr.WriteElementString("ProofControlDefinition", proofControlDefinitionFilePath);
      xtwStr.WriteElementString("StripChannels", filePathNames.Length.ToString());
      int i = 0;
      foreach (string fileName in filePathNames)
      {
        string id1 = (i <= 0) ? "" : i.ToString();
        xtwStr.WriteElementString("FilePathName" + id1, fileName);
        i++;
      }
      if (rotFilePathNames?.Length > 0)
      {
        xtwStr.WriteStartElement("K90");
        foreach (string fileName in rotFilePathNames)
        {
          string id1 = (i <= 0) ? "" : i.ToString();
          xtwStr.WriteElementString("FilePathName" + id1, fileName);
          i++;
        }
        xtwStr.WriteEndElement();
      }
      xtwStr.WriteElementString("StripPath", stripPath);
      xtwStr.WriteElementString("StripType", stripType);
      xtwStr.WriteElementString("MeasurementDeviceID", measurementDeviceID);
      xtwStr.WriteElementString("UserDefined", userDefined);
      xtwStr.WriteElementString("FilePathNamePdf", filePathNamePDF);
      xtwStr.WriteElementString("Screening", screening);
      // A Descreening element is written per entry only for a non-empty list; numbers use the
      // invariant culture, so a frequency of 150.5 is written "150.5" under any locale, and enums
      // are written by name.
      if (screenings != null && screenings.Count > 0)
      {
        xtwStr.WriteStartElement("ScreeningParameters");
        foreach (IStripScreenInfo screeningInfo in screenings)
        {
          xtwStr.WriteStartElement("Descreening");
          xtwStr.WriteElementString("ScreenFreq", screeningInfo.ScreenFreq.ToString(CultureInfo.InvariantCulture));
          xtwStr.WriteElementString("ScreenAngle", screeningInfo.ScreenAngle.ToString(CultureInfo.InvariantCulture));
          xtwStr.WriteElementString("FreqUnit", screeningInfo.FreqUnit.ToString());
          xtwStr.WriteElementString("ScreenType", screeningInfo.ScreenType.ToString());
          xtwStr.WriteElementString("ModeOfLastSearch", screeningInfo.ModeOfLastSearch.ToString());
          xtwStr.WriteElementString("ChannelType", screeningInfo.ChannelType.ToString());
          xtwStr.WriteElementString("ChannelName", screeningInfo.ChannelName);
          
          xtwStr.WriteEndElement();
        }
        xtwStr.WriteEndElement();
      }
      xtwStr.WriteEndElement();
      xtwStr.WriteEndDocument();

      xtwStr.Close();
      return xtwStr.GetXml();
    }

    /// <summary>
    /// Overload that writes an empty ContextID.
    /// </summary>
    public static string GetStripXML(string id,                                 // id 
                                     string name,                              // Name
                                     string proofControlDefinitionFilePath,     // ProofControlDefinitionFile
                                     string filePathName,                       // FilePathName
                                     string stripType,                          // StripType
                                     string measurementDeviceID,                // MeasurementDeviceID
                                     string userDefined,                        // UserDefined
                                     string filePathNamePdf,                    // FilePathName for PDF strip
                                     string screening,                          // Screening Params - only needed for PDF strip creation
                                     IList<IStripScreenInfo> screenings) // Screening Params - only needed for PDF strip creation
    {
      return GetStripXML(id,              
        name,             
        proofControlDefinitionFilePath,   
        filePathName,                       
        stripType,                          
        measurementDeviceID,                
        userDefined,                        
        filePathNamePdf,                    
        screening,                          
        screenings,                         
        string.Empty);                      // Globalization Context
    }

    /// <summary>
    /// Describes one stored strip inside a Strips root: a single FilePathName instead of the
    /// channel lists, plus ContextID, and the same optional ScreeningParameters block as
    /// GetMakeStripXML.
    /// </summary>
    public static string GetStripXML(string id,                                 // id 
                                     string name,                              // Name
                                     string proofControlDefinitionFilePath,     // ProofControlDefinitionFile
                                     string filePathName,                       // FilePathName
                                     string stripType,                          // StripType
                                     string measurementDeviceID,                // MeasurementDeviceID
                                     string userDefined,                        // UserDefined
                                     string filePathNamePdf,                    // FilePathName for PDF strip
                                     string screening,                          // Screening Params - only needed for PDF strip creation
                                     IList<IStripScreenInfo> screenings, // Screening Params - only needed for PDF strip creation
                                     string contextID)                          // Globalization Context
    {
      var xtwStr = new XmlTextWriterString();
      xtwStr.WriteStartDocument();
      xtwStr.WriteStartElement("Strips");
      xtwStr.WriteStartElement("Strip");
      xtwStr.WriteElementString("ID", id);
      xtwStr.WriteElementString("Name", name);
      xtwStr.WriteElementString("ProofControlDefinition", proofControlDefinitionFilePath);
      xtwStr.WriteElementString("UserDefined", userDefined);
      xtwStr.WriteElementString("FilePathName", filePathName);
      xtwStr.WriteElementString("StripType", stripType);
      xtwStr.WriteElementString("MeasurementDeviceID", measurementDeviceID);
      xtwStr.WriteElementString("FilePathNamePdf", filePathNamePdf);
      xtwStr.WriteElementString("Screening", screening);
      xtwStr.WriteElementString("ContextID", contextID);
      if (screenings != null && screenings.Count > 0)
      {
        xtwStr.WriteStartElement("ScreeningParameters");
        foreach (IStripScreenInfo screeningInfo in screenings)
        {
          xtwStr.WriteStartElement("Descreening");
          xtwStr.WriteElementString("ScreenFreq", screeningInfo.ScreenFreq.ToString(CultureInfo.InvariantCulture));
          xtwStr.WriteElementString("ScreenAngle", screeningInfo.ScreenAngle.ToString(CultureInfo.InvariantCulture));
          xtwStr.WriteElementString("FreqUnit", screeningInfo.FreqUnit.ToString());
          xtwStr.WriteElementString("ScreenType", screeningInfo.ScreenType.ToString());
          xtwStr.WriteElementString("ModeOfLastSearch", screeningInfo.ModeOfLastSearch.ToString());
          xtwStr.WriteElementString("ChannelType", screeningInfo.ChannelType.ToString());
          xtwStr.WriteElementString("ChannelName", screeningInfo.ChannelName);

          xtwStr.WriteEndElement();
        }
        xtwStr.WriteEndElement();
      }
      xtwStr.WriteEndElement();
      xtwStr.WriteEndElement();
      xtwStr.WriteEndDocument();

      xtwStr.Close();
      return xtwStr.GetXml();
    }

    /// <summary>
    /// Returns the suite's app-data folder plus "\Strips\", creating it if missing; CreateDirectory
    /// does nothing when it already exists. The trailing backslash lets callers append a file name
    /// directly, as GetStripName does.
    /// </summary>
    public static string GetStripPath()
    {
      string appData = SoftwareSuiteEnvironment.GetAppDataPathForSuite() + "\\Strips\\";
      Directory.CreateDirectory(appData);
      return appData;
    }

    /// <summary>
    /// Same as GetStripPath, for the Templates folder.
    /// </summary>
    public static string GetTemplatesPath()
    {
      string proofTemplates = SoftwareSuiteEnvironment.GetAppDataPathForSuite() + "\\Templates\\";
      Directory.CreateDirectory(proofTemplates);
      return proofTemplates;
    }

    /// <summary>
    /// Picks a strip name not yet used in the strips folder. A one-bit file is probed by its
    /// channel file name, a single .tif by name plus .quarorio. For "D:\in\Job_ch_Cyan_K90.tif" the
    /// base is "Job_" and the probe is "Job_ch_cyan_k90.tif"; if that exists the result is "Job_0",
    /// then "Job_1" and so on. With keepTheName the bare base is returned even when taken.
    /// </summary>
    public static string GetStripName(string filePath, bool keepTheName = false)
    {
      string name;
      int index;
      if (Is1BitStripChannel(filePath))
      {
        name = Path.GetFileName(Get1BitStripFilename(filePath));
        // The prefix is cut back to "Job_" because the probe below adds "ch_" again; without this
        // it would look for "Job_ch_ch_cyan_k90.tif".
        if (name.EndsWith("ch_"))
        {
          name = name.Remove(name.Length - 3);
        }

        string clr = Get1BitStripChannel(filePath);
        string ori = Get1BitStripOrientation(filePath);
        index = GetNextFileNum(GetStripPath() + name, "ch_" + clr + "_" + ori + ".tif");
      }
      else
      {
        name = GetTifStripName(filePath);
        index = GetNextFileNum(GetStripPath() + name, ".quarorio");
      }

      // For a .tif input whose name before the dot ends in "ch_", such as "Job_ch_.tif", the
      // trailing "ch_" is cut here, after the free-number search has run on the uncut name.
      if (name.EndsWith("ch_"))
      {
        name = name.Remove(name.Length - 3);
      }


      if ((index == -1) || keepTheName)
      {
        return name;
      }
      return name + index;
    }

    /// <summary>
    /// Keeps the text after the last backslash, up to its first dot: "C:\in\my.strip.tif" gives
    /// "my". The system's own separator counts too ("/in/my.tif" gives "my" under Mono).
    /// </summary>
    private static string GetTifStripName(string origFilePathName)
    {
      string importedName = Path.GetFileName(origFilePathName);
      int pos = importedName.IndexOf("\\");
      while (pos != -1)
      {
        importedName = importedName.Remove(0, pos + 1);
        pos = importedName.IndexOf("\\");
      }
      pos = importedName.IndexOf(".");
      if (pos != -1)
      {
        importedName = importedName.Substring(0, pos);
      }
      return importedName;
    }

    /// <summary>
    /// Returns -1 when fileName plus extention is free, otherwise the first free suffix from 0. If
    /// Job.quarorio and Job0.quarorio exist, it returns 1.
    /// </summary>
    private static int GetNextFileNum(string fileName, string extention)
    {
      int i = -1;
      string tryFileName = fileName + extention;
      // The loop has no upper limit; it stops at the first name that does not exist.
      while (File.Exists(tryFileName))
      {
        i++;
        tryFileName = fileName + i + extention;
      }
      return i;
    }      
  }
}
