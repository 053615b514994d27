using System;
using System.Data;
using System.Data.Common;
using System.Diagnostics;
using System.IO;

using DbSetup.ScriptEngine;
using DbSetup.Tools;

namespace DbSetup.Scripts
{
	/// <summary>
	/// Exports command results to a text file. For debug purpose primary.
	/// </summary>
	internal class DBExport : ISriptMethodExecution
	{
		/// <summary>
		/// SQL command text.
		/// </summary>
		public const string SQLCOMMAND = "GMGVAR(COMMAND)";

		/// <summary>
		/// Name of export file. The file is stored under application directory.
		/// </summary>
		public const string OUTPUT_FILE_NAME = "Result.txt";

		/// <summary>
		/// Export command results to file:
		/// Result.txt
		/// </summary>
		/// <param name="theScript">The script.</param>
		/// <returns>Always true.</returns>
		public bool Execute(Script theScript, SetupStatus status)
		{
			string sql = theScript.VariableManager.GetVariableValue(SQLCOMMAND);
			string appdata = theScript.VariableManager.Variable2Value[VariableManager.Variables.AppDataDir];

			// The command variable is stored Rot13-encoded and has its variables expanded only
			// after decoding.
			string sql1 = Rot13.Transform(sql);
			string sql2 = theScript.VariableManager.PatchVariables2String(sql1);

			DataSet ds = theScript.DbEngineAccessor.ExecuteWithResults(theScript, sql2, null);

			// Assumes at least one result table. An empty result writes no file and opens no
			// editor.
			if (ds.Tables[0].Rows.Count > 0)
			{
				this.Write(ds.Tables[0], Path.Combine(appdata, OUTPUT_FILE_NAME));
			}

			return true;
		}

		private void Write(DataTable dt, string outputFilePath)
		{
			int[] maxLengths = new int[dt.Columns.Count];

			for (int col = 0; col < dt.Columns.Count; col++)
			{
				maxLengths[col] = dt.Columns[col].ColumnName.Length;

				foreach (DataRow row in dt.Rows)
				{
					if (!row.IsNull(col))
					{
						int l = 0;
						// find max line lenght
						if (row[col].ToString().Contains("\r\n"))
						{
							// For multi-line values only the first line counts toward the column
							// width.
							l = row[col].ToString().Split('\n')[0].Length;
						}
						else
						{
							l = row[col].ToString().Length;
						}

						if (l > maxLengths[col])
						{
							maxLengths[col] = l;
						}
					}
				}
			}

			// Open the file to write to, will overwrite if exist
			using (StreamWriter sw = new StreamWriter(outputFilePath, false))
			{
				// Write the header
				for (int col = 0; col < dt.Columns.Count; col++)
				{
					sw.Write(dt.Columns[col].ColumnName.PadRight(maxLengths[col] + 2));
				}

				sw.WriteLine();

				// Then write all the rows'
				foreach (DataRow row in dt.Rows)
				{
					for (int col = 0; col < dt.Columns.Count; col++)
					{
						if (!row.IsNull(col))
						{
							if (row[col].ToString().Contains("\r\n"))
							{
								string[] lines = row[col].ToString().Split('\n');
								foreach (string line in lines)
								{
									// Continuation lines are indented by the first column's width.
									// A later line whose text equals the first line is not
									// indented, and multi-line cells are not padded.
									if (line != lines[0])
									{
										sw.Write(new string(' ', maxLengths[0] + 2));
									}

									sw.Write(line);
								}
							}
							else
							{
								sw.Write(row[col].ToString().PadRight(maxLengths[col] + 2));
							}
						}
						else
						{
							sw.Write(new string(' ', maxLengths[col] + 2));
						}
					}

					sw.WriteLine();
				}

				sw.Write("==================================================================================================\n Total number of records :" + dt.Rows.Count);
				sw.Close();
			}

			// Opens the result in Notepad, so this step needs an interactive desktop.
			Process.Start("notepad.exe", outputFilePath);
		}
	}
}
