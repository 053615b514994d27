/*
 * Deletes every calibration container detail whose measurement XML names the XRiteDTP70 or
 * GretagMacbethICColor device, then the MeasurementDevice rows with two fixed IDs. Execute builds
 * the connection string from the script's AppDataDir and GMGDBName variables and account name,
 * opens one context and passes it to both helpers in that order. Each helper saves on its own, and
 * Execute returns true whenever no exception escapes.
 */
using DbSetup.EFModel;
using DbSetup.ScriptEngine;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml;

namespace DbSetup.Scripts
{
    class RemoveDTP70andiCColor_EF : ISriptMethodExecution
    {
        /// <summary>
        /// Fixed IDs of the MeasurementDevice rows that RemoveMeasureDevices deletes.
        /// </summary>
        readonly Guid _dtp70Id = new Guid("6E262018-4812-4C9A-8A10-F6EFC5BE6917");
        readonly Guid _iCColorId = new Guid("D2DA7DE8-9A98-488D-87EF-2A5BFED0CF18");
        public bool Execute(Script theScript, SetupStatus status)
        {
            string connectionString;

            // Read from SetupSettings.ScriptEngineAccessor, a different property from the
            // DbEngineAccessor tested when this strategy was chosen; without IEFConfiguration here
            // the step throws.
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
                // Container details are removed and saved before the device rows are touched.
                UpdateCaliContainerDetails(db);
                RemoveMeasureDevices(db);
            }

            return true;
        }

        private void UpdateCaliContainerDetails(ColorProofDBEntities db)
        {
            List<Guid> detailsToDelete = new List<Guid>();

            // Projects only the ID and XML so full entities are not loaded for the scan; ToList
            // ends the query before any parsing.
            var containers = db.PrinterCaliContainerDetails.Select(x => new { x.MeasurementProperties, x.ID }).ToList();

            containers.ForEach(x =>
            {

                XmlDocument doc = new XmlDocument();
                // LoadXml throws on text that is not well-formed XML, aborting the step before
                // anything is deleted, since deletions only start after this loop.
                doc.LoadXml(x.MeasurementProperties);

                // Only a Device element directly under the MeasurementProperties root is checked;
                // rows without one are kept.
                XmlNode deviceNode = doc.SelectSingleNode("/MeasurementProperties/Device");

                if (deviceNode != null)
                {
                    // Case is ignored, so "xritedtp70" also matches.
                    if (deviceNode.InnerText.Equals("XRiteDTP70", StringComparison.InvariantCultureIgnoreCase)
                        || deviceNode.InnerText.Equals("GretagMacbethICColor", StringComparison.InvariantCultureIgnoreCase))
                    {
                        detailsToDelete.Add(x.ID);
                    }
                }
            });

            detailsToDelete.ForEach(x =>
            {
                // Each ID is fetched again as a tracked entity so Remove can mark it; Single
                // throws unless exactly one row matches.
                var deleted = db.PrinterCaliContainerDetails.Single(id => id.ID == x);
                db.PrinterCaliContainerDetails.Remove(deleted);
            });

            db.SaveChanges();
        }

        private void RemoveMeasureDevices(ColorProofDBEntities db)
        {
            db.MeasurementDevice.Where(x => x.ID == _dtp70Id || x.ID == _iCColorId).ToList().ForEach(x =>
            {
                // The raw SQL deletes at once with the ID sent as a string parameter, outside
                // change tracking; the Where query only supplies which of the two IDs exist.
                db.Database.ExecuteSqlCommand("Delete from MeasurementDevice where ID={0}", x.ID.ToString());
            });

            // The SQL deletes above already ran, so this commits only what the context still
            // tracks.
            db.SaveChanges();
        }
    }
}
