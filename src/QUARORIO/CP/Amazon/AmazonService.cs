/*
 * Wraps the cloud connection around one shared auth client. The constructor builds settings from
 * the system's updates collector and common database, then passes that auth client to two S3
 * clients, two app-sync services and a pairing object. Init starts the auth client and then calls
 * Recover. Recover starts or stops both app-sync services and subscribes to settings and auth
 * changes, so each later change runs Recover again. Dispose drops those subscriptions and stops
 * both services.
 */
using BasicTools.Logging;
using QUARORIO.CP.Amazon.Interfaces;
using QUARORIO.CP.Amazon.Services;
using QUARORIO.CP.AutoCaliWizard;
using QUARORIO.CPTypes.QuarorioResult;
using QUARORIO.CPTypes.Interfaces;
using QUARORIO.CPTypes.System;
using System;
using System.Collections.Generic;

namespace QUARORIO.CP.Amazon
{
	public class AmazonService : AmazonBase, IAmazonService, IAmazonAuthClient, IDisposable
	{
		#region Private members

		private readonly ICPSystem _cpSystem;
		private readonly AmazonAuthClient _auth;
		private readonly CPAmazonS3ProfileClient _s3ProfileClient;
		private readonly CPAmazonS3CpGoClient _s3CpGoClient;

		private readonly CpAmazonAppService _appSync;
		private readonly CpAmazonAppServiceDocDb _appSyncDocDb;

		private readonly AmazonPairing _amazonService;

		#endregion

		#region ctor
		public AmazonService(ICPSystem cpSystem)
		{
			_cpSystem = cpSystem;

			var settings = new AmazonServiceSettings();
			
			// Settings are initialised before the auth client is built from them, and every other
			// client here then shares that one auth client.
			settings.Init(cpSystem.UpdatesCollector, cpSystem.SystemDB.DBCommon);

			_auth = new AmazonAuthClient(settings);

			_s3ProfileClient = new CPAmazonS3ProfileClient(_auth);
			_s3CpGoClient = new CPAmazonS3CpGoClient(_auth);

			_appSync = new CpAmazonAppService(_auth, _cpSystem);
			_appSyncDocDb = new CpAmazonAppServiceDocDb(_auth, _cpSystem);

			_amazonService = new AmazonPairing(_auth);			
		}

		#endregion

		#region IDisposable

		void IDisposable.Dispose()
		{
			// Handlers are removed before the services stop, so a settings or auth change arriving
			// afterwards no longer reaches Recover.
			_auth.Settings.Changed -= _settings_Changed;
			_auth.AuthChanged -= _auth_AuthChanged;

			_appSync.Stop();
			_appSyncDocDb.Stop();
		}

		#endregion

		public void Init()
		{
			_auth.Init();
			Recover();
		}
		private void _auth_AuthChanged(object sender, EventArgs e)
		{
			Recover();
		}
		private void _settings_Changed(object sender, EventArgs e)
		{
			Recover();
		}

		/// <summary>
		/// Handlers are detached during StartStop, so a change raised while the services switch
		/// does not re-enter Recover. They are re-attached with -= then +=, so repeated calls leave
		/// exactly one subscription of each.
		/// </summary>
		private void Recover()
		{
			_auth.AuthChanged -= _auth_AuthChanged;
			_auth.Settings.Changed -= _settings_Changed;

			_appSync.StartStop();
			_appSyncDocDb.StartStop();

			_auth.Settings.Changed += _settings_Changed;
			_auth.AuthChanged += _auth_AuthChanged;

		}

		#region IAmazonService implementation

		public IQuarorioResult CreateOrder(AmazonCreateOrder order)
		{
			// The cpId field comes from the signed-in user, not from the order; only flowId and
			// cpVersion are taken from the order.
			var mutation = new GraphQLMutation
			               {
					               Command = "cpCreateOrder",
					               ParameterName = "input",
					               Parameters = new Dictionary<string, string>
					                            {
							                            { "flowId", order.flowId },
							                            { "cpId", _auth.AwsUserId },
							                            { "cpVersion", order.cpVersion }
					                            },
					               ResultParameters = new List<string>
					                                  {
							                                  "cpId",
							                                  "flowId",
							                                  "cpVersion"
					                                  }
			               };

			return _auth.AppSyncRequest(mutation);
		}
		public void SendAcwResultAsync(IAutoCaliWizardManagerBase wizardManager, IFinaliseCaliStateBase state)
		{
			// Returns silently when offline or without a wizard manager; otherwise the result is
			// only queued on the dispatcher and sent later, not within this call.
			if (!IsConnected)
				return;

			if (wizardManager == null)
			{
				return;
			}

			var task = new CaliSetStatePrinterUpdateTask(_appSync.PrinterSync);

			task.Init(wizardManager, state);
			
			_appSync.Dispatcher.AddTask(task);
		}


		#region IAmazonServiceSettings implementation

		public IAmazonServiceSettings Settings => _auth.Settings;

		#endregion
		public ICPAmazonS3 AmazonS3Profile => _s3ProfileClient;

		public ICPAmazonS3 AmazonS3CpGo => _s3CpGoClient;

		#region IAmazonAuthProvider implementation

		public bool IsAuthorized => _auth != null && _auth.IsAuthorized;

		/// <summary>
		/// False when the settings object or its Licensed value is null.
		/// </summary>
		public bool IsLicensed => _auth?.Settings?.Licensed ?? false;

		public string AwsUserId => _auth == null ? String.Empty : _auth.AwsUserId;

		/// <summary>
		/// Subscribers attach directly to the auth client, so Recover's own detach and re-attach
		/// does not touch them.
		/// </summary>
		public event EventHandler AuthChanged
		{
			add { _auth.AuthChanged += value; }
			remove { _auth.AuthChanged -= value; }
		}

		#endregion

		#region IAmazonAppSyncProvider implementation

		/// <summary>
		/// Reflects only the first app-sync service's Iot link; the document-database service is
		/// not consulted.
		/// </summary>
		public bool IsConnected => _appSync.Iot.IsConnectedAndSubscribed;

		public event EventHandler ConnectionChanged
		{
			add { _appSync.Iot.ConnectionChanged += value; }
			remove { _appSync.Iot.ConnectionChanged -= value; }
		}

		#endregion
		#endregion
	}
}
