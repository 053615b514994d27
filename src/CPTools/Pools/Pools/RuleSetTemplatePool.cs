/*
 * Loads every *.xml file of the RuleSetTemplates folder under the application base directory once,
 * at construction, and maps each accepted template to its file. New templates are saved under a
 * fresh Guid file name, updates write back to the mapped file, and deletes remove both the file
 * and the entry. Finding a template's file relies on the dictionary's equality for
 * RuleSetTemplate.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using BasicTools.Logging;
using QUARORIO.CP.Standard;
using QUARORIO.CPTypes.System;

namespace CPTools.Pools.Pools
{
    /// <summary>
    /// The rule set templates of proof control standards, one XML file each in the RuleSetTemplates
    /// folder beside the program. Each template keeps the file it came from, so a renamed template
    /// is written back to the same file.
    /// </summary>
    public class RuleSetTemplatePool : IRuleSetTemplatePool
    {
        private const string FolderName = "RuleSetTemplates";
        private const string FilePattern = "*.xml";

        private readonly string _folder;
        private readonly Dictionary<RuleSetTemplate, string> _files = new Dictionary<RuleSetTemplate, string>();

        public RuleSetTemplatePool()
        {
            _folder = Path.Combine(System.AppDomain.CurrentDomain.BaseDirectory, FolderName);
            // A missing folder leaves the pool empty; the folder is only created when a template
            // is saved.
            if (!Directory.Exists(_folder))
                return;

            foreach (string file in Directory.GetFiles(_folder, FilePattern))
            {
                try
                {
                    string errorMessage;
                    RuleSetTemplate template = RuleSetTemplate.LoadTemplate(file, out errorMessage);
                    // A template with an error message or a failing checksum is dropped without a
                    // log entry. A template equal to one already added makes Add throw, which is
                    // logged like a load failure.
                    if (template != null && string.IsNullOrEmpty(errorMessage) && template.CheckChecksum())
                        _files.Add(template, file);
                }
                catch (System.Exception ex)
                {
                    // A file that throws is logged and skipped, so one broken file does not stop
                    // the others.
                    Logging.LogException(ex);
                }
            }
        }

        public List<RuleSetTemplate> GetAllRuleSetTemplates()
        {
            // A new list on each call, ordered by template name.
            return _files.Keys.OrderBy(t => t.Name).ToList();
        }

        public void SaveRuleSetTemplate(RuleSetTemplate newRuleSetTemplate)
        {
            Directory.CreateDirectory(_folder);
            // Every save makes a new file name, so saving the same template twice writes a second
            // file and remaps the template to it.
            string file = Path.Combine(_folder, System.Guid.NewGuid().ToString() + ".xml");
            string errorMessage;
            newRuleSetTemplate.SaveTemplate(file, out errorMessage);
            _files[newRuleSetTemplate] = file;
        }

        public void UpdateRuleSetTemplate(RuleSetTemplate updatedRuleSetTemplate)
        {
            string file;
            if (!_files.TryGetValue(updatedRuleSetTemplate, out file))
            {
                // A template the pool does not know is saved as a new file instead.
                SaveRuleSetTemplate(updatedRuleSetTemplate);
                return;
            }

            string errorMessage;
            updatedRuleSetTemplate.SaveTemplate(file, out errorMessage);
        }

        public void DeleteRuleSetTemplate(RuleSetTemplate ruleSetTemplate)
        {
            string file;
            if (_files.TryGetValue(ruleSetTemplate, out file))
            {
                // The entry is removed even when its file is already gone. An unknown template
                // changes nothing.
                if (File.Exists(file))
                    File.Delete(file);
                _files.Remove(ruleSetTemplate);
            }
        }
    }
}
