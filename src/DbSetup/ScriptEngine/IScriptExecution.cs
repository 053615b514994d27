/*
 * Runs against a setup status and returns a command-line result value.
 */
using QUARORIO.Common;

namespace DbSetup.ScriptEngine
{
    public interface IScriptExecution
    {
        CommandLineReturnValue Execute(SetupStatus status);
    }
}
