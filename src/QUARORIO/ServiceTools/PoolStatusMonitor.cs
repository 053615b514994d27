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
			// Null when no process named "Pool" is running, as the status monitor reports a status
			// it can't get; when several are running only the first one returned is queried.
			Process[] pool = Process.GetProcessesByName("Pool");
			return pool.Length == 0 ? null : _statusMonitor.GetStatus("Pool.exe", pool[0].Id);
		}
	}
}
