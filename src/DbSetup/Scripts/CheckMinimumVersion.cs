using System;

using DbSetup.ScriptEngine;

namespace DbSetup.Scripts
{
	/// <summary>
	/// Checks if the current database version is not below the requested minimum version.
	/// </summary>
	internal class CheckMinimumVersion : ISriptMethodExecution
	{
		/// <summary>
		/// check minimal required version number. Throw exception if below requested minimation version
		/// <param name="theScript">The script.</param>
		/// <returns></returns>
		/// </summary>
		public bool Execute(Script theScript, SetupStatus status)
		{
			string minVerStr = string.Empty;

			try
			{
				// A missing or unreadable minimum version means there is no requirement, so the
				// step passes.
				minVerStr = theScript.VariableManager.GetVariableValue(VariableManager.Variables.MINVERSION);
			}
			catch (Exception ex)
			{
				status.AddInfo(ex);
				// no valid version info by caller
			}

			if (string.IsNullOrEmpty(minVerStr))
			{
				// no minimum version is required
				return true;
			}

			string curVerStr = string.Empty;

			try
			{
				theScript.SetupSettings.ScriptEngineAccessor.DetermineDbVersion(theScript, status);
				curVerStr = theScript.VariableManager.GetVariableValue(VariableManager.Variables.DBVERSION);
			}
			catch (Exception ex)
			{
				status.AddInfo(ex);
				// no valid version info by caller
			}

			// If the current version cannot be determined, the step passes instead of blocking
			// setup.
			if (string.IsNullOrEmpty(curVerStr))
			{
				return true;
			}
			else
			{
				// Both strings must parse as System.Version with two to four numeric parts,
				// otherwise this throws. For example, 5.1 is below 5.1.0.
				var uiMinVer = new Version(minVerStr);
				var uiCurVer = new Version(curVerStr);
				if (uiMinVer > uiCurVer)
				{
					throw new MinVersionValidationException(minVerStr, curVerStr);
				}
			}

			return true;
		}
	}
}
