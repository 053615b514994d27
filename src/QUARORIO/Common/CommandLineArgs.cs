/*
 * Parses command-line arguments into a dictionary keyed by lowercased name, checks them against
 * declared definitions, and renders a usage text. Callers register options and commands as
 * CommandLineParameter objects through AddParameter and AddCommand before calling Read, because
 * parsing resolves aliases through those definitions. Read walks the array recursively through
 * ReadParameter and ReadCommand, storing a value per key, or null for bare words and valueless
 * flags. Verify then enforces the command, required-option, pairing and value rules and reports
 * any failure by throwing. CommandLineParameter holds each definition's aliases, friends, enemies
 * and value settings, and formats its own help entries.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;

namespace QUARORIO.Common
{
    public class CommandLineArgs : Dictionary<string, string>
    {
        /// <summary>
        /// Definitions are keyed by Name, so Add throws on a duplicate Name. The sorted order also
        /// fixes the order of the help output.
        /// </summary>
        readonly SortedDictionary<string, CommandLineParameter> _options = new SortedDictionary<string, CommandLineParameter>();
        readonly SortedDictionary<string, CommandLineParameter> _commands = new SortedDictionary<string, CommandLineParameter>();
        /// <summary>
        /// Holds the first key that reaches ReadCommand during parsing, and a flag option given
        /// without a value also reaches ReadCommand.
        /// </summary>
        private string _currentCommand = string.Empty;
        /// <summary>
        /// When false, Verify throws for any parsed key that is neither a registered Name nor an
        /// alias.
        /// </summary>
        private bool _allowUnknownArguments;

        public bool AllowUnknownArguments
        {
            get { return _allowUnknownArguments; }
            set { _allowUnknownArguments = value; }
        }


        /// <summary>
        /// Parsed keys are lowercased, so only a lowercase Name matches them by name.
        /// </summary>
        public void AddParameter(CommandLineParameter parameter)
        {
            _options.Add(parameter.Name, parameter);
        }
        public void AddCommand(CommandLineParameter parameter)
        {
            _commands.Add(parameter.Name, parameter);
        }

        public string CurrentCommand
        {
            get { return _currentCommand; }
        }
        
        /// <summary>
        /// Runs after parsing. A key counts as the command if it is a command Name or a command
        /// alias. A second command Name that is not also an option Name throws, and so does a
        /// command alias seen after a command is already set.
        /// </summary>
        public bool Verify()
        {
            CommandLineParameter command = null;

            foreach (string key in Keys)
            {
                if (_commands.ContainsKey(key))
                {
                    if (command == null)
                    {
                        command = _commands[key];
                    }
                    else if (!_options.ContainsKey(key))
                    {
                        throw new Exception("Only one command allowed");
                    }
                }
                else
                {
                    foreach (CommandLineParameter param in _commands.Values)
                    {
                        if (param.HasAlias(key))
                        {
                            if (command != null)
                            {
                                throw new Exception("One command needed");
                            }
                            command = param;
                            break;
                        }
                    }
                }
                // Each parsed key is also checked on its own for a known name, its friends, its
                // enemies and its value.
                if (!Verify(key, this[key]))
                {
                    return false;
                }
            }

            foreach (string key in _options.Keys)
            {
                if (!_options[key].IsOptional)
                {
                    // A required option is excused when either it or the chosen command names the
                    // other as an enemy, so a command can rule out options that would otherwise be
                    // mandatory.
                    if (command == null || (!command.HasEnemy(key) && !_options[key].HasEnemy(command.Name)))
                    {
                        if (!ContainsKey(_options[key].Name))
                        {
                            bool found = false;
                            foreach (string var in Keys)
                            {
                                if (_options[key].HasAlias(var))
                                {
                                    found = true;
                                    break;
                                }
                            }
                            if (!found)
                            {
                                throw new Exception("Parameter missing: " + key);
                            }
                        }
                    }
                }
            }

            return true;
        }

        /// <summary>
        /// Maps an alias to its Name, with a command alias winning over an option alias when both
        /// match, then applies that definition's rules. It either returns true or throws.
        /// </summary>
        private bool Verify(string parameter, string value)
        {
            string param = parameter;
            foreach (CommandLineParameter parameter2 in _options.Values)
            {
                if (parameter2.HasAlias(parameter))
                {
                    param = parameter2.Name;
                    break;
                }
            }
            foreach (CommandLineParameter parameter2 in _commands.Values)
            {
                if (parameter2.HasAlias(parameter))
                {
                    param = parameter2.Name;
                    break;
                }
            }

            if (!_allowUnknownArguments && !_options.ContainsKey(param) && !_commands.ContainsKey(param))
            {
                throw new Exception("Unknown parameter: " + param);
            }
            if (_options.ContainsKey(param))
            {
                Verify(_options, param, value);
            }
            if (_commands.ContainsKey(param))
            {
                Verify(_commands, param, value);
            }
            return true;
        }

        /// <summary>
        /// par holds the other parsed keys, already lowercased, which is the form friends and
        /// enemies are stored in. For example, if option out has friend "fmt", parsing "-out x"
        /// alone throws the missing-second-parameter error.
        /// </summary>
        private void Verify(SortedDictionary<string, CommandLineParameter> parameters, string parameter, string value)
        {
            List<string> par = new List<string>(Keys);
            par.Remove(parameter);

            if (!parameters[parameter].FriendsAvailable(par))
            {
                throw new Exception("Missing second parameter for parameter: " + parameter);
            }
            if (parameters[parameter].EnemiesAvailable(par))
            {
                throw new Exception("Unallowed second parameter for parameter: " + parameter);
            }

            // A parameter declared with HasValue needs a non-empty value, and one declared without
            // it must have none, so "-v=1" fails for a flag.
            if (parameters[parameter].HasValue && string.IsNullOrEmpty(value))
            {
                if (!string.IsNullOrEmpty(parameters[parameter].ValueName))
                {
                    throw new Exception("Missing value \"" + parameters[parameter].ValueName + "\" for parameter: " + parameter);
                }
                else
                {
                    throw new Exception("Missing value for parameter: " + parameter);
                }
            }
            if (!parameters[parameter].HasValue && !string.IsNullOrEmpty(value))
            {
                throw new Exception("Missing value for parameter: " + parameter);
            }
        }

        /// <summary>
        /// With no arguments at all, Verify is skipped, so required options are not enforced for an
        /// empty command line.
        /// </summary>
        public void Read(string[] args)
        {
            if (args.Length == 0)
                return;
            Read(args, 0);
            Verify();
        }

        /// <summary>
        /// Each call consumes one or two entries and recurses on the rest, so the recursion depth
        /// grows with the argument count. Empty entries are skipped.
        /// </summary>
        private void Read(string[] args, int pos)
        {
            if (args.Length <= pos)
                return;

            if (string.IsNullOrEmpty(args[pos]))
            {
                pos++;
                Read(args, pos);
                return;
            }
            if (IsParameter(args[pos]))
            {
                ReadParameter(args, pos);
            }
            else
            {
                ReadCommand(args, pos);
            }
        }

        /// <summary>
        /// Splits off an inline value. For "-out=a:b" the split gives "-out", "a" and "b", so param
        /// is "-out" and val becomes "=a:b" with the name removed, then "a:b" after dropping the
        /// separator. Without an inline value, the next entry is taken as the value unless it looks
        /// like a parameter. Otherwise the key is stored as a flag through ReadCommand.
        /// </summary>
        private void ReadParameter(string[] args, int pos)
        {
            string param = args[pos];
            string val = string.Empty;
            if (args[pos].Contains("=") || args[pos].Contains(":"))
            {
                string[] arr = param.Split(new string[] { "=", ":" }, StringSplitOptions.RemoveEmptyEntries);
                if (arr.Length >= 2)
                {
                    param = arr[0];
                    val = args[pos].Replace(arr[0], string.Empty);
                    val = val.Substring(1, val.Length - 1);
                }
            }

            param = GetParameter(param);
            if (!string.IsNullOrEmpty(val))
            {
                // The first value given for a key wins, and later repeats are ignored.
                if (!ContainsKey(param.ToLower()))
                {
                    Add(param.ToLower(), val);
                }
                pos++;
                Read(args, pos);
            }
            else
            {
                if (args.Length > (pos + 1) && !IsParameter(args[pos + 1]))
                {
                    if (!ContainsKey(param.ToLower()))
                    {
                        Add(param.ToLower(), args[pos + 1]);
                    }
                    pos += 2;
                    Read(args, pos);
                }
                else
                {
                    // Writes the resolved name back into the caller's array, so ReadCommand stores
                    // it like a bare word with a null value.
                    args[pos] = param;
                    ReadCommand(args, pos);
                }
            }
        }

        private void ReadCommand(string[] args, int pos)
        {
            // Entries already present, by name or by alias, are skipped, so repeats do not make
            // Add throw.
            if (string.IsNullOrEmpty(args[pos]) || ContainsKey(args[pos]))
            {
                pos++;
                Read(args, pos);
                return;
            }
            if (string.IsNullOrEmpty(_currentCommand))
            {
                _currentCommand = args[pos].ToLower();
            }

            Add(args[pos].ToLower(), null);
            pos++;
            Read(args, pos);
        }

        /// <summary>
        /// Any leading '-', '\' or '/' marks a parameter, so a value starting with one of them,
        /// such as a negative number, is not taken as the previous option's value.
        /// </summary>
        private bool IsParameter(string val)
        {
            if (string.IsNullOrEmpty(val))
                return false;
            return (val.StartsWith("-") || val.StartsWith("\\") || val.StartsWith("/"));
        }

        /// <summary>
        /// Strips the one-character prefix, lowercases the rest and maps an option alias to its
        /// Name. "--out" keeps one leading '-' and becomes "-out".
        /// </summary>
        private string GetParameter(string val)
        {
            string retVal = val;

            if (IsParameter(val))
            {
                retVal = val.Substring(1).ToLower();

                foreach (CommandLineParameter param in _options.Values)
                {
                    if (param.HasAlias(retVal))
                    {
                        retVal = param.Name;
                        break;
                    }
                }

                return retVal;
            }
            
            foreach (CommandLineParameter param in _commands.Values)
            {
                if (param.HasAlias(val))
                {
                    retVal = param.Name;
                    break;
                }
            }

            return retVal;
        }

        /// <summary>
        /// The synopsis has one line per command, listing its required options before its optional
        /// ones and leaving out any option where either side names the other as an enemy. The
        /// Commands and Options sections that follow use each definition's ToString.
        /// </summary>
        public override string ToString()
        {
            string newLine = Environment.NewLine;
            // The program name shown is the file name of the started program (the calling assembly in a
            // domain without one, as under a test runner).
            string callingAssembly = Path.GetFileName((Assembly.GetEntryAssembly() ?? Assembly.GetCallingAssembly()).Location);

            string usage = " Synopsis" + newLine + newLine;
            if (_commands.Count > 0 && _options.Count > 0)
            {
                usage += "\t" + callingAssembly + " [Command] [Options] ";
            }
            else if (_commands.Count > 0)
            {
                usage += "\t" + callingAssembly + " [Command]";
            }
            else if (_options.Count > 0)
            {
                usage += "\t" + callingAssembly + " [Options]";
            }
            else
            {
                usage += "\t" + callingAssembly;
            }
            usage += newLine;

            foreach (CommandLineParameter param1 in _commands.Values)
            {
                usage += "\t" + callingAssembly + " ";
                usage += param1.ToShortString();
                // Pads so options line up after command names of up to seven characters; longer
                // names get no padding.
                for (int i = (7 - param1.Name.Length); i > 0; i--)
                {
                    usage += " ";
                }

                foreach (CommandLineParameter param2 in _options.Values)
                {
                    if (!param2.IsCommand && !param2.HasEnemy(param1.Name) && !param1.HasEnemy(param2.Name) && !param2.IsOptional)
                    {
                        usage = usage + " " + param2.ToShortString();
                    }
                }
                foreach (CommandLineParameter param2 in _options.Values)
                {
                    if (!param2.IsCommand && !param2.HasEnemy(param1.Name) && !param1.HasEnemy(param2.Name) && param2.IsOptional)
                    {
                        usage = usage + " " + param2.ToShortString();
                    }
                }
                usage += newLine;
            }
            usage += newLine;

            usage += "Commands" + newLine;
            foreach (CommandLineParameter param1 in _commands.Values)
            {
                usage = usage + "\t" + _commands[param1.Name] + newLine;
            }
            usage += newLine;

            usage += "Options" + newLine;
            foreach (CommandLineParameter param2 in _options.Values)
            {
                usage = usage + "\t" + _options[param2.Name] + newLine;
            }
            return usage;
        }

        /// <summary>
        /// Because it hides the base method, it applies only when called through a CommandLineArgs
        /// reference. Besides the lowercased key, it returns true when key is a registered Name,
        /// matched as given, and any stored key is one of that definition's aliases, so
        /// ContainsKey("out") finds a parsed "o".
        /// </summary>
        public new bool ContainsKey(string key)
        {
            if (!base.ContainsKey(key.ToLower()))
            {
                if (_commands.ContainsKey(key))
                {
                    foreach (string key2 in Keys)
                    {
                        if (_commands[key].HasAlias(key2))
                        {
                            return true;
                        }
                    }
                }
                if (_options.ContainsKey(key))
                {
                    foreach (string key2 in Keys)
                    {
                        if (_options[key].HasAlias(key2))
                        {
                            return true;
                        }
                    }
                }
                return false;
            }
            return true;
        }

        /// <summary>
        /// Lowercases the name but does not resolve aliases, so reading an absent key throws as
        /// Dictionary does.
        /// </summary>
        public new string this[string name]
        {
            get { return base[name.ToLower()]; }
            set { base[name.ToLower()] = value; }
        }
    }

    /// <summary>
    /// Describes one option or command: its Name, its aliases, friends that must also be present,
    /// enemies that must not be, and whether a value follows. Aliases, friends and enemies are
    /// stored lowercased, and HasAlias does not match the Name itself.
    /// </summary>
    public class CommandLineParameter
    {
        private string name;
        private string description;
        private bool isOptional;
        private List<string> aliases = new List<string>();
        private bool hasValue;
        private string valueName;
        private bool isCommand;
        private List<string> friendlyParams;
        private List<string> unFriendlyParams;

        public CommandLineParameter(string name, string description)
        {
            this.name = name;
            this.description = description;
            this.isCommand = false;
            this.hasValue = false;
        }

        public string Name
        {
            get { return name; }
        }

        public string Description
        {
            get { return description; }
        }

        public bool IsOptional
        {
            get { return isOptional; }
            set { isOptional = value; }
        }

        public bool HasValue
        {
            get { return hasValue; }
            set { hasValue = value; }
        }

        public string ValueName
        {
            get { return valueName; }
            set { valueName = value; }
        }
        public bool IsCommand
        {
            get { return isCommand; }
            set { isCommand = value; }
        }

        /// <summary>
        /// Aliases are compared with parsed keys after the prefix is stripped, so they match when
        /// registered without '-'.
        /// </summary>
        public void AddAlias(string alias)
        {
            aliases.Add(alias.ToLower());
        }
        public bool HasAlias(string alias)
        {
            return aliases.Contains(alias.ToLower());
        }

        public void AddFriend(string parameter)
        {
            if (friendlyParams == null)
            {
                friendlyParams = new List<string>();
            }
            friendlyParams.Add(parameter.ToLower());
        }

        /// <summary>
        /// With no friends declared, every parameter counts as a friend.
        /// </summary>
        public bool HasFriend(string parameter)
        {
            if (friendlyParams == null)
            {
                return true;
            }
            return friendlyParams.Contains(parameter.ToLower());
        }

        /// <summary>
        /// True when every declared friend appears in parameters. Entries are compared exactly, so
        /// the list must already be lowercased.
        /// </summary>
        public bool FriendsAvailable(List<string> parameters)
        {
            if (friendlyParams == null)
            {
                return true;
            }
            foreach (string param in friendlyParams)
            {
                if (!parameters.Contains(param))
                {
                    return false;
                }
            }
            return true;
        }

        public void AddEnemy(string parameter)
        {
            if (unFriendlyParams == null)
            {
                unFriendlyParams = new List<string>();
            }
            unFriendlyParams.Add(parameter.ToLower());
        }

        public bool HasEnemy(string parameter)
        {
            if (unFriendlyParams == null)
            {
                return false;
            }
            return unFriendlyParams.Contains(parameter.ToLower());
        }

        /// <summary>
        /// True when any declared enemy appears in parameters; with no enemies declared it is
        /// false.
        /// </summary>
        public bool EnemiesAvailable(List<string> parameters)
        {
            if (unFriendlyParams == null)
            {
                return false;
            }
            foreach (string param in unFriendlyParams)
            {
                if (parameters.Contains(param))
                {
                    return true;
                }
            }
            return false;
        }

        public override string ToString()
        {
            string shortString = GetShortString(true);
            for (int i = (19 - shortString.Length); i > 0; i--)
            {
                shortString = shortString + " ";
            }
            return shortString + " " + description;
        }

        public string ToShortString()
        {
            string retVal = GetShortString(false);
            if (isOptional)
                retVal = "[" + retVal + "]";
            return retVal;
        }

        /// <summary>
        /// Commands print bare and options get a leading '-'. The value placeholder uses ValueName,
        /// or "&lt;value&gt;" when it is empty.
        /// </summary>
        private string GetShortString(bool withaliases)
        {
            string retVal = string.Empty;
            if (isCommand)
                retVal += name;
            else
                retVal += "-" + name;
            
            if (withaliases)
            foreach (string alias in aliases)
            {
                retVal = retVal + ", " + alias;
            }

            if (hasValue)
            {
                if (string.IsNullOrEmpty(valueName))
                {
                    retVal = retVal + " <value>";
                }
                else
                {
                    retVal = retVal + " <" + valueName + ">";
                }
            }

            return retVal;
        }
    }
}
