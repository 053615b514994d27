using System;

namespace BasicTools
{
	/// <summary>
	/// Progress of a transfer (an FTP or cloud upload): the percentage done and the speed, -1 where
	/// no speed reading is available.
	/// </summary>
	public class QuarorioProgressChangedEventArgs : EventArgs
	{
		private readonly int _percent;
		private readonly double _speed;

		public QuarorioProgressChangedEventArgs(int percent, double speed)
		{
			_percent = percent;
			_speed = speed;
		}

		public int Percent
		{
			get { return _percent; }
		}

		public double Speed
		{
			get { return _speed; }
		}
	}
}
