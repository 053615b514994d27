/*
 * A WinForms control and a dialog hosting it let the user pick either a SQL Server database or a
 * SQL Server Compact file, plus a target structure version, and turn those choices into script
 * variables. The constructor loads setup settings. The Load handler then lists matching server
 * databases and walks the settings' scripts to fill the version list and the shared
 * _dbScriptVariables list. The two database pickers each rewrite the GMGDBName, AppDataDir and
 * FORCESQLSERVER entries in that list, so it describes one target at a time.
 * EnabledScriptVariables reads the list on demand, and DDLUpdaterForm forwards it to its caller
 * after OK.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using System.IO;

namespace DbSetup
{
    public class DDLUpdater : UserControl
    {
        /// <summary>
        /// Versions already placed in comboBoxToDBVersion, kept so LoadVersion can skip a version
        /// that several scripts depend on; List.Contains decides duplicates, so VersionNumber
        /// equality applies.
        /// </summary>
        List<VersionNumber> _versionNumbers = new List<VersionNumber>();
        /// <summary>
        /// Working set read by EnabledScriptVariables: the first dependency variable of each
        /// versioned script, the GMGVAR(ONLYFORCECOMMAND) entry added on Load, and the
        /// database-target entries the two picker handlers replace.
        /// </summary>
        List<XMLDBSetup.DBScriptVariable> _dbScriptVariables = new List<XMLDBSetup.DBScriptVariable>();
        DbSetup.ScriptEngine.SetupSettings _setupSettings;
        /// <summary>
        /// Read by the constructor at construction time, so assigning SettingsResourceName
        /// afterwards does not reload _setupSettings.
        /// </summary>
        string _settingsResourceName = "DDLUpdate";

        private System.ComponentModel.IContainer components = null;
        private Label labelDBName;
        private Label label1;
        private ComboBox comboBoxToDBVersion;
        private ComboBox comboBoxDatabaseName;
        private Label label2;
        private QUARORIO.Controls.OpenFileBox _openFileBoxSqlCompactDbPath;

        public string SettingsResourceName
        {
            get { return _settingsResourceName; }
            set { _settingsResourceName = value; }
        }

        /// <summary>
        /// Built fresh on every read, and empty when no target version is selected. Each stored
        /// name is stripped of 'GMGVAR(' and ')' and parsed as a VersionNumber; if it parses, a
        /// copy valued "True" is emitted when it is at or below the target, and the entry is left
        /// out when above. Example: entries for 1.0, 2.0 and 3.0 with target 2.0 give the first two
        /// as "True" and drop the third.
        /// </summary>
        public List<XMLDBSetup.DBScriptVariable> EnabledScriptVariables
        {
            get
            {
                List<XMLDBSetup.DBScriptVariable> resultVariables = new List<XMLDBSetup.DBScriptVariable>();
                if (comboBoxToDBVersion.SelectedItem == null)
                    return resultVariables;

                VersionNumber toDBVersion = (VersionNumber)(comboBoxToDBVersion.SelectedItem);
                foreach (XMLDBSetup.DBScriptVariable variable in _dbScriptVariables)
                {
                    string versionString = variable.Name;
                    versionString = versionString.Replace("GMGVAR(", string.Empty);
                    versionString = versionString.Replace(")", string.Empty);
                    try
                    {
                        VersionNumber varDbVersion = new VersionNumber(versionString);
                        if (varDbVersion == toDBVersion || varDbVersion < toDBVersion)
                        {
                            // A new object is returned, so the stored variable keeps its own
                            // Value.
                            XMLDBSetup.DBScriptVariable dlevar = new XMLDBSetup.DBScriptVariable();
                            dlevar.Name = variable.Name;
                            dlevar.Value = "True";
                            resultVariables.Add(dlevar);
                        }
                    }
                    catch
                    {
                        // Any name whose VersionNumber constructor throws is returned as the
                        // original object with its own value instead of "True".
                        resultVariables.Add(variable);
                    }
                }

                return resultVariables;
            }
        }

        public DDLUpdater()
        {
            InitializeComponent();
            
            _setupSettings = DbSetup.ScriptEngine.SetupSettings.LoadFromResource(_settingsResourceName);
        }

        /// <summary>
        /// Runs on the control's Load event, hooked in InitializeComponent. A connection or
        /// enumeration failure is only shown in a message box; version loading below still runs,
        /// and any database names added before the failure stay in the list.
        /// </summary>
        private void DDLUpdater_Load(object sender, EventArgs e)
        {
            try
            {
                // Connects with the first entry of DBAccounts, so at least one account must exist;
                // otherwise the indexing throws and ends in the catch.
                Microsoft.SqlServer.Management.Common.ServerConnection dbConnection =
                    new Microsoft.SqlServer.Management.Common.ServerConnection(_setupSettings.ServerName,
                        _setupSettings.DBAccounts[0].Username, _setupSettings.DBAccounts[0].Password);
                dbConnection.ApplicationName = "Dbsetup DDLUpdater_Load";
                dbConnection.Connect();
                Microsoft.SqlServer.Management.Smo.Server dbServer = new Microsoft.SqlServer.Management.Smo.Server(dbConnection);
                foreach (Microsoft.SqlServer.Management.Smo.Database database in dbServer.Databases)
                {
                    string lowerName = database.Name.ToLowerInvariant();
                    // Only databases whose name contains "proof" or "color" in any letter case are
                    // offered, e.g. "MyColorDb" matches through "mycolordb".
                    if (lowerName.Contains("proof") || lowerName.Contains("color"))
                        comboBoxDatabaseName.Items.Add(database.Name);
                }
            }
            catch(Exception exception)
            {
                MessageBox.Show(this, exception.Message, "error", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }

            _versionNumbers.Clear();
            LoadVersion(_setupSettings);
            // Appended with value "1" after the scan; EnabledScriptVariables passes it through
            // unchanged if its name does not parse as a version.
            _dbScriptVariables.Add(new XMLDBSetup.DBScriptVariable() { Name = "GMGVAR(ONLYFORCECOMMAND)", Value = "1" });
        }

        /// <summary>
        /// Walks scripts recursively, descending into nested scripts through their own settings.
        /// For other scripts with dependencies, only the first DependsOnVariables entry counts: its
        /// name minus 'GMGVAR(' and ')' becomes a version, and names that fail to parse are ignored
        /// silently. New versions are appended to the combo in script order.
        /// </summary>
        private void LoadVersion(DbSetup.ScriptEngine.SetupSettings setupSettings)
        {
            foreach (var script in setupSettings.AllScripts)
            {
                if (script.IsNestedScript)
                {
                    var nestedSettings = script.CreateSetupSettingsForNestedScript();
                    LoadVersion(nestedSettings);
                }
                else if (script.DependsOnVariables != null && script.DependsOnVariables.Count > 0)
                {
                    try
                    {
                        VersionNumber version =
                            new VersionNumber(
                            script.DependsOnVariables[0].Name.Replace("GMGVAR(", string.Empty).Replace(")", string.Empty));
                        if (!_versionNumbers.Contains(version))
                        {
                            comboBoxToDBVersion.Items.Add(version);
                            _versionNumbers.Add(version);
                            _dbScriptVariables.Add(script.DependsOnVariables[0]);
                        }
                    }
                    catch
                    {
                    }

                    // Reselects after each versioned script, so after the whole walk, nested
                    // scripts included, the last item added is selected as the default target.
                    if (comboBoxToDBVersion.Items.Count > 0)
                        comboBoxToDBVersion.SelectedIndex = comboBoxToDBVersion.Items.Count - 1;
                }
            }
        }

        /// <summary>
        /// Picking a Compact file moves the target off SQL Server: the server combo is cleared,
        /// GMGDBName and AppDataDir are replaced from the path and FORCESQLSERVER is removed.
        /// Example: "D:\db\main.sdf" gives GMGDBName "main" and AppDataDir "D:\db".
        /// </summary>
        private void _openFileBoxSqlCompactDbPath_FileNameChanged(object sender, EventArgs e)
        {
            // An empty name, as set by the server combo handler, leaves the variables untouched.
            if (string.IsNullOrEmpty(_openFileBoxSqlCompactDbPath.fileName))
                return;

            // If this raises SelectedIndexChanged, that handler returns at once because
            // SelectedItem is null, so it cannot undo the values set here.
            comboBoxDatabaseName.SelectedIndex = -1;

            // Each remove-then-add keeps at most one entry with this name; Remove drops only the
            // first match.
            if (_dbScriptVariables.Exists(x => x.Name.Equals("GMGVAR(GMGDBName)")))
                _dbScriptVariables.Remove(_dbScriptVariables.First(x => x.Name.Equals("GMGVAR(GMGDBName)")));

            _dbScriptVariables.Add(new XMLDBSetup.DBScriptVariable()
            {
                Name = "GMGVAR(GMGDBName)",
                Value = Path.GetFileNameWithoutExtension(_openFileBoxSqlCompactDbPath.fileName)
            });

            if (_dbScriptVariables.Exists(x => x.Name.Equals("GMGVAR(AppDataDir)")))
                _dbScriptVariables.Remove(_dbScriptVariables.First(x => x.Name.Equals("GMGVAR(AppDataDir)")));

            _dbScriptVariables.Add(new XMLDBSetup.DBScriptVariable()
            {
                Name = "GMGVAR(AppDataDir)",
                Value = Path.GetDirectoryName(_openFileBoxSqlCompactDbPath.fileName)
            });

            if (_dbScriptVariables.Exists(x => x.Name.Equals("GMGVAR(FORCESQLSERVER)")))
                _dbScriptVariables.Remove(_dbScriptVariables.First(x => x.Name.Equals("GMGVAR(FORCESQLSERVER)")));
        }

        /// <summary>
        /// Mirror of the file handler: the file box is emptied, GMGDBName takes the database name,
        /// FORCESQLSERVER is set to "1" and AppDataDir is removed.
        /// </summary>
        private void comboBoxDatabaseName_SelectedIndexChanged(object sender, EventArgs e)
        {
            // Null when the selection was cleared by the file handler.
            if (comboBoxDatabaseName.SelectedItem == null)
                return;

            // If OpenFileBox raises FileNameChanged for this, that handler returns on the empty
            // name.
            _openFileBoxSqlCompactDbPath.fileName = string.Empty;
            string dbName = (string)comboBoxDatabaseName.SelectedItem;
            if(_dbScriptVariables.Exists(x => x.Name.Equals("GMGVAR(GMGDBName)")))
                _dbScriptVariables.Remove(_dbScriptVariables.First(x => x.Name.Equals("GMGVAR(GMGDBName)")));

            _dbScriptVariables.Add(new XMLDBSetup.DBScriptVariable() { Name = "GMGVAR(GMGDBName)", Value = dbName });

            if (_dbScriptVariables.Exists(x => x.Name.Equals("GMGVAR(FORCESQLSERVER)")))
                _dbScriptVariables.Remove(_dbScriptVariables.First(x => x.Name.Equals("GMGVAR(FORCESQLSERVER)")));

            _dbScriptVariables.Add(new XMLDBSetup.DBScriptVariable() { Name = "GMGVAR(FORCESQLSERVER)", Value = "1" });

            if (_dbScriptVariables.Exists(x => x.Name.Equals("GMGVAR(AppDataDir)")))
                _dbScriptVariables.Remove(_dbScriptVariables.First(x => x.Name.Equals("GMGVAR(AppDataDir)")));
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
                components.Dispose();
            base.Dispose(disposing);
        }

        /// <summary>
        /// Designer layout; it also hooks the Load event to DDLUpdater_Load and wires the two
        /// picker change events that drive every variable update.
        /// </summary>
        private void InitializeComponent()
        {
            this.labelDBName = new System.Windows.Forms.Label();
            this.label1 = new System.Windows.Forms.Label();
            this.comboBoxToDBVersion = new System.Windows.Forms.ComboBox();
            this.comboBoxDatabaseName = new System.Windows.Forms.ComboBox();
            this.label2 = new System.Windows.Forms.Label();
            this._openFileBoxSqlCompactDbPath = new QUARORIO.Controls.OpenFileBox();
            this.SuspendLayout();
            // 
            // labelDBName
            // 
            this.labelDBName.AutoSize = true;
            this.labelDBName.Location = new System.Drawing.Point(3, 9);
            this.labelDBName.Name = "labelDBName";
            this.labelDBName.Size = new System.Drawing.Size(200, 13);
            this.labelDBName.TabIndex = 0;
            this.labelDBName.Text = "Sql Server Database name (if any exists):";
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(3, 79);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(101, 13);
            this.label1.TabIndex = 2;
            this.label1.Text = "Structure update to:";
            // 
            // comboBoxToDBVersion
            // 
            this.comboBoxToDBVersion.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right;
            this.comboBoxToDBVersion.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboBoxToDBVersion.FormattingEnabled = true;
            this.comboBoxToDBVersion.Location = new System.Drawing.Point(303, 71);
            this.comboBoxToDBVersion.Name = "comboBoxToDBVersion";
            this.comboBoxToDBVersion.Size = new System.Drawing.Size(296, 21);
            this.comboBoxToDBVersion.TabIndex = 3;
            // 
            // comboBoxDatabaseName
            // 
            this.comboBoxDatabaseName.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right;
            this.comboBoxDatabaseName.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboBoxDatabaseName.FormattingEnabled = true;
            this.comboBoxDatabaseName.Location = new System.Drawing.Point(303, 6);
            this.comboBoxDatabaseName.Name = "comboBoxDatabaseName";
            this.comboBoxDatabaseName.Size = new System.Drawing.Size(296, 21);
            this.comboBoxDatabaseName.TabIndex = 3;
            this.comboBoxDatabaseName.SelectedIndexChanged += new System.EventHandler(this.comboBoxDatabaseName_SelectedIndexChanged);
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Location = new System.Drawing.Point(6, 43);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(143, 13);
            this.label2.TabIndex = 4;
            this.label2.Text = "Sql Compact Database path:";
            // 
            // _openFileBoxSqlCompactDbPath
            // 
            this._openFileBoxSqlCompactDbPath.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right;
            this._openFileBoxSqlCompactDbPath.dialogDir = "";
            this._openFileBoxSqlCompactDbPath.dialogFilter = "";
            this._openFileBoxSqlCompactDbPath.dialogTitle = "";
            this._openFileBoxSqlCompactDbPath.fileName = "";
            this._openFileBoxSqlCompactDbPath.FireOnlyIfExist = false;
            this._openFileBoxSqlCompactDbPath.Location = new System.Drawing.Point(303, 36);
            this._openFileBoxSqlCompactDbPath.Name = "_openFileBoxSqlCompactDbPath";
            this._openFileBoxSqlCompactDbPath.onlyDialog = false;
            this._openFileBoxSqlCompactDbPath.Size = new System.Drawing.Size(296, 20);
            this._openFileBoxSqlCompactDbPath.TabIndex = 7;
            this._openFileBoxSqlCompactDbPath.validateName = true;
            this._openFileBoxSqlCompactDbPath.FileNameChanged += new QUARORIO.Controls.OpenFileBox.FileNameChangedEvent(this._openFileBoxSqlCompactDbPath_FileNameChanged);
            // 
            // DDLUpdater
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this._openFileBoxSqlCompactDbPath);
            this.Controls.Add(this.label2);
            this.Controls.Add(this.comboBoxDatabaseName);
            this.Controls.Add(this.comboBoxToDBVersion);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.labelDBName);
            this.Name = "DDLUpdater";
            this.Size = new System.Drawing.Size(612, 113);
            this.Load += new System.EventHandler(this.DDLUpdater_Load);
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }

    public class DDLUpdaterForm : Form
    {
        private System.ComponentModel.IContainer components = null;
        private DDLUpdater ddlUpdater1;
        private Button buttonOK;

        /// <summary>
        /// Each read rebuilds the list from the control's current selections.
        /// </summary>
        internal List<XMLDBSetup.DBScriptVariable> EnabledScriptVariables
        {
            get { return ddlUpdater1.EnabledScriptVariables; }
        }

        public string SettingsResourceName
        {
            get { return ddlUpdater1.SettingsResourceName; }
        }

        public DDLUpdaterForm()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Setting DialogResult closes a form shown with ShowDialog and reports OK to the caller.
        /// </summary>
        private void buttonOK_Click(object sender, EventArgs e)
        {
            this.DialogResult = DialogResult.OK;
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
                components.Dispose();
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.ddlUpdater1 = new DDLUpdater();
            this.buttonOK = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // ddlUpdater1
            // 
            this.ddlUpdater1.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
            this.ddlUpdater1.Location = new System.Drawing.Point(12, 8);
            this.ddlUpdater1.Name = "ddlUpdater1";
            this.ddlUpdater1.SettingsResourceName = "DDLUpdate";
            this.ddlUpdater1.Size = new System.Drawing.Size(610, 107);
            this.ddlUpdater1.TabIndex = 0;
            // 
            // buttonOK
            // 
            this.buttonOK.Anchor = System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left;
            this.buttonOK.Location = new System.Drawing.Point(246, 121);
            this.buttonOK.Name = "buttonOK";
            this.buttonOK.Size = new System.Drawing.Size(75, 23);
            this.buttonOK.TabIndex = 1;
            this.buttonOK.Text = "OK";
            this.buttonOK.UseVisualStyleBackColor = true;
            this.buttonOK.Click += new System.EventHandler(this.buttonOK_Click);
            // 
            // DDLUpdaterForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(622, 156);
            this.Controls.Add(this.buttonOK);
            this.Controls.Add(this.ddlUpdater1);
            this.Name = "DDLUpdaterForm";
            this.Text = "DDL Updater";
            this.ResumeLayout(false);
        }
    }
}
