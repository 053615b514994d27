/*
 * Delegate signature for handlers of wrapped SQL info message events.
 */
namespace DbSetup.ScriptEngine
{
    public delegate void SqlInfoMessageEventWrapperHandler(object sender, SqlInfoMessageEventWrapperArgs e);
}
