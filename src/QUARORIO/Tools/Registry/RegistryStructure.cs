using Microsoft.Win32;

namespace QUARORIO.Tools.Registry
{
    /// <summary>
    /// define the access of a registry value combining an absolute path and a name
    /// </summary>
    public class RegistryProperty
    {
        public string path;
        public string name;

        public RegistryProperty(string path, string name)
        {
            this.path = path;
            this.name = name;
        }
    }

    /// <summary>
    /// text constants to access the common quarorio registry parts
    /// </summary>
    public class RegistryStructure
    {
        public static string GetWindowSection(string addPath)
        {
            return AddStringToPath(@"Software\QUARORIO\Window", addPath);
        }

        public static string GetCommonSection(string addPath)
        {
            return AddStringToPath(@"Software\QUARORIO\Common", addPath);
        }

        public static string GetNativeProfileSection(string addPath)
        {
            return AddStringToPath(@"Software\QUARORIO\MXProfile\Native", addPath);
        }

        public static string GetSetupSection(string addPath)
        {
            return AddStringToPath(@"Software\QUARORIO\Setup", addPath);
        }

        public static string GetSetupWowSection(string addPath)
        {
            // This is the Wow6432Node view, where 32-bit programs running on 64-bit Windows keep
            // their settings.
            return AddStringToPath(@"Software\Wow6432Node\QUARORIO\Setup", addPath);
        }

        public static string GetSystemSection(string addPath)
        {
            return AddStringToPath(@"Software\QUARORIO\System", addPath);
        }

        public static string GetSystemWowSection(string addPath)
        {
            return AddStringToPath(@"Software\Wow6432Node\QUARORIO\System", addPath);
        }

        public static string AddStringToPath(string path, string addPath)
        {
            string ret = path;
            // Null or empty addPath gives back the base path without a trailing backslash; e.g.
            // "Software\QUARORIO\Common" with "Foo" gives "Software\QUARORIO\Common\Foo".
            if (addPath != null && addPath.Length > 0)
            {
                ret += @"\";
                ret += addPath;
            }
            return ret;
        }
    }

}
