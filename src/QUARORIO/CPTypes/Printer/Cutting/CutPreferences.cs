/*
 * Loads the image channel names to be treated as cut channels from the user settings in a
 * ColorProof.exe.config file beside the running executable.
 * LoadImageChannelNamesToCutMappingPreferences locates and parses that file and finds the setting
 * whose first attribute is Default_ImageChannelNamesForCut. It passes that setting to GetMap,
 * which appends each string entry of the value's ArrayOfString to the caller's list. The return
 * value tells whether the setting was found.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Xml;
using QUARORIO.BasicTools;
using QUARORIO.CP.Labels;

namespace QUARORIO.CPTypes.Printer.Cutting
{
    public class CutPreferences
    {
        #region Methods

        /// <summary>
        /// Reads the image channel names mapped to cut from the application config file
        /// </summary>
        public static bool LoadImageChannelNamesToCutMappingPreferences(ref IList<string> imageChannelNamesToCutMap)
        {
            // Every early exit and every caught exception returns false. The caller's list is only
            // appended to, never cleared.
            bool hasBeenRead = false;

            try
            {
                #region locate the config file

                string currentAppFileLocation;
                FileInfo currentAppFile;
                using (Process process = Process.GetCurrentProcess())
                {
                    if (process == null)
                    {
                        return hasBeenRead;
                    }

                    using (ProcessModule processModule = process.MainModule)
                    {
                        if (processModule == null || String.IsNullOrEmpty(processModule.FileName))
                        {
                            return hasBeenRead;
                        }

                        currentAppFileLocation = processModule.FileName;
                    }
                }

                currentAppFile = new FileInfo(currentAppFileLocation);
                if (currentAppFile == null || String.IsNullOrEmpty(currentAppFile.DirectoryName))
                {
                    return hasBeenRead;
                }

                string applicationFolder = currentAppFile.DirectoryName;

                // The file name is fixed; only the folder comes from the running module, so the
                // config is found only if a file of this name sits beside it.
                string applicationName = "ColorProof.exe";

                string applicationConfig = Path.Combine(applicationFolder, applicationName + ".config");
                if (String.IsNullOrEmpty(applicationConfig) || !File.Exists(applicationConfig))
                {
                    return hasBeenRead;
                }

                #endregion

                #region parse application config

                XmlDocument xmlDoc = new XmlDocument();
                xmlDoc.Load(applicationConfig);
                var root = xmlDoc.DocumentElement;

                var settings = root.SelectNodes(@"userSettings/QUARORIO.CP.Properties.Settings/setting");
                if (settings == null)
                {
                    return hasBeenRead;
                }

                foreach (XmlNode node in settings)
                {
                    // Only the first attribute is compared, so the setting name must be the
                    // element's first attribute.
                    if (node.Attributes == null || node.Attributes.Count == 0
                        || node.Attributes[0].Value != "Default_ImageChannelNamesForCut")
                    {
                        continue;
                    }

                    GetMap(node, ref imageChannelNamesToCutMap);
                    // Set even when the setting has no value element and nothing was added; the
                    // first match ends the search.
                    hasBeenRead = true;
                    break;
                }

                #endregion
            }
            catch
            {
            }

            return hasBeenRead;
        }

        private static void GetMap(XmlNode node, ref IList<string>imageChannelNamesToCutMap)
        {
            XmlNode valueNode = node.SelectSingleNode("value");
            if (valueNode != null)
            {
                // A value without an ArrayOfString child makes this throw, and the caller's catch
                // turns that into a false result.
                var nodes = valueNode.SelectSingleNode(@"ArrayOfString").SelectNodes("string");
                foreach (XmlNode n in nodes)
                {
                    imageChannelNamesToCutMap.Add(n.InnerText);
                }
            }
        }

        #endregion
    }
}
