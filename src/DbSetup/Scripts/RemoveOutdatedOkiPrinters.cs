/*
 * Selects and runs the strategy that removes outdated Oki printers, forwarding the script and
 * status and returning its result; an accessor not implementing IEFConfiguration throws
 * NotImplementedException.
 */
using DbSetup.ScriptEngine;
using System;

namespace DbSetup.Scripts
{
    class RemoveOutdatedOkiPrinters : ISriptMethodExecution
    {
        public bool Execute(Script theScript, SetupStatus status)
        {
            return GetStrategy(theScript).Execute(theScript, status);
        }

        public static ISriptMethodExecution GetStrategy(Script theScript)
        {
            // The type test is false for null, so a missing accessor also throws.
            if (theScript.DbEngineAccessor is IEFConfiguration)
            {
                return new RemoveOutdatedOkiPrinters_EF();
            }
            else
            {
                throw new NotImplementedException("No suitable strategy found for the provided accessor type.");
            }
        }
    }
}
