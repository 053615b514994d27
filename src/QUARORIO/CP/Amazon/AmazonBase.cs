/*
 * Holds the Amazon service endpoints and identity IDs, and exposes them through settings objects
 * that can be refreshed. AmazonServiceDynamicSettingsBase wraps a data object. Refresh swaps that
 * object and then runs the parameterless Refresh. The real-time URIs fall back to values derived
 * from the job sync URIs. AmazonServiceDynamicSettings keeps a second, typed reference to the
 * richer data class so it can expose the pool and application IDs.
 */
using System;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Runtime.CompilerServices;
using BasicTools;
using QUARORIO.CP.CaliContainers;
using QUARORIO.CP.Standard;
using QUARORIO.CPTypes;
using Newtonsoft.Json;
using BasicTools.Logging;

namespace QUARORIO.CP.Amazon
{
    [Log("Amazon")]
    public abstract class AmazonBase : TraceBase<AmazonBase>
    {
        protected AmazonBase() { }
    }

    public class AmazonSerivceSettingsDataBase
    {
        public string AmazonAppSyncRealtimeUri;

        public string AmazonDocDbAppSyncRealtimeUri;

        public string AmazonCpGoDocDbBucket;

        public string AmazonJobSyncUri;

        public string AmazonDocDbJobSyncUri;

        public string AmazonIotEndpoint;
    }

    public class AmazonSerivceSettingsData : AmazonSerivceSettingsDataBase
    {
        public string AmazonUserPoolID;

        public string AmazonIdentityPoolId;

        public string AmazonApplicationID;

        public string AmazonApplicationIDv2;
    }

    public class AmazonServiceDynamicSettingsBase : AmazonServiceSettingsBase, IAmazonServiceEnvironmentSettings
    {
        /// <summary>
        /// The current data object; every endpoint property reads through it, so replacing it in
        /// Refresh changes all of them at once.
        /// </summary>
        private AmazonSerivceSettingsDataBase _settings;
        protected bool _enabled;
        /// <summary>
        /// Licensed starts true while Enabled starts false, until a caller sets them.
        /// </summary>
        protected bool _licensed = true;

        public AmazonServiceDynamicSettingsBase(AmazonSerivceSettingsDataBase settings)
        {
            _settings = settings;
        }

        public virtual void Refresh(AmazonSerivceSettingsDataBase settings)
        {
            _settings = settings;
            Refresh();
        }

        public virtual bool Enabled { get { return _enabled; } set { _enabled = value; } }

        public virtual bool Licensed { get { return _licensed; } set { _licensed = value; } }

        public String AmazonRealTimeSyncUri
        {
            get
            {
                if (string.IsNullOrEmpty(_settings.AmazonAppSyncRealtimeUri))
                    return _settings.AmazonJobSyncUri.Replace("appsync-api", "appsync-realtime-api").Replace("https", "wss");
                return _settings.AmazonAppSyncRealtimeUri;
            }
        }

        public String AmazonDocDbRealTimeSyncUri
        {
            get {
                // Unlike AmazonRealTimeSyncUri, the derived value is stored back into the data
                // object. It is computed once per object and seen by anyone else holding that
                // object.
                if (string.IsNullOrEmpty(_settings.AmazonDocDbAppSyncRealtimeUri))
                    _settings.AmazonDocDbAppSyncRealtimeUri = _settings.AmazonDocDbJobSyncUri.Replace("appsync-api", "appsync-realtime-api").Replace("https", "wss");
                return _settings.AmazonDocDbAppSyncRealtimeUri;
            }
        }

        public String AmazonCpGoDocDbBucket { get { return _settings.AmazonCpGoDocDbBucket; } }

        public String AmazonJobSyncUri { get { return _settings.AmazonJobSyncUri; } }

        public String AmazonDocDbJobSyncUri { get { return _settings.AmazonDocDbJobSyncUri; } }

        public String AmazonIotEndpoint { get { return _settings.AmazonIotEndpoint; } }
    }

    public class AmazonServiceDynamicSettings : AmazonServiceDynamicSettingsBase
    {
        /// <summary>
        /// This holds the object passed to the constructor. Refresh with a new settings object of this
        /// type replaces it together with the base class field.
        /// </summary>
        public AmazonSerivceSettingsData _settings;

        public AmazonServiceDynamicSettings(AmazonSerivceSettingsData settings) : base(settings)
        {
            _settings = settings;
        }

        /// <summary>
        /// The mode is stored in a field inherited from AmazonServiceSettingsBase.
        /// </summary>
        public AmazonServiceDynamicSettings(AmazonSerivceSettingsData settings, WebPortalMode mode) : base(settings)
        {
            _settings = settings;
            _currentMode = mode;
        }

        public override void Refresh(AmazonSerivceSettingsDataBase settings)
        {
            // If the new object is not an AmazonSerivceSettingsData, the typed field keeps the old
            // object while the base switches to the new one. The pool and application IDs then
            // still come from the previous settings.
            var settingsData = settings as AmazonSerivceSettingsData;
            if (settingsData != null)
                _settings = settingsData;
            base.Refresh(settings);
        }

        private bool AmazonLoginV2 => !String.IsNullOrEmpty(_settings.AmazonApplicationIDv2);

        /// <summary>
        /// The v2 ID wins whenever it is non-empty; an empty or null v2 falls back to
        /// AmazonApplicationID.
        /// </summary>
        public String AmazonApplicationID => AmazonLoginV2 ? _settings.AmazonApplicationIDv2 : _settings.AmazonApplicationID;

        public String AmazonIdentityPoolId => _settings.AmazonIdentityPoolId;

        public String AmazonUserPoolID => _settings.AmazonUserPoolID;
    }
}
