/*
 * Keeps an in-memory list of chart entries that are read from and written back to an XML chart
 * file, whose name is turned into an absolute path by a path translator. Loading appends the
 * parsed entries to the list rather than replacing it, so a caller that wants only the file's
 * contents clears the list first, as strip deletion does. Deleting strips reloads the file,
 * removes the matching entries and their template files outside the templates folder, and then
 * saves. Saving an empty list deletes the file instead.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Xml;
using BasicTools.Logging;
using QUARORIO.CPTypes.CustomStrip4PrinterMeasureDevice;
using QUARORIO.Util.Interfaces;

namespace QUARORIO.CPTypes.ChartData;

public class ChartDataBase
{
    public List<ChartDataXMLEntry> Entries => _entries;
    
    private readonly List<ChartDataXMLEntry> _entries = new List<ChartDataXMLEntry>();

    /// <summary>
    /// Linear scan that stops at the first entry whose DatabaseID matches; returns null when no
    /// entry matches.
    /// </summary>
    public ChartDataXMLEntry GetByDatabaseId(Guid databaseId)
    {
        ChartDataXMLEntry entry = null;
        for (var i = 0; i < _entries.Count && entry == null; i++)
            if (_entries[i].DatabaseID.CompareTo(databaseId) == 0)
                entry = _entries[i];

        return entry;
    }

    public bool DeleteStrips(List<Guid> stripDatabaseIDs, IPathTranslate pathTranslate, string chartDataFileName)
    {
        // The copy lets the in-memory entries be restored when the file is missing, so they are
        // still filtered and saved.
        var heldEntries = new List<ChartDataXMLEntry>(_entries);
        _entries.Clear();
        if (!Load(pathTranslate, chartDataFileName))
        {
            Logging.LogMessage($"internal message chart file '{chartDataFileName}' not exist");
            _entries.AddRange(heldEntries);
        }

        // Walks backwards so that RemoveAt does not shift entries that are not yet checked.
        for (var i = _entries.Count - 1; i >= 0; i--)
            if (stripDatabaseIDs.Contains(_entries[i].DatabaseID))
            {
                var pathtype = PathType.FileSystem;
                var destPath = string.Empty;
                pathTranslate.TranslateToAbsolutePath("*FileSystem*" + @"\" + _entries[i].Template, ref destPath,
                    ref pathtype);

                //If template does not exist in templates folder then delete it
                try
                {
                    // Templates under a Templates folder are kept; only template files elsewhere
                    // are deleted.
                    if (!destPath.Contains("\\Templates\\")) File.Delete(destPath);
                }
                // this may happen if data base is accessed by multiple computers/users
                catch (UnauthorizedAccessException)
                {
                }

                // The entry is removed even when access rights stopped its template file from
                // being deleted.
                _entries.RemoveAt(i);
            }

        return Save(pathTranslate, chartDataFileName);
    }

    /// <summary>
    /// This method fills the current chart data base with data from XmlDocument.
    /// </summary>
    /// <param name="doc">Xml document containing chart data base.</param>
    public void Load(XmlDocument doc)
    {
        foreach (XmlElement xmlElement in doc.SelectNodes("//chart"))
        {
            if (xmlElement == null) continue;

            var entry = ChartDataXMLEntry.CreateFromXMLElement(xmlElement);
            if (entry != null)
            {
                // An entry without an ID gets the list count at that moment, e.g. 2 when two
                // entries are already loaded.
                if (!entry.ID.HasValue) entry.ID = _entries.Count;

                _entries.Add(entry);
            }
        }
    }

    public bool Load(IPathTranslate pathTranslate, string chartDataFileName)
    {
        var pathtype = PathType.FileSystem;
        var destPath = string.Empty;
        pathTranslate.TranslateToAbsolutePath("*FileSystem*" + @"\" + chartDataFileName, ref destPath, ref pathtype);
        return Load(destPath);
    }

    public bool Load(string filePathName)
    {
        if (!File.Exists(filePathName)) return false;
        var xmlDoc = new XmlDocument();
        xmlDoc.Load(filePathName);
        Load(xmlDoc);
        return true;
    }

    public bool Save(IPathTranslate pathTranslate, string chartDataFileName)
    {
        var pathtype = PathType.FileSystem;
        var destPath = string.Empty;
        pathTranslate.TranslateToAbsolutePath("*FileSystem*" + @"\" + chartDataFileName, ref destPath, ref pathtype);
        // With no entries the file is deleted and false is returned, so DeleteStrips reports false
        // when it removes every entry.
        if (_entries.Count == 0)
        {
            try
            {
                File.Delete(destPath);
            }
            catch (Exception e)
            {
                Logging.LogException(e);
            }

            return false;
        }

        var doc = new XmlDocument();
        doc.CreateXmlDeclaration("1.0", "UTF-8", "yes");
        doc.AppendChild(doc.CreateElement("ChartInfo"));
        foreach (var e in _entries) ChartDataXMLEntry.Add2XMLElement(doc.DocumentElement, e);

        doc.PreserveWhitespace = true;
        doc.Save(destPath);
        return true;
    }

    public void AddEntryAssignNewID(ChartDataXMLEntry theNewChartDataXMLEntry)
    {
        if (theNewChartDataXMLEntry != null)
        {
            // Starts at the count, then moves past every existing ID it reaches, e.g. IDs 0 and 5
            // give a start of 2, then 6.
            theNewChartDataXMLEntry.ID = _entries.Count;
            foreach (var e in _entries)
                if (e.ID >= theNewChartDataXMLEntry.ID)
                    theNewChartDataXMLEntry.ID = e.ID + 1;

            _entries.Add(theNewChartDataXMLEntry);
        }
    }
}
