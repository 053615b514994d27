/*
 * Adds explicit Connect and Disconnect calls to the script engine accessor, visible only inside
 * its assembly.
 */
namespace DbSetup.ScriptEngine
{
    internal interface IDbEngineAccessor : IDbScriptEngineAccessor
    {
        void Connect();
        void Disconnect();
    }
}
