/*
 * Renames the key column Id to ID in GalvaFenFile, GalvaFenImage, GalvaFenItem and GalvaFenTicket
 * by rebuilding it. The order is fixed. First the stored column name decides whether anything is
 * needed, then change tracking is turned off and the four foreign keys between the tables are
 * dropped. Each key column is then rebuilt through a temporary column, and last the foreign keys
 * are recreated against the new ID columns. An already converted database only gets a status note.
 */
using DbSetup.ScriptEngine;

namespace DbSetup.Scripts.DDL
{
    class RenameGalvaFenIdColumnsToID : ISriptMethodExecution
    {
        #region ISriptMethodExecution Members

        public bool Execute(Script theScript, SetupStatus status)
        {
            string sqlCommad = @"SELECT column_name FROM Information_SCHEMA.columns WHERE Table_name='GalvaFenFile' and column_name='Id'";
            // Only the first cell of the first row is read: the column name as the catalog stores
            // it, with its letter case.
            object columnName = theScript.SetupSettings.ScriptEngineAccessor.ExecuteWithResults(theScript, sqlCommad, null).Tables[0].Rows[0][0];

            // string.Equals is ordinal and case-sensitive, so the rebuild runs only while the name
            // is exactly 'Id'. Under a case-insensitive collation the query above also matches a
            // converted 'ID' column, and that name takes the else branch.
            if (((string)columnName).Equals("Id"))
            {
                // Change tracking is switched off on all four tables first, because SQL Server
                // will not drop the primary key of a table that has change tracking enabled, and
                // the steps below drop every one of them.
                theScript.DbEngineAccessor.DisableChangeTracking(theScript, "GalvaFenFile");
                theScript.DbEngineAccessor.DisableChangeTracking(theScript, "GalvaFenImage");
                theScript.DbEngineAccessor.DisableChangeTracking(theScript, "GalvaFenItem");
                theScript.DbEngineAccessor.DisableChangeTracking(theScript, "GalvaFenTicket");

                // The foreign keys are dropped before any primary key, since SQL Server refuses to
                // drop a primary key that a foreign key still references. GalvaFenFileImage loses
                // both of its keys, the one to GalvaFenFile and the one to GalvaFenImage.
                theScript.SetupSettings.ScriptEngineAccessor.ExecuteNonQuery(theScript, "ALTER TABLE [GalvaFenFile] DROP CONSTRAINT [FK_GalvaFenFile_GalvaFenTicket]", null);
                theScript.SetupSettings.ScriptEngineAccessor.ExecuteNonQuery(theScript, "ALTER TABLE [GalvaFenFileImage] DROP CONSTRAINT [FK_GalvaFenFileImage_File]", null);
                theScript.SetupSettings.ScriptEngineAccessor.ExecuteNonQuery(theScript, "ALTER TABLE [GalvaFenImage] DROP CONSTRAINT [FK_GalvaFenImage_GalvaFenTicket]", null);
                theScript.SetupSettings.ScriptEngineAccessor.ExecuteNonQuery(theScript, "ALTER TABLE [GalvaFenFileImage] DROP CONSTRAINT [FK_GalvaFenFileImage_Image]", null);
 
                //GalvaFenFile - Start

                theScript.SetupSettings.ScriptEngineAccessor.ExecuteNonQuery(theScript, "ALTER TABLE [GalvaFenFile] DROP CONSTRAINT [PK_GalvaFenFile]", null);
                // With the primary key gone, the values are parked in TempID so that Id can be
                // dropped and ID added. Adding ID next to Id would clash under a case-insensitive
                // collation. For example, a row with Id = X ends with ID = X and no TempID.
                theScript.SetupSettings.ScriptEngineAccessor.ExecuteNonQuery(theScript, "ALTER TABLE [GalvaFenFile] ADD [TempID] uniqueidentifier NULL", null);
                theScript.SetupSettings.ScriptEngineAccessor.ExecuteNonQuery(theScript, "UPDATE [GalvaFenFile] SET [TempID] = [Id]", null);
                theScript.SetupSettings.ScriptEngineAccessor.ExecuteNonQuery(theScript, "ALTER TABLE [GalvaFenFile] DROP COLUMN [Id]", null);
                // ID is added as nullable because a NOT NULL column without a default cannot be
                // added to a table that already has rows. It is tightened to NOT NULL only after
                // every row has its value from TempID.
                theScript.SetupSettings.ScriptEngineAccessor.ExecuteNonQuery(theScript, "ALTER TABLE [GalvaFenFile] ADD [ID] uniqueidentifier NULL", null);
                theScript.SetupSettings.ScriptEngineAccessor.ExecuteNonQuery(theScript, "UPDATE [GalvaFenFile] SET [ID] = [TempID]", null);
                theScript.SetupSettings.ScriptEngineAccessor.ExecuteNonQuery(theScript, "ALTER TABLE [GalvaFenFile] DROP COLUMN [TempID]", null);
                // NOT NULL must be in place before the primary key is recreated, because SQL
                // Server does not allow a primary key on a nullable column. The new ID column is
                // appended at the end, so the table's column order changes.
                theScript.SetupSettings.ScriptEngineAccessor.ExecuteNonQuery(theScript, "ALTER TABLE [GalvaFenFile] ALTER COLUMN [ID] uniqueidentifier NOT NULL", null);
                theScript.SetupSettings.ScriptEngineAccessor.ExecuteNonQuery(theScript, "ALTER TABLE [GalvaFenFile] ADD CONSTRAINT [PK_GalvaFenFile] PRIMARY KEY ([ID])", null);

                //GalvaFenFile - End

                //GalvaFenImage - Start

                theScript.SetupSettings.ScriptEngineAccessor.ExecuteNonQuery(theScript, "ALTER TABLE [GalvaFenImage] DROP CONSTRAINT [PK_GalvaFenImage]", null);
                theScript.SetupSettings.ScriptEngineAccessor.ExecuteNonQuery(theScript, "ALTER TABLE [GalvaFenImage] ADD [TempID] uniqueidentifier NULL", null);
                theScript.SetupSettings.ScriptEngineAccessor.ExecuteNonQuery(theScript, "UPDATE [GalvaFenImage] SET [TempID] = [Id]", null);
                theScript.SetupSettings.ScriptEngineAccessor.ExecuteNonQuery(theScript, "ALTER TABLE [GalvaFenImage] DROP COLUMN [Id]", null);
                theScript.SetupSettings.ScriptEngineAccessor.ExecuteNonQuery(theScript, "ALTER TABLE [GalvaFenImage] ADD [ID] uniqueidentifier NULL", null);
                theScript.SetupSettings.ScriptEngineAccessor.ExecuteNonQuery(theScript, "UPDATE [GalvaFenImage] SET [ID] = [TempID]", null);
                theScript.SetupSettings.ScriptEngineAccessor.ExecuteNonQuery(theScript, "ALTER TABLE [GalvaFenImage] DROP COLUMN [TempID]", null);
                theScript.SetupSettings.ScriptEngineAccessor.ExecuteNonQuery(theScript, "ALTER TABLE [GalvaFenImage] ALTER COLUMN [ID] uniqueidentifier NOT NULL", null);
                theScript.SetupSettings.ScriptEngineAccessor.ExecuteNonQuery(theScript, "ALTER TABLE [GalvaFenImage] ADD CONSTRAINT [PK_GalvaFenImage] PRIMARY KEY ([ID])", null);
                
                //GalvaFenImage - End

                //GalvaFenItem - Start

                theScript.SetupSettings.ScriptEngineAccessor.ExecuteNonQuery(theScript, "ALTER TABLE [GalvaFenItem] DROP CONSTRAINT [PK_GalvaFenWorkflow]", null);
                // The old primary key of GalvaFenItem is named PK_GalvaFenWorkflow. It is dropped
                // under that name and recreated below as PK_GalvaFenItem, so the constraint name
                // changes with the rebuild.
                theScript.SetupSettings.ScriptEngineAccessor.ExecuteNonQuery(theScript, "ALTER TABLE [GalvaFenItem] ADD [TempID] uniqueidentifier NULL", null);
                theScript.SetupSettings.ScriptEngineAccessor.ExecuteNonQuery(theScript, "UPDATE [GalvaFenItem] SET [TempID] = [Id]", null);
                theScript.SetupSettings.ScriptEngineAccessor.ExecuteNonQuery(theScript, "ALTER TABLE [GalvaFenItem] DROP COLUMN [Id]", null);
                theScript.SetupSettings.ScriptEngineAccessor.ExecuteNonQuery(theScript, "ALTER TABLE [GalvaFenItem] ADD [ID] uniqueidentifier NULL", null);
                theScript.SetupSettings.ScriptEngineAccessor.ExecuteNonQuery(theScript, "UPDATE [GalvaFenItem] SET [ID] = [TempID]", null);
                theScript.SetupSettings.ScriptEngineAccessor.ExecuteNonQuery(theScript, "ALTER TABLE [GalvaFenItem] DROP COLUMN [TempID]", null);
                theScript.SetupSettings.ScriptEngineAccessor.ExecuteNonQuery(theScript, "ALTER TABLE [GalvaFenItem] ALTER COLUMN [ID] uniqueidentifier NOT NULL", null);
                theScript.SetupSettings.ScriptEngineAccessor.ExecuteNonQuery(theScript, "ALTER TABLE [GalvaFenItem] ADD CONSTRAINT [PK_GalvaFenItem] PRIMARY KEY ([ID])", null);

                //GalvaFenItem - End

                //GalvaFenTicket - Start

                theScript.SetupSettings.ScriptEngineAccessor.ExecuteNonQuery(theScript, "ALTER TABLE [GalvaFenTicket] DROP CONSTRAINT [PK_GalvaFenTicket]", null);
                // GalvaFenTicket is rebuilt last. It is the parent of two of the four foreign
                // keys, which is why those keys had to be gone before its primary key was dropped.
                theScript.SetupSettings.ScriptEngineAccessor.ExecuteNonQuery(theScript, "ALTER TABLE [GalvaFenTicket] ADD [TempID] uniqueidentifier NULL", null);
                theScript.SetupSettings.ScriptEngineAccessor.ExecuteNonQuery(theScript, "UPDATE [GalvaFenTicket] SET [TempID] = [Id]", null);
                theScript.SetupSettings.ScriptEngineAccessor.ExecuteNonQuery(theScript, "ALTER TABLE [GalvaFenTicket] DROP COLUMN [Id]", null);
                theScript.SetupSettings.ScriptEngineAccessor.ExecuteNonQuery(theScript, "ALTER TABLE [GalvaFenTicket] ADD [ID] uniqueidentifier NULL", null);
                theScript.SetupSettings.ScriptEngineAccessor.ExecuteNonQuery(theScript, "UPDATE [GalvaFenTicket] SET [ID] = [TempID]", null);
                theScript.SetupSettings.ScriptEngineAccessor.ExecuteNonQuery(theScript, "ALTER TABLE [GalvaFenTicket] DROP COLUMN [TempID]", null);
                theScript.SetupSettings.ScriptEngineAccessor.ExecuteNonQuery(theScript, "ALTER TABLE [GalvaFenTicket] ALTER COLUMN [ID] uniqueidentifier NOT NULL", null);
                theScript.SetupSettings.ScriptEngineAccessor.ExecuteNonQuery(theScript, "ALTER TABLE [GalvaFenTicket] ADD CONSTRAINT [PK_GalvaFenTicket] PRIMARY KEY ([ID])", null);
                
                //GalvaFenTicket - End
              
                theScript.SetupSettings.ScriptEngineAccessor.ExecuteNonQuery(theScript, "ALTER TABLE [GalvaFenFile] ADD CONSTRAINT [FK_GalvaFenFile_GalvaFenTicket] FOREIGN KEY ([GalvaFenTicketID]) REFERENCES [GalvaFenTicket]([ID]) ON DELETE NO ACTION ON UPDATE NO ACTION", null);
                theScript.SetupSettings.ScriptEngineAccessor.ExecuteNonQuery(theScript, "ALTER TABLE [GalvaFenFileImage] ADD CONSTRAINT [FK_GalvaFenFileImage_File] FOREIGN KEY ([CzFileID]) REFERENCES [GalvaFenFile]([ID]) ON DELETE NO ACTION ON UPDATE NO ACTION", null);
                theScript.SetupSettings.ScriptEngineAccessor.ExecuteNonQuery(theScript, "ALTER TABLE [GalvaFenImage] ADD CONSTRAINT [FK_GalvaFenImage_GalvaFenTicket] FOREIGN KEY ([GalvaFenTicketID]) REFERENCES [GalvaFenTicket]([ID]) ON DELETE NO ACTION ON UPDATE NO ACTION", null);
                theScript.SetupSettings.ScriptEngineAccessor.ExecuteNonQuery(theScript, "ALTER TABLE [GalvaFenFileImage] ADD CONSTRAINT [FK_GalvaFenFileImage_Image] FOREIGN KEY ([CzImageID]) REFERENCES [GalvaFenImage]([ID]) ON DELETE NO ACTION ON UPDATE NO ACTION", null);
           
            }
            else  
            {
                // This branch runs when the column is already named ID, and nothing is altered.
                status.ExtendLastInfo("No need to update... ");
            }

            return true;
        }

        #endregion
    }
}
