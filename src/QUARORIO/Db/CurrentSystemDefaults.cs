/*
 * Reads five settings from the database info entries once, in the constructor, and exposes them
 * unchanged through read-only properties for the lifetime of the instance. Every value comes from
 * DbUtil.ReadInfo with the same selector and path translator, keyed by a title and a detail name.
 * When an entry is missing, a fallback is used: an empty install path, folders under the suite's
 * application data path for the two output folders, false for the engine toggle and dDE2000 for
 * the colour metric. Unparsable values for the last two fall back the same way.
 */
using System;
using Util = QUARORIO.Util;
using System.IO;

using QUARORIO.CPTypes.DB;
using QUARORIO.BasicTypes.Definitions;

namespace QUARORIO.Db
{
	/// <summary>
	/// Current system defaults, read from the DB info entries when the instance is created.
	/// </summary>
	internal class CurrentSystemDefaults : ICurrentSystemDefaults
	{
		// -------------------------------------------------------------- constants
		private readonly string _ripTempFolder;
		private readonly string _installPath;
		private readonly string _proofControlOutputPath;
		private readonly bool _subSpaceEngineToggle;
        private readonly ColorDifferenceMetric _defaultSpotColorColorMetric;

		// --------------------------------------------------------------- interface
		internal CurrentSystemDefaults(IDbReadonly selector, Util.Interfaces.IPathTranslate pathTranslator)
		{
			string installPath;
			// A missing install-path entry yields an empty string rather than null.
			if (!DbUtil.ReadInfo(selector, pathTranslator, "CPPathVariable", "*FileSystem*", out installPath))
			{
				installPath = string.Empty;
			}

			string ripTempFolder;
			if (!DbUtil.ReadInfo(selector, pathTranslator, "RipSettings", "RipOutputFolder", out ripTempFolder))
			{
                // The fallback folder sits under the suite's application data path, so it does not
                // depend on any database entry.
                ripTempFolder = Path.Combine(BasicTools.SoftwareSuiteEnvironment.GetAppDataPathForSuite(), "QUARORIO_Temp");
			}

			string proofControlOutputPath;
			if(!DbUtil.ReadInfo(selector,pathTranslator,"ProofControl","OutputFolder",out proofControlOutputPath))
            {
                proofControlOutputPath = Path.Combine(BasicTools.SoftwareSuiteEnvironment.GetAppDataPathForSuite(), "ProofControl Output");
			}

			_installPath = installPath;
			_ripTempFolder = ripTempFolder;
			_proofControlOutputPath = proofControlOutputPath;

			string subSpaceEngineToggle;
			// The success flag is not checked here; Boolean.TryParse alone decides, so a missing
			// entry and any text other than "true" or "false" (in any letter case) both give
			// false.
			DbUtil.ReadInfo(selector, pathTranslator, "SubSpaceEngine", "Enable", out subSpaceEngineToggle);

			if(!Boolean.TryParse(subSpaceEngineToggle,out _subSpaceEngineToggle))
			{
				_subSpaceEngineToggle = false;
			}
            String colorMetric;
            if (DbUtil.ReadInfo(selector, pathTranslator, "ProofControl", "DefaultMetric", out colorMetric))
            {
                // Enum.TryParse here is case sensitive and also accepts a numeric string, so
                // "dde2000" falls back to dDE2000 while a number is accepted even if no member has
                // that value.
                if(!Enum.TryParse<ColorDifferenceMetric>(colorMetric,out _defaultSpotColorColorMetric))
                {
                    _defaultSpotColorColorMetric = ColorDifferenceMetric.dDE2000;
                }
            }
            else
            {
                _defaultSpotColorColorMetric = ColorDifferenceMetric.dDE2000;
            }
		}

		// ------------------------------------------------ interface: ICurrentSystem
        public string RipTempFolder
        {
            get
            {
                return _ripTempFolder;
            }
        }

        public string InstallPath
        {
            get
            {
                return _installPath;
            }
        }

        public string ProofControlOutputPath
        {
            get
            {
                return _proofControlOutputPath;
            }

        }

		public Boolean SubSpaceEngineToggle
		{
			get
			{
				return _subSpaceEngineToggle;
			}
		}

        public ColorDifferenceMetric DefaultSpotColorColorMetric
        {
            get
            {
                return _defaultSpotColorColorMetric;
            }
        }
	}
}
