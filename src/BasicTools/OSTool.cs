using System;
using BasicTools;


namespace BasicTools
{
	/// <summary>
	/// Class dealing with OS version issues
	/// </summary>
	public static class OSTool
	{
		/// <summary>
		/// The platform is read once at type initialisation and never changes for the life of the
		/// process.
		/// </summary>
		private static readonly Platform s_platform = GetPlatform();

		/// <summary>
		/// Gets the platform.
		/// </summary>
		public static Platform Platform
		{
			get { return s_platform; }
		}

		/// <summary>
		/// Gets the service pack number. Returns -1 if not a service pack. 
		/// </summary>
		public static int ServicePackNumber
		{
			// The last space-separated token is parsed, so "Service Pack 3" gives 3; a single word
			// or a non-numeric last token leaves -1.
			get
			{
				string servicePack = Environment.OSVersion.ServicePack;
				int spNumber = -1;
				if (!String.IsNullOrEmpty(servicePack))
				{
					string[] servicePackComponents = servicePack.Split(new char[] { ' ' });
					if (servicePackComponents.Length > 1)
					{
						try
						{
							spNumber = Convert.ToInt32(servicePackComponents[servicePackComponents.Length - 1]);
						}
						catch 
						{
							//nothing. Not able to convert
						}
					}
				}
				return spNumber;
			}
		}

		/// <summary>
		/// Gets the specific version of windows
		/// </summary>
		/// <remarks>Not yet optimized - needs to be tested with major versions to better identify 
		/// OS's not listed in enumeration and WindowsVersion enuemration may  require updating</remarks>
		public static WindowsVersion WindowsVersion
		{
			get
			{
				//Initialize the OperatingSystem class from the System namespace.
				OperatingSystem operatingSystem = Environment.OSVersion;
				//The Version of the operating system installed on the computer.
				System.Version operatingSystemVersion = operatingSystem.Version;

				// On the Win32Windows platform only minor versions 10 and 90 are recognised; other
				// values fall through to the exception below.
				if (operatingSystem.Platform == PlatformID.Win32Windows)
				{
					if(operatingSystemVersion.Minor == 10)
						return WindowsVersion.Windows_98;
					else if(operatingSystemVersion.Minor == 90)
						return WindowsVersion.Windows_ME;
				}

				if (operatingSystem.Platform == PlatformID.Win32NT)
				{
					// On NT only the listed major/minor pairs are mapped; anything newer, such as
					// major 6 minor 3 or major 10, reaches the exception.
					if(operatingSystemVersion.Major == 4)
						return WindowsVersion.Windows_NT_4;

					else if(operatingSystemVersion.Major == 5)
					{
						switch(operatingSystemVersion.Minor)
						{
							case 0:
								return WindowsVersion.Windows_2000;
							case 1:
								return WindowsVersion.Windows_XP;
							case 2:
								return WindowsVersion.Windows_Server_2003;
						}
					}
					else if (operatingSystemVersion.Major == 6)
					{
						if (operatingSystemVersion.Minor == 0)
							return WindowsVersion.VistaOrWin2008;
						else if (operatingSystemVersion.Minor == 1)
							return WindowsVersion.Windows_7;
						else if (operatingSystemVersion.Minor == 2)
							return WindowsVersion.Windows_8;
					}
				}
				// Unrecognised versions throw rather than returning a default; WindowsVersionString
				// answers them with the system's own version string.
				throw new NotImplementedException();
			}
		}

		/// <summary>
		/// Determines the actual OS that the application is running on
		/// </summary>
		public static string OSVersionString
		{
			get
			{
				string platform = "";

				switch(Platform)
				{
					case Platform.Windows:
						// Windows versions not listed in WindowsVersion give the system's own
						// version string.
						platform = WindowsVersionString;
						break;

					case Platform.MacOSX:
						platform = "Mac OSX";
						break;

					case Platform.Unix:
						platform = "Unix";
						break;

					default:
						return "Unknown";
				}

				return platform;
			}
		}

		/// <summary>
		/// Gets the service pack string.
		/// </summary>
		public static string ServicePackString
		{
			get { return Environment.OSVersion.ServicePack; }
		}

		/// <summary>
		/// Gets the Windows Version string.
		/// </summary>
		public static string WindowsVersionString
		{
			get
			{
				WindowsVersion windowsVersion;
				try
				{
					windowsVersion = WindowsVersion;
				}
				catch (NotImplementedException)
				{
					return Environment.OSVersion.VersionString;
				}
				switch(windowsVersion)
				{					
					case WindowsVersion.Windows_98:
						return "Windows 98";					
					case WindowsVersion.Windows_ME:
						return "Windows Me";					
					case WindowsVersion.Windows_NT_4:
						return "Windows NT 4.0";					
					case WindowsVersion.Windows_2000:
						return "Windows 2000";					
					case WindowsVersion.Windows_XP:
						return "Windows XP";					
					case WindowsVersion.Windows_Server_2003:
						return "Windows Server 2003";					
					case WindowsVersion.VistaOrWin2008:
						return "Windows Vista or Windows Server 2008";
					case WindowsVersion.Windows_7:
						return "Windows 7";
					case WindowsVersion.Windows_8:
						return "Windows 8";
				}

				throw new NotImplementedException();
			}
		}

		static Platform GetPlatform()
		{
			switch (Environment.OSVersion.Platform)
			{
				case PlatformID.MacOSX:
					return Platform.MacOSX;

				case PlatformID.Unix:
					return Platform.Unix;

				// All Windows platform ids, including WinCE, map to Platform.Windows, so every
				// native wrapper attempts the Win32 call on them.
				case PlatformID.Win32S:
				case PlatformID.Win32Windows:
				case PlatformID.Win32NT:
				case PlatformID.WinCE:
					return Platform.Windows;

				default:
					//Unknown
					return Platform.Unknown;
			}

		}
	}
}
