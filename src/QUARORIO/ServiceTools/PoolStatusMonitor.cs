using System.Diagnostics;

namespace QUARORIO.ServiceTools
{
	public class PoolStatusMonitor: IStatusProvider
	{
		private Remoting.StatusMonitor _statusMonitor;
		public PoolStatusMonitor()
		{
			_statusMonitor = new Remoting.StatusMonitor();
		}

		public string GetStatus()
		{
			// This throws when no process named "Pool" is running, and when several are running
			// only the first one returned is queried.
			Process[] pool = Process.GetProcessesByName("Pool");
			return _statusMonitor.GetStatus("Pool.exe", pool[0].Id);
		}
	}
}
