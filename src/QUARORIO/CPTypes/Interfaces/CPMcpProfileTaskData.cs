/*
 * Holds the parameters of a profile calculation task and derives file paths and spot color work
 * items from them. CPMcpProfileTaskData splits the XML in cxfData into one
 * SpotColorDbCalculateData per direct child of the root element, and caches that list on the first
 * successful call. Each item's file names are built from a hash the caller passes in and the
 * item's position. MxnProfileResult wraps a task data object and that hash. Its success
 * constructor fetches the spot list, and it exposes the output file name and folder through
 * GetFileName and TaskPath.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using System.Xml;
using System.Xml.Serialization;
using QUARORIO.CPTypes.Job;
using QUARORIO.Util;
using QUARORIO.Util.Cairo;

namespace QUARORIO.CPTypes.Interfaces
{
  public class CPMcpProfileTaskData
  {
    public Guid imageId;
    public Guid projectId;
	public List<string> colorNames;
    public string outputGamut;
    /// <summary>
    /// Stored as an int, not as the enum, so GetFileName can look it up in its int-keyed table;
    /// values outside that table still produce a name, ending in "UnknownProofType".
    /// </summary>
    public int proofType = (int) PrintModeType.ColorProof;
    public bool forPreview;
    public bool useNextGenProfiles = true;
    public bool paperTintSimulation;
    public bool preserveColorOrder;
    public string creationMeatadata = string.Empty;
    public string jobTempFolderRoot;
    public CxfData cxfData = new CxfData(Guid.Empty, string.Empty, false);
    public InkConfigs inkConfigs = null;
    /// <summary>
    /// Filled only by GetSpotColorDbCalculateData and not copied by the copy constructor, so a copy
    /// rebuilds its own list.
    /// </summary>
    private List<SpotColorDbCalculateData> _spotData;
    public CPMcpProfileTaskData() {}

    /// <summary>
    /// Shallow copy: colorNames, cxfData and inkConfigs end up referencing the same objects as the
    /// source.
    /// </summary>
    public CPMcpProfileTaskData(CPMcpProfileTaskData data)
    {
      this.projectId = data.projectId;
      this.colorNames = data.colorNames;
      this.outputGamut = data.outputGamut;
      this.imageId = data.imageId;
      this.forPreview = data.forPreview;
      this.useNextGenProfiles = data.useNextGenProfiles;
      this.paperTintSimulation = data.paperTintSimulation;
      this.preserveColorOrder = data.preserveColorOrder;
      this.creationMeatadata = data.creationMeatadata;
      this.jobTempFolderRoot = data.jobTempFolderRoot;
      this.cxfData = data.cxfData;
      this.proofType = data.proofType;
      this.inkConfigs = data.inkConfigs;
    }

   

    /// <summary>
    /// A cached list is returned without looking at hash, so a later call with a different hash
    /// still gets the file names from the first call. A null result is not cached, so empty or
    /// unparsable CxF data is checked again on every call.
    /// </summary>
    public List<SpotColorDbCalculateData> GetSpotColorDbCalculateData(int hash)
    {
       if (_spotData != null ) return _spotData;
      if (string.IsNullOrEmpty(this.cxfData.Data))
        return null;

      List<string> spotItemNames = new List<string>();
      try
      {
        XmlDocument doc = new XmlDocument();
        // Clearing the resolver stops LoadXml from fetching external resources such as DTDs or
        // external entities.
        doc.XmlResolver = null;
        doc.LoadXml(this.cxfData.Data);
        // Each direct child node of the root, including any comment nodes, becomes one entry
        // holding its own outer XML.
        foreach (XmlNode node in doc.DocumentElement.ChildNodes)
        {
          spotItemNames.Add(node.OuterXml);
        }
      }
      catch (Exception)
      {
        // Any parse error is treated like having no spot items, so the method returns null instead
        // of throwing.
        spotItemNames = null;
      }
      if (spotItemNames == null || spotItemNames.Count == 0)
        return null;
      _spotData = new List<SpotColorDbCalculateData>();
      // The index feeds the names: with hash 42, item 0 gets "42_0.cxf", "42_0.xml" and the name
      // "OpenColor Cxf Set 0".
      for (int i = 0; i < spotItemNames.Count; i++)
      {
        SpotColorDbCalculateData scdbData = new SpotColorDbCalculateData(spotItemNames[i], hash, i);
        scdbData.Target.ProjectId = this.projectId;
        scdbData.Target.GamutFile = this.outputGamut;
        _spotData.Add(scdbData);
      }
      return _spotData;
    }

    public string taskHash {
      // Derived from imageId alone; it matches the hash given to GetFileName only if the caller
      // passes the same value.
      get { return imageId.GetHashCode().ToString(); }
    }

    /// <summary>
    /// Each name is followed by a line break, so two names give "A\r\nB\r\n" on Windows; a null
    /// list gives an empty string.
    /// </summary>
    public string ColorString
    {
      get
      {
        if (this.colorNames == null)
          return string.Empty;

       StringBuilder result = new StringBuilder();
       for (int i = 0; i < colorNames.Count; i++)
        {
          result.AppendLine(colorNames[i]);
        }
       return result.ToString();
       
      }
    }

    /// <summary>
    /// With hash 42, ColorProof and forPreview true, the result is TaskPath plus
    /// "mcppreview42preview.mxn"; with forPreview false it is "mcppreview42.mxn". The prefix is the
    /// temp prefix in both cases.
    /// </summary>
    public string GetFileName(int hashCode)
    {
     Dictionary<int,string> ext = new Dictionary<int, string>
            {
                {(int) PrintModeType.DotProof, forPreview ? "preview.mxd" : ".mxd"},
                {(int) PrintModeType.ColorProof, forPreview ? "preview.mxn" : ".mxn"}            
            };
      string outputExt = ext.ContainsKey(this.proofType) ? ext[this.proofType] : "UnknownProofType";

      string fileName = string.Format("{0}{1}{2}",
                                      MxnProfileResult.TempProfileNamePrefixConstStr,
                                      hashCode, (outputExt));
      return Path.Combine(
        TaskPath, fileName);

    }

    /// <summary>
    /// Path.Combine throws when jobTempFolderRoot is null, so the folder root must be set before
    /// any file name is built.
    /// </summary>
    public string TaskPath
    {
      get { return Path.Combine(jobTempFolderRoot, imageId.ToString()); }
    }
  }

  /// <summary>
  /// XmlSerializer writes only name, creationParameters, source and target; the fields marked
  /// XmlIgnore stay in memory only.
  /// </summary>
  [XmlRoot("spotColorDbCalculateData")]
  public class SpotColorDbCalculateData
  {
    public class SourceType
    {
      [XmlElement(ElementName = "measurement")]
      public string CxfFile;
    }

    public class TargetType
    {
      [XmlElement(ElementName = "project")]
      public Guid ProjectId;
      [XmlElement(ElementName = "gamutFile")]
      public string GamutFile;

    }
    public static readonly Guid JobCxfSpotColorGuid = new Guid("09EF7F0A-85CA-46D9-BBFC-3F08301AF5ED");
    public const string JobCxfSpotColorName = "OpenColor Cxf";
    public const string JobCxfSpotItemName = "OpenColor Cxf";
    public const string JobCxfSpotColorSetName = "OpenColor Cxf Set";
    
    [XmlElement(ElementName = "name")]
    public string Name;
    [XmlElement(ElementName = "creationParameters")]
    public string CreationParameters;

    [XmlIgnore]
    public int Index;
    [XmlIgnore]
    public string CxfData;
    [XmlIgnore]
    public string SpotColorXmlFile;
    [XmlIgnore]
    public string SpotItemName;
    
    [XmlElement(ElementName = "source")]
    public SourceType Source = new SourceType();
    [XmlElement(ElementName = "target")]
    public TargetType Target = new TargetType();
 
    public SpotColorDbCalculateData() { }
    public SpotColorDbCalculateData(string cxfData, int hashCode, int index)
    {
        // Uses the same hash_index stem as SpotColorXmlFile, so the two files of one item can be
        // paired up by name. CreationParameters is left null.
        Source.CxfFile = hashCode + "_" + index + ".cxf";
     
        Name = JobCxfSpotColorSetName + " " + index;
        SpotItemName = JobCxfSpotItemName + " " + index;
      
      SpotColorXmlFile = hashCode + "_" + index + ".xml";
      Index = index;
      this.CxfData = cxfData;
    }

    [XmlIgnore]
    public string SpotColorDb3File {
      get
      {
        return Name + ".db3";
      }
    }
  }

  public class MxnProfileResult : QuarorioResult.QuarorioResult
  {
    private readonly CPMcpProfileTaskData _data;
    private readonly int _hashCode;
    public readonly List<SpotColorDbCalculateData> SpotData;
    public readonly DateTime LastChangeDate;
    public bool HasCxFError;
    public const string FullProfileNamePrefixConstStr = "mcp";
    public const string FullProfileNameSuffixConstStr = ".mxn";
    public const string FullProfileNameMxdSuffixConstStr = ".mxd";
    
    public const string TempProfileNamePrefixConstStr = "mcppreview";
    public const string TempProfileNameSuffixConstStr = "preview.mxn";
    public const string TempProfileNameMxdSuffixConstStr = "preview.mxd";
    
    /// <summary>
    /// SpotData stays null when the task has no usable CxF data, which is what makes HasCxfData
    /// false.
    /// </summary>
    public MxnProfileResult(CPMcpProfileTaskData data, int hashCode, DateTime lastChange):
      base(QuarorioResult.QuarorioResultCategory.Success, QuarorioResult.QuarorioResultType.Success)
    {
        _data = data;
      _hashCode = hashCode;
      SpotData = _data.GetSpotColorDbCalculateData(hashCode);
      LastChangeDate = lastChange;
      HasCxFError = false;
    }

    /// <summary>
    /// Only the message is set and _data stays null, so the data-backed properties below throw
    /// NullReferenceException on such a result.
    /// </summary>
    public MxnProfileResult(string message):
      base(QuarorioResult.QuarorioResultCategory.Error, QuarorioResult.QuarorioResultType.Custom)
    {
      this.UserMessage = message;
    }

    /// <summary>
    /// Keeps the data and the hash but never builds SpotData, so HasCxFError is true while
    /// HasCxfData is false.
    /// </summary>
    public MxnProfileResult(CPMcpProfileTaskData data, int hashCode, DateTime lastChange, string cxfErrorMessage):
      base(QuarorioResult.QuarorioResultCategory.Error, QuarorioResult.QuarorioResultType.Custom)
    {
      _data = data;
      _hashCode = hashCode;
      LastChangeDate = lastChange;
      this.UserMessage = cxfErrorMessage;     
      HasCxFError = true;
    }

    /// <summary>
    /// Like the message constructor, this leaves _data null, so the data-backed properties cannot
    /// be read.
    /// </summary>
    public MxnProfileResult():
      base(QuarorioResult.QuarorioResultCategory.Success, QuarorioResult.QuarorioResultType.Success)
    {
    }
        
    public List<string> ColorNames {
      get
      {
        return _data.colorNames;
      }
    }

    public bool ForPreview
    {
      get
      {
        return _data.forPreview;
      }
    }

    public string FileName
    {
      get
      {
        return _data.GetFileName(_hashCode);
      }
    }

    public string Path
    {
      get
      {
        return _data.TaskPath;
      }
    }

    public bool IsUseNextGenProfiles
    {
      get { return _data.useNextGenProfiles; }
    }

    public bool HasCxfData
    {
      get
      {
        return this.SpotData != null;
      }
    }
  }  


  #region OpenColorConnection

  public class OpenColorConnectionDefaults
  {
    public const string SimulationPath = @"http://test:8080";
    public const string DefaultPath = @"localhost";
  }

  #endregion //OpenColorConnection
}
