using DbSetup.ScriptEngine;
using DbSetup.Tools;
using System;

namespace DbSetup.Scripts
{
	/// <summary>
	/// Removes all delta file types from contone standards and all file type mappings from printer calibrations
	/// Clean up, no matter in which state the update was
	/// </summary>
	internal class RemoveDeltaFileTypes : ISriptMethodExecution
	{
		public bool Execute(Script theScript, SetupStatus status)
		{
			var strategy = GetStrategy(theScript);

			return strategy.Execute(theScript, status);
		}

		public static ISriptMethodExecution GetStrategy(Script theScript)
		{
			// Only Entity Framework accessors are supported, and any other accessor throws instead
			// of skipping the step.
			if (theScript.DbEngineAccessor is IEFConfiguration)
			{
				return new RemoveDeltaFileTypes_EF();
			}

			throw new NotImplementedException("No suitable strategy found for the provided accessor type.");
		}
	}
}
