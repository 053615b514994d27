/*
 * Calls SetOnlyGlobalVariable for GMGVAR(REQUIREDUPDATEVERSION), copies the current
 * GMGVAR(DBVERSION) value into it, and always returns true.
 */
using DbSetup.ScriptEngine;

namespace DbSetup.Scripts
{
  internal class SetRequiredUpdateVersion : ISriptMethodExecution
  {
    public bool Execute(Script theScript, SetupStatus status)
    {
      theScript.SetupSettings.VariableManager.SetOnlyGlobalVariable("GMGVAR(REQUIREDUPDATEVERSION)");
      theScript.SetupSettings.VariableManager.StoreVariableValue(
        "GMGVAR(REQUIREDUPDATEVERSION)",
        theScript.SetupSettings.VariableManager.GetVariableValue("GMGVAR(DBVERSION)"));
      return true;
    }
  }
}
