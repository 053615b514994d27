/*
 * Removes all data tied to one fixed ID: NativeContents rows whose ImageType equals it, then the
 * NativeTypes and ImageTypes rows whose ID equals it. The connection string comes from the
 * AppDataDir and GMGDBName variables and the account name. All removals are staged in one context
 * and committed by a single SaveChanges, and true is returned whenever no exception escapes.
 */
using DbSetup.EFModel;
using DbSetup.ScriptEngine;
using System;
using System.Data.Entity;
using System.Linq;

namespace DbSetup.Scripts
{
    class RemoveDeltaFileTypes_EF : ISriptMethodExecution
    {
        readonly Guid _deltaDocId = Guid.Parse("BB3074EF-9AC0-4791-A107-7EEC26512010");
        public bool Execute(Script theScript, SetupStatus status)
        {
            string connectionString;

            IEFConfiguration accessor = theScript.SetupSettings.ScriptEngineAccessor as IEFConfiguration;
            if (accessor == null)
            {
                throw new InvalidOperationException("ScriptEngineAccessor does not implement IEFConfiguration");
            }

            connectionString = accessor.GetSqlCeConnectionStringForEntityFramework(theScript.VariableManager.GetVariableValue("GMGVAR(AppDataDir)"),
                            theScript.VariableManager.GetVariableValue("GMGVAR(GMGDBName)"),
                            theScript.AccountName);

            using (ColorProofDBEntities db = new ColorProofDBEntities(connectionString))
            {
                // ToList reads all matches before Remove runs, so the set is not changed while the
                // query is still being enumerated; no matches means nothing is removed.
                db.NativeContents.Where(x => x.ImageType == _deltaDocId).ToList().ForEach(x =>
                {
                    db.NativeContents.Remove(x);
                });

                db.NativeTypes.Where(x => x.ID == _deltaDocId).ToList().ForEach(x =>
                {
                    db.NativeTypes.Remove(x);
                });

                db.ImageTypes.Where(x => x.ID == _deltaDocId).ToList().ForEach(x =>
                {
                    db.ImageTypes.Remove(x);
                });

                // One save commits all three groups of deletions together.
                db.SaveChanges();
            }
            return true;
        }
    }
}
