/*
 * Inserts one PaperSize row and one PaperSizeType row that links it to a type. Each insert runs
 * only if no row with that fixed ID exists, so repeated runs add no duplicates, and the method
 * always returns true.
 */
using DbSetup.ScriptEngine;
using System;

namespace DbSetup.Scripts
{
    internal class SqlCompactPelrizo : ISriptMethodExecution
    {
        public bool Execute(Script theScript, SetupStatus status)
        {
            var result = theScript.SetupSettings.ScriptEngineAccessor.ExecuteWithResults(theScript, @"SELECT * FROM PaperSize WHERE (ID LIKE 'ee106691-049c-4250-9a5e-16c03acd5b34')");
            if (result.Tables[0].Rows.Count == 0)
            {
                // The doubled quote in the verbatim string yields the SQL literal N'Roll 8"'; the
                // PaperSizeType row below uses this row's ID as its Size.
                theScript.SetupSettings.ScriptEngineAccessor.ExecuteNonQuery(theScript, @"INSERT INTO PaperSize (ID, Name, Roll, UserDefined, Width, Height, Unit) VALUES ('ee106691-049c-4250-9a5e-16c03acd5b34', N'Roll 8""', 'True', 'False', '8', '0', '7075b751-7ee7-49fa-8ac1-9c8b120ddbc7')");
            }

            var result2 = theScript.SetupSettings.ScriptEngineAccessor.ExecuteWithResults(theScript, @"SELECT * FROM PaperSizeType WHERE (ID LIKE 'e52b4c01-db5a-4aea-ba4f-0d1da3456710')");
            if (result2.Tables[0].Rows.Count == 0)
            {
                theScript.SetupSettings.ScriptEngineAccessor.ExecuteNonQuery(theScript, @"INSERT INTO PaperSizeType (ID, Size, Type) VALUES ('e52b4c01-db5a-4aea-ba4f-0d1da3456710', 'ee106691-049c-4250-9a5e-16c03acd5b34', '32bca996-5973-4873-b9ad-1714ababff5d')");
            }

            return true;
        }
    }
}
