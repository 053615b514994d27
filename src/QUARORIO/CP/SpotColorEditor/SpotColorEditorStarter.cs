/*
 * Launches the external spot color editor from the executable path read from the registry, passing
 * an optional database file and spot set name as quoted command-line options. A missing file, an
 * exception while starting, and Start returning false all end in the same localized error box
 * naming the path.
 */
using System;
using System.IO;
using System.Diagnostics;
using System.Text;
using QUARORIO.Tools.Registry;
using System.Windows.Forms;

namespace QUARORIO.CP.SpotColorEditor
{
    public class SpotColorEditorStarter
    {
        public static void StartSpotColorEditor(string dbFilepath, string spotSetName)
        {
            string path = RegTool.ReadRegistrySpotColorEditorPath();
            if (File.Exists(path))
            {
                try
                {
                    ProcessStartInfo startInfo = new ProcessStartInfo(path);

                    if (!String.IsNullOrWhiteSpace(dbFilepath))
                    {
                        // Options are appended in order; when only the name is given, Arguments
                        // begins with a space.
                        startInfo.Arguments += "-file " + QuoteArgument(dbFilepath);
                    }

                    if (!String.IsNullOrWhiteSpace(spotSetName))
                    {
                        startInfo.Arguments += " -name " + QuoteArgument(spotSetName);
                    }

                    startInfo.UseShellExecute = false;

                    Process proc = new Process() { StartInfo = startInfo };
                    if (!proc.Start())
                    {
                        MessageBox.Show(string.Format(Localized.Resources.Properties.Resources.SpotColorEditor_StartError, path), Localized.Resources.Properties.Resources.ServiceError);
                    }
                }
                catch (Exception)
                {
                    MessageBox.Show(string.Format(Localized.Resources.Properties.Resources.SpotColorEditor_StartError, path), Localized.Resources.Properties.Resources.ServiceError);
                }
            }
            else
            {
                MessageBox.Show(string.Format(Localized.Resources.Properties.Resources.SpotColorEditor_StartError, path), Localized.Resources.Properties.Resources.ServiceError);
            }
        }

        /// <summary>
        /// Quotes one argument by the Windows command-line rules. Backslashes before a quote are
        /// doubled and the quote is escaped, other backslashes stay single, and trailing ones are
        /// doubled so the closing quote still ends the argument. Example: C:\a b\ becomes "C:\a
        /// b\\" and x\"y becomes "x\\\"y".
        /// </summary>
        private static string QuoteArgument(string value)
        {
            StringBuilder sb = new StringBuilder("\"");
            int backslashes = 0;
            foreach (char c in value)
            {
                if (c == '\\')
                {
                    backslashes++;
                    continue;
                }

                if (c == '"')
                    sb.Append('\\', backslashes * 2 + 1);
                else
                    sb.Append('\\', backslashes);

                sb.Append(c);
                backslashes = 0;
            }
            sb.Append('\\', backslashes * 2);
            sb.Append('"');
            return sb.ToString();
        }
    }
}
