namespace DbSetup.ScriptEngine {
  using System;
  using System.Collections.Generic;
  using System.Text.RegularExpressions;

  using DbSetup.XMLDBSetup;

  /// <summary>
  /// This class manages all available variables, which can be used in a db-setup script
  /// </summary>
  public class VariableManager {
    /// <summary>
    /// The string which begins a valid parameter string, when parameter variables are to be stored as global QUARORIO variables 
    /// </summary>
    private const string BEGINPARAMVAR = "/GMGVAR(";

    /// <summary>
    /// The starting string for the value part of a parameter, when parameter variables are to be stored as global QUARORIO variables 
    /// </summary>
    private const string ASSIGNPARAMGMGVAR = ")=";

    /// <summary>
    /// Names of the variables that scripts read by name.
    /// </summary>
    public static class Variables {
      public const string AppDataDir = VariableConstants.APPDATA_DIR_VAR;
      public const string GMGDBName = VariableConstants.DBNAME_VAR;
      public const string DBVERSION = VariableConstants.DBVERSION_VAR;
      public const string MINVERSION = VariableConstants.MINIMUMVERSION;
      public const string DBPROVIDERINUSE = VariableConstants.DBPROVIDERINUSE_VAR;
      public const string FileName = "GMGVAR(FileName)";
      public const string FileType = "GMGVAR(FileType)";
    }

    #region Fields

    /// <summary>
    /// Holds a dictionary, which maps a variable name to its corresponding value 
    /// </summary>
    private Dictionary<string, string> _variable2Value = new Dictionary<string, string>();

    /// <summary>
    /// Holds a list of variable names in the order, in which they were created 
    /// </summary>
    private List<string> _variableCreation = new List<string>();

    private VariableManager _parentVariableManager;

    private HashSet<string> _globalVariablesOnly = new HashSet<string>();

    private bool _variableCanContainVariables = true;

    private Dictionary<string, string> _variable2ValueResolved;

    private Dictionary<string, string> _parentResolvedSnapshot;

    #endregion

    #region Properties

    /// <summary>
    /// Are the variables resolved.
    /// </summary>
    public bool AreVariablesResolved {
      get {
        return _variable2ValueResolved != null;
      }
    }

    /// <summary>
    /// Does the variable value also resolve other variables inside the value string?
    /// </summary>
    public bool VariableCanContainVariables {
      get {
        // A child scope always follows the root's setting, so the value stored in a child is
        // ignored while a parent is set.
        if (_parentVariableManager != null) {
          return _parentVariableManager.VariableCanContainVariables;
        }

        return _variableCanContainVariables;
      }
      set {
        if (_variableCanContainVariables == value) {
          return;
        }

        // Turning nesting back on discards the snapshot, because a snapshot built without nested
        // resolution would be stale.
        if (value) {
          _variable2ValueResolved = null;
        }

        _variableCanContainVariables = value;
      }
    }

    /// <summary>
    /// Gets a dictionary mapping variable names to their corresponding values 
    /// </summary>
    public Dictionary<string, string> Variable2Value {
      get {
        // The cache is rebuilt when this scope has no resolved snapshot or the parent's snapshot
        // differs from the one last used, so a change in the parent is picked up on the next read.
        Dictionary<string, string> parentResolved = _parentVariableManager == null ? null : _parentVariableManager.Variable2Value;
        if (!AreVariablesResolved || parentResolved != _parentResolvedSnapshot) {
          _parentResolvedSnapshot = parentResolved;
          _variable2ValueResolved = new Dictionary<string, string>(_variable2Value);

          if (VariableCanContainVariables) {
            Dictionary<string, string> newParentVariablesResolved;
            if (_parentVariableManager == null) {
              newParentVariablesResolved = new Dictionary<string, string>(_variable2Value);
            } else {
              newParentVariablesResolved = new Dictionary<string, string>(parentResolved);
            }

            // Names defined in this scope shadow the parent's, so they are dropped from the parent
            // set before resolving.
            foreach (KeyValuePair<string, string> pair in _variable2Value) {
              newParentVariablesResolved.Remove(pair.Key);
            }

            ResolveVariables4Variables(newParentVariablesResolved);
          }
        }

        return _variable2ValueResolved;
      }      
    }
    #endregion

    #region #region Public Members

    /// <summary>
    /// VariableManager constructor
    /// </summary>
    public VariableManager() {
    }

    /// <summary>
    /// VariableManager constructor with initialisation of known variables
    /// </summary>
    /// <param name="initVars">List of precreated variables</param>
    public VariableManager(VariableManager aParentVariableManager, IList<DBScriptVariable> initVars) {
      _parentVariableManager = aParentVariableManager;
      // The parent must not be null here, since its field is read directly.
      this._variableCanContainVariables = this._parentVariableManager._variableCanContainVariables;
      foreach (DBScriptVariable pair in initVars) {
        this.StoreVariableValue(pair.Name, pair.Value);
      }
    }

    /// <summary>
    /// Detects if a setting param contains variable definitions for QUARORIO variables 
    /// </summary>
    /// <param name="param">The parameterstring</param>
    /// <param name="varname">Returns the variable name</param>
    /// <param name="varvalue">Returns the value pf the variable</param>
    /// <returns>True on success, otherwise false</returns>
    /// <example>/GMGVAR(Company1)="The Company"</example>
    public static bool ExtractFromParameter(string param, out string varname, out string varvalue) {
      varname = string.Empty;
      varvalue = string.Empty;

      // The parameter must be longer than the prefix plus the assignment marker, e.g. more than 10
      // characters.
      if (param.Length <= VariableManager.BEGINPARAMVAR.Length + VariableManager.ASSIGNPARAMGMGVAR.Length) {
        return false;
      }

      int indexEnd = param.IndexOf(VariableManager.ASSIGNPARAMGMGVAR, VariableManager.BEGINPARAMVAR.Length, StringComparison.OrdinalIgnoreCase);
      if (indexEnd < 0) {
        return false;
      }

      // The leading '/' is removed from the prefix, so "/GMGVAR(Company1)=x" produces the name
      // "GMGVAR(Company1)", which has the shape StoreVariableValue accepts.
      varname = VariableManager.BEGINPARAMVAR.Substring(1) + param.Substring(VariableManager.BEGINPARAMVAR.Length, indexEnd - VariableManager.BEGINPARAMVAR.Length) + ")";
      varvalue = param.Substring(indexEnd + VariableManager.ASSIGNPARAMGMGVAR.Length);
      // Only one quote is removed at each end, and each end is checked on its own.
      if (varvalue.StartsWith("\"")) {
        varvalue = varvalue.Substring(1);
      }
      if (varvalue.EndsWith("\"")) {
        varvalue = varvalue.Substring(0, varvalue.Length - 1);
      }
      return true;
    }

    public void SetParentVariableManager(VariableManager variables2CopyFrom) {
      this._parentVariableManager = variables2CopyFrom;
    }

    /// <summary>
    /// Copy all variables from another VariableManager
    /// </summary>
    /// <param name="variables2CopyFrom">Source variablemanager</param>
    public void CopyVariables(VariableManager variables2CopyFrom) {
      // The source's resolved values are copied, not its raw ones, and the resolved snapshot here
      // is cleared afterwards.
      foreach (KeyValuePair<string, string> pair in variables2CopyFrom.Variable2Value) {
        this.StoreVariableValueDirect(pair.Key, pair.Value);
      }
      _variable2ValueResolved = null;
    }

    /// <summary>
    /// Stores or replaces a variable in the manager
    /// </summary>
    /// <param name="variableName">Name of Variable to store</param>
    /// <param name="Value">Value of variable to store</param>
    private void StoreVariableValueDirect(string variableName, string Value) {
      if (_variable2Value.TryGetValue(variableName, out var currentVariableValue)) {
        // existing variable
        _variable2Value[variableName] = Value;
      } else {
        // no existing variable
        _variable2Value.Add(variableName, Value);
        _variableCreation.Add(variableName);
      }
    }

    /// <summary>
    /// Stores or replaces a variable in the manager
    /// </summary>
    /// <param name="variableName">Name of Variable to store</param>
    /// <param name="Value">Value of variable to store</param>
    public void StoreVariableValue(string variableName, string Value) {
      // Only names of the form GMGVAR(...) or $(...) are accepted; anything else throws.
      if ((variableName.StartsWith("GMGVAR(") && variableName.EndsWith(")")) || (variableName.StartsWith("$(") && variableName.EndsWith(")"))) {
        // For gentaxx compatibility variable names are case insensitive in here, but in db setup scripts they are case sensitive
        foreach (string variable in _variable2Value.Keys) { // variables in here should be only upper case but to be safe ...
          if (variable.ToLower() == variableName.ToLower()) {
            variableName = variable;
            break;
          }
        }
        StoreVariableValueDirect(variableName, Value);
        // Every store clears the resolved snapshot, so the next read of Variable2Value rebuilds
        // it.
        _variable2ValueResolved = null;
      } else {
        throw new Exception("Invalid variable name '" + variableName + "'.\nA variable name has to be enapsulated in either '*' e.g. '*TempFolder*' or in '$()' e.g. '$(TempFolder)'");
      }
    }

    /// <summary>
    /// Gets the value belonging to a given variable name
    /// </summary>
    /// <param name="variableName">Name of variable</param>
    /// <returns>value to the corresponding variable name; string.empty if the variable isn't known</returns>
    public string GetVariableValue(string variableName) {
      string variableValue;

      // Global-only names skip every child scope and are looked up only in the root.
      if (IsOnlyGlobalVariable(variableName)) {
        // global variable -> do not check own scope for the variable
        if (_parentVariableManager != null) {
          return _parentVariableManager.GetVariableValue(variableName);
        }
        if (_variable2Value.TryGetValue(variableName, out variableValue)) { // if there is a parent then the parent VariableManager is responsible for holding it's own as well as the parent variables
          return variableValue;
        }
        return string.Empty;
      }

      // own variable
      if (Variable2Value.TryGetValue(variableName, out variableValue)) {
        return variableValue;
      }

      // own variable non resolved
      if (_variable2Value.TryGetValue(variableName, out variableValue)) {
        return variableValue;
      }

      // parent variable
      if (_parentVariableManager != null) {
        return _parentVariableManager.GetVariableValue(variableName);
      }

      return string.Empty;
    }

    /// <summary>
    /// Patches all variables found in a string with their corresponding value
    /// </summary>
    /// <param name="string2Patch">The string to process</param>
    /// <returns>new string with all variables replaced in their last known value</returns>
    public string PatchVariables2String(string string2Patch) {
      if (string.IsNullOrEmpty(string2Patch)) {
        return string2Patch;
      }

      // The match text, including GMGVAR( or $( and the closing parenthesis, is used as the lookup
      // key; unknown names are replaced by an empty string.
      Regex regEx = new Regex(@"GMGVAR\(([^)]+)\)|\$\(([^)]+)\)", RegexOptions.IgnoreCase);
      return regEx.Replace(string2Patch, delegate (Match match) {
        // returns the replacement string for the match
        string variableName = match.Value;
        return this.GetVariableValue(variableName);
      });
    }

    /// <summary>
    /// does a varibale exist at the variable name only at the global variable pool? 
    /// </summary>
    /// <param name="variableName">variable name to verify</param>
    /// <returns>true if the vvariable exists only in the global variable pool</returns>
    public bool IsOnlyGlobalVariable(string variableName) {
      // Global-only marks are kept only in the root manager; children forward to their parent.
      if (_parentVariableManager == null) {
        return _globalVariablesOnly.Contains(variableName);
      }
      return _parentVariableManager.IsOnlyGlobalVariable(variableName);
    }

    /// <summary>
    /// marks a variable to be used only in the global scope
    /// </summary>
    /// <param name="variableName">variable name to store</param>
    public void SetOnlyGlobalVariable(string variableName) {
      if (this._parentVariableManager != null) {
        this._parentVariableManager.SetOnlyGlobalVariable(variableName);
      } else {
        this._globalVariablesOnly.Add(variableName);
      }
    }

    /// <summary>
    /// Resolution runs in three passes: substitute parent values into own values, then substitute
    /// own variables into each other in creation order, then append the parent entries.
    /// </summary>
    private void ResolveVariables4Variables(Dictionary<string, string> newParentVariablesResolved) {
      foreach (KeyValuePair<string, string> other in newParentVariablesResolved) {
        // Each pass iterates over a copy, because the resolved dictionary is written to inside the
        // loop.
        foreach (KeyValuePair<string, string> thisValue in new Dictionary<string, string>(this._variable2ValueResolved)) {
          string resolvedValue = thisValue.Value.Replace(other.Key, other.Value);
          this._variable2ValueResolved[thisValue.Key] = resolvedValue;
        }
      }

      // Creation order matters: a variable defined later can use an earlier one, e.g. A="x",
      // B="A/y" resolves B to "x/y".
      foreach (string variableName in _variableCreation) {
        if (_variable2ValueResolved.TryGetValue(variableName, out var variableValue)) {
          foreach (KeyValuePair<string, string> resolvedValue in new Dictionary<string, string>(this._variable2ValueResolved)) {
            // A variable is not substituted into its own value, so a self-reference stays literal
            // instead of growing.
            if (resolvedValue.Key == variableName) {
              continue;
            }
            string resolvedValue2 = resolvedValue.Value.Replace(variableName, variableValue);
            this._variable2ValueResolved[resolvedValue.Key] = resolvedValue2;
          }
        }
      }

      // Add throws on a duplicate key; this relies on the parent names having been removed where
      // they overlap with own names.
      foreach (KeyValuePair<string, string> value in newParentVariablesResolved) {
        this._variable2ValueResolved.Add(value.Key, value.Value);
      }
    }

    #endregion
  }
}
