namespace QUARORIO.PrnShared.Mimaki.JV33.CpAction
{
	/// <summary>
	/// JV33 printer status: the raw status bits are reduced to the JV33 state of highest priority.
	/// The error codes are those of the other Mimaki printers.
	/// </summary>
	public class MiJvPrinterStatusRequest : MiPrinterStatusRequest
	{
		private static readonly MiStatusEnum[] s_statePriority =
		{
			MiStatusEnum.RemoteWait, MiStatusEnum.RemoteActive, MiStatusEnum.RemoteIdle,
			MiStatusEnum.LocalActive, MiStatusEnum.LocalIdle, MiStatusEnum.CoverOpen,
			MiStatusEnum.NoPaper, MiStatusEnum.LeverUp, MiStatusEnum.NotReady
		};

		public override int Status
		{
			get
			{
				// Without a matching flag the result is NotReady (0).
				var state = System.Array.Find(s_statePriority, flag => ((_status & (int)flag) == (int)flag));
				return (int)state;
			}
			set
			{
				base.Status = value;
			}
		}
	}
}
