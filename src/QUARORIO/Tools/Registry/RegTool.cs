using System;

using Microsoft.Win32;
using BasicTools.Logging;

namespace QUARORIO.Tools.Registry
{
    /// <summary>
    /// Static helpers over Microsoft.Win32 registry keys. Every method reports failure through its
    /// return value (false, null or the default) and logs exceptions instead of throwing.
    /// </summary>
    public class RegTool
    {
        /// <summary>
        /// Value names under the system section that hold each product's application data folder,
        /// read through ReadRegistryAppDataPath.
        /// </summary>
        public const string REG_STR_APPDATA_CP = "ColorProofSuite_AppData";
        public const string REG_STR_APPDATA_RCW = "RemoteCaliWizardSuite_AppData";
        public const string REG_STR_APPDATA_RIPSERVER = "RipServer_AppData";

        /// <summary>
        /// Value names under the setup section that hold the folder of each companion editor; the
        /// matching executable name below is appended to that folder.
        /// </summary>
        private const string REG_STR_PE = "ProfileEditorPath";
        private const string REG_STR_SE = "SpotColorEditorPath";
        private const string STR_PE = "MXProfileEditor.exe";
        private const string STR_SE = "MxSpotColorEditor.exe";

        public RegTool()
        {
        }

        /*
         * String registry functions.
         */    
       
       
        /// <summary>
        /// This method writes a REG_SZ value in the Win Registry
        /// </summary>
        /// <param name="strRoot">the root from which a path is given</param>
        /// <param name="strPath">the path of the SubKey (please notice that only the path below the root path will be considered as path,
        /// the entry before the last slash "\ will be taken as Name (for which will be written the value).
        /// eg. strRoot = Registry.LocalMachine, strPath = SOFTWARE\MyProducer\MyProgram\Version, strName = "StartType", all keys beginning
        /// with Version will be subkeys of MyProgram)</param>
        /// <param name="strName">an additional path which is not required to exist, if not a new path will be created. The name of the 
        /// value which is to be changed, if the given name is not existing, a new key will be written.
        /// See stpPath for further information about this parameter</param>
        /// <param name="strValue">the value of the key that is written</param>
        /// <returns>success value, TRUE indicates a success</returns>
        public static bool WriteRegistryString(RegistryKey strRoot, string strPath, string strName, string strValue)
        {
            //First check Null Values because a nullPointer is not allowed by the registry Class
            //and crash this function
            if (strRoot == null || strPath == null || strName == null || strValue == null)
            {
                return false;
            }
            // An empty path, name or value is refused, so this method never writes an empty
            // string; use WriteRegistryObject for that.
            if (strPath.Length <= 0 || strName.Length <= 0 || strValue.Length <= 0)
            {
                return false;
            }
            //
            //Variable to indicate success or failure of this operation
            bool blnSuccess = false;
            //
            string strPathCopy = strPath;
            string strNameCopy = strName;
            //
            //Search for an additional path also in the name part of the registry
            //Name paths are enabled to avoid writing Entries in mypogroo beyond Version
            int intIndex = strNameCopy.LastIndexOf("\\");
            // A name such as "Sub\Key\Value" moves "Sub\Key" onto the path and keeps "Value" as
            // the name. For path "SOFTWARE\A" this writes "Value" under "SOFTWARE\A\Sub\Key". A
            // leading backslash (index 0) or a trailing one leaves the name untouched.
            if (intIndex > 0 && intIndex + 1 < strNameCopy.Length)
            {
                strPathCopy += "\\";
                strPathCopy += strNameCopy.Substring(0, intIndex);
                strNameCopy = strNameCopy.Substring(intIndex + 1);
            }
            //

            try
            {
                //This row contains all relevant operations: Make or open an existing key and 
                //Enter the value for the given Value Name
                using (RegistryKey regKey = strRoot.CreateSubKey(strPathCopy))
                {
                    // CreateSubKey opens the key if it exists and creates every missing level
                    // otherwise. A null key here means nothing could be opened, so nothing is
                    // written.
                    if (regKey == null)
                    {
                        return false;
                    }
                    // SetValue with a string stores a REG_SZ value and replaces any earlier value
                    // of any type under the same name.
                    regKey.SetValue(strNameCopy, strValue);
                }
                blnSuccess = true;
            }
            catch (Exception ex)
            {
                // Access denied on a protected tree such as LocalMachine lands here, so callers
                // only see false.
                Logging.LogException(ex);
                blnSuccess = false;
            }

            //
            if (!blnSuccess)
            {
                return false;
            }
            //
            return true;
        }
        /// <summary>
        /// Convienence Function for writing a value to CURRENT_USER
        /// </summary>
        public static bool WriteRegistryStringCurrentUser(string strPath, string strName, string strValue)
        {
            // Writes under HKEY_CURRENT_USER, which normally needs no elevation, unlike
            // LocalMachine.
            return(WriteRegistryString(Microsoft.Win32.Registry.CurrentUser, strPath, strName, strValue));
        }

        /// <summary>
        /// This method writes a registry object, thus not only strings as WriteRegistryValue not only strings can be written.
        /// </summary>
        /// <param name="strRoot">See WiteRegistryValue</param>
        /// <param name="strPath">See WiteRegistryValue</param>
        /// <param name="strName">See WiteRegistryValue</param>
        /// <param name="objValue">the value of the key that is written</param>
        /// <returns>success value, TRUE indicates a success</returns>
        public static bool WriteRegistryObject(RegistryKey strRoot, string strPath, string strName, object objValue)
        {
            //
            //Variable to indicate success or failure of this operation
            bool blnSuccess = false;
            //
            //First check Null Values because a nullPointer is not allowed by the registry Class
            //and crash this function
            if ((strRoot == null) || (strPath == null) || (strName == null)
                || (objValue == null))
            {
                return false;
            }
            // Unlike WriteRegistryString, an empty string value is allowed here; only null is
            // refused.
            if ((strPath.Length <= 0) || (strName.Length <= 0))
            {
                return false;
            }
            //
            string strPathCopy = strPath;
            string strNameCopy = strName;
            //
            //Search for an additional path also in the name part of the registry
            //Name paths are enabled to avoid writing Entries in mypogroo beyond Version
            int intIndex = strNameCopy.LastIndexOf("\\");
            // Same name splitting as in WriteRegistryString, so a read or write with the same path
            // and name pair reaches the same key.
            if (intIndex > 0 && intIndex + 1 < strNameCopy.Length)
            {
                strPathCopy += "\\";
                strPathCopy += strNameCopy.Substring(0, intIndex);
                strNameCopy = strNameCopy.Substring(intIndex + 1);
            }
            //

            try
            {
                //This row contains all relevant operations: Make or open an existing key and 
                //Enter the value for the given Value Name
                using (RegistryKey regKey = strRoot.CreateSubKey(strPathCopy))
                {
                    if (regKey == null)
                    {
                        return false;
                    }
                    // The registry value kind is inferred from the runtime type of objValue, for
                    // example int gives REG_DWORD and string[] gives REG_MULTI_SZ.
                    regKey.SetValue(strNameCopy, objValue);
                }
                blnSuccess = true;
            }
            catch (Exception ex)
            {
                Logging.LogException(ex);
                blnSuccess = false;
            }

            //
            if (!blnSuccess)
            {
                return false;
            }
            //
            return true;
        }
        /// <summary>
        /// Convienence function for writing a value in the current_user tree
        /// </summary>
        public static bool WriteRegistryObjectCurrentUser(string strPath, string strName, object objValue)
        {
            return (WriteRegistryObject(Microsoft.Win32.Registry.CurrentUser, strPath, strName, objValue));
        }



        /// <summary>
        /// Reads an Application appdata path from the registry, if the construction is x64 then reads from the 32bit section first, then tries the 64
        /// always returns with a trailing directory seperator. If nothing was found in the registry returns the path in which the program was launched
        /// (that is there executable path).
        /// </summary>
        /// <param name="regStringLabel"></param>
        /// <returns></returns>
        public static string ReadRegistryAppDataPath(string regStringLabel)
        {
            // The program's base directory serves as the default, so a result equal to it means
            // "not found" and triggers the second lookup below.
            string path = ReadRegistryStringLocalMachine(QUARORIO.Tools.Registry.RegistryStructure.GetSystemSection(string.Empty),
                                                    regStringLabel, System.AppDomain.CurrentDomain.BaseDirectory);
            
            //if the process is running in a 64 bit architecture then the default registry path is different
            //so will check the wow path
            if (System.IntPtr.Size == 8)
            {
                // If the registered path happens to equal the base directory, the Wow section is
                // also read, and its result or the base directory wins.
                if (path == System.AppDomain.CurrentDomain.BaseDirectory)
                {
                    path = ReadRegistryStringLocalMachine(QUARORIO.Tools.Registry.RegistryStructure.GetSystemWowSection(string.Empty),
                                                    regStringLabel, System.AppDomain.CurrentDomain.BaseDirectory);
                }
            }
            
            // Callers can append a file name directly because the result always ends in a
            // backslash.
            if (!path.EndsWith("\\"))
            {
                path += "\\";
            }
            return path;
        }

        /// <summary>
        /// Read the latest path registered for MXProfileEditor
        /// </summary>
        /// <returns></returns>
        public static string ReadRegistryProfileEditorPath()
        {
            // Here a 32-bit process reads only the plain setup section and a 64-bit process reads
            // only the Wow section; unlike ReadRegistryAppDataPath there is no fallback between
            // the two.
            string path;
            //if the process is running in a 64 bit architecture then the default registry path is different
            //so will check the wow path
            if (System.IntPtr.Size == 4)
                path = ReadRegistryStringLocalMachine(QUARORIO.Tools.Registry.RegistryStructure.GetSetupSection(string.Empty),
                                                    REG_STR_PE, "");
            else
                path = ReadRegistryStringLocalMachine(QUARORIO.Tools.Registry.RegistryStructure.GetSetupWowSection(string.Empty),
                                                     REG_STR_PE, "");

            // With no registered path, the editor is assumed to sit next to the running
            // executable.
            if (string.IsNullOrEmpty(path))
                path = System.AppDomain.CurrentDomain.BaseDirectory;

            // Always true after the fallback above, so the result is always a full path to the
            // executable.
            if (!string.IsNullOrEmpty(path))
            {
                if (!path.EndsWith("\\"))
                    path += "\\";

                // For example "C:\Tools" becomes "C:\Tools\MXProfileEditor.exe". Whether the file
                // exists is not checked.
                path += STR_PE;
            }

            return path;
        }

        /// <summary>
        /// Read the latest path registered for MxSpotColorEditor
        /// </summary>
        /// <returns></returns>
        public static string ReadRegistrySpotColorEditorPath()
        {
            // Same lookup as ReadRegistryProfileEditorPath, but for the spot colour editor.
            string path;

            //if the process is running in a 64 bit architecture then the default registry path is different
            //so will check the wow path
            if (System.IntPtr.Size == 4)
                path = ReadRegistryStringLocalMachine(QUARORIO.Tools.Registry.RegistryStructure.GetSetupSection(string.Empty),
                                                    REG_STR_SE, "");
            else
                path = ReadRegistryStringLocalMachine(QUARORIO.Tools.Registry.RegistryStructure.GetSetupWowSection(string.Empty),
                                                     REG_STR_SE, "");

            if (string.IsNullOrEmpty(path))
                path = System.AppDomain.CurrentDomain.BaseDirectory;

            if (!string.IsNullOrEmpty(path))
            {
                if (!path.EndsWith("\\"))
                    path += "\\";

                path += STR_SE;
            }

            return path;
        }

        /// <summary>
        /// This method reads registry string values that were written before.
        /// WARNING special to the visual C++ syntax is that a backslash italic must be depicted by a double backslash italic. 
        /// Sometimes he misunderstands it and writes a double slash.
        /// </summary>
        /// <param name="strRoot">see WriteRegistryString</param>
        /// <param name="strPath">see WriteRegistryString</param>
        /// <param name="strName">see WriteRegistryString</param>
        /// <param name="defValue">The value that is returned when for example the key does not exist</param>
        /// <returns>returns the string that is expected in the key path accordingly to the specified defValue
        /// when this one is missing returns an empty string</returns>
        public static string ReadRegistryString(RegistryKey strRoot, string strPath, string strName, string defValue)
        {
            // A null defValue becomes "", so this method never returns null.
            string sDefValue = "";
            if (defValue != null)
            {
                sDefValue = defValue;
            }
            //
            if (strRoot == null || strPath == null || strName == null)
            {
                return sDefValue;
            }
            // Empty path or name returns the default without touching the registry.
            if (strPath.Length <= 0 || strName.Length <= 0)
            {
                return sDefValue;
            }
            //
            bool success = false;
            string ret = "";
            //
            string strPathCopy = strPath;
            string strNameCopy = strName;
            //
            //Search for an additional path also in the name part of the registry
            //Name paths are enabled to avoid writing Entries in mypogroo beyond Version
            int index = strNameCopy.LastIndexOf("\\");
            // Same name splitting as in WriteRegistryString, so a read or write with the same path
            // and name pair reaches the same key.
            if (index > 0 && index + 1 < strNameCopy.Length)
            {
                strPathCopy += "\\";
                strPathCopy += strNameCopy.Substring(0, index);
                strNameCopy = strNameCopy.Substring(index + 1);
            }
            //
            try
            {
                // OpenSubKey opens the key read-only and returns null when it does not exist; both
                // cases end in the default.
                using (RegistryKey regKey = strRoot.OpenSubKey(strPathCopy))
                {
                    if (regKey == null)
                    {
                        return sDefValue;
                    }
                    // Non-string values come back as their ToString text, for example a REG_DWORD
                    // 5 gives "5" and a REG_MULTI_SZ gives the array's type name.
                    ret = regKey.GetValue(strNameCopy, sDefValue).ToString();
                }
                success = true;
            }
            catch (Exception ex)
            {
                Logging.LogException(ex);
                success = false;
            }
            //
            if (!success)
            {
                return sDefValue;
            }
            return ret;
        }
        /// <summary>
        /// Convienence function for reading values from the LOCAL_MACHINE tree
        /// </summary>
        public static string ReadRegistryStringLocalMachine(string strPath, string strName, string defValue)
        {
            // On a 64-bit process this reads the native LocalMachine view; paths from the Wow
            // sections reach the 32-bit entries.
            return (ReadRegistryString(Microsoft.Win32.Registry.LocalMachine, strPath, strName, defValue));
        }
        /// <summary>
        /// Convienence function to raed values from the CURRENT_USER tree
        /// </summary>
        public static string ReadRegistryStringCurrentUser(string strPath, string strName, string defValue)
        {
            return (ReadRegistryString(Microsoft.Win32.Registry.CurrentUser, strPath, strName, defValue));
        }


        /// <summary>
        /// This method reads a registry object, thus not only strings as ReadRegistryString not only strings can be read.
        /// String paths are not as elegantly as above, as no default values as defValue are taken. This value could be added
        /// without any mayor effort if necessary in future.
        /// </summary>
        /// <param name="strRoot">See WriteRegistryString</param>
        /// <param name="strPath">See WriteRegistryString</param>
        /// <param name="strName">See WriteRegistryString</param>
        /// <returns></returns>
        public static object ReadRegistryObject(RegistryKey strRoot, string strPath, string strName)
        {
            // Null is returned both for bad arguments and for a value that does not exist, so
            // callers cannot tell these cases apart.
            if (strRoot == null || strPath == null || strName == null)
            {
                return null;
            }
            if (strPath.Length <= 0 || strName.Length <= 0)
            {
                return null;
            }
            //
            bool success = false;
            object ret = null;
            //
            string strPathCopy = strPath;
            string strNameCopy = strName;
            //
            //Search for an additional path also in the name part of the registry
            //Name paths are enabled to avoid writing Entries in mypogroo beyond Version
            int index = strNameCopy.LastIndexOf("\\");
            if (index > 0 && index + 1 < strNameCopy.Length)
            {
                strPathCopy += "\\";
                strPathCopy += strNameCopy.Substring(0, index);
                strNameCopy = strNameCopy.Substring(index + 1);
            }
            //
            try
            {
                using (RegistryKey regKey = strRoot.OpenSubKey(strPathCopy))
                {
                    if (regKey == null)
                    {
                        return null;
                    }
                    // The result keeps its registry type, for example an int for REG_DWORD or a
                    // string[] for REG_MULTI_SZ.
                    ret = regKey.GetValue(strNameCopy, null);
                }
                success = true;
            }
            catch (Exception ex)
            {
                Logging.LogException(ex);
                success = false;
            }
            //
            if (!success)
            {
                return null;
            }
            return ret;
        }
        /// <summary>
        /// Convience function for reading values from the LOCAL_MACHINE tree
        /// </summary>
        public static object ReadRegistryObjectLocalMachine(string strPath, string strName)
        {
            return (ReadRegistryObject(Microsoft.Win32.Registry.LocalMachine, strPath, strName));
        }

        /// <summary>
        /// Convienence function for reading values from the CURRENT_USER tree
        /// </summary>
        public static object ReadRegistryObjectCurrentUser(string strPath, string strName)
        {
            return (ReadRegistryObject(Microsoft.Win32.Registry.CurrentUser, strPath, strName));
        }

        /// <summary>
        /// This method reads the default keys (empty named) from the registry. If the key is existing, 
        /// the value will be returned. If not, the default value, specified in defValue will be returned.
        /// If defValue is NULL an empty String will be returned.
        /// </summary>
        /// <param name="strRoot">The root in the regisitry that specifies a basic container used in a registry fucntion
        /// please refere to WriteRegistryValue</param>
        /// <param name="strPath">Another specifyer identifying the key that is requested</param>
        /// <param name="defValue">The default value that is returned in case the specified key is not existing</param>
        /// <returns>Returns None-NetBIOS-compliant strings, for example UNC path names as they may have embedded space characters.
        /// an occurance of the value Success = 0 indicates that the key doesn't exist in the registry. This means that 
        /// it returns the Initial default Value </returns>
        public static string ReadRegistryDefaultKeyValue(RegistryKey strRoot, string strPath, string defValue)
        {
            // A null defValue becomes "", so this method never returns null.
            string sDefValue = "";
            if (defValue != null)
            {
                sDefValue = defValue;
            }
            //
            if (strRoot == null || strPath == null)
            {
                return sDefValue;
            }
            if (strPath.Length <= 0)
            {
                return sDefValue;
            }
            //
            //Variable to indicate success or failure of this operation
            bool blnSuccess = false;
            //
            string strRet = "";
            //
            try
            {
                // No name splitting is done here; the whole of strPath names the key whose unnamed
                // default value is read.
                using (RegistryKey regKey = strRoot.OpenSubKey(strPath))
                {
                    if (regKey == null)
                    {
                        return sDefValue;
                    }
                    // The empty name "" selects the key's unnamed default value.
                    strRet = regKey.GetValue("", sDefValue).ToString();
                }
                blnSuccess = true;
            }
            catch (Exception ex)
            {
                Logging.LogException(ex);
                blnSuccess = false;
            }
            //
            if (!blnSuccess)
            {
                return sDefValue;
            }
            return strRet;
        }
    }
}
