/*
 * Records a checksum of each stored workflow XML and hotfolder XML, keyed by ID, so two points in
 * time can be compared. A snapshot is built either from the database or from the XML that
 * GetXmlForCom produces, which lets a caller hold it as a string between calls and hand it back.
 * GetChangedWorkflowIds and GetChangedHotfolderIds report IDs that are new or whose checksum
 * differs; IDs present only in the earlier snapshot are never reported.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Xml;
using QUARORIO.Db;
using QUARORIO.Tools;
using QUARORIO.Tools.XML;

namespace QUARORIO.Workflow
{
  internal class WorkflowRefreshStapshot
  {
    #region Fields

    /// <summary>
    /// Element names of the string format: the root holds WorkflowChecksums and HotfolderChecksums,
    /// each a list of Entry elements with Id and Checksum children; GetXmlForCom and the string
    /// constructor must agree on them.
    /// </summary>
    private const string _comXmlRoot = nameof(WorkflowRefreshStapshot);
    private const string _comXmlWorkflowChecksums = "WorkflowChecksums";
    private const string _comXmlHotfolderChecksums = "HotfolderChecksums";
    private const string _comXmlEntry = "Entry";
    private const string _comXmlId = "Id";
    private const string _comXmlChecksum = "Checksum";

    private readonly IDictionary<Guid, string> _workflowChecksums;
    private readonly IDictionary<Guid, string> _hotfolderChecksums;

    #endregion

    #region Constructors

    public WorkflowRefreshStapshot(IDbReadonly selector)
    {
      _workflowChecksums = LoadWorkflowChecksums(selector);
      _hotfolderChecksums = LoadHotfolderChecksums(selector);
    }

    /// <summary>
    /// Null or empty input gives an empty snapshot, so every current ID later counts as changed.
    /// Parse errors escape the constructor; the finally block only turns a missing section into an
    /// empty dictionary.
    /// </summary>
    public WorkflowRefreshStapshot(string xmlFromCom)
    {
      try
      {
        if (!string.IsNullOrEmpty(xmlFromCom))
        {
          // optimized loading of xml (it is fast, but has only a very limited api)
          using (var reader = new StringReader(xmlFromCom))
          using (var xmlReader = XmlReader.Create(reader))
          {
            while (xmlReader.Read())
            {
              if (xmlReader.NodeType == XmlNodeType.Element)
              {
                // Only elements inside the expected root are read; any other top-level element is
                // skipped whole. If a section appears twice, the later one replaces the earlier.
                if (xmlReader.Name == _comXmlRoot)
                {
                  while (xmlReader.Read())
                  {
                    if (xmlReader.NodeType == XmlNodeType.Element)
                    {
                      // ReadSubtree hands the section to LoadDictionaryFromXml, which disposes it
                      // and leaves this reader on the section's end tag, so the next Read
                      // continues with the following sibling.
                      if (xmlReader.Name == _comXmlWorkflowChecksums)
                        _workflowChecksums = LoadDictionaryFromXml(xmlReader.ReadSubtree());
                      else if (xmlReader.Name == _comXmlHotfolderChecksums)
                        _hotfolderChecksums = LoadDictionaryFromXml(xmlReader.ReadSubtree());
                      else
                        xmlReader.Skip();
                    }
                  }
                }
                else
                {
                  xmlReader.Skip();
                }
              }
            }
          }
        }
      }
      finally
      {
        if(_workflowChecksums == null)
          _workflowChecksums = new Dictionary<Guid, string>();

        if(_hotfolderChecksums == null)
          _hotfolderChecksums = new Dictionary<Guid, string>();
      }
    }

    #endregion

    #region Methods

    public string GetXmlForCom()
    {
      var writer = new XmlTextWriterString();
      writer.WriteStartDocument();
      writer.WriteStartElement(_comXmlRoot);
      WriteDictionaryToXml(writer, _comXmlWorkflowChecksums, _workflowChecksums);
      WriteDictionaryToXml(writer, _comXmlHotfolderChecksums, _hotfolderChecksums);
      writer.WriteEndElement();
      writer.WriteEndDocument();
      writer.Close();
      var xml = writer.GetXml();
      return xml;
    }

    public static IList<Guid> GetChangedWorkflowIds(WorkflowRefreshStapshot start, WorkflowRefreshStapshot current)
    {
      // A null start is treated as empty, so every ID in current is returned; current itself is
      // dereferenced and must not be null.
      return GetChangedIds(start?._workflowChecksums ?? new Dictionary<Guid, string>(), current._workflowChecksums);
    }

    public static IList<Guid> GetChangedHotfolderIds(WorkflowRefreshStapshot start, WorkflowRefreshStapshot current)
    {
      return GetChangedIds(start?._hotfolderChecksums ?? new Dictionary<Guid, string>(), current._hotfolderChecksums);
    }

    #endregion

    #region Private Methods

    private static IDictionary<Guid, string> LoadWorkflowChecksums(IDbReadonly selector)
    {
      var workflows = new QUARORIOTable("Workflow");
      workflows.AddStringColumn("ID");
      workflows.AddStringColumn("WorkflowXml");
      workflows.AddSortingColumn(string.Empty);

      IDictionary<Guid, string> result = null;
      selector.Select(workflows, delegate(System.Data.Common.DbDataReader source)
      {
        int indexId = source.GetOrdinal("ID");
        int indexXml = source.GetOrdinal("WorkflowXml");
        result = new Dictionary<Guid, string>();
        while (source.Read())
        {
          var id = source.GetGuid(indexId);
          // NULL XML is hashed as an empty string, so the row is still recorded; Dictionary.Add
          // throws if the same ID is read twice.
          var xmlString = source.IsDBNull(indexXml) ? string.Empty : source.GetString(indexXml);
          var checksum = HashTool.GetHashChecksum(xmlString);
          result.Add(id, checksum);
        }
        return true;
      });

      return result;
    }

    private static void WriteDictionaryToXml(XmlTextWriterString writer, string contentName, IDictionary<Guid, string> content)
    {
      writer.WriteStartElement(contentName);
      foreach (var workflowChecksum in content)
      {
        writer.WriteStartElement(_comXmlEntry);
        writer.WriteElementString(_comXmlId, workflowChecksum.Key.ToString());
        writer.WriteElementString(_comXmlChecksum, workflowChecksum.Value);
        writer.WriteEndElement();
      }
      writer.WriteEndElement();
    }

    private static IDictionary<Guid, string> LoadDictionaryFromXml(XmlReader reader)
    {
      var result = new Dictionary<Guid, string>();
      using (reader)
      {
        // The first Read puts the subtree reader on the section element, then ReadToDescendant
        // jumps to the first Entry; with no Entry the loop just reads on to EOF.
        reader.Read(); // We are ok.
        reader.ReadToDescendant(_comXmlEntry);
        while (!reader.EOF)
        {
          if (reader.NodeType == XmlNodeType.Element)
          {
            if (reader.Name == _comXmlEntry)
            {
              Guid id;
              string checksum;
              // Entries without a usable Id or Checksum are dropped instead of failing the load; a
              // repeated Id makes Dictionary.Add throw.
              if (LoadEntryFromXml(reader.ReadSubtree(), out id, out checksum))
                result.Add(id, checksum);
            }
            else
              reader.Skip();
          }
          else
            reader.Read();
        }
      }
      return result;
    }

    private static bool LoadEntryFromXml(XmlReader reader, out Guid id, out string checksum)
    {
      id = Guid.Empty;
      checksum= null;
      using (reader)
      {
        // The first Read lands on Entry, the second on its first child node.
        reader.Read(); // We are ok.
        reader.Read(); // skip element
        while(!reader.EOF)
        {
          bool processed = false;
          if (reader.NodeType == XmlNodeType.Element)
          {
            if (reader.Name == _comXmlId)
            {
              // ReadElementContentAsString already moves past the element, so setting processed
              // stops the extra Read below from skipping a sibling. A malformed Id makes the Guid
              // constructor throw.
              id = new Guid(reader.ReadElementContentAsString());
              processed = true;
            }
            else if (reader.Name == _comXmlChecksum)
            {
              checksum = reader.ReadElementContentAsString();
              processed = true;
            }
            else 
            {
              reader.Skip();
              processed = true;
            }
          }

          if (!processed)
            reader.Read();
        }
      }
      // An entry counts only when an Id other than Guid.Empty and a non-empty Checksum were both
      // read.
      return id != Guid.Empty && !string.IsNullOrEmpty(checksum);
    }

    private static IDictionary<Guid, string> LoadHotfolderChecksums(IDbReadonly selector)
    {
      // Same loading as LoadWorkflowChecksums, over the Hotfolder table and its HotfolderXml
      // column, with no sorting column set.
      var hotfolders = new QUARORIOTable("Hotfolder");
      hotfolders.AddStringColumn("ID");
      hotfolders.AddStringColumn("HotfolderXml");

      IDictionary<Guid, string> result = null;
      selector.Select(hotfolders, delegate (System.Data.Common.DbDataReader source)
      {
        int indexId = source.GetOrdinal("ID");
        int indexXml = source.GetOrdinal("HotfolderXml");
        result = new Dictionary<Guid, string>();
        while (source.Read())
        {
          var id = source.GetGuid(indexId);
          var xmlString = source.IsDBNull(indexXml) ? string.Empty : source.GetString(indexXml);
          var checksum = HashTool.GetHashChecksum(xmlString);
          result.Add(id, checksum);
        }
        return true;
      });

      return result;
    }

    private static IList<Guid> GetChangedIds(IDictionary<Guid, string> start, IDictionary<Guid, string> current)
    {
      List<Guid> ids = new List<Guid>();
      foreach (var currentEntry in current)
      {
        string workflowChecksum;
        // Example: start {A: x, B: y} and current {A: x, B: z, C: w} give [B, C]; A is unchanged,
        // and an ID found only in start would not appear.
        if (!start.TryGetValue(currentEntry.Key, out workflowChecksum) || workflowChecksum != currentEntry.Value)
        {
          ids.Add(currentEntry.Key);
        }
      }
      return ids;
    }

    #endregion
  }
}
