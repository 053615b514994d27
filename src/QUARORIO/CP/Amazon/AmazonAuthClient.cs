/*
 * Keeps AWS session credentials for this process by reading them from the status report of a
 * running Pool process, then rereads them on a timer. Init runs one Refresh and starts the timer,
 * which calls Refresh every AmazonAuthRecoveryTimespan until Stop disables it. Refresh replaces or
 * clears _credentials, applies any new settings JSON, and raises AuthChanged when authorization
 * turns on or off or the stage changes. The S3, WebSocket, AppSync and IoT helpers all sign with
 * whatever _credentials the last Refresh installed.
 */
using System;
using Amazon;
using Amazon.Runtime;
using Amazon.S3;
using AWSSignatureV4_S3_Sample.Util;
using QUARORIO.Pool.Data;
using System.Timers;
using QUARORIO.ServiceTools.Remoting;
using System.Diagnostics;
using QUARORIO.CPTypes.QuarorioResult;
using QUARORIO.CP.Amazon.Interfaces;
using QUARORIO.CP.Amazon.Tools;
using System.Management;

namespace QUARORIO.CP.Amazon
{
  public class AmazonAuthClient : AmazonBase, IAmazonAuth
  {
    #region Constructors
    public AmazonAuthClient(AmazonServiceSettings settings)
      : base()
    {
      _settings = settings;
      _refreshTimer = new Timer();
      _statusMonitor = new StatusMonitor();
    }
    #endregion

    #region Methods

    /// <summary>
    /// The first Refresh runs on the caller's thread before the handler is attached; each call to
    /// Init adds another Elapsed handler.
    /// </summary>
    public virtual void Init()
    {
      Refresh();
      _refreshTimer.Interval = _settings.AmazonAuthRecoveryTimespan;
      _refreshTimer.Elapsed += new ElapsedEventHandler(_refreshTimer_Elapsed);
      _refreshTimer.Enabled = true;
    }

    public virtual void Stop()
    {
      _refreshTimer.Enabled = false;
    }
    public event EventHandler AuthChanged;
    /// <summary>
    /// True only when credentials are installed and still yield a value.
    /// </summary>
    public bool IsAuthorized { get { return _credentials != null && _credentials.GetCredentials() != null; } }
    private bool IsRefreshing()
    {
      AmazonModule ret = GetCredentialDataIntern();
      // Any non-empty IsRefreshing string counts as refreshing; its content is not inspected.
      return ret != null && ret.IsRefreshing != null && ret.IsRefreshing != string.Empty;
    }
    public IAmazonS3 CreateS3Client()
    {
      // The region is read from settings at call time, so it follows any settings Refresh has
      // applied.
      return new AmazonS3Client(_credentials, RegionEndpoint.GetBySystemName(Settings.AmazonRegion));
    }

    public CPAmazonS3CustomClient CreateDocDbS3Client()
    {
      return new CPAmazonS3CustomClient(Settings.AmazonCpGoDocDbBucket, this);
    }
    public string AwsUserId
    {
      get
      {
        return _awsUserId != null ? _awsUserId : string.Empty;
      }
    }

    public AmazonServiceSettings Settings { get { return _settings; } }
    public SubscriptionPureWebSocket CreateWebSocket(IWebSocketSettings settings)
    {
      // Access key, secret and session token are read at call time, so the socket uses the
      // credentials current at creation.
      var info = _credentials.GetCredentials();
      return new SubscriptionPureWebSocket(settings, info.AccessKey, info.SecretKey, info.Token);
    }
    public IQuarorioResult AppSyncRequest(IGraphQLMessage query)
    {
      var requestUri = new Uri(Settings.AmazonJobSyncUri);
      return MakeAppSyncRequest(query, requestUri);
    }
    public IQuarorioResult DocDbAppSyncRequest(IGraphQLMessage query)
    {
      var requestUri = new Uri(Settings.AmazonDocDbJobSyncUri);
      return MakeAppSyncRequest(query, requestUri);
    }
    public T AppSyncQuery<T>(IGraphQLMessage query)
    {
      Trace(global::BasicTools.Logging.TraceLevels.Verbose, query.Query);
      var requestUri = new Uri(Settings.AmazonJobSyncUri);
      var info = _credentials.GetCredentials();

      return HttpHelpers.InvokeSecurePostHttpRequest<T>(requestUri, query.Query, Settings.AmazonRegion, info.AccessKey, info.SecretKey, info.Token);
    }
    public string GetIotGatewayUrl()
    {
      // Returns null instead of a URL when no credentials are installed.
      if (_credentials == null)
      {
        return null;
      }
      var info = _credentials.GetCredentials();
      return HttpHelpers.GetSecureIotGatewayUri(_settings.AmazonIotEndpoint, _settings.AmazonRegion, info.AccessKey, info.SecretKey, info.Token);

    }
    #endregion
    #region Private Methods
    void _refreshTimer_Elapsed(object sender, ElapsedEventArgs e)
    {
      Refresh();
    }
    /// <summary>
    /// -1 means no known pool process. Otherwise the module list in that process's status report is
    /// deserialized and the first AmazonModule returned; an empty report gives null, and any
    /// exception is traced with the raw report and also gives null.
    /// </summary>
    AmazonModule GetCredentialDataFromPool(int processId)
    {
      string report = string.Empty;

      try
      {
        if (processId == -1)
        {
          return null;
        }
        report = _statusMonitor.GetStatus("Pool.exe", processId);
        if (string.IsNullOrEmpty(report))
        {
          return null;
        }
        ModuleList serializer = ModuleSerializer.Create(report);
        return serializer.Modules.Find(m => m is AmazonModule) as AmazonModule;
      }
      catch (Exception ex)
      {
        TraceIf(!string.IsNullOrEmpty(report), global::BasicTools.Logging.TraceLevels.Verbose, report);
        Trace(global::BasicTools.Logging.TraceLevels.Info, "GetCredentialDataFromPool: " + ex.Message);
        return null;
      }
    }

    /// <summary>
    /// The cached process id is tried first; on a miss the cache is reset and every process named
    /// "Pool" is scanned, caching the first that yields a module. If a cached pool process exits,
    /// the next call finds its replacement.
    /// </summary>
    protected virtual AmazonModule GetCredentialData()
    {
      AmazonModule ret = GetCredentialDataFromPool(_lastPoolProcessId);
      if (ret != null)
      {
        return ret;
      }
      _lastPoolProcessId = -1;
      foreach (Process proc in Process.GetProcessesByName("Pool"))
      {
        ret = GetCredentialDataFromPool(proc.Id);
        if (ret != null)
        {
          _lastPoolProcessId = proc.Id;
          return ret;
        }
      }
      return null;
    }

    IQuarorioResult MakeAppSyncRequest(IGraphQLMessage query, Uri uri)
    {
      // No network call is made without credentials; the caller gets an AmazonNotAuthenticated
      // error result.
      if (_credentials == null)
      {
        return QuarorioResultFactory.GetError(QuarorioResultType.AmazonNotAuthenticated);
      }
      var info = _credentials.GetCredentials();
      var result = HttpHelpers.InvokeSecurePostHttpRequest(uri, query.Query, Settings.AmazonRegion, info.AccessKey, info.SecretKey, info.Token);
      Trace(result);
      return result;
    }
    #endregion


    #region Fields
    
    AmazonServiceSettings _settings;
    string _settingsJson;
    System.Timers.Timer _refreshTimer;
    StatusMonitor _statusMonitor;
    protected AWSCredentials _credentials;
    string _awsUserId;
    string _idToken;
    int _lastPoolProcessId = -1;
    /// <summary>
    /// Any exception from process lookup becomes null, so Refresh and IsRefreshing never throw on
    /// pool failures.
    /// </summary>
    AmazonModule GetCredentialDataIntern()
    {
      try
      {
        return GetCredentialData();
      }
      catch (Exception ex)
      {
        Trace(ex, "GetCredentialDataIntern");
        return null;
      }
    }

    protected void Refresh()
    {
      // While the pool reports a refresh in progress nothing changes; the next timer tick tries
      // again.
      if (IsRefreshing())
      {
        return;
      }
      AmazonModule ret = GetCredentialDataIntern();
      if (ret == null)
      {
        Trace(global::BasicTools.Logging.TraceLevels.Info, "No credentials after refresh");
        return;
      }
      // Stops when nothing differs. With no credentials installed the token test is false, so only
      // a changed user id or id token lets it continue, e.g. a null _awsUserId versus a new
      // non-empty one.
      if (!((_credentials != null && _credentials.GetCredentials().Token != ret.AwsToken)
        || _awsUserId != ret.AwsUserId || _idToken != ret.AwsIdToken))
      {
        return;
      }
      bool IsAuthChanged = false;
      // All four values must be present; the id token is optional and only logged when missing.
      if (!string.IsNullOrEmpty(ret.AwsAccessKey) && !string.IsNullOrEmpty(ret.AwsSecretKey) && !string.IsNullOrEmpty(ret.AwsToken) && !string.IsNullOrEmpty(ret.AwsUserId))
      {
        Trace(global::BasicTools.Logging.TraceLevels.Verbose, "Authenticated: " + ret.AwsAccessKey);
        // Set only on the move from unauthorized to authorized, so rotating tokens alone does not
        // raise AuthChanged.
        IsAuthChanged = _credentials == null;
        _credentials = new SessionAWSCredentials(ret.AwsAccessKey, ret.AwsSecretKey, ret.AwsToken);
        _awsUserId = ret.AwsUserId;
        _idToken = ret.AwsIdToken;
        TraceIf(string.IsNullOrEmpty(_idToken), global::BasicTools.Logging.TraceLevels.Info, "Authenticated but no id token");
      }
      else
      {
        Trace(global::BasicTools.Logging.TraceLevels.Verbose, "Not Authenticated");
        _awsUserId = string.Empty;
        _idToken = string.Empty;
        // Set only if credentials were previously installed.
        IsAuthChanged = _credentials != null;
        _credentials = null;
      }
      // The stage is captured before settings are reloaded, so a stage switch by itself also
      // raises AuthChanged.
      WebPortalMode oldStage = _settings.Stage;
      // Settings are reapplied only for new, non-empty JSON; an empty string keeps the current
      // settings.
      if (_settingsJson != ret.SettingsJson && !string.IsNullOrEmpty(ret.SettingsJson))
      {
        var settings = Newtonsoft.Json.JsonConvert.DeserializeObject<AmazonSerivceSettingsData>(ret.SettingsJson);
        _settingsJson = ret.SettingsJson;
        _settings.Refresh(settings);
        Trace(global::BasicTools.Logging.TraceLevels.Verbose, "AppSync: " + ret.AwsJobSyncUri);
        Trace(global::BasicTools.Logging.TraceLevels.Verbose, "Stage: " + _settings.Stage.ToString());
      }
      // The event fires after the settings update, so handlers see the new stage and endpoints.
      if (IsAuthChanged || oldStage != _settings.Stage)
      {
        AuthChanged?.Invoke(this, new EventArgs());
      }
    }
    #endregion
  }
}
