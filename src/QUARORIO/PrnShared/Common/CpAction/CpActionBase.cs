/*
 * Tracks an action's lifecycle with a ChangeableState limited to the allowedTrans table and passes
 * each change on through its own StateChanged event. When the state becomes Cancelling, it also
 * signals a ManualResetEvent so that waiting code can stop. The constructor subscribes to the
 * state and puts a new CpTicketBase into the Ticket tracker. An executor gets the same state
 * object through MeetExecutor and promotes it directly. Setting Printer copies the printer ID into
 * the current ticket and then calls the PrinterSet hook.
 */
using System;
using System.Xml.Serialization;
using QUARORIO.PrnShared.Api;
using QUARORIO.PrnShared.Api.CpAction;
using QUARORIO.PrnShared.Uitls;
using QUARORIO.PrnShared.Common.Serialization;

namespace QUARORIO.PrnShared.Common.CpAction {
	public class CpActionBase : IcpAction {

		private IInstalledPrinter printer;

		#region Constructor && Destructor
		/// <summary>
		/// Closes the cancel event if it is still open, then clears the reference so it is not
		/// closed twice.
		/// </summary>
		~CpActionBase() {
			if (this.cancelRequest != null) {
				this.cancelRequest.Close();
				this.cancelRequest = null;
			}
		}
		#endregion

		#region State management
		/// <summary>
		/// Waiting can move to Processing, Cancelling, Failed or Hold. Processed, Cancelled, Failed
		/// and Hold appear only as targets, so once one of them is reached no further promotion is
		/// allowed.
		/// </summary>
		private static ChangeableState<CpActionState>.StateTransition[] allowedTrans = new ChangeableState<CpActionState>.StateTransition[] {
			new ChangeableState<CpActionState>.StateTransition(CpActionState.Waiting, CpActionState.Processing),
			new ChangeableState<CpActionState>.StateTransition(CpActionState.Waiting, CpActionState.Cancelling),
			new ChangeableState<CpActionState>.StateTransition(CpActionState.Processing, CpActionState.Processed),
			new ChangeableState<CpActionState>.StateTransition(CpActionState.Cancelling, CpActionState.Processed),
			new ChangeableState<CpActionState>.StateTransition(CpActionState.Processing, CpActionState.Cancelling),
			new ChangeableState<CpActionState>.StateTransition(CpActionState.Processing, CpActionState.Cancelled),
			new ChangeableState<CpActionState>.StateTransition(CpActionState.Cancelling, CpActionState.Cancelled),
			new ChangeableState<CpActionState>.StateTransition(CpActionState.Waiting, CpActionState.Failed),
			new ChangeableState<CpActionState>.StateTransition(CpActionState.Processing, CpActionState.Failed),
			new ChangeableState<CpActionState>.StateTransition(CpActionState.Cancelling, CpActionState.Failed),
			new ChangeableState<CpActionState>.StateTransition(CpActionState.Waiting, CpActionState.Hold),
			new ChangeableState<CpActionState>.StateTransition(CpActionState.Processing, CpActionState.Hold)
		};
		/// <summary>
		/// The transition table is static and shared by all actions, but each action owns its own
		/// state object.
		/// </summary>
		ChangeableState<CpActionState> state = new ChangeableState<CpActionState>(allowedTrans);

		//Cancel Event
		private System.Threading.ManualResetEvent cancelRequest = new System.Threading.ManualResetEvent(false);	
		#endregion

		public CpActionBase() {
			state.StateChanged += new EventHandler<StateChangedEventArgs<CpActionState>>(state_StateChanged);
			Ticket.Current = new CpTicketBase(this);
		}

		#region State manipulation
		private void state_StateChanged(object sender, StateChangedEventArgs<CpActionState> e) {
			if (this.StateChanged != null)
				this.StateChanged(this, e);

			// The event is set after external handlers have run. Nothing shown here resets it, so
			// it stays signaled.
			if (e.CurrentState == CpActionState.Cancelling) {
				Logger.LogMessage("Triggering cancel Action ID = {0}.", Ticket.Current.ID);
				Logger.LogMessageWithStackAsVerbose("See cancel trigger stack below");
				cancelRequest.Set();
			}
		}

		public event EventHandler<StateChangedEventArgs<CpActionState>> StateChanged;
		
		
		[XmlIgnore]
		public IInstalledPrinter Printer
		{
			get
			{
				return printer;
			}
			set
			{
				printer = value;
				// PrinterID is read from the new value, so the assigned printer must not be null.
				Ticket.Current.PrinterID = printer.PrinterID;
				PrinterSet();
			}
		}

		/// <summary>
		/// Override this to react once both the printer field and the ticket's printer ID are
		/// updated.
		/// </summary>
		public virtual void PrinterSet() {
		}

		public CpActionState State {
			get {
				return this.state.CurrentState;
			}
		}

		#endregion

		public System.Threading.ManualResetEvent CancelEvent {
			get {
				return this.cancelRequest;
			}
		}

		public void MeetExecutor(IActionExecutor executor) {
			// Because the executor promotes this same instance, its changes raise StateChanged
			// here and trigger the cancel signal.
			executor.StateToUpdate = state;
		}

		public bool RequestCancel() {
			// Succeeds only from Waiting or Processing, and the test runs under the state lock.
			// For example, calling it in Processed or Cancelling returns false without throwing.
			return this.state.PromoteIf((CpActionState s) => (s == CpActionState.Waiting || s == CpActionState.Processing), CpActionState.Cancelling);
		}

		ChangeTracker<IcpResponse> responseTracker = new ChangeTracker<IcpResponse>();
		ChangeTracker<IcpResponse> IcpAction.Response {
			get { return responseTracker; }
		}

		ChangeTracker<IcpTicket> ticketTracker = new ChangeTracker<IcpTicket>();
		public ChangeTracker<IcpTicket> Ticket 
		{
			get { return ticketTracker; }
		}

		/// <summary>
		/// These four states have no outgoing entries in allowedTrans, so the state cannot leave
		/// them once reached.
		/// </summary>
		public Boolean IsInEndState() {
            return this.State == CpActionState.Cancelled ||
                this.State == CpActionState.Processed ||
                this.State == CpActionState.Failed ||
                this.State == CpActionState.Hold;                
        }
	}
}
