using System;
using System.IO;
using System.Reflection;
using System.Xml.Serialization;
using QUARORIO.Win32.Wrappers;
using QUARORIO.XmlClasses.AboutXml;

namespace BasicTools.Version
{
	/// <summary>
	/// Checks the installed modules against the version-info XML of the setup (e.g.
	/// "aboutCP05.xml" in the installation folder): each module listed there must be present with
	/// the version given for it; the database must have the listed version. Every result is handed
	/// to the IVersionCheckerInfo (the about dialog).
	/// </summary>
	public class ModuleVersionChecker
	{
		private const string DatabaseModuleType = "database";

		private readonly IVersionCheckerInfo _info;
		private readonly string _instDirPath;
		private readonly About _about;

		/// <summary>
		/// reads the version-info XML; throws if it is missing or can't be read
		/// </summary>
		public ModuleVersionChecker(IVersionCheckerInfo info, string instDirPath, string versionInfoXmlFile)
		{
			_info = info;
			_instDirPath = instDirPath;
			string path = Path.IsPathRooted(versionInfoXmlFile) ? versionInfoXmlFile : Path.Combine(instDirPath, versionInfoXmlFile);
			using (FileStream stream = File.OpenRead(path))
			{
				_about = (About)new XmlSerializer(typeof(About)).Deserialize(stream);
			}
		}

		/// <summary>
		/// the version of the setup ("product.version.release.0")
		/// </summary>
		public string Version
		{
			get
			{
				if (_about.ColorProofVersion == null || _about.ColorProofVersion.version == null)
					return string.Empty;
				return _about.ColorProofVersion.version.ToString();
			}
		}

		/// <summary>
		/// the date of the version info
		/// </summary>
		public string Date
		{
			get { return _about.date ?? string.Empty; }
		}

		/// <summary>
		/// true when the main program (this assembly) has the setup's version (product, version and release)
		/// </summary>
		public bool MatchesExecutableVersion()
		{
			Assembly exe = typeof(ModuleVersionChecker).Assembly;
			bool isBeta;
			bool isDebug;
			string exeVersion = Win32APIVersion.GetFileVersionEasy(exe.Location, out isBeta, out isDebug);
			return SameRelease(ParseVersion(exeVersion), ParseVersion(Version));
		}

		/// <summary>
		/// checks every module of the version info and reports it
		/// </summary>
		public void CheckModules()
		{
			if (_about.module == null)
				return;
			foreach (QUARORIO.XmlClasses.AboutXml.AboutModule module in _about.module)
			{
				if (module == null || string.IsNullOrEmpty(module.defaultName))
					continue;
				try
				{
					CheckModule(module);
				}
				catch (Exception ex)
				{
					_info.AddErrorItem(module.defaultName, ex.Message);
				}
			}
		}

		private void CheckModule(QUARORIO.XmlClasses.AboutXml.AboutModule module)
		{
			System.Version expected = module.version == null ? null : ParseVersion(module.version.ToString());
			if (string.Equals(module.moduleType, DatabaseModuleType, StringComparison.OrdinalIgnoreCase))
			{
				if (expected == null || SameRelease(ParseVersion(_info.DbVersion), expected))
					_info.AddDbItem(module.defaultName);
				else
					_info.AddDbErrorItem(module.defaultName, expected);
				return;
			}

			string path = Path.Combine(_instDirPath, module.defaultName);
			string dir = Path.GetDirectoryName(path);
			if (!File.Exists(path))
			{
				_info.AddFileErrorItem(false, module.defaultName, string.Empty, dir);
				return;
			}

			bool isBeta;
			bool isDebug;
			string found = Win32APIVersion.GetFileVersionEasy(path, out isBeta, out isDebug);
			if (string.IsNullOrEmpty(found))
			{
				_info.AddItem(_info.CreateVersionNotFoundItem(expected == null, module.defaultName, found, dir));
				return;
			}
			bool isValid = expected == null || SameRelease(ParseVersion(found), expected);
			if (isBeta || isDebug)
				_info.AddItem(_info.CreateItem(isValid, module.defaultName, found, dir, isBeta, isDebug));
			else
				_info.AddItem(_info.CreateItem(isValid, module.defaultName, found, dir, expected));
		}

		private static System.Version ParseVersion(string text)
		{
			System.Version version;
			if (string.IsNullOrEmpty(text) || !System.Version.TryParse(text.Trim(), out version))
				return null;
			return version;
		}

		private static bool SameRelease(System.Version a, System.Version b)
		{
			if (a == null || b == null)
				return false;
			return a.Major == b.Major && a.Minor == b.Minor && Math.Max(a.Build, 0) == Math.Max(b.Build, 0);
		}
	}
}
