/*
 * Connects the setup dialog to the script engine. It loads setup settings from an embedded
 * resource or a user-picked file, starts them on a SetupProcess, and forwards progress to the
 * view. A single SetupStatus is shared with the process. Each NotifyEvent replaces the view's
 * output log with the full list of status lines, and the process end event refreshes the detected
 * provider and calls ProcessEnd on the view. Settings stay in _setupSettings until UnloadSettings
 * or a declined prompt clears them, so RunSetup reuses whatever was loaded last and falls back to
 * the silent-update resource only when nothing is loaded.
 */
using QUARORIO.Common;
using System;
using DbSetup.ScriptEngine;
using System.IO;
using System.Collections.Generic;
using System.Xml.Serialization;
using DbSetup.XMLDBSetup;
using DbSetup.Tools;
using System.Windows.Forms;
using DbSetup.Cmd;
using DBBraraNex5_0_0.DbAdaption;

namespace DbSetup
{
    class SetupDialogController
    {
        private SetupDialog _view;
        private SetupProcess _process;
        private SetupStatus _status;
        private DbSetup.ScriptEngine.SetupSettings _setupSettings;
        /// <summary>
        /// Set only by DetermineDatabaseProvider; until that runs it holds the enum's default
        /// value.
        /// </summary>
        private DbProviderOption _dbProvider ;
        public DbProviderOption DbProvider
        {
            get { return this._dbProvider; }
        }

        public SetupDialogController(SetupDialog view)
        {
            _view = view;
            SetupConsole cmd = new SetupConsole();
            // The console help text is shown in the log area before any run, split into lines with
            // empty lines removed.
            _view.RefreshOutputLog(cmd.ToHelpString().Split(new string[] { Environment.NewLine }, StringSplitOptions.RemoveEmptyEntries));
            _status = new SetupStatus();
            // Status and process are created once per controller, so all runs share one
            // SetupStatus and one background worker.
            _status.NotifyEvent += new StatusChanged(status_NotifyEvent);
            _process = new SetupProcess(_status);
            _process.EndProcessEvent += new SetupProcess.EndProcess(process_EndProcessEvent);
        }
        public void DetermineDatabaseProvider()
        {
            this._dbProvider = InstallDirManager.DetermineDatabaseProvider();
        }
        public bool RunSetup()
        {
            // The view is switched to its running state first; if loading or starting throws,
            // ProcessEnd restores it and false is returned.
            _view.ProcessStart();
            try
            {
                // With no settings loaded, the silent-update resource is loaded and its
                // provider-target variable is set from _dbProvider, so DetermineDatabaseProvider
                // needs to have run for that value to be a detected one.
                if (this._setupSettings == null)
                {
                    this.LoadSettingsFromResource("DbSetupSilentUpdate",new List<DBScriptVariable>() 
                    { 
                        new DBScriptVariable(){
                            Name= "GMGVAR(DBPROVIDERTARGET)",
                            Value= this._dbProvider.ToString()
                        }
                    });
                }
                // Returns as soon as the worker is started; completion arrives later through
                // process_EndProcessEvent.
                return _process.RunAsync(this._setupSettings);
            }
            catch (Exception)
            {
                _view.ProcessEnd();
                return false;
            }
        }
        public bool CancelSetup()
        {
            // Only requests cancellation; the result is false when no run is active.
            return _process.Cancel();
        }
        public void OpenConfig()
        {
            OpenFileDialog dialog = new OpenFileDialog
            {
                InitialDirectory = Application.StartupPath,
                Filter = @"All files (*.*)|*.*"
            };
            if (dialog.ShowDialog() != DialogResult.OK)
                return;

            if (string.IsNullOrEmpty(dialog.FileName))
            {
                MessageBox.Show("Can't load configuration settings!",
                    "Error",
                    MessageBoxButtons.OK, MessageBoxIcon.Error);
                return;
            }
            if (!File.Exists(dialog.FileName))
            {
                MessageBox.Show("Can't load configuration settings!",
                    "Error",
                    MessageBoxButtons.OK, MessageBoxIcon.Error);
                return;
            }
            try
            {
                // Verbose status output is turned on and the static settings state is cleared
                // before a new configuration is loaded.
                _status.VerboseMode = true;
                SetupSettings.Reset();
                // A .upd file is read as raw text and wrapped by CreateXML into a generated
                // settings document; any other file is loaded as settings directly. The check is
                // case-sensitive, so "x.UPD" takes the LoadFile path.
                if (dialog.FileName.EndsWith(".upd"))
                {
                    var txt = File.ReadAllText(dialog.FileName);
                    var xml = CreateXML(txt, dialog.SafeFileName);
                    _setupSettings = SetupSettings.LoadXml(xml);
                }
                else
                {
                    _setupSettings = SetupSettings.LoadFile(dialog.FileName);
                }
                var fileInfo = new FileInfo(dialog.FileName);
                // The run starts only after the user confirms; declining drops the loaded settings
                // so the next RunSetup falls back to the resource.
                if (MessageBox.Show(string.Format("Configuration '{0}'sucessfully loaded.\nPeform update?", fileInfo.Name), 
                    "Success", 
                    MessageBoxButtons.YesNo, MessageBoxIcon.Information) == DialogResult.Yes)
                {
                    RunSetup();
                    // The title is set after RunSetup whether or not the run actually started.
                    _view.Text = "QUARORIO Db Setup utility - " + fileInfo.Name;
                }
                else
                {
                    _setupSettings = null;
                    _view.Text = "QUARORIO Db Setup utility";
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show("Can't load configuration settings!\nReason:\n" +
                ex.Message, "Error",
                MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }
        public void LoadSettingsFromResource(string resource)
        {
            _setupSettings = SetupSettings.LoadFromResource(resource);
        }
        /// <summary>
        /// Variables are stored after the resource is loaded, in list order; a null list only loads
        /// the resource.
        /// </summary>
        internal void LoadSettingsFromResource(string resource,List<DBScriptVariable> variables)
        {
            _setupSettings = SetupSettings.LoadFromResource(resource);
            if (variables != null)
            {
                foreach (DBScriptVariable variable in variables)
                {
                    this._setupSettings.VariableManager.StoreVariableValue(variable.Name, variable.Value);
                }
            }
        }
        public void UnloadSettings()
        {
            _setupSettings = null;
            // Also resets the static settings state, so the next RunSetup loads the default
            // resource again.
            SetupSettings.Reset();
        }
        public void SetVariableValue(string variable, string value)
        {
            // Ignored when no settings are loaded.
            if (_setupSettings != null)
            {
                _setupSettings.VariableManager.StoreVariableValue(variable, value);
            }
        }
        public void SwitchToSqlCompactDbEngine()
        {
            if (_setupSettings != null)
            {
                this._setupSettings.SwitchToSqlCompactDbEngine(false);
            }
        }
        public void SwitchToSqliteDbEngine()
        {
            if (_setupSettings != null)
            {
                this._setupSettings.SwitchToSQLiteDbEngine();
            }
        }
        /// <summary>
        /// Only SQLite and SQLCe change the engine; any other provider value leaves the settings
        /// untouched, and so does having no settings loaded.
        /// </summary>
        public void SwitchTo( DbProviderOption dbProvider)
        {
            switch (dbProvider)
            {
                case DbProviderOption.SQLite:
                    this.SwitchToSqliteDbEngine();
                    break;
                case DbProviderOption.SQLCe:
                    this.SwitchToSqlCompactDbEngine();
                    break;
                default:
                    break;
            }            
        }
        public bool ProcessRuns()
        {
            return _process.IsBusy();
        }
        public void SaveLog()
        {
            var dialog = new SaveFileDialog
            {
                InitialDirectory = Application.StartupPath,
                FileName = "DbSetup_log.xml",
                Filter = @"All files (*.*)|*.*"
            };
            if (dialog.ShowDialog() != DialogResult.OK)
                return;

            // FlushToFile writes the current status lines and post actions as XML; it returns
            // false only for an empty file name.
            if (!_status.FlushToFile(dialog.FileName))
            {
                MessageBox.Show("Can't save log file!");
            }
        }
        private void status_NotifyEvent(object source)
        {
            // The view receives a full copy of all log lines on each notification, not just the
            // new one.
            var info = _status.GetInfos();
            _view.RefreshOutputLog(info);
            return;
        }
        private void process_EndProcessEvent()
        {
            // After each run the provider is detected again and the view is returned to its idle
            // state.
            this.DetermineDatabaseProvider();
            _view.ProcessEnd();
            return;
        }

        /// <summary>
        /// Builds an in-memory settings object for a .upd file and serializes it to an XML string
        /// for SetupSettings.LoadXml. It defines three database variables and one account named sa,
        /// which both scripts use. The two scripts run in order: first a process check, then an
        /// execute script that receives the whole file text in its command variable.
        /// </summary>
        private string CreateXML(string encText, string file)
        {
            DBSetupSettings s = new DBSetupSettings();
            s.Name = "Colorproof DB";
            var list = new List<DBScriptVariable>();
            list.Add(new DBScriptVariable()
            {
                Name = "GMGVAR(GMGDBName)",
                Value = "colorProof"
            });
            list.Add(new DBScriptVariable()
            {
                Name = "GMGVAR(DBFILE)",
                Value = "GMGVAR(AppDataDir)\\colorProof.dbb"
            });
            list.Add(new DBScriptVariable()
            {
                Name = "GMGVAR(LOGICALDBFILENAME)",
                Value = "colorProof"
            });
            s.DBScriptVariables = list;
            s.SqlCompactsAccounts = new List<DBAccount>() { 
                    new DBAccount() { Username = "sa" }
                };
            var s2 = new DBScript();
            s2.Name = "Check quarorio process";
            s2.RunsUnderAccount = "sa";
            s2.FilePath = "$$.Net.DbSetup.Scripts.CheckQUARORIOProcess";
            s2.PreRunDescription = "Checking quarorio process ... ";

            var s4 = new DBScript();
            s4.DBScriptVariables = new List<DBScriptVariable>() { 
                new DBScriptVariable(){
                Name = "GMGVAR(COMMAND)",
                Value = encText } 
            };
            s4.RunsUnderAccount = "sa";
            // The file name appears in the progress text of the execute step.
            s4.PreRunDescription = "Executing File... " + file + " ";
            s4.FilePath = "$$.Net.DbSetup.Scripts.DbExecute";
            s.DBScripts = new List<DBScript>() { s2, s4 };
            // XmlSerializer writes the array-typed wrapper properties, which copy the lists
            // assigned above.
            XmlSerializer XSerializer = new XmlSerializer(typeof(DBSetupSettings));
            StringWriter sw = new StringWriter();
            XSerializer.Serialize(sw, s);
            return sw.ToString();
        }
    }
}
