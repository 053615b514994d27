using System;
using Microsoft.Win32;

namespace ValleTro.Tools 
{
	/// <summary>
	/// Implements access to registry
	/// </summary>
	public class RegTool 
	{
		/// <summary>
		/// Constructor of RegTool
		/// </summary>
		public RegTool()
		{
		}

		/// <summary>
		/// Writes a registry string into the registry
		/// </summary>
		/// <param name="strRoot">RegistryKey of Root</param>
		/// <param name="strPath">Registry path to write in</param>
		/// <param name="strName">name of the key</param>
		/// <param name="strValue">string to write</param>
		/// <returns></returns>
		public static bool WriteRegistryString(RegistryKey strRoot, string strPath, string strName, string strValue) 
		{
			if (strRoot == null || strPath == null || strName == null || strValue == null)
			{
				return false;
			}

			// Empty strings are rejected too, so an empty value is never written and the call
			// returns false.
			if (strPath.Length <= 0 || strName.Length <= 0 || strValue.Length <= 0)
			{
				return false;
			}

			RegistryKey key = null;
			bool bOk = false;

			// bei mehreren Level
			string sKey = strPath;
			string sName = strName;
			// A backslash in the name moves its leading part into the key path. For example, path
			// "SOFTWARE\X" with name "Dirs\Last" writes value "Last" under "SOFTWARE\X\Dirs". A
			// backslash at index 0 or at the end leaves the name as given.
			int idx = sName.LastIndexOf(@"\");
			if (idx > 0)
			{
				if (idx + 1 < sName.Length)
				{
					sKey += @"\";
					sKey += sName.Substring(0, idx);
					sName = sName.Substring(idx + 1);
				}
			}

			try 
			{
				// CreateSubKey creates any missing keys and opens them writable.
				key = strRoot.CreateSubKey(sKey);
				if (key == null)
				{
					return false;
				}
				key.SetValue(sName, strValue);
				bOk = true;
			}
			catch (Exception)
			{
				// Any registry exception, such as access denied, turns into a false return.
				key = null;
				bOk = false;
			}

			if (!bOk)
			{
				return false;
			}

			return true;
		}


		/// <summary>
		/// Writes a registry string into HKEY_CURRENT_USER with WriteRegistryString
		/// </summary>
		/// <param name="strPath">Registry path to write in</param>
		/// <param name="strName">variable name</param>
		/// <param name="strValue">string to write</param>
		/// <returns></returns>
		public static bool WriteRegistryStringCurrentUser(string strPath, string strName, string strValue) 
		{
			return WriteRegistryString(Registry.CurrentUser, strPath, strName, strValue);
		}

		/// <summary>
		/// Reads a string from the registry
		/// </summary>
		/// <param name="strRoot">RegistryKey of Root</param>
		/// <param name="strPath">Registry path to write in</param>
		/// <param name="strName">variable name</param>
		/// <param name="defValue">default string to return</param>
		/// <returns></returns>
		public static string ReadRegistryString(RegistryKey strRoot, string strPath, string strName, string defValue) 
		{
			// A null default becomes "".
			string sRet = "";
			if (defValue != null)
			{
				sRet = defValue;
			}

			if (strRoot == null || strPath == null || strName == null)
			{
				return sRet;
			}

			if (strPath.Length <= 0 || strName.Length <= 0)
			{
				return sRet;
			}

			RegistryKey key = null;
			bool bOk = false;
			string sValue = "";
			
			// bei mehreren Level
			string sKey = strPath;
			string sName = strName;
			int idx = sName.LastIndexOf(@"\");
			if (idx > 0)
			{
				if (idx + 1 < sName.Length)
				{
					sKey += @"\";
					sKey += sName.Substring(0, idx);
					sName = sName.Substring(idx + 1);
				}
			}

			try 
			{
				// Reading opens the key read-only with OpenSubKey, so a missing key is not
				// created and no write access is needed. On failure the default is returned.
				key = strRoot.OpenSubKey(sKey);
				if (key == null)
				{
					return sRet;
				}
				// Values of other types, such as DWORD, come back as their ToString text.
				sValue = key.GetValue(sName, sRet).ToString();
				bOk = true;
			}
			catch (Exception)
			{
				key = null;
				bOk = false;
			}

			if (!bOk)
			{
				return sRet;
			}

			return sValue;
		}

		/// <summary>
		/// Reads a string from HKEY_LOCAL_MACHINE with ReadRegistryString
		/// </summary>
		/// <param name="strPath">Registry path to write in</param>
		/// <param name="strName">variable name</param>
		/// <param name="defValue">default string to return</param>
		/// <returns></returns>
		public static string ReadRegistryStringLocalMachine(string strPath, string strName, string defValue) 
		{
			return ReadRegistryString(Registry.LocalMachine, strPath, strName, defValue);
		}

		/// <summary>
		/// Reads a string from HKEY_CURRENT_USER with ReadRegistryString
		/// </summary>
		/// <param name="strPath">Registry path to write in</param>
		/// <param name="strName">variable name</param>
		/// <param name="defValue">default string to return</param>
		/// <returns></returns>
		public static string ReadRegistryStringCurrentUser(string strPath, string strName, string defValue) 
		{
			return ReadRegistryString(Registry.CurrentUser, strPath, strName, defValue);
		}

		/// <summary>
		/// Reads a string from a default key of a registry path
		/// </summary>
		/// <param name="strRoot">RegistryKey of Root</param>
		/// <param name="strPath">Registry path to write in</param>
		/// <param name="defValue">default string to return</param>
		/// <returns></returns>
		public static string ReadRegistryDefaultKeyValue(RegistryKey strRoot, string strPath, string defValue) 
		{
			string sRet = "";
			if (defValue != null)
			{
				sRet = defValue;
			}

			if (strRoot == null || strPath == null)
			{
				return sRet;
			}

			if (strPath.Length <= 0)
			{
				return sRet;
			}

			RegistryKey key = null;
			bool bOk = false;
			string sValue = "";
			
			try 
			{
				key = strRoot.OpenSubKey(strPath);
				if (key == null)
				{
					return sRet;
				}
				// The empty name reads the key's default value.
				sValue = key.GetValue("", sRet).ToString();
				bOk = true;
			}
			catch (Exception)
			{
				key = null;
				bOk = false;
			}

			if (!bOk)
			{
				return sRet;
			}

			return sValue;
		}
	}

}
