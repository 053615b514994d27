/*
 * Base for a console tool. The constructor registers the built-in help, debug, quiet and log-file
 * parameters and picks a timestamped default log path under the user temp folder. Run(string[])
 * parses the arguments, answers help requests, opens the log, reads the quiet and debug flags,
 * prints a banner and then calls the virtual Run() that a subclass overrides. All output passes
 * through DoPrint, which always writes to Trace and, unless suppressed, also to the log file and
 * the console. Subclasses add their own parameters with the Create methods and supply their own
 * texts through GetNameString and GetExampleString.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Globalization;
using System.IO;
using System.Reflection;
using System.Text;

namespace QUARORIO.Common
{
    public class CommandLineProgram
    {
        /// <summary>
        /// This is the started program's file name (the calling assembly's in a domain without one,
        /// as under a test runner). It appears in the default log name, the echoed
        /// command line and each help example line.
        /// </summary>
        private static string _appName = Path.GetFileName((Assembly.GetEntryAssembly() ?? Assembly.GetCallingAssembly()).Location);
        /// <summary>
        /// Newline appended by the PrintLine helpers and by PrintLineError.
        /// </summary>
        private static string NL = Environment.NewLine;

        /// <summary>
        /// Opened at most once per instance, inside Run; every later Log call reuses it, and all
        /// access to it goes through _writerLock.
        /// </summary>
        private StreamWriter _logFileWriter;
        private bool _isSilent;
        private bool _isDebugMode;
        /// <summary>
        /// Can be set through WriteLogFile before Run; Run can only turn it on, never off.
        /// </summary>
        private bool _writeLogFile;
        /// <summary>
        /// The constructor replaces this with the timestamped default, and Run replaces that in
        /// turn when l carries a value.
        /// </summary>
        private string _logFile = string.Empty;
        private object _writerLock = new object();
        private CommandLineArgs _cmdArgs = new CommandLineArgs();

        /// <summary>
        /// This runs before a subclass constructor body, so the built-in parameters exist before a
        /// subclass adds its own. It throws if the temp path reported by the system does not exist.
        /// </summary>
        public CommandLineProgram()
        {
            CreateCommand("help", "The help screen");
            CreateOptional("h", "The help screen").AddAlias("?");
            CreateOptional("d", "Debug mode");
            CreateOptional("q", "Quiet mode");
            CreateOptionalWithValue("l", "logfile", "Write log to file");

            // The 14-digit stamp is only precise to the second, so two runs in the same second
            // share one log name; because the file is opened in append mode, both runs write into
            // it.
            string timeStamp = DateTime.Now.ToString("yyyyMMddHHmmss");
            string tempPath = Path.GetTempPath();
            if (!Directory.Exists(tempPath))
            {
                throw new Exception("User temp not found");
            }

            string logDirectory = Path.Combine(tempPath, "QUARORIO_Temp");
            if (!Directory.Exists(logDirectory))
            {
                Directory.CreateDirectory(logDirectory);
            }

            // The name has the form .@<stamp>_<app>.log; for an app file named Tool.exe it ends in
            // _Tool.exe.log.
            _logFile = Path.Combine(logDirectory, ".@" + timeStamp + "_" + _appName + ".log");
        }

        /// <summary>
        /// If a subclass assigns a new instance, the built-in parameters registered by the
        /// constructor stay behind in the replaced one.
        /// </summary>
        protected CommandLineArgs Args
        {
            get { return _cmdArgs; }
            set { _cmdArgs = value; }
        }

        public bool IsSilent
        {
            get { return _isSilent; }
            set { _isSilent = value; }
        }

        public bool DebugMode
        {
            get { return _isDebugMode; }
            set { _isDebugMode = value; }
        }

        public bool WriteLogFile
        {
            get { return _writeLogFile; }
            set { _writeLogFile = value; }
        }

        /// <summary>
        /// Returns -1 when parsing fails or the named log file cannot be created, returns 0 after
        /// showing help, and otherwise returns whatever the virtual Run() returns.
        /// </summary>
        public int Run(string[] args)
        {
            try
            {
                _cmdArgs.Read(args);
            }
            catch (Exception e)
            {
                // The log writer is not open yet, so this error and the help text reach only Trace
                // and the console.
                PrintLineError(e.Message);
                ShowHelp();
                return -1;
            }

            // Help is handled before q and d are read, so q does not silence it unless IsSilent
            // was already set.
            if (_cmdArgs.ContainsKey("h") || _cmdArgs.ContainsKey("help"))
            {
                ShowHelp();
                return 0;
            }

            // A bare l turns logging on and keeps the timestamped default path; only a non-empty
            // value replaces the path.
            _writeLogFile = _writeLogFile || _cmdArgs.ContainsKey("l");
            if (_writeLogFile && _cmdArgs.ContainsKey("l") && !string.IsNullOrEmpty(_cmdArgs["l"]))
            {
                _logFile = _cmdArgs["l"];
                try
                {
                    // File.Create makes the file or empties an existing one, so the target is
                    // checked for writability before the append stream opens it.
                    File.Create(_logFile).Close();
                }
                catch (Exception e)
                {
                    PrintLineError(e.Message);
                    return -1;
                }
            }

            // The file is opened even when logging is off, so the log file is created in every run
            // that gets this far; Log still writes nothing unless _writeLogFile is set. A second
            // Run call keeps the first stream, even if l names a different file.
            lock (_writerLock)
            {
                if (_logFileWriter == null)
                {
                    // FileShare.ReadWrite lets other processes open the log while this run appends
                    // to it, and AutoFlush pushes each write out at once.
                    FileStream stream = new FileInfo(_logFile).Open(FileMode.Append, FileAccess.Write, FileShare.ReadWrite);
                    _logFileWriter = new StreamWriter(stream);
                    _logFileWriter.AutoFlush = true;
                }
            }

            // These overwrite any values set earlier through IsSilent and DebugMode.
            _isSilent = _cmdArgs.ContainsKey("q");
            _isDebugMode = _cmdArgs.ContainsKey("d");

            // The banner is the tool name, the echoed command line and then the operating system,
            // UI culture and user name.
            PrintLine(GetNameString());
            PrintLine(ToString());

            StringBuilder environmentInfo = new StringBuilder();
            environmentInfo.AppendLine("Operating System: " + Environment.OSVersion.ToString());
            environmentInfo.AppendLine("OP Language: " + CultureInfo.InstalledUICulture.Name);
            environmentInfo.AppendLine("User: " + Environment.UserName);
            PrintLine(environmentInfo.ToString());

            return Run();
        }

        /// <summary>
        /// The default body prints help and blocks until a line is read from the console.
        /// </summary>
        protected virtual int Run()
        {
            ShowHelp();
            Console.ReadLine();
            return 0;
        }

        public void ShowHelp()
        {
            PrintLine(ToHelpString());
        }

        /// <summary>
        /// Builds the name, the parameter list, an Example: heading and the example lines. For
        /// example, an example text of a, a newline, and b with app Tool.exe becomes two lines, a
        /// tab then Tool.exe a, and a tab then Tool.exe b. Only Environment.NewLine counts as a
        /// line break in that text.
        /// </summary>
        public string ToHelpString()
        {
            string help = string.Empty;
            string newLine = Environment.NewLine;

            string name = GetNameString();
            if (!string.IsNullOrEmpty(name))
            {
                help += name;
            }

            help += _cmdArgs.ToString();
            help = help + newLine + "Example:" + newLine;

            string example = GetExampleString();
            if (!string.IsNullOrEmpty(example))
            {
                // The leading newline lets the Replace step put the tab and app prefix in front of
                // the first example line too.
                example = Environment.NewLine + example;
                example = example.Replace(Environment.NewLine, Environment.NewLine + "\t" + _appName + " ");
                help += example;
            }

            return help;
        }

        /// <summary>
        /// Echoes the app name followed by each parsed key, adding ="value" when the value is
        /// non-empty; a key l with value x.log adds l="x.log".
        /// </summary>
        public override string ToString()
        {
            string commandLine = _appName;
            foreach (KeyValuePair<string, string> arg in _cmdArgs)
            {
                commandLine = commandLine + " " + arg.Key;
                if (!string.IsNullOrEmpty(arg.Value))
                {
                    commandLine = commandLine + "=\"" + arg.Value + "\"";
                }
            }
            return commandLine;
        }

        protected virtual string GetNameString()
        {
            return "CommandLineProgram";
        }

        protected virtual string GetExampleString()
        {
            return "CommandLineProgram calling example";
        }

        /// <summary>
        /// This is never silenced. A non-empty message becomes ERROR: plus the message plus a
        /// newline, and one more newline is added, so the error line is followed by a blank line.
        /// An empty or null message prints a single blank line.
        /// </summary>
        protected virtual void PrintLineError(string message)
        {
            if (!string.IsNullOrEmpty(message))
            {
                message = "ERROR: " + message + NL;
            }
            DoPrint(message + NL, false);
        }

        /// <summary>
        /// Output appears only when debug mode is on and quiet mode is off; Trace always receives
        /// it.
        /// </summary>
        protected void PrintVerbose(string message)
        {
            DoPrint(message, !_isDebugMode || _isSilent);
        }

        protected void Print(string message)
        {
            DoPrint(message, _isSilent);
        }

        protected void PrintLine(string message)
        {
            DoPrint(message + NL, _isSilent);
        }

        protected void PrintLineVerbose(string message)
        {
            DoPrint(message + NL, !_isDebugMode || _isSilent);
        }

        /// <summary>
        /// In quiet mode the message also stays out of the log file, not just off the console.
        /// </summary>
        private void DoPrint(string message, bool isSilent)
        {
            Trace.Write(message);
            if (!isSilent)
            {
                Log(message);
                Console.Write(message);
            }
        }

        /// <summary>
        /// Messages passed in before Run opens the writer are dropped, because _logFileWriter is
        /// still null.
        /// </summary>
        protected void Log(string message)
        {
            if (!_writeLogFile || string.IsNullOrEmpty(message))
            {
                return;
            }

            lock (_writerLock)
            {
                if (_logFileWriter != null)
                {
                    _logFileWriter.Write(message);
                }
            }
        }

        /// <summary>
        /// The name and each allowedParams entry are lowercased before use; a command is required
        /// and takes no value.
        /// </summary>
        public CommandLineParameter CreateCommand(string name, string description, params string[] allowedParams)
        {
            CommandLineParameter parameter = new CommandLineParameter(name.ToLower(), description);
            parameter.IsCommand = true;
            parameter.HasValue = false;
            parameter.IsOptional = false;
            foreach (string allowed in allowedParams)
            {
                parameter.AddFriend(allowed.ToLower());
            }
            Args.AddCommand(parameter);
            return parameter;
        }

        /// <summary>
        /// Registers a required flag without a value; allowedParams are lowercased and passed to
        /// AddFriend.
        /// </summary>
        public CommandLineParameter Create(string name, string description, params string[] allowedParams)
        {
            CommandLineParameter parameter = new CommandLineParameter(name.ToLower(), description);
            parameter.IsCommand = false;
            parameter.HasValue = false;
            parameter.IsOptional = false;
            foreach (string allowed in allowedParams)
            {
                parameter.AddFriend(allowed.ToLower());
            }
            Args.AddParameter(parameter);
            return parameter;
        }

        /// <summary>
        /// Same as Create except that the parameter is optional; the constructor uses it for h, d
        /// and q.
        /// </summary>
        public CommandLineParameter CreateOptional(string name, string description, params string[] allowedParams)
        {
            CommandLineParameter parameter = new CommandLineParameter(name.ToLower(), description);
            parameter.IsCommand = false;
            parameter.HasValue = false;
            parameter.IsOptional = true;
            foreach (string allowed in allowedParams)
            {
                parameter.AddFriend(allowed.ToLower());
            }
            Args.AddParameter(parameter);
            return parameter;
        }

        /// <summary>
        /// Registers a required parameter whose value is labelled valueName; unlike the flag
        /// variants, it takes no allowedParams.
        /// </summary>
        public CommandLineParameter CreateWithValue(string name, string valueName, string description)
        {
            CommandLineParameter parameter = new CommandLineParameter(name.ToLower(), description);
            parameter.IsCommand = false;
            parameter.HasValue = true;
            parameter.ValueName = valueName;
            parameter.IsOptional = false;
            Args.AddParameter(parameter);
            return parameter;
        }

        /// <summary>
        /// The constructor uses this for l, with the value labelled logfile.
        /// </summary>
        public CommandLineParameter CreateOptionalWithValue(string name, string valueName, string description)
        {
            CommandLineParameter parameter = new CommandLineParameter(name.ToLower(), description);
            parameter.IsCommand = false;
            parameter.HasValue = true;
            parameter.ValueName = valueName;
            parameter.IsOptional = true;
            Args.AddParameter(parameter);
            return parameter;
        }
    }
}
