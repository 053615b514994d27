using System.Collections.Generic;

namespace QUARORIO.CP
{
    /// <summary>
    /// Settings of the job export dialog as key/value pairs, as ExportJobDialogPersistence stores
    /// and restores them.
    /// </summary>
    public class ExportJobDialogPersistenceData
    {
        private readonly Dictionary<string, string> _data = new Dictionary<string, string>();

        /// <summary>
        /// Adds a setting; a key added again takes the new value.
        /// </summary>
        public void AddJobExportDialoPersistenceData(string key, string value)
        {
            _data[key] = value;
        }

        public Dictionary<string, string> GetJobDialogPersistenceData
        {
            get { return _data; }
        }
    }
}
