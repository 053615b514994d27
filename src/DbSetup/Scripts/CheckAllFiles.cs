namespace DbSetup.Scripts
{
	using System;
	using System.Collections.Generic;
	using System.Data;
	using System.IO;

	using DbSetup.ScriptEngine;

	/// <summary>
	/// The Custom script class checks the files that have been entered into the database.
	/// Warning: this does not guarantee that the files are existing somewhere, they might have been only the initial
	/// creation entries.
	/// </summary>
	internal class CheckAllFiles : ISriptMethodExecution
	{
		/// <summary>
		/// Each key names a check and is logged before its query runs; each query returns the file
		/// references to verify in its first column.
		/// </summary>
		private Dictionary<string, string> sqls = new Dictionary<string, string>
		{
			{ "CheckInitialCaliFiles", "SELECT PrinterCaliContainerDetails.InitialCalibration FROM PrinterCaliContainerDetails, PrinterCaliContainer WHERE PrinterCaliContainerDetails.Container = PrinterCaliContainer.ID AND PrinterCaliContainer.ActivationStatus = 'Activated'" },
			{ "CheckSpotColorDatabaseFiles", "SELECT SpotColorDetails.InputPath FROM SpotColorDetails WHERE SpotColorDetails.ActivationStatus = 'Activated'" },
			{ "CheckFullGamutFiles", "SELECT PrinterCaliContainerDetails.FullGamutFile FROM PrinterCaliContainerDetails, PrinterCaliContainer WHERE PrinterCaliContainerDetails.Container = PrinterCaliContainer.ID AND PrinterCaliContainer.ActivationStatus = 'Activated'" },
			{ "CheckPrinterCaliFiles", "SELECT PrinterCali.Calibration FROM PrinterCali" },
			{ "CheckContoneStandardFiles", "SELECT StandardDetails.MX FROM StandardDetails WHERE StandardDetails.ActivationStatus = 'Activated'" },
			{ "CheckProofControlStandardFiles", "SELECT StandardProofControl.ProofControlStandard FROM StandardProofControl, Standard WHERE StandardProofControl.Standard = Standard.ID AND Standard.ID IN (SELECT StandardDetails.Standard FROM StandardDetails WHERE StandardDetails.Standard = Standard.ID AND  StandardDetails.ActivationStatus = 'Activated')" },
			{ "CheckStripFiles", "SELECT Strip.Location FROM Strip" },
			{ "CheckWorkflowCalibrationFiles", "SELECT Workflow.WorkflowXml FROM Workflow" },
		};

		/// <summary>
		/// Checks listed here store XML in the column, and the value is the tag whose inner text
		/// holds a path. Other checks treat the column as a single path.
		/// </summary>
		private Dictionary<string, string> xmlLookup = new Dictionary<string, string>
		{
			{ "CheckContoneStandardFiles", "Contone" },
			{ "CheckWorkflowCalibrationFiles", "Calibration" },
		};

		/// <summary>
		/// Checks if set files are available on the system.
		/// Writes a warning to the status for each file that does not exist.
		/// </summary>
		/// <param name="theScript">The current script object.</param>
		/// <returns>Returns 'true' if all checks have been run.</returns>
		public bool Execute(Script theScript, SetupStatus status)
		{
			// Exists stops at the first check returning false, so later checks are skipped once
			// one fails. ExecuteCheck currently always returns true, so every check runs.
			bool rslt = (new List<string>(this.sqls.Keys)).Exists(
			  delegate(string k)
			  {
				return !this.ExecuteCheck(theScript, status, this.sqls[k], k);
			  });

			return !rslt;
		}

		private bool ExecuteCheck(Script theScript, SetupStatus status, string sql, string name)
		{
			status.AddInfo(name);
			DataSet ds = theScript.DbEngineAccessor.ExecuteWithResults(theScript, sql, null);
			// An empty or missing result counts as a passed check, not a failure.
			if (ds == null || ds.Tables.Count == 0 || ds.Tables[0].Rows == null)
			{
				return true;
			}

			status.ExtendLastInfo(" " + ds.Tables[0].Rows.Count + " items... ");

			string appDataDir = theScript.VariableManager.GetVariableValue(VariableManager.Variables.AppDataDir);

			foreach (DataRow dr in ds.Tables[0].Rows)
			{
				if (!string.IsNullOrEmpty(dr[0].ToString()))
				{
					string filePath = dr[0].ToString();

					List<string> lsFilePath = new List<string>();

					// in case the file is Xml then extract the paths between the tags
					if (this.xmlLookup.ContainsKey(name))
					{
						// Splitting on both the opening and closing tag leaves the inner texts
						// plus the XML between them. For "<a><Contone>x</Contone></a>" the parts
						// are "<a>", "x" and "</a>", and the next line keeps only "x".
						string[] paths = filePath.Split(new[] { "<" + this.xmlLookup[name] + ">", "</" + this.xmlLookup[name] + ">" }, StringSplitOptions.RemoveEmptyEntries);

						lsFilePath.AddRange(Array.FindAll(paths, delegate(string s) { return !s.StartsWith("<"); }));
					}
					else
					{
						lsFilePath.Add(filePath);
					}

					// in case of multiple items parsed from xml
					foreach (string xmlitem in lsFilePath)
					{
						string filepath2 = string.Empty;

						// Only the first matching placeholder is replaced, and both placeholders
						// map to the same application data directory.
						if (xmlitem.Contains("*FileSystem*"))
						{
							filepath2 = xmlitem.Replace("*FileSystem*", appDataDir);
						}
						else if (xmlitem.Contains("*ProofControlData*"))
						{
							filepath2 = xmlitem.Replace("*ProofControlData*", appDataDir);
						}
						else
						{
							filepath2 = xmlitem;
						}

						// A missing file only adds a warning and never fails the check, because
						// entries may be initial creation records without a file.
						if (!File.Exists(filepath2))
						{
							status.AddInfoLine("Warning: Does not exist: " + filepath2);
						}
					} // foreach (string xmlitem in lsFilePath)
				} // if (!string.IsNullOrEmpty(dr[0].ToString()))
			} // foreach (DataRow dr in ds.Tables[0].Rows)

			return true;
		} // private bool ExecuteCheck(Script theScript, SetupStatus status, string sql, string name)
	} // internal class CheckAllFiles : ISriptMethodExecution
}
