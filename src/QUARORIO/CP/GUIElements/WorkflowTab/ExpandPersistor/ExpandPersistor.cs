/*
 * Remembers, per hotfolder ID, whether that hotfolder is expanded, and persists these flags as an
 * XML file in the parent folder of the application's per-user data path. MarkHotfolder and
 * GetExpandState read and write an in-memory dictionary, which is also the lock object for every
 * member that touches it. Load merges the file into the dictionary and Save rewrites the file from
 * it. Because Load only adds IDs not yet present, a state marked before Load wins over the stored
 * one.
 */
using System;
using System.Collections.Generic;
namespace QUARORIO.CP.GUIElements.WorkflowTab.ExpandPersistor
{
    class ExpandPersistor
    {
        const string FILENAME = "WorkFlowOverviewHFExpandStates.xml";

        Dictionary<Guid, bool> _hFIds2Expand = new Dictionary<Guid, bool>();

        bool IsExpanded(Guid id)
        {
            lock (_hFIds2Expand)
            {
                if (_hFIds2Expand.ContainsKey(id))
                    return true;
                else
                    return false;
            }
        }

        public void MarkHotfolder(Guid id, bool Expanded)
        {
            // The empty GUID is never stored, and Load skips it too, so GetExpandState always
            // yields null for it.
            if (id == Guid.Empty)
                return;

            lock (_hFIds2Expand)
            {
                if (_hFIds2Expand.ContainsKey(id))
                    _hFIds2Expand[id] = Expanded;
                else
                    _hFIds2Expand.Add(id, Expanded);
            }
        }

        public bool? GetExpandState(Guid id)
        {
            // Null tells the caller that no state is known for this ID.
            bool? hfState = null;

            lock (_hFIds2Expand)
            {
                //restore state only if we have it in the dictionary
                bool state;
                if (_hFIds2Expand.TryGetValue(id, out state))
                    hfState = state;

                return hfState;
            }
        }

        static string GetFileName()
        {
            // UserAppDataPath ends in a version folder, so taking its parent keeps one file for
            // all versions of the application.
            System.IO.DirectoryInfo di = System.IO.Directory.GetParent(System.Windows.Forms.Application.UserAppDataPath);
            string fileName = System.IO.Path.Combine(di.FullName, FILENAME);
            return fileName;
        }

        public void Save()
        {
            lock (_hFIds2Expand)
            {
                // With nothing marked, the existing file is left as it is rather than overwritten
                // with an empty list.
                if (_hFIds2Expand.Count == 0)
                    return;

                string fileName = GetFileName();

                System.Xml.XmlDocument doc = new System.Xml.XmlDocument();
                System.Xml.XmlElement idsElement = doc.CreateElement("Hotfolders");
                doc.AppendChild(idsElement);

                foreach (KeyValuePair<Guid, bool> kvp in _hFIds2Expand)
                {
                    System.Xml.XmlElement idElement = doc.CreateElement("Hotfolder");
                    idsElement.AppendChild(idElement);
                    // Each Hotfolder element under the Hotfolders root gets exactly the two
                    // attributes Load reads back; bool.ToString writes True or False, which
                    // Convert.ToBoolean accepts.
                    idElement.SetAttribute("ID", kvp.Key.ToString());
                    idElement.SetAttribute("Expand", kvp.Value.ToString());
                }
                doc.Save(fileName);

            }
        }

        public void Load()
        {
            lock (_hFIds2Expand)
            {
                string fileName = GetFileName();
                if (!System.IO.File.Exists(fileName))
                    return;

                System.Xml.XmlDocument doc = new System.Xml.XmlDocument();
                // A null resolver stops loading from fetching external resources such as DTDs.
                doc.XmlResolver = null;
                // If the file can't be parsed at all, the outer catch deletes it, so the next Save
                // starts a fresh file.
                try
                {
                    doc.Load(fileName);
                    using (System.Xml.XmlNodeList nodes = doc.SelectNodes("//Hotfolder"))
                    {
                        foreach (System.Xml.XmlNode node in nodes)
                        {
                            try
                            {
                                System.Xml.XmlElement ele = node as System.Xml.XmlElement;

                                if (ele != null)
                                {
                                    // A malformed ID or Expand value throws here, and the inner
                                    // catch skips only that entry.
                                    Guid id = new Guid(ele.GetAttribute("ID"));
                                    bool state = Convert.ToBoolean(ele.GetAttribute("Expand"));

                                    if (id != Guid.Empty && !_hFIds2Expand.ContainsKey(id))
                                        _hFIds2Expand.Add(id, state);
                                }
                            }
                            catch (Exception) { }//invalid format, ignore current entry
                        }
                    }
                }
                catch (Exception)
                {
                    //invalid file format -> delete
                    System.IO.File.Delete(fileName);
                    return;
                }
            }
        }

    }
}
