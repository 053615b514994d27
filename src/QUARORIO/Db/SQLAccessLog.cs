/*
 * Logs SQL activity for one database operation, controlled by two flags read once from the .config
 * files beside the process executable and beside this assembly. With full logging every entry
 * point, statement and failure is written at once. With failure-only logging, entry points and
 * successful statements are buffered; the first failure flushes a header with the start time and
 * the buffer, and every later message goes out directly. An instance holds the signature prefixed
 * to each line, the buffer and the failed flag. Helpers format statements onto one line with their
 * input parameters and attach handlers for connection messages and adapter fill errors when
 * logging is on.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using System.Diagnostics;
using System.IO;
using System.Reflection;
using System.Text;
using System.Xml;
using System.Runtime.InteropServices;

using BasicTools;
using BasicTools.Logging;

namespace QUARORIO.Db
{
    [ComVisible(false)]
    [Log("Db")]
    internal class SQLAccessLog : TraceBase<SQLAccessLog>
    {
        private const string _okMiddlepart = " | Ok | ";
        private const string _error = "Error";
        /// <summary>
        /// Header written before the buffered statements when the first failure occurs, stamped
        /// with the instance's creation time.
        /// </summary>
        private const string _failureHistory = "History of a failed operation started at {0:dd.MM.yyyy HH:mm:ss.fff}:";
        private const string _entryPoint = "{0} |  | ENTRY_POINT {1}.{2}";

        /// <summary>
        /// Fixed at type initialisation; both stay false when no config enables them or reading
        /// fails.
        /// </summary>
        private static readonly bool s_isFullLoggingEnabled;
        private static readonly bool s_isFailureLoggingEnabled;
        /// <summary>
        /// Frames from this assembly or from Db.dll count as inside the data layer when looking for
        /// the entry point; both stay null when logging is off.
        /// </summary>
        private static readonly Assembly s_myAssembly;
        private static readonly Assembly s_dbAssembly;
        private static readonly char[] s_sanitize = new char[] { '\n', '\r' };

        private readonly DateTime _startTime;
        private readonly Action<IEnumerable<string>> _connInfoMessageHandler;

        private List<string> _collectedStatements;
        private bool _isStatementFailed;
        private string _tracingSignature;

        static SQLAccessLog()
        {
            GetTraceActivation(out s_isFullLoggingEnabled, out s_isFailureLoggingEnabled);

            if (s_isFullLoggingEnabled || s_isFailureLoggingEnabled)
            {
                try
                {
                    s_myAssembly = Assembly.GetExecutingAssembly();
                    // Matched by manifest module name, ignoring case; remains null if Db.dll is
                    // not loaded yet.
                    s_dbAssembly = Array.Find<Assembly>(AppDomain.CurrentDomain.GetAssemblies(), x => String.Compare(x.ManifestModule.Name, "Db.dll", true) == 0);
                }
                catch (Exception ex)
                {
                    if (s_isFullLoggingEnabled)
                        Logging.LogException(ex);
                }
            }
        }

        public SQLAccessLog()
        {
            _startTime = DateTime.Now;
            _connInfoMessageHandler = ConnInfoMessageHandler;
        }

        /// <summary>
        /// Gives e.g. "&lt;type name&gt; &lt;tracingId&gt; | ", with "SID &lt;session number&gt;"
        /// appended only when logging is on and a connection is passed; that case runs a query on
        /// the connection.
        /// </summary>
        internal void SetTracingSignature(object source, Guid tracingId, DbConnection connectionForSession = null)
        {
            bool enableSessionLogging = s_isFullLoggingEnabled || s_isFailureLoggingEnabled;
            _tracingSignature = (connectionForSession == null || !enableSessionLogging) ?
                String.Format("{0} {1}{2}", source.GetType().Name, tracingId, " | ") : 
                String.Format("{0} {1}{2}SID {3}", source.GetType().Name, tracingId, " | ", GetSessionId(connectionForSession));
        }

        /// <summary>
        /// Routed like LogStatementSuccess; any exception is swallowed and logged only under full
        /// logging.
        /// </summary>
        internal void LogEntryPoint()
        {
            try
            {
                if (s_isFullLoggingEnabled || s_isFailureLoggingEnabled)
                {
                    string entryPoint = BuildEntryPointMessage();

                    // Null when not even the first stack frame belongs to the data-layer
                    // assemblies.
                    if (String.IsNullOrEmpty(entryPoint))
                        return;

                    if (s_isFullLoggingEnabled)
                        Logging.LogDb(entryPoint);
                    else
                    {
                        if (s_isFailureLoggingEnabled)
                        {
                            if (_isStatementFailed)
                                Logging.LogDb(entryPoint);
                            else
                            {
                                if (_collectedStatements == null)
                                    _collectedStatements = new List<string>();

                                _collectedStatements.Add(entryPoint);
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                if (s_isFullLoggingEnabled)
                    Logging.LogException(ex);
            }
        }

        /// <summary>
        /// The text is built only when this log traces at all.
        /// </summary>
        internal void Trace(TraceLevels level, Func<string> text)
        {
            if (TraceLevel != System.Diagnostics.TraceLevel.Off)
                Trace(level, text());
        }

        /// <summary>
        /// The message is built by a local function only on the paths that write or buffer it;
        /// nothing happens when both flags are off.
        /// </summary>
        internal void LogStatementSuccess(string statement, IEnumerable<DbParameter> parameters = null)
        {
            string Message()
            {
                return _tracingSignature + _okMiddlepart + ConvertToSingleLine(statement, parameters);
            };

            if (s_isFullLoggingEnabled)
                Logging.LogDb(Message());
            else
            {
                if (s_isFailureLoggingEnabled)
                {
                    if (_isStatementFailed)
                        Logging.LogDb(Message());
                    else
                    {
                        if (_collectedStatements == null)
                            _collectedStatements = new List<string>();

                        _collectedStatements.Add(Message());
                    }
                }
            }
        }

        internal void LogStatementFailure(Exception ex, string statement, IEnumerable<DbParameter> parameters = null)
        {
            // Produces signature, " | ", "Error", a space, the exception message, " | ", then the
            // single-line statement.
            string Message()
            {
                return String.Format("{1}{0}{2} {3}{0}{4}", " | ", _tracingSignature, _error, ex.Message, ConvertToSingleLine(statement, parameters));
            }

            if (s_isFullLoggingEnabled)
                Logging.LogDb(Message());
            else
            {
                if (s_isFailureLoggingEnabled)
                {
                    // Only the first failure flushes the buffer; the buffer is nulled so it cannot
                    // be written twice.
                    if (!_isStatementFailed)
                    {
                        _isStatementFailed = true;

                        if (_collectedStatements != null)
                        {
                            Logging.LogDb(String.Format(_failureHistory, _startTime));
                            foreach (string statementItem in _collectedStatements)
                                Logging.LogDb(statementItem);

                            _collectedStatements = null;
                        }
                    }

                    Logging.LogDb(Message());
                }
            }
        }

        internal static string FormatStatement(string statement, IEnumerable<DbParameter> parameters)
        {
            return ConvertToSingleLine(statement, parameters);
        }

        /// <summary>
        /// With SQL logging on, the exception goes to the shared log; otherwise to this class's
        /// trace.
        /// </summary>
        internal void LogEx(Exception ex, string message)
        {
            if (s_isFullLoggingEnabled || s_isFailureLoggingEnabled)
                Logging.Log(ex, ColorProofProductThread.Undefined, message);
            else
                Trace(ex, message);
        }

        internal Action<IEnumerable<string>> ConnectionInfoMessageHandler
        {
            // Null when both flags are off, so no handler is provided.
            get { return (s_isFullLoggingEnabled || s_isFailureLoggingEnabled) ? _connInfoMessageHandler : null; }
        }

        internal void LoginForErrors(DbDataAdapter adap)
        {
            if (s_isFullLoggingEnabled || s_isFailureLoggingEnabled)
            {
                // Removing first keeps repeated calls from subscribing the handler more than once.
                adap.FillError -= AdapFillErrorHandler;
                adap.FillError += AdapFillErrorHandler;
            }
        }

        internal void LogoutForErrors(DbDataAdapter adap)
        {
            if (s_isFullLoggingEnabled || s_isFailureLoggingEnabled)
                adap.FillError -= AdapFillErrorHandler;
        }


        /// <summary>
        /// Asks the server for the current session id; the result is cast directly to int.
        /// </summary>
        private static int GetSessionId(DbConnection conn)
        {
            using (DbCommand cmd = conn.CreateCommand())
            {
                cmd.CommandText = "select @@SESSIONID";
                return (int)cmd.ExecuteScalar();
            }
        }

        /// <summary>
        /// Logs each message with a fixed prefix; isAnyMessage stays true only when messages is
        /// null or empty, which produces one line without detail.
        /// </summary>
        private void ConnInfoMessageHandler(IEnumerable<string> messages)
        {
            bool isAnyMessage = true;
            if (messages != null)
            {
                foreach(string msg in messages)
                {
                    Logging.LogMessage("Internal Message: sql connection error " + msg);
                    isAnyMessage = false;
                }
            }

            if (isAnyMessage)
                Logging.LogMessage("Internal Message: sql connection error ");
        }

        private void AdapFillErrorHandler(object sender, FillErrorEventArgs e)
        {
            if (e != null && e.Errors != null)
                Logging.Log(e.Errors, ColorProofProductThread.Undefined, "Internal Message: sql adapter fill error");
            else
                Logging.Log("Internal Message: sql adapter fill error");
        }

        /// <summary>
        /// Reads the main executable's config first; if either flag is still false, the executing
        /// assembly's config is read and its flags OR-ed in. Any exception is swallowed, keeping
        /// whatever was set before it.
        /// </summary>
        private static void GetTraceActivation(out bool isFullLoggingEnabled, out bool isFailureLoggingEnabled)
        {
            isFullLoggingEnabled = isFailureLoggingEnabled= false;

            try
            {
                using (Process curProc = Process.GetCurrentProcess())
                {
                    if (curProc == null || curProc.MainModule == null || String.IsNullOrEmpty(curProc.MainModule.FileName))
                        return;

                    GetTraceActivationForModule(curProc.MainModule.FileName, out isFullLoggingEnabled, out isFailureLoggingEnabled);
                }

                if (!isFullLoggingEnabled || !isFailureLoggingEnabled)
                {
                    Assembly curAsm = Assembly.GetExecutingAssembly();
                    if (curAsm != null && !String.IsNullOrEmpty(curAsm.Location))
                    {
                        bool fl, fa;
                        GetTraceActivationForModule(curAsm.Location, out fl, out fa);

                        isFullLoggingEnabled |= fl;
                        isFailureLoggingEnabled |= fa;
                    }
                }
            }
            catch
            {
            }
        }

        /// <summary>
        /// The config is the module path plus ".config", e.g. app.exe beside app.exe.config. The
        /// setting name is each node's first attribute and its text comes from the child "value"
        /// node; text that does not parse as a boolean leaves the flag false, and a later setting
        /// with the same name overrides an earlier one.
        /// </summary>
        private static void GetTraceActivationForModule(string moduleFileName, out bool isFullLoggingEnabled, out bool isFailureLoggingEnabled)
        {
            isFullLoggingEnabled = isFailureLoggingEnabled = false;

            FileInfo fi = new FileInfo(moduleFileName);
            if (fi == null || String.IsNullOrEmpty(fi.DirectoryName))
                return;

            string cfgFile = Path.Combine(fi.DirectoryName, fi.Name + ".config");
            if (String.IsNullOrEmpty(cfgFile) || !File.Exists(cfgFile))
                return;

            XmlDocument xmlCfgFile = new XmlDocument();
            xmlCfgFile.Load(cfgFile);

            using (XmlNodeList traceActivationNodes = xmlCfgFile.DocumentElement.SelectNodes("applicationSettings/QUARORIO.CP.Properties.Settings/setting"))
            {
                if (traceActivationNodes == null)
                    return;

                foreach (XmlNode settingNode in traceActivationNodes)
                {
                    if (settingNode.Attributes != null && settingNode.Attributes.Count > 0)
                    {
                        string settingName = settingNode.Attributes[0].Value;
                        if (settingName == "SQLAccessLog")
                            Boolean.TryParse(GetValue(settingNode), out isFullLoggingEnabled);

                        if (settingName == "SQLFailedAccessLog")
                            Boolean.TryParse(GetValue(settingNode), out isFailureLoggingEnabled);
                    }
                }
            }
        }

        private static string GetValue(XmlNode node)
        {
            XmlNode valueNode = QUARORIO.Tools.XML.XmlTool.SelectSingleNode(node, "value");
            return valueNode == null ? String.Empty : valueNode.InnerText;
        }

        /// <summary>
        /// Walks frames from this method outward while they belong to this assembly or Db.dll; the
        /// last such frame is the outermost data-layer method, written as "&lt;signature&gt; |  |
        /// ENTRY_POINT Type.Method".
        /// </summary>
        private string BuildEntryPointMessage()
        {
            MethodBase method = null;
            StackTrace st = new StackTrace();
            int frameCount = st.FrameCount;

            for (int frameIndex = 0; frameIndex < frameCount; frameIndex++)
            {
                MethodBase methodInStack = st.GetFrame(frameIndex).GetMethod();
                Assembly assemblyMethod = methodInStack.Module.Assembly;

                if (
                    assemblyMethod != s_myAssembly &&
                    assemblyMethod != s_dbAssembly
                   )
                {
                    break;
                }

                method = methodInStack;
            }

            return method == null ? null : String.Format(_entryPoint, _tracingSignature, method.DeclaringType.Name, method.Name);
        }

        private static string ConvertToSingleLine(string statement, IEnumerable<DbParameter> parameters)
        {
            // CR and LF become spaces so each statement fits one log line.
            if (statement.IndexOfAny(s_sanitize) >= 0)
                statement = statement.Replace(s_sanitize[0], ' ').Replace(s_sanitize[1], ' ');

            if (parameters != null)
            {
                StringBuilder strB = new StringBuilder(statement);

                bool firstInput = true;
                
                foreach (DbParameter p in parameters)
                {
                    // Only Input and InputOutput parameters are listed: the first after " ; ", the
                    // rest after ", ". E.g. "SELECT * FROM T WHERE A=@A" with @A "x" becomes
                    // "SELECT * FROM T WHERE A=@A ; @A='x'".
                    if (p.Direction == ParameterDirection.Input || p.Direction == ParameterDirection.InputOutput)
                    {
                        if (firstInput)
                        {
                            firstInput = false;
                            strB.Append(" ; ");
                        }
                        else
                            strB.Append(", ");

                        object val = p.Value;

                        // putting each parameter into nested nested if/else instead of is/as/switch for performance
                        if (val == null || val is DBNull)
                        {
                            strB.Append(p.ParameterName);
                            strB.Append("=<NULL>");
                        }
                        else
                        {
                            string strVal = val as string;
                            if (strVal != null)
                            {
                                strB.Append(p.ParameterName);

                                // Strings up to 100 characters are shown quoted, longer ones only
                                // as "=...".
                                if (strVal.Length <= 100)
                                {
                                    strB.Append("='");
                                    strB.Append(strVal);
                                    strB.Append("'");
                                }
                                else
                                {
                                    strB.Append("=...");
                                }
                            }
                            else
                            {
                                // Other values show type and text, e.g. an int 5 in @N gives
                                // "@N=<Int32>5".
                                strB.Append(p.ParameterName);
                                strB.Append("=<");
                                strB.Append(val.GetType().Name);
                                strB.Append(">");
                                strB.Append(val.ToString());
                            }
                        }
                    }
                }
                return strB.ToString();
            }

            return statement;

        }
    }
}
