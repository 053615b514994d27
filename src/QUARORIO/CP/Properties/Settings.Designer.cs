using System.CodeDom.Compiler;
using System.Collections.Specialized;
using System.Configuration;
using System.Diagnostics;
using System.Runtime.CompilerServices;

namespace QUARORIO.CP.Properties;

// The rest of Settings (its generated attributes and Default) is in src/QUARORIO/CP/Properties/Settings.Options.Designer.cs.
internal sealed partial class Settings : ApplicationSettingsBase
{
	[UserScopedSetting]
	[DebuggerNonUserCode]
	[DefaultSettingValue("True")]
	public bool DBCheck
	{
		get
		{
			return (bool)this["DBCheck"];
		}
		set
		{
			this["DBCheck"] = value;
		}
	}

	[UserScopedSetting]
	[DebuggerNonUserCode]
	[DefaultSettingValue("500")]
	public int NumberOfJobListViewItems
	{
		get
		{
			return (int)this["NumberOfJobListViewItems"];
		}
		set
		{
			this["NumberOfJobListViewItems"] = value;
		}
	}

	[ApplicationScopedSetting]
	[DebuggerNonUserCode]
	[DefaultSettingValue("ColorProof Connector")]
	public string ConnectorDescription => (string)this["ConnectorDescription"];

	[ApplicationScopedSetting]
	[DebuggerNonUserCode]
	[DefaultSettingValue("localhost")]
	public string ServerName => (string)this["ServerName"];

	[ApplicationScopedSetting]
	[DebuggerNonUserCode]
	[DefaultSettingValue("8100")]
	public int ServerPort => (int)this["ServerPort"];

	[ApplicationScopedSetting]
	[DebuggerNonUserCode]
	[DefaultSettingValue("SystemLog.log")]
	public string SystemLogFile => (string)this["SystemLogFile"];

	[ApplicationScopedSetting]
	[DebuggerNonUserCode]
	[DefaultSettingValue("True")]
	public bool SaveSystemLogFile => (bool)this["SaveSystemLogFile"];

	[ApplicationScopedSetting]
	[DebuggerNonUserCode]
	[DefaultSettingValue("False")]
	public bool IsCP05ConnectorActive => (bool)this["IsCP05ConnectorActive"];

	[ApplicationScopedSetting]
	[DebuggerNonUserCode]
	[DefaultSettingValue("*FileSystem*\\Profiles_ICC\\")]
	public string Default_ICC_Profiles_path => (string)this["Default_ICC_Profiles_path"];

	[ApplicationScopedSetting]
	[DebuggerNonUserCode]
	[DefaultSettingValue("*FileSystem*\\Profiles_Proof\\")]
	public string Default_Proof_Profiles_Path => (string)this["Default_Proof_Profiles_Path"];

	[ApplicationScopedSetting]
	[DebuggerNonUserCode]
	[DefaultSettingValue("*FileSystem*\\Calibrations\\")]
	public string Default_Calibration_Profiles_Path => (string)this["Default_Calibration_Profiles_Path"];

	[ApplicationScopedSetting]
	[DebuggerNonUserCode]
	[DefaultSettingValue("*FileSystem*\\Profiles_PhotoProof\\")]
	public string Default_PhotoProof_Profile_Path => (string)this["Default_PhotoProof_Profile_Path"];

	[ApplicationScopedSetting]
	[DebuggerNonUserCode]
	[DefaultSettingValue("*FileSystem*\\SpotColors\\")]
	public string Default_SpotColors_Files_Path => (string)this["Default_SpotColors_Files_Path"];

	[ApplicationScopedSetting]
	[DebuggerNonUserCode]
	[DefaultSettingValue("*FileSystem*\\")]
	public string Default_Tiff_for_Strips_Path => (string)this["Default_Tiff_for_Strips_Path"];

	[UserScopedSetting]
	[DebuggerNonUserCode]
	[DefaultSettingValue("True")]
	public bool Adminmode
	{
		get
		{
			return (bool)this["Adminmode"];
		}
		set
		{
			this["Adminmode"] = value;
		}
	}

	[UserScopedSetting]
	[DebuggerNonUserCode]
	[DefaultSettingValue("True")]
	public bool FastAreaPreview
	{
		get
		{
			return (bool)this["FastAreaPreview"];
		}
		set
		{
			this["FastAreaPreview"] = value;
		}
	}

	[UserScopedSetting]
	[DebuggerNonUserCode]
	[DefaultSettingValue("False")]
	public bool UseDefaultPropertyEditorValues
	{
		get
		{
			return (bool)this["UseDefaultPropertyEditorValues"];
		}
		set
		{
			this["UseDefaultPropertyEditorValues"] = value;
		}
	}

	[UserScopedSetting]
	[DebuggerNonUserCode]
	[DefaultSettingValue("False")]
	public bool UseDefaultPropertyEditorGroupValues
	{
		get
		{
			return (bool)this["UseDefaultPropertyEditorGroupValues"];
		}
		set
		{
			this["UseDefaultPropertyEditorGroupValues"] = value;
		}
	}

	[ApplicationScopedSetting]
	[DebuggerNonUserCode]
	[DefaultSettingValue("5")]
	public int LoadBalancingNumberOfJobs => (int)this["LoadBalancingNumberOfJobs"];

	[ApplicationScopedSetting]
	[DebuggerNonUserCode]
	[DefaultSettingValue("False")]
	public bool SQLAccessLog => (bool)this["SQLAccessLog"];

	[UserScopedSetting]
	[DebuggerNonUserCode]
	[DefaultSettingValue("*FileSystem*\\Gamut\\default.csc")]
	public string DefaultGamutFile
	{
		get
		{
			return (string)this["DefaultGamutFile"];
		}
		set
		{
			this["DefaultGamutFile"] = value;
		}
	}

	[ApplicationScopedSetting]
	[DebuggerNonUserCode]
	[DefaultSettingValue("localhost")]
	public string ColorProofServiceAddress => (string)this["ColorProofServiceAddress"];

	[ApplicationScopedSetting]
	[DebuggerNonUserCode]
	[DefaultSettingValue("11000")]
	public string ColorProofServicePort => (string)this["ColorProofServicePort"];

	[ApplicationScopedSetting]
	[DebuggerNonUserCode]
	[DefaultSettingValue("localhost")]
	public string ColorProofTransferServiceAddress => (string)this["ColorProofTransferServiceAddress"];

	[ApplicationScopedSetting]
	[DebuggerNonUserCode]
	[DefaultSettingValue("14000")]
	public string ColorProofTransferServicePort => (string)this["ColorProofTransferServicePort"];

	[ApplicationScopedSetting]
	[DebuggerNonUserCode]
	[DefaultSettingValue("False")]
	public bool ACW_UsePrelinDummy => (bool)this["ACW_UsePrelinDummy"];

	[ApplicationScopedSetting]
	[DebuggerNonUserCode]
	[DefaultSettingValue("False")]
	public bool ACW_PreCheckDummy => (bool)this["ACW_PreCheckDummy"];

	[ApplicationScopedSetting]
	[DebuggerNonUserCode]
	[DefaultSettingValue("False")]
	public bool ACW_PassPreCheckDummy => (bool)this["ACW_PassPreCheckDummy"];

	[ApplicationScopedSetting]
	[DebuggerNonUserCode]
	[DefaultSettingValue("False")]
	public bool ACW_UseDummy => (bool)this["ACW_UseDummy"];

	[UserScopedSetting]
	[DebuggerNonUserCode]
	[DefaultSettingValue("False")]
	public bool SetSystemPathViaUI
	{
		get
		{
			return (bool)this["SetSystemPathViaUI"];
		}
		set
		{
			this["SetSystemPathViaUI"] = value;
		}
	}

	[UserScopedSetting]
	[DebuggerNonUserCode]
	[DefaultSettingValue("True")]
	public bool IsTempCleanupEnabled
	{
		get
		{
			return (bool)this["IsTempCleanupEnabled"];
		}
		set
		{
			this["IsTempCleanupEnabled"] = value;
		}
	}

	[UserScopedSetting]
	[DebuggerNonUserCode]
	[DefaultSettingValue("False")]
	public bool OEMPatchEnabler
	{
		get
		{
			return (bool)this["OEMPatchEnabler"];
		}
		set
		{
			this["OEMPatchEnabler"] = value;
		}
	}

	[UserScopedSetting]
	[DebuggerNonUserCode]
	[DefaultSettingValue("True")]
	public bool IsAnalyticsEnabled
	{
		get
		{
			return (bool)this["IsAnalyticsEnabled"];
		}
		set
		{
			this["IsAnalyticsEnabled"] = value;
		}
	}

	[ApplicationScopedSetting]
	[DebuggerNonUserCode]
	[DefaultSettingValue("True")]
	public bool IsUpdateEnabled => (bool)this["IsUpdateEnabled"];

	[UserScopedSetting]
	[SettingsDescription("List of used measurement devices")]
	[DebuggerNonUserCode]
	[DefaultSettingValue("<?xml version=\"1.0\" encoding=\"utf-16\"?>\r\n<ArrayOfString xmlns:xsd=\"http://www.w3.org/2001/XMLSchema\" xmlns:xsi=\"http://www.w3.org/2001/XMLSchema-instance\" />")]
	public StringCollection Default_UsedMeasurementDevices
	{
		get
		{
			return (StringCollection)this["Default_UsedMeasurementDevices"];
		}
		set
		{
			this["Default_UsedMeasurementDevices"] = value;
		}
	}

	[UserScopedSetting]
	[DebuggerNonUserCode]
	[DefaultSettingValue("<?xml version=\"1.0\" encoding=\"utf-16\"?>\r\n<ArrayOfString xmlns:xsd=\"http://www.w3.org/2001/XMLSchema\" xmlns:xsi=\"http://www.w3.org/2001/XMLSchema-instance\">\r\n  <string>CutContour</string>\r\n  <string>Stanze</string>\r\n  <string>Cut</string>\r\n</ArrayOfString>")]
	public StringCollection Default_ImageChannelNamesForCut
	{
		get
		{
			return (StringCollection)this["Default_ImageChannelNamesForCut"];
		}
		set
		{
			this["Default_ImageChannelNamesForCut"] = value;
		}
	}

	[ApplicationScopedSetting]
	[DebuggerNonUserCode]
	[DefaultSettingValue("True")]
	public bool SubSpaceEngineToggle => (bool)this["SubSpaceEngineToggle"];

	[UserScopedSetting]
	[DebuggerNonUserCode]
	[DefaultSettingValue("2")]
	public int ColorPalette
	{
		get
		{
			return (int)this["ColorPalette"];
		}
		set
		{
			this["ColorPalette"] = value;
		}
	}

	[UserScopedSetting]
	[DebuggerNonUserCode]
	[DefaultSettingValue("True")]
	public bool SoftProofForQueue
	{
		get
		{
			return (bool)this["SoftProofForQueue"];
		}
		set
		{
			this["SoftProofForQueue"] = value;
		}
	}

	[UserScopedSetting]
	[DebuggerNonUserCode]
	[DefaultSettingValue("False")]
	public bool PrintOrderRow
	{
		get
		{
			return (bool)this["PrintOrderRow"];
		}
		set
		{
			this["PrintOrderRow"] = value;
		}
	}

	[UserScopedSetting]
	[DebuggerNonUserCode]
	[DefaultSettingValue("")]
	public string SfgFolder
	{
		get
		{
			return (string)this["SfgFolder"];
		}
		set
		{
			this["SfgFolder"] = value;
		}
	}

	[UserScopedSetting]
	[DebuggerNonUserCode]
	[DefaultSettingValue("")]
	public string SpotColorDB
	{
		get
		{
			return (string)this["SpotColorDB"];
		}
		set
		{
			this["SpotColorDB"] = value;
		}
	}

	[UserScopedSetting]
	[DebuggerNonUserCode]
	[DefaultSettingValue("")]
	public string SpotColorSet
	{
		get
		{
			return (string)this["SpotColorSet"];
		}
		set
		{
			this["SpotColorSet"] = value;
		}
	}

	[UserScopedSetting]
	[DebuggerNonUserCode]
	[DefaultSettingValue("100, 100")]
	public System.Drawing.Point SpotDBLocation
	{
		get
		{
			return (System.Drawing.Point)this["SpotDBLocation"];
		}
		set
		{
			this["SpotDBLocation"] = value;
		}
	}

	[UserScopedSetting]
	[DebuggerNonUserCode]
	[DefaultSettingValue("800, 600")]
	public System.Drawing.Size SpotDBSize
	{
		get
		{
			return (System.Drawing.Size)this["SpotDBSize"];
		}
		set
		{
			this["SpotDBSize"] = value;
		}
	}

	[UserScopedSetting]
	[DebuggerNonUserCode]
	[DefaultSettingValue("100, 100")]
	public System.Drawing.Point SpotDefineLocation
	{
		get
		{
			return (System.Drawing.Point)this["SpotDefineLocation"];
		}
		set
		{
			this["SpotDefineLocation"] = value;
		}
	}

	[UserScopedSetting]
	[DebuggerNonUserCode]
	[DefaultSettingValue("480, 420")]
	public System.Drawing.Size SpotDefineSize
	{
		get
		{
			return (System.Drawing.Size)this["SpotDefineSize"];
		}
		set
		{
			this["SpotDefineSize"] = value;
		}
	}
}
