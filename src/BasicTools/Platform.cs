/*
 * Enumerates operating system families, with an Unknown member, and Windows releases from Windows
 * 98 to Windows 8.
 */
namespace BasicTools
{
  public enum Platform
  {
      Windows,
      MacOSX,
      Unix,
      Unknown
  }

    public enum WindowsVersion {
        Windows_98,
        Windows_ME,
        Windows_NT_4,
        Windows_2000,
        Windows_XP,
        Windows_Server_2003,
        VistaOrWin2008,
        Windows_7,
        Windows_8
    }
}
