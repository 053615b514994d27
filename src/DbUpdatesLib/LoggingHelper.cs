/*
 * Writes database trace lines for the update observers through BasicTools logging, but only when
 * trace activation reports update-collector logging as on. The constructor reads that flag once
 * and records this assembly and the loaded DbUpdatesLib.dll. Callers first set a signature per
 * connection with SetTracingSignature, then log entry points, executed statements and connection
 * disposals. Each line starts with that signature and a fixed middle part. Statements are
 * flattened to one line with their input parameter values appended.
 */
using System;
using System.Reflection;
using System.Text;
using System.Data.SqlServerCe;
using System.Data;
using System.Data.Common;

namespace DbUpdatesLib 
{
    /// <summary>
    /// Generates the tracings signatures and writes LOG SQLs and entry points
    /// </summary>
    public class LoggingHelper 
    {  
        /// <summary>
        /// Lines read "&lt;signature&gt; | Ok | &lt;statement&gt;", with DISPOSE written in the
        /// statement slot when a connection is given up.
        /// </summary>
        const string OK_MIDDLE_PART = " | Ok | ";
        const string FAKE_STATEMENT_DISPOSE = "DISPOSE";
        /// <summary>
        /// Example: the prefix "DeleteObserver &lt;id&gt; | " and the source "DeleteObserver"
        /// format to "DeleteObserver &lt;id&gt; |  |  | ENTRY_POINT DeleteObserver ".
        /// </summary>
        const string ENTRY_POINT = "{0} |  | ENTRY_POINT {1} ";
        
        Assembly _myAssembly;
        /// <summary>
        /// The loaded assembly whose main module is DbUpdatesLib.dll, or null if no such assembly
        /// is loaded when this helper is built.
        /// </summary>
        Assembly _dbAssembly;
        /// <summary>
        /// Read once in the constructor; it stays false if the constructor throws before reading
        /// it, and then every Log method writes nothing.
        /// </summary>
        bool _isUpdateCollectorLoggingEnabled;

        /// <summary>
        /// One id per helper instance, so the lines from different observers can be told apart.
        /// </summary>
        readonly Guid _tracingId = Guid.NewGuid();
        string _tracingSignature = string.Empty;
        

        public LoggingHelper()
        {
            try
            {
                _myAssembly = Assembly.GetExecutingAssembly();
                Assembly[] assmblees = AppDomain.CurrentDomain.GetAssemblies();
                // Matching is done by module file name, ignoring case.
                _dbAssembly = Array.Find(assmblees, x => string.Compare(x.ManifestModule.Name, "DbUpdatesLib.dll", /*ignoreCase:*/ true) == 0);
                
                TraceActivationSettings.GetTraceActivation(out _isUpdateCollectorLoggingEnabled);               
            }
            catch(Exception ex)
            {
                // Failures are logged and swallowed, and any fields not yet assigned keep their
                // defaults.
                BasicTools.Logging.Logging.LogException(ex);
            }
        }

        /// <summary>
        /// Creates the trace signature from typename tracing-id and sql-session-id if
        ///    --> LogSQLs are turned on
        /// Just use typename if connection is empty
        /// </summary>                
        public void SetTracingSignature(object source, SqlCeConnection connection = null)
        {
            // While logging is off the signature is left unchanged; no method reads it in that
            // state.
            if (_isUpdateCollectorLoggingEnabled)
            {
                string sig;
                // Without a connection the SID part is left empty. With one, an extra query
                // fetches the session id, giving for example "DeleteObserver <id> | SID 5".
                if (connection == null) sig = $"{source.GetType().Name} {_tracingId} | SID ";
                else                    sig = $"{source.GetType().Name} {_tracingId} | SID {GetSessionId(connection)}";

                _tracingSignature = sig;
            }
        }
        
        /// <summary>
        /// Writes the Log line that the current connection was disposed.
        /// Use this before disposing connections
        /// </summary>
        public void LogDisposeStatement()
        {
            if (_isUpdateCollectorLoggingEnabled)
            {
                // Uses whatever signature was set last, which is empty before the first
                // SetTracingSignature call.
                BasicTools.Logging.Logging.LogDb(_tracingSignature + OK_MIDDLE_PART + FAKE_STATEMENT_DISPOSE);
            }
        }

        /// <summary>
        /// Writes the Log line, that the statement was executed without any error
        /// </summary>        
        public void LogStatementSuccess(string statement, SqlCeParameterCollection parameters)
        {
            if (_isUpdateCollectorLoggingEnabled)
            {
                statement = ConvertToSingleLine(statement, parameters);
                BasicTools.Logging.Logging.LogDb(_tracingSignature + OK_MIDDLE_PART + statement);
            }
        }

        /// <summary>
        /// Writes the logline that an entry point was detected
        /// </summary>             
        public void LogEntryPointMessage(object source)
        {
            if (_isUpdateCollectorLoggingEnabled)
            {
                string traceSig = $"{source.GetType().Name} {_tracingId} | ";
                // find the last call 
                System.Diagnostics.StackTrace st = new System.Diagnostics.StackTrace();
                MethodBase entryPointMethod = null;
                int nrOfFrames = st.FrameCount;
                // Walks the frames from the innermost outward and stops at the first frame from
                // another assembly, so entryPointMethod ends as the outermost frame of the
                // unbroken run from this assembly or DbUpdatesLib.dll.
                for (int i = 0; i < nrOfFrames; i++)
                {
                    MethodBase mb = st.GetFrame(i).GetMethod();
                    Assembly assembly = mb.Module.Assembly;
                    if (assembly != _myAssembly && assembly != _dbAssembly)
                    {
                        break;
                    }

                    entryPointMethod = mb;
                }

                // format message         
                string source2 = string.Empty;
                // Only DeleteObserver and the exact closed type TableObserver<TableEntityBase> get
                // a name; any other type leaves the source part empty.
                if (source.GetType() == typeof(DeleteObserver))
                {
                    source2 = "DeleteObserver";
                }
                else if (source.GetType() == typeof(TableObserver<TableEntityBase>))
                {
                    source2 = "UpdateObserver " + ((TableObserver<TableEntityBase>)source).TableName;
                }
                
                // The method found above only decides whether the line is written; the message
                // names the source, not the method.
                if (entryPointMethod != null)
                {
                    BasicTools.Logging.Logging.LogDb(string.Format(ENTRY_POINT, traceSig, source2));
                }
            }
        }

        private string ConvertToSingleLine(string statement, SqlCeParameterCollection parameters)
        {
            // Line breaks become spaces, so a multi-line script is logged as a single line.
            if (statement.IndexOf('\n') >= 0)
            {
                statement = statement.Replace('\n', ' ');
            }

            if (statement.IndexOf('\r') >= 0)
            {
                statement = statement.Replace('\r', ' ');
            }

            if (parameters != null)
            {
                StringBuilder statementWithParam = new StringBuilder(statement);
                // True until the first input parameter is written, so the list starts with " ; "
                // and continues with ", ", for example "... ; @LCSN=<Int64>40, @ECSN=<Int64>47".
                bool parametersFound = true;
                foreach (SqlCeParameter p in parameters)
                {
                    // Output and return-value parameters are left out of the line.
                    if (p.Direction == ParameterDirection.Input || p.Direction == ParameterDirection.InputOutput)
                    {
                        if (parametersFound)
                        {
                            parametersFound = false;
                            statementWithParam.Append(" ; ");
                        }
                        else
                        {
                            statementWithParam.Append(", ");
                        }

                        object value = p.Value;
                        if (value == null || value == System.DBNull.Value)
                        {
                            statementWithParam.Append(p.ParameterName);
                            statementWithParam.Append("=<NULL>");
                        }
                        else if (value is String)
                        {
                            string s = (String)value;
                            statementWithParam.Append(p.ParameterName);
                            // Strings of up to 100 characters are quoted in full; longer ones show
                            // only "=...".
                            if (s.Length <= 100) // limit to 100 chars
                            {
                                statementWithParam.Append("='");
                                statementWithParam.Append(s);
                                statementWithParam.Append("'");
                            }
                            else
                            {
                                statementWithParam.Append("=...");
                            }
                        }
                        else
                        {
                            // Other values are logged as name, type name and value, for example
                            // @LCSN=<Int64>40.
                            statementWithParam.Append(p.ParameterName);
                            statementWithParam.Append("=<");
                            statementWithParam.Append(value.GetType().Name);
                            statementWithParam.Append(">");
                            statementWithParam.Append(value.ToString());
                        }
                    }
                }

                return statementWithParam.ToString();
            }

            return statement;
        }
        
        private int GetSessionId(SqlCeConnection conn)
        {
            // this sends an extra SQL command, which is overhead, but only when update collector logging is activated
            using (SqlCeCommand cmd = conn.CreateCommand())
            {
                cmd.CommandText = ("select @@SESSIONID");
                return (int)cmd.ExecuteScalar();
            }
        }
    }
}
