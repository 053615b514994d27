using QUARORIO.PrnShared.Common;
using QUARORIO.PrnShared.Api;
using System.Threading;

namespace QUARORIO.PrnService.Driver.Common
{
	/// <summary>
	/// No hardware related methods or properties are allowed here.
	/// These class responsilility should be:
	///		to unify the job domain
	///
	/// </summary>
	abstract internal class HwJobBase : CancelableWaits, IHwJob
	{
		protected IHwDevice _device;
		protected ExecutionContextDual _ctx;
		

		public IHwDevice ExecutingOn {
			get { return _device; }
			set { _device = value; }
		}

		public ExecutionContextDual ExecutionContext
		{
			get { return _ctx;}
			set { _ctx = value;}
		}

		public abstract void Dispose();
		
		protected override ManualResetEvent CancelRequestEvent
		{
			get { return ExecutionContext.CancelEvent; }
		}
	}

}
