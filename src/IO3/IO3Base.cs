using XRite.I1Pro3;

namespace IO3
{
	/// <summary>
	/// Base of the i1Pro 3 / i1iO 3 classes: gives them the SDK calls, keys and types of
	/// I1Pro3Api and keeps the name the application reports to the SDK.
	/// </summary>
	public class IO3Base : I1Pro3Api
	{
		private readonly string _applicationName;

		public IO3Base()
			: this(string.Empty)
		{
		}

		public IO3Base(string applicationName)
		{
			_applicationName = applicationName;
		}
	}
}
