using System;
using System.Configuration;
using System.Windows.Forms;

namespace QUARORIO.Tools.ControlUtilties
{
    /// <summary>
    /// Support for automated UI testing (QA). In QA mode (appSettings key "QAmode" = "Enabled")
    /// the namer gives every control of a window an accessible name built from its Name, so a test
    /// tool can find it. Outside QA mode the namer leaves the controls as they are.
    /// </summary>
    public static class QATools
    {
        private static readonly QASettings s_settings = new QASettings();
        private static readonly IQAControlNamer s_namer = new QAControlNamer();

        public static QASettings Settings
        {
            get { return s_settings; }
        }

        public static IQAControlNamer Namer
        {
            get { return s_namer; }
        }
    }

    public class QASettings
    {
        private const string ModeSettingKey = "QAmode";
        private readonly QAmode _mode;

        public QASettings()
        {
            QAmode mode;
            string setting = ConfigurationManager.AppSettings[ModeSettingKey];
            _mode = Enum.TryParse(setting, true, out mode) ? mode : QAmode.Disabled;
        }

        public QAmode Mode
        {
            get { return _mode; }
        }
    }

    internal class QAControlNamer : IQAControlNamer
    {
        private const string QAPrefix = "QA_";

        public void ApplyTo(Control ctrl)
        {
            ApplyTo(ctrl, false);
        }

        public void ApplyTo(Control ctrl, bool monitorIt)
        {
            if (ctrl == null || QATools.Settings.Mode != QAmode.Enabled)
                return;
            if (string.IsNullOrEmpty(ctrl.AccessibleName) && !string.IsNullOrEmpty(ctrl.Name))
                ctrl.AccessibleName = BuildNameForQA(ctrl.Name);
            foreach (Control child in ctrl.Controls)
                ApplyTo(child, monitorIt);
            if (monitorIt)
            {
                ctrl.ControlAdded -= OnControlAdded;
                ctrl.ControlAdded += OnControlAdded;
            }
        }

        public string BuildNameForQA(string internameName)
        {
            return QAPrefix + internameName;
        }

        private void OnControlAdded(object sender, ControlEventArgs e)
        {
            ApplyTo(e.Control, true);
        }
    }
}
