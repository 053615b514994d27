/*
 * Picks the active cloud environment (mode) and turns it into the service URIs, bucket names,
 * prefixes and device names used for that environment. A static table, built once in the static
 * constructor, maps each mode to its settings; the Custom mode starts as a copy of DEV and is
 * overridden from an optional key=value file. Each instance stores its own mode, which Refresh
 * sets by searching config.ini for a mode's stage id. ChangeWebPortalMode writes a stage id into
 * config.ini and calls Refresh. Every property and Build method then reads the table entry for the
 * current mode.
 */
using System;
using System.Collections.Generic;

namespace QUARORIO.CP.Amazon
{
    public class AmazonServiceSettingsBase : AmazonBase
    {
        #region Mode configuration

        /// <summary>
        /// Holds only text that is searched for a stage id, and is the file that
        /// ChangeWebPortalMode overwrites.
        /// </summary>
        private const string _productionFile = "config.ini";
        /// <summary>
        /// Optional file of Setting=Value lines whose values overwrite the Custom mode's entries.
        /// </summary>
        private const string _cloudCustomFile = "cloudCustom.ini";

        /// <summary>
        /// Compared case-sensitively with the Owner setting: any other value adds an owner prefix
        /// to bucket paths and to the auth host.
        /// </summary>
        private const string _defaultOwner = "QUARORIO";

        /// <summary>
        /// Appended to the remote client URI with no separator.
        /// </summary>
        private static readonly string AmazonPairingCreateUriPath;

        /// <summary>
        /// Static, so it is shared by every instance. Maps mode to setting to value, and is filled
        /// once by the static constructor.
        /// </summary>
        protected static readonly Dictionary<WebPortalMode, Dictionary<AmazonServiceSetting, string>> _config;

        /// <summary>
        /// The member names are the keys accepted in the custom file. Enum.TryParse also accepts
        /// numeric text, so "3=X" sets AmazonStageName.
        /// </summary>
        protected enum AmazonServiceSetting
        {
            AmazonRemoteClientUri = 0,
            AmazonProfileBucket = 1,
            AmazonCpGoBucket = 2,
            AmazonStageName = 3,
            AmazonStageId = 4,
            Owner = 5,
        }


        /// <summary>
        /// Every property indexes _config with this value, so a mode with no table entry would make
        /// each lookup throw KeyNotFoundException.
        /// </summary>
        protected WebPortalMode _currentMode;

        private int _authRecoveryTime = 5000; //5 sec
        private int _authMaxRecoveryTime = 1800000; //30 min

        /// <summary>
        /// Refresh is virtual, so a derived override runs here before the derived constructor body
        /// has run.
        /// </summary>
        public AmazonServiceSettingsBase()
        {
            Refresh();
        }

        /// <summary>
        /// Re-reads config.ini on every call, so an external edit takes effect on the next Refresh.
        /// </summary>
        public virtual void Refresh()
        {
            _currentMode = GetProductModeFromIniFile();
        }

        /// <summary>
        /// Runs once, before first use of the type, and does file I/O; any exception here leaves
        /// the type unusable through TypeInitializationException.
        /// </summary>
        static AmazonServiceSettingsBase()
        {
            AmazonPairingCreateUriPath = "/v1/unsigned/producesignedurl";
            _config = new Dictionary<WebPortalMode, Dictionary<AmazonServiceSetting, string>>
            {
                {
                    WebPortalMode.DEV,
                    new Dictionary<AmazonServiceSetting, string>
                    {
                        {AmazonServiceSetting.AmazonRemoteClientUri, "https://quarorio-dev.aws.cloud.example"},
                        {AmazonServiceSetting.AmazonProfileBucket, "quarorio-dev.setup.aws.cloud.example"},
                        {AmazonServiceSetting.AmazonCpGoBucket, "quarorio-dev-cpgo-storage"},
                        {AmazonServiceSetting.AmazonStageName, "Dev"},
                        {AmazonServiceSetting.AmazonStageId, "F80E2FC1-3750-4B57-A257-29D49EB96BF2"},
                        {AmazonServiceSetting.Owner, _defaultOwner}
                    }
                },
                {
                    WebPortalMode.QA,
                    new Dictionary<AmazonServiceSetting, string>
                    {
                        {AmazonServiceSetting.AmazonRemoteClientUri, "https://quarorio-qa.aws.cloud.example"},
                        {AmazonServiceSetting.AmazonProfileBucket, "quarorio-qa.setup.aws.cloud.example"},
                        {AmazonServiceSetting.AmazonCpGoBucket, "quarorio-qa-cpgo-storage"},
                        {AmazonServiceSetting.AmazonStageName, "QA"},
                        {AmazonServiceSetting.AmazonStageId, "9B614C98-716C-4D6C-9513-FB39ACEEFC26"},
                        {AmazonServiceSetting.Owner, _defaultOwner}
                    }
                },
                {
                    WebPortalMode.Production,
                    new Dictionary<AmazonServiceSetting, string>
                    {
                        {AmazonServiceSetting.AmazonRemoteClientUri, "https://colorproof.cloud.example"},
                        {AmazonServiceSetting.AmazonProfileBucket, "data.colorproof.cloud.example"},
                        {AmazonServiceSetting.AmazonCpGoBucket, "quarorio-prod-cpgo-storage"},
                        {AmazonServiceSetting.AmazonStageName, "Prod"},
                        {AmazonServiceSetting.AmazonStageId, "82C053E4-AEBB-4AAA-8CD3-C85D7485BAD5"},
                        {AmazonServiceSetting.Owner, _defaultOwner}
                    }
                },
                {
                    WebPortalMode.Preprod,
                    new Dictionary<AmazonServiceSetting, string>
                    {
                        {AmazonServiceSetting.AmazonRemoteClientUri, "https://quarorio-preprod.aws.cloud.example"},
                        {AmazonServiceSetting.AmazonProfileBucket, "quarorio-preprod.setup.aws.cloud.example"},
                        {AmazonServiceSetting.AmazonCpGoBucket, "quarorio-preprod-cpgo-storage"},
                        {AmazonServiceSetting.AmazonStageName, "Preprod"},
                        {AmazonServiceSetting.AmazonStageId, "6984D477-4CFF-400C-A78F-77DC40B53088"},
                        {AmazonServiceSetting.Owner, _defaultOwner}
                    }
                },
                {
                    WebPortalMode.Test,
                    new Dictionary<AmazonServiceSetting, string>
                    {
                        {AmazonServiceSetting.AmazonRemoteClientUri, "https://quarorio-test.aws.cloud.example"},
                        {AmazonServiceSetting.AmazonProfileBucket, "quarorio-test.setup.aws.cloud.example"},
                        {AmazonServiceSetting.AmazonCpGoBucket, "quarorio-test-cpgo-storage"},
                        {AmazonServiceSetting.AmazonStageName, "Test"},
                        {AmazonServiceSetting.AmazonStageId, "85F11C91-A946-4BFA-8B53-BD2B9386E099"},
                        {AmazonServiceSetting.Owner, _defaultOwner}
                    }
                }
            };

            // Custom gets a new dictionary so later changes do not touch DEV. Without a custom
            // file, Custom equals DEV except for its own stage id. Settings from the file,
            // including AmazonStageId, then overwrite the copy.
            if (!_config.ContainsKey(WebPortalMode.Custom)) //Custom setting
            {
                _config[WebPortalMode.Custom] = new Dictionary<AmazonServiceSetting, string>(_config[WebPortalMode.DEV]);
                _config[WebPortalMode.Custom][AmazonServiceSetting.AmazonStageId] = "C64B0C41-5512-4249-9C09-EE037DFD915D";
                foreach (var setting in LoadCloudCustomFile())
                {
                    _config[WebPortalMode.Custom][setting.Key] = setting.Value;
                }
            }
        }

        /// <summary>
        /// Replaces the whole file with the bare stage id, which GetProductModeFromIniFile then
        /// finds. The write always goes to the executable's directory, but reads check the current
        /// directory first, so a config.ini there takes precedence.
        /// </summary>
        protected void ChangeWebPortalMode(WebPortalMode mode)
        {
            System.IO.File.WriteAllText(GetConfigFilePathForWrite(),_config[mode][AmazonServiceSetting.AmazonStageId]);
            Refresh();
        }


        /// <summary>
        /// A missing file gives an empty result. When a key repeats, its last line wins.
        /// </summary>
        private static Dictionary<AmazonServiceSetting, string> LoadCloudCustomFile()
        {
            var rslt = new Dictionary<AmazonServiceSetting, string>();
            var strconfig = string.Empty;
            var customFile = GetFilePathIfExists(_cloudCustomFile);
            if (customFile != null)
            {
                strconfig = System.IO.File.ReadAllText(customFile);
            }

            // Splitting on both CR and LF with RemoveEmptyEntries handles either line ending and
            // skips blank lines.
            foreach (var line in strconfig.Split(new[] { '\r', '\n' }, StringSplitOptions.RemoveEmptyEntries))
            {
                // Only the text up to a second '=' is kept as the value, so "Owner = a=b" gives
                // "a". Keys are trimmed and matched case-sensitively to the enum names.
                var parts = line.Split(new[] { '=' });
                if (parts.Length > 1 && !parts[0].Trim().StartsWith("#") && Enum.TryParse(parts[0].Trim(), out AmazonServiceSetting property))
                {
                    // Lines with no '=' are skipped above, since this runs from the static
                    // constructor and a throw would stop the whole type initialising.
                    rslt[property] = parts[1].Trim();
                }
            }

            return rslt;
        }


        /// <summary>
        /// Returns the first mode whose stage id appears anywhere in the file. If two modes share a
        /// stage id, the winner depends on dictionary enumeration order.
        /// </summary>
        public WebPortalMode GetProductModeFromIniFile()
        {
            var strconfig = string.Empty;
            var configfile = GetFilePathIfExists(_productionFile);
            if (configfile != null)
            {
                strconfig = System.IO.File.ReadAllText(configfile);
            }
            
            foreach (var mode in _config.Keys)
            {
                // Both sides are lowercased, so the match ignores case, and surrounding text in
                // the file does not prevent a match.
                if (strconfig.ToLower().Contains(_config[mode][AmazonServiceSetting.AmazonStageId].ToLower()))
                {
                    return mode;
                }
            }


            // A missing file, an empty file or no matching stage id all select Production.
            return WebPortalMode.Production;
        }

        /// <summary>
        /// Unlike the read path, this always points at the assembly directory, whether or not the
        /// file exists there.
        /// </summary>
        protected string GetConfigFilePathForWrite()
        {
            var exedir = System.IO.Path.GetDirectoryName(System.Reflection.Assembly.GetCallingAssembly().Location);
            return System.IO.Path.Combine(exedir, _productionFile);
        }

        protected static bool DoesCustomConfigFileExists()
        {
            return GetFilePathIfExists(_cloudCustomFile) != null;
        }

        /// <summary>
        /// Tries the bare name relative to the current directory, then the calling assembly's
        /// directory, and returns null if the file is in neither.
        /// </summary>
        private static string GetFilePathIfExists(string filename)
        {
            string path = filename; //no path, try current directory
            if (!System.IO.File.Exists(path))
            {
                var exedir = System.IO.Path.GetDirectoryName(System.Reflection.Assembly.GetCallingAssembly().Location);
                path = System.IO.Path.Combine(exedir, filename);
                if(!System.IO.File.Exists(path))
                {
                    return null;
                }
            }

            return path;
        }

        #endregion Mode configuration;

        public WebPortalMode Stage => _currentMode;
        /// <summary>
        /// Also true when config.ini is missing, because detection falls back to Production.
        /// </summary>
        public bool ProdEnv => _currentMode == WebPortalMode.Production;

        /// <summary>
        /// The remote client URI must not end in '/', or the result contains a double slash.
        /// </summary>
        public string AmazonPairingCreateUri => _config[_currentMode][AmazonServiceSetting.AmazonRemoteClientUri] + AmazonPairingCreateUriPath;

        public string AmazonRemoteClientUri => _config[_currentMode][AmazonServiceSetting.AmazonRemoteClientUri];

        public string AmazonCpGoBucketPrefix => "public/"; //because this is the first folder displayed when a users login in to the s3 bucket, this keeps consistency with CP Mobile

        /// <summary>
        /// Only a non-default owner is prefixed: owner "Foo" gives "Foo/data/cp/", and QUARORIO
        /// gives "data/cp/". The comparison is case-sensitive.
        /// </summary>
        public string AmazonProfileBucketPrefix
        {
            // Example: a Custom file setting "Owner=Foo" makes every bucket URL below end in
            // "Foo/data/cp/".
            get
            {
                var rslt = "data/cp/";
                if (_config[_currentMode][AmazonServiceSetting.Owner] != _defaultOwner)
                {
                    rslt = _config[_currentMode][AmazonServiceSetting.Owner] + "/" + rslt;
                }

                return rslt;
            }
        }
        public string AmazonProfileBucketURL => "https://" + AmazonProfileBucket + "/" + AmazonProfileBucketPrefix;

        /// <summary>
        /// Example in QA: the profile bucket URL followed by "ColorProof_QA_Config.json".
        /// </summary>
        public string AmazonSettingsFile => AmazonProfileBucketURL + "ColorProof_" + _config[_currentMode][AmazonServiceSetting.AmazonStageName] + "_Config.json";

        public string AmazonProfileBucket => _config[_currentMode][AmazonServiceSetting.AmazonProfileBucket];

        public string AmazonCpGoBucket => _config[_currentMode][AmazonServiceSetting.AmazonCpGoBucket];

        /// <summary>
        /// The same region is also given as an AWS SDK endpoint below, so the two values must
        /// change together.
        /// </summary>
        public string AmazonRegion => "eu-central-1";

        public global::Amazon.RegionEndpoint AmazonRegion2 => global::Amazon.RegionEndpoint.EUCentral1;

        public int AmazonAuthRecoveryTimespan
        {
            get => _authRecoveryTime;
            set => _authRecoveryTime = value;
        }

        public int AmazonMaxAuthRecoveryTimespan
        {
            get => _authMaxRecoveryTime;
            set => _authMaxRecoveryTime = value;
        }

        /// <summary>
        /// Dots are dropped from the dongle id: "1.2.3" in DEV gives "QUARORIO-Dev-cp-sub-123". A
        /// null id throws.
        /// </summary>
        public string BuildIotThingName(string dongleId)
        {
            return string.Format("{0}-{1}-cp-sub-{2}", _config[_currentMode][AmazonServiceSetting.Owner], _config[_currentMode][AmazonServiceSetting.AmazonStageName], dongleId.Replace(".", ""));
        }

        /// <summary>
        /// Unlike the thing name, the dongle id keeps its dots: "CP QUARORIO-Dev 1.2.3".
        /// </summary>
        public string BuildCertRdnCn(string dongleId)
        {
            return string.Format("CP {0}-{1} {2}", _config[_currentMode][AmazonServiceSetting.Owner], _config[_currentMode][AmazonServiceSetting.AmazonStageName], dongleId);
        }

        /// <summary>
        /// A non-default owner replaces the "quarorio" prefix of the host, so owner "Foo" in DEV
        /// gives "auth.foo-dev.aws.cloud.example". Hosts without that prefix, such as Production,
        /// always give "auth." plus the host, whatever the owner.
        /// </summary>
        public string BuildAuthApiHostname()
        {
            // A custom file value that is not an absolute URI makes this constructor throw
            // UriFormatException.
            var uri = new Uri(_config[_currentMode][AmazonServiceSetting.AmazonRemoteClientUri]);
            var host = uri.Host;
            var owner = _config[_currentMode][AmazonServiceSetting.Owner].ToLower();
            if (host.StartsWith(_defaultOwner.ToLower() + "-") && _config[_currentMode][AmazonServiceSetting.Owner] != _defaultOwner)
            {
                // Only the owner's length is removed, so the hyphen stays: "quarorio-dev…" becomes
                // "-dev…", and owner "foo" prefixed gives "foo-dev…".
                host = host.Remove(0, _defaultOwner.ToLower().Length);
            }
            else
            {
                owner = string.Empty;
            }

            return string.Format("auth.{0}{1}", owner, host);
        }
    }
}
