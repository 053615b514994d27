using System;

namespace BasicTools.Ftp
{
	/// <summary>
	/// Progress of an FTP upload: percent done and speed in KB/s (-1 while no speed is known).
	/// </summary>
	public class QuarorioFtpProgressChangedEventArgs : EventArgs
	{
		private readonly int _percent;
		private readonly double _speed;

		public QuarorioFtpProgressChangedEventArgs(int percent, double speed)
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
