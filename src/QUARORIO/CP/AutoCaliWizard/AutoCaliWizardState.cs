using System;
using System.Drawing;
using QUARORIO.BasicTypes.Types;
using QUARORIO.CP.CaliContainers;
using QUARORIO.CP.Printer;
using QUARORIO.CPTypes;
using QUARORIO.CPTypes.QuarorioResult;
using QUARORIO.Localized.Resources;
using QUARORIO.Shared.Measurement.Controls;
using QUARORIO.Shared.Measurement;
using QUARORIO.CPTypes.System;
using System.Diagnostics;
using QUARORIO.AddPrinterWizManager;

namespace QUARORIO.CP.AutoCaliWizard
{
    /// <summary>
    /// Base class for the auto-calibration wizard pages. It holds the shared data interfaces, the
    /// alternative routes and the Next/Previous button settings, and derived states override Init
    /// and ShowResultsForm.
    /// </summary>
    public class AutoCaliWizardState : IWizardState
	{
		#region Members

		private IAutoCaliWizardData mDataInterface;
        private IAutoCaliWizardManagerState mWizardManagerData;
        private QUARORIO.AddPrinterWizManager.WizardState mForwardAlternativeState;
        private QUARORIO.AddPrinterWizManager.WizardState mBackwardAlternativeState;
        private bool mAlternativeRouteTaken;
        private NavigationEventArgs mForwardNavigationSettings;
        private NavigationEventArgs mBackwardNavigationSettings;

        #endregion

		#region Events

		/// <summary>
		/// Raised by OnAlternativeSelect with the forward alternative state so the host can switch
		/// to it.
		/// </summary>
		public event EventHandler<StateEventArgs> AlternativeStateChanged;

		/// <summary>
		/// Occurs when the forward button navigation flag changes.
		/// </summary>
        public event EventHandler<NavigationEventArgs> ForwardNavEnabledChanged;

		/// <summary>
		/// Occurs when the backward button navigation flag changes.
		/// </summary>
		public event EventHandler<NavigationEventArgs> BackWardNavEnabledChanged;

		/// <summary>
		/// Occurs when the State object receives the focus.
		/// </summary>
		protected event EventHandler<EventArgs> ReceivesFocusEvent;

		#endregion

		#region Properties

		protected IAutoCaliWizardData DataInterface
		{
			get { return mDataInterface; }
		}

        protected IAutoCaliWizardManagerState WizardManagerData
		{
			get { return mWizardManagerData; }
		}

		/// <summary>
		/// Gets or sets a value indicating whether the forward button navigation is enabled.
		/// </summary>
        protected bool ForwardNavigationEnabled
        {
            // This sets Enabled on the existing settings object, so ForwardNavEnabledChanged is
            // not raised; assign ForwardNavSettings when the button needs to refresh.
            get { return mForwardNavigationSettings.Enabled; }
            set { mForwardNavigationSettings.Enabled = value; }
        }

		/// <summary>
		/// Gets or sets a value indicating whether the backward button navigation is enabled.
		/// </summary>
        protected bool BackwardNavigationEnabled
        {
            // Like ForwardNavigationEnabled, this changes Enabled in place and raises no event.
            get { return mBackwardNavigationSettings.Enabled; }
            set { mBackwardNavigationSettings.Enabled = value; }
        }

		/// <summary>
		/// Gets the alternative state for the forward navigation.
		/// </summary>
        public IWizardState ForwardAlternativeState
        {
            get 
			{
				IWizardState result = null;
				try
				{
					result = mForwardAlternativeState;
				}
				catch (Exception err)
				{
					Trace.TraceError(String.Format("{0}: {1}: {2}", this.GetType().ToString(), "ForwardAlternativeState.Get", err.Message));
					throw;
				}
				return result;
			}
        }

		/// <summary>
		/// Gets the alternative state for the backward navigation.
		/// </summary>
        public IWizardState BackwardAlternativeState
        {
            get 
			{
				IWizardState result = null;
				try
				{
					result = mBackwardAlternativeState;
				}
				catch (Exception err)
				{
					Trace.TraceError(String.Format("{0}: {1}: {2}", this.GetType().ToString(), "BackwardAlternativeState.Get", err.Message));
					throw;
				}
				return result;
			}
        }

		/// <summary>
		/// Gets or sets a value indicating whether the user has taken the alternative route.
		/// </summary>
        public bool AlternativeRouteTaken
        {
            get { return mAlternativeRouteTaken; }
            set { mAlternativeRouteTaken = value; }
        }

		/// <summary>
		/// Gets or sets the forward navigation settings.
		/// </summary>
		public NavigationEventArgs ForwardNavSettings
		{
			get { return mForwardNavigationSettings; }
			set
			{
				try
				{
					// This is a reference comparison unless NavigationEventArgs overloads the
					// operator, so reassigning the same changed object raises no event.
					if (mForwardNavigationSettings != value)
					{
						mForwardNavigationSettings = value;
						SendForwardNavEnabledChangedEvent(mForwardNavigationSettings);
					}
				}
				catch (Exception err)
				{
					Trace.TraceError(String.Format("{0}: {1}: {2}", this.GetType().ToString(), "ForwardNavEnabled.Set", err.Message));
					throw;
				}
			}
		}

		/// <summary>
		/// Gets or sets the backward navigation settings.
		/// </summary>
        public NavigationEventArgs BackwardNavSettings
        {
			get { return mBackwardNavigationSettings; }
			set
			{
				try
				{
					// Same reference-based change check as ForwardNavSettings.
					if (mBackwardNavigationSettings != value)
					{
						mBackwardNavigationSettings = value;
						SendBackWardNavEnabledChangedEvent(mBackwardNavigationSettings);
					}
				}
				catch (Exception err)
				{
					Trace.TraceError(String.Format("{0}: {1}: {2}", this.GetType().ToString(), "BackwardNavEnabled.Set", err.Message));
					throw;
				}
			}
		}

		public int CurrentCaliChartPageNum
		{
			// Chart pages are counted from 0 internally and shown from 1, so page index 0 is
			// displayed as page 1.
			get { return DataInterface.Chart.CurrentPageNum + 1; }	// page numbers start at 0
		}

        public int MaxCaliChartPages
        {
			// The chart's total page count, so the displayed page runs from 1 up to this value.
			get { return DataInterface.Chart.PageNumber; }
        }

		#endregion

		#region Constructor

        /// <summary>
        /// Both navigation buttons start enabled, labelled Next and Previous. The ref parameters
        /// are only read; the caller's variables are never reassigned.
        /// </summary>
        public AutoCaliWizardState(ref IAutoCaliWizardData iDataInterface, ref IAutoCaliWizardManagerState iWizardManagerData)
		{
			try
			{
				//Setting Navigation Settings
                mForwardNavigationSettings = new NavigationEventArgs(true, true, QUARORIO.Localized.Resources.Properties.Resources.Next,
					null, ContentAlignment.MiddleRight, ContentAlignment.MiddleCenter, QuarorioTextImageRelation.ImageBeforeText);
                mBackwardNavigationSettings = new NavigationEventArgs(true, true, QUARORIO.Localized.Resources.Properties.Resources.Previous,
					null, ContentAlignment.MiddleLeft, ContentAlignment.MiddleCenter, QuarorioTextImageRelation.ImageBeforeText);

                //Getting necessary interface for data & state management
                mDataInterface = iDataInterface;
                mWizardManagerData = iWizardManagerData;
			}
			catch (Exception err)
			{
				Trace.TraceError(String.Format("{0}: {1}: {2}", this.GetType().ToString(), "AutoCaliWizardState", err.Message));
				throw;
			}
		}

		#endregion

		#region IWizardState members

		/// <summary>
		/// Does nothing if no handler is attached, so a state with no host control gets no focus.
		/// </summary>
		public void SetToCurrent()
		{
			try
			{
				if (this.ReceivesFocusEvent != null)
				{
					//ask the host window to bring the user control for this state to the front
					this.ReceivesFocusEvent(this, new EventArgs());
				}
			}
			catch (Exception err)
			{
				Trace.TraceError(String.Format("{0}: {1}: {2}", this.GetType().ToString(), "SetToCurrent", err.Message));
				throw;
			}
		}

        /// <summary>
        /// Should be executed after creation as virtual functions are only available during other method calls.
        /// </summary>
        public virtual void Init()
        {
        }

        /// <summary>
        /// Only moves forward. Nothing happens unless a forward alternative is set and someone is
        /// listening, and AlternativeRouteTaken is not changed here.
        /// </summary>
        public void OnAlternativeSelect()
        {
			try
			{
				if ((mForwardAlternativeState != null) && (this.AlternativeStateChanged != null))
				{
					// Copied into a local because the event args constructor takes a ref parameter
					// and the field should not be passed by ref.
					IWizardState tmpState = mForwardAlternativeState;
					this.AlternativeStateChanged(this, new StateEventArgs(ref tmpState));
				}
			}
			catch (Exception err)
			{
				Trace.TraceError(String.Format("{0}: {1}: {2}", this.GetType().ToString(), "OnAlternativeSelect", err.Message));
				throw;
			}
        }

		/// <summary>
		/// Sets the forward alternative state.
		/// </summary>
		/// <param name="iAlternativeState">The alternative state.</param>
        public void SetForwardAlternativeState(ref WizardState iAlternativeState)
        {
			try
			{
				mForwardAlternativeState = iAlternativeState;
			}
			catch (Exception err)
			{
				Trace.TraceError(String.Format("{0}: {1}: {2}", this.GetType().ToString(), "SetForwardAlternativeState", err.Message));
				throw;
			}
        }

		/// <summary>
		/// Sets the backward alternative state.
		/// </summary>
		/// <param name="iAlternativeState">The alternative state.</param>
        public void SetBackwardAlternativeState(ref WizardState iAlternativeState)
        {
			try
			{
				mBackwardAlternativeState = iAlternativeState;
			}
			catch (Exception err)
			{
				Trace.TraceError(String.Format("{0}: {1}: {2}", this.GetType().ToString(), "SetBackwardAlternativeState", err.Message));
				throw;
			}
        }

		#endregion

		#region Event handling

		/// <summary>
		/// Sends an event that forward navigation is enabled or disabled.
		/// </summary>
		/// <param name="iNavigationArgs">Event arguments.</param>
		protected void SendForwardNavEnabledChangedEvent(NavigationEventArgs iNavigationArgs)
		{
			try
			{
				// Handlers run on the caller's thread, and any exception they throw is traced and
				// passed on to the setter that triggered it.
				if (this.ForwardNavEnabledChanged != null)
				{
					this.ForwardNavEnabledChanged(this, iNavigationArgs);
				}
			}
			catch (Exception err)
			{
				Trace.TraceError(String.Format("{0}: {1}: {2}", this.GetType().ToString(), "SendForwardNavEnabledChangedEvent", err.Message));
				throw;
			}
		}

		/// <summary>
		/// Sends an event that backward navigation is enabled or disabled.
		/// </summary>
		/// <param name="iNavigationArgs">Event arguments.</param>
		protected void SendBackWardNavEnabledChangedEvent(NavigationEventArgs iNavigationArgs)
		{
			try
			{
				if (this.BackWardNavEnabledChanged != null)
				{
					this.BackWardNavEnabledChanged(this, iNavigationArgs);
				}
			}
			catch (Exception err)
			{
				Trace.TraceError(String.Format("{0}: {1}: {2}", this.GetType().ToString(), "SendBackWardNavEnabledChangedEvent", err.Message));
				throw;
			}
		}

		#endregion

		/// <summary>
        /// Displays the results list with all the iterations done and the results obtained by each one.
		/// </summary>
        protected virtual void ShowResultsForm()
        {
        }
    }
}
