/*
 * Decides whether update-collector logging is on. It reads the UpdateCollectorLog setting from a
 * .config file beside the process's main module and, unless that gives true, from one beside this
 * assembly. Any exception along the way is swallowed.
 */
using System;
using System.IO;
using System.Diagnostics;
using System.Reflection;
using System.Xml;
using QUARORIO.Tools.XML;
using Trace = System.Diagnostics.Trace;

namespace DbUpdatesLib
{
    public static class TraceActivationSettings
    {
        public static void GetTraceActivation(out bool isUpdateCollectorLoggingEnabled)
        {
            isUpdateCollectorLoggingEnabled = false;
            try
            {
                using (Process currentProces = Process.GetCurrentProcess())
                {
                    // Without a main module file name nothing is looked up, and the assembly's
                    // file is not tried either.
                    if (currentProces == null || currentProces.MainModule == null || string.IsNullOrEmpty(currentProces.MainModule.FileName))
                    {
                        return;
                    }

                    GetTraceActivationForModule(currentProces.MainModule.FileName, out isUpdateCollectorLoggingEnabled);
                    if (!isUpdateCollectorLoggingEnabled)
                    {
                        Assembly currentAssembly = Assembly.GetExecutingAssembly();
                        if (currentAssembly != null && !string.IsNullOrEmpty(currentAssembly.Location))
                        {
                            GetTraceActivationForModule(currentAssembly.Location, out isUpdateCollectorLoggingEnabled);
                        }
                    }

                }
            }
            catch
            {
                //nop
            }
        }

        /// <summary>
        /// Looks for &lt;module file&gt;.config in the module's folder; for example, Host.exe gives
        /// Host.exe.config. A missing file gives false.
        /// </summary>
        private static void GetTraceActivationForModule(string moduleFileName, out bool isUpdateCollectorLoggingEnabled)
        {
            isUpdateCollectorLoggingEnabled = false;
            FileInfo fileInfo = new FileInfo(moduleFileName);
            if (fileInfo == null || string.IsNullOrEmpty(fileInfo.DirectoryName))
            {
                return;
            }

            string configurationFile = Path.Combine(fileInfo.DirectoryName, fileInfo.Name + ".config");
            if (string.IsNullOrEmpty(configurationFile) || !File.Exists(configurationFile))
            {
                return;
            }

            var doc = new XmlDocument();
            doc.Load(configurationFile);

            // Scans every setting under applicationSettings/DbUpdatesLib.Properties.Settings whose
            // first attribute, whatever its name, has the value UpdateCollectorLog. A later match
            // overwrites an earlier one, and text that is not a Boolean gives false.
            using (XmlNodeList settingsNodes = doc.DocumentElement.SelectNodes("applicationSettings/DbUpdatesLib.Properties.Settings/setting"))
            {
                if (settingsNodes == null)
                {
                    return;
                }

                foreach (XmlNode node in settingsNodes)
                {
                    if (node.Attributes != null && node.Attributes.Count > 0 && node.Attributes[0].Value == "UpdateCollectorLog")
                    {
                        Boolean.TryParse(GetValue(node), out isUpdateCollectorLoggingEnabled);
                    }
                }
            }
        }

        /// <summary>
        /// Returns the inner text of the child value node, or an empty string when there is none,
        /// which TryParse then reads as false.
        /// </summary>
        private static string GetValue(XmlNode node)
        {
            XmlNode tmpNode = XmlTool.SelectSingleNode(node, "value");
            if (tmpNode != null)
            {
                return tmpNode.InnerText;
            }
            return String.Empty;
        }
    }
}
