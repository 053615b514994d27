/*
 * Builds an executor only to move an action that could not be scheduled into a final state,
 * cancelled or failed, record that state in the action's current response and detach it from the
 * shared action pool; Start and Execute just throw.
 */
using System;
using QUARORIO.PrnShared.Api.CpAction;
using QUARORIO.PrnShared.Common;
using QUARORIO.PrnShared.Common.CpAction;
using QUARORIO.PrnShared.Common.Db;
using QUARORIO.PrnShared.Api;

namespace QUARORIO.PrnService.Driver.Common
{	
	internal class ExecutorForFailedScheduling : ActionExecutorBase
	{
		public static ExecutorForFailedScheduling FailAction( IcpAction action, Exception ex )
		{
			return new ExecutorForFailedScheduling( action, ex );
		}

		public static ExecutorForFailedScheduling CancelAction( IcpAction action )
		{
			return new ExecutorForFailedScheduling( action );
		}

		/// <summary>
		/// Steps through Cancelling before Cancelled, and creates an empty response first if the
		/// action has none so the state can be written.
		/// </summary>
		private ExecutorForFailedScheduling( IcpAction action )
			: base( action )
		{
			action.MeetExecutor( this );
			if ( action.Response.Current == null ) {
				action.Response.Current = new CpResponseBase();
			}
			_state.Promote( CpActionState.Cancelling );
			_state.Promote( StateCancelled );
			action.Response.Current.State = StateCancelled;
			CpActionPoolSingleton.Pool.Detach( action );
		}

		/// <summary>
		/// Records the exception through the base handler before promoting to the failed state.
		/// </summary>
		private ExecutorForFailedScheduling( IcpAction action, Exception ex )
			: base( action )
		{
			action.MeetExecutor( this );
			HandleUnhandledException(ex);
			_state.Promote( StateFailed );
			action.Response.Current.State = StateFailed;
			CpActionPoolSingleton.Pool.Detach( action );
		}
		
		public override void Start()
		{
			throw new NotImplementedException( "Unsupported operation" );
		}

		protected override void Execute()
		{
			throw new NotImplementedException( "Unsupported operation" );
		}
	}
}
