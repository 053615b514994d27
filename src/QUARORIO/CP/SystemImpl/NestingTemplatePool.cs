/*
 * Keeps nesting templates in memory, in a dictionary keyed by ID that is loaded from the system
 * database when the pool is constructed. The update and remove methods change the database first
 * and touch the cache only when that succeeds, so the cache follows the stored state. Every access
 * to the dictionary locks on the dictionary itself. The query methods return new arrays, lists or
 * maps built under that lock. Without a system object the pool stays empty and the changing calls
 * return errors.
 */
using System;
using System.Collections.Generic;
using QUARORIO.CPTypes.System;
using QUARORIO.CPTypes.QuarorioResult;
using QUARORIO.Localized.Resources.Properties;
using QUARORIO.Nesting;

namespace QUARORIO.CP.SystemImpl
{
	public class NestingTemplatePool : INestingTemplatePool
	{
		
		#region fields
        private ICPSystem _CPSystem;
        /// <summary>
        /// Template cache by ID; the same object is the lock for every access.
        /// </summary>
        private Dictionary<Guid, INestingTemplate> _list;
		#endregion

		#region constructor
		public NestingTemplatePool(ICPSystem cpSystem)
		{
            _CPSystem = cpSystem;
            _list = new Dictionary<Guid, INestingTemplate>();
            
            // Load exceptions leave the constructor after the list has been emptied.
            InitList();
		}
		#endregion

        /// <summary>
        /// initializes the Nesting Templates list, which is stored in a Dictionary
        /// </summary>
        private void InitList()
        {
            // Without a system the pool stays empty, so lookups return null, empty strings or
            // empty collections.
            if (_CPSystem == null)
                return;

            lock (_list)
            {
                _list.Clear();
                try
                {
                    // A duplicate ID from the database makes Add throw; the catch empties the list
                    // so no partial load remains, then rethrows.
                    Array.ForEach(_CPSystem.SystemDB.Entities.NestingTemplate.Get(),
                        delegate(INestingTemplate n) { _list.Add(n.ID, n); });
                }
                catch (Exception exception)
                {
                    _list.Clear();
                    throw exception;
                }
            }
        }

		#region public methods

        public IQuarorioResult UpdateNestingTemplatePool(INestingTemplate nestingTemplate)
        {
            // Guid.Empty is treated the same as a missing template.
            if (nestingTemplate == null || nestingTemplate.ID == Guid.Empty)
                return QuarorioResultFactory.GetCustomError(Resources.Pools_NoObjectToInsert);

            if (_CPSystem == null)
                return QuarorioResultFactory.GetErrorFromException(new NullReferenceException("NestingTemplatePool: No System"));

            // The database write runs outside the lock, so cache readers are not blocked while it
            // runs.
            if (!_CPSystem.SystemDB.Entities.NestingTemplate.Set(nestingTemplate))
                return QuarorioResultFactory.GetCustomError(Resources.NestingTemplatePoolWriteToDbFailed);

            lock (_list)
            {
                // The cache is updated only after the database write succeeded, so a template that
                // was not stored is not shown.
                if (_list.ContainsKey(nestingTemplate.ID))
                    _list[nestingTemplate.ID] = nestingTemplate;
                else
                    _list.Add(nestingTemplate.ID, nestingTemplate);
            }

            return QuarorioResultFactory.GetSuccess();
        }

        public IQuarorioResult RemoveNestingTemplate(Guid nestingTemplateID)
        {
            if (nestingTemplateID == Guid.Empty)
                return QuarorioResultFactory.GetErrorFromException(new ArgumentNullException("NestingTemplatePool"));

            if (_CPSystem == null)
                return QuarorioResultFactory.GetErrorFromException(new NullReferenceException("NestingTemplatePool: No System"));

            lock (_list)
            {
                // An ID that is not in the cache is reported as a remove failure without asking
                // the database.
                if (!_list.ContainsKey(nestingTemplateID))
                    return QuarorioResultFactory.GetCustomError(Resources.Pools_RemoveFailure);

                string errorString = string.Empty;
                // The database removal runs while the lock is held, so other calls on this pool
                // wait until it returns.
                if (!_CPSystem.SystemDB.DBGUI.RemoveTemplate(nestingTemplateID, out errorString))
                {
                    if (string.IsNullOrEmpty(errorString))
                        errorString = Resources.NestingTemplatePoolRemoveFromDbFailed;
                    else
                    {
                        // A non-empty error string is passed to SetXml, and the message parsed
                        // from it becomes the custom error text.
                        QUARORIO.Db.Error err = new QUARORIO.Db.Error();
                        err.SetXml(errorString);
                        errorString = err.ErrorMessage;
                    }

                    return QuarorioResultFactory.GetCustomError(errorString);
                }

                _list.Remove(nestingTemplateID);
            }

            return QuarorioResultFactory.GetSuccess();
        }

        public INestingTemplate GetNestingTemplate(Guid nestingTemplateID)
        {
            INestingTemplate nstTemplate = null;

            lock (_list)
            {
                // Unknown IDs give null.
                if (_list.ContainsKey(nestingTemplateID))
                    nstTemplate = _list[nestingTemplateID];
            }

            return nstTemplate;
        }

        /// <summary>
        /// Returns a NestingTemplate by nesting template name
        /// </summary>
        /// <param name="nestingTemplateName">The Nesting template name</param>
        /// <returns>The nesting template with that name, or null</returns>
        public INestingTemplate GetNestingTemplate(string nestingTemplateName)
        {
            INestingTemplate nestingTemplate = null;

            lock (_list)
            {
                // The loop does not stop at a match, so with duplicate names the last one
                // enumerated is returned; the comparison is case-sensitive and culture-invariant.
                foreach (KeyValuePair<Guid, INestingTemplate> keyValuePair in _list)
                {
                    if (string.Equals(keyValuePair.Value.Name, nestingTemplateName, StringComparison.InvariantCulture))
                        nestingTemplate = keyValuePair.Value;
                }
            }

            return nestingTemplate;
        }

        public INestingTemplate[] GetAllNestingTemplates()
        {
            lock (_list)
            {
                // Snapshot array; later pool changes do not show in it.
                INestingTemplate[] allNestingTemplates = new INestingTemplate[_list.Count];
                _list.Values.CopyTo(allNestingTemplates, 0);
                return allNestingTemplates;
            }
        }

        public bool IsNestingTemplateNameInUse(string nestingTemplateName)
        {
            bool inUse = false;

            lock (_list)
            {
                foreach (var nestingTemplate in _list.Values)
                {
                    // == compares ordinally, while the name lookup above uses an invariant-culture
                    // comparison.
                    if (nestingTemplate.Name == nestingTemplateName)
                    {
                        inUse = true;
                        break;
                    }
                }
            }
              
            return inUse;
        }

        public Dictionary<Guid, string> GetNestingTemplateList()
        {
            Dictionary<Guid, string> nestingTemplateList = new Dictionary<Guid, string>();

            lock (_list)
            {
                foreach (KeyValuePair<Guid, INestingTemplate> iNestingTemplate in _list)
                {
                    // IDs come from the cache's own keys, so Add cannot meet a duplicate here.
                    nestingTemplateList.Add(iNestingTemplate.Key, iNestingTemplate.Value.Name);
                }
            }

            return nestingTemplateList;
        }

        public Dictionary<Guid, string> GetVisibleNestingTemplateList()
        {
            Dictionary<Guid, string> nestingTemplateList = new Dictionary<Guid, string>();


            lock (_list)
            {
                foreach (KeyValuePair<Guid, INestingTemplate> kvp in _list)
                {
                    // Only templates marked visible to clients are listed; the next method applies
                    // the same filter but returns the objects.
                    if (kvp.Value.IsVisibleToClients)
                    {

                        nestingTemplateList.Add(kvp.Key, kvp.Value.Name);
                    }
                }
            }

            return nestingTemplateList;
        }


        public IList<INestingTemplate> GetAllVisibleNestingTemplates()
        {
            IList<INestingTemplate> nestingTemplateList = new List<INestingTemplate>();


            lock (_list)
            {
                foreach (INestingTemplate nstTemplate in _list.Values)
                {
                    if (nstTemplate.IsVisibleToClients)
                    {
                        nestingTemplateList.Add(nstTemplate);
                    }
                }
            }

            return nestingTemplateList;
        }

        public string GetNestingTemplateName(Guid nestingTemplateID)
        {
            string nestingTemplateName = string.Empty;
            // Goes through the ID lookup and so takes the lock; unknown IDs give an empty string.
            INestingTemplate nestingTemplate = GetNestingTemplate(nestingTemplateID);

            if (nestingTemplate != null)
            {
                nestingTemplateName = nestingTemplate.Name;
            }

            return nestingTemplateName;
        }

        public INestingTemplate CreateEmptyNestingTemplate()
        {
            // The new template is not added to the pool; UpdateNestingTemplatePool stores it.
            return new NestingTemplate(true);
        }

		#endregion
	}
}
