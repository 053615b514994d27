/*
 * Carries the identifiers of a measured strip's job, image and profile, along with its measurement
 * data as XML, as read-only strings. Values can only be given through the full constructor, so an
 * instance never changes after creation.
 */
namespace QUARORIO.CP.Dialogs
{
	public class MeasuredStripsGUIContainer
	{
		#region Properties
		private string _jobSerialNumber;
		public string JobSerialNumber
		{
			get { return _jobSerialNumber; }
		}

		private string _jobName;
		public string JobName
		{
			get { return _jobName; }
		}

		private string _imageName;
		public string ImageName
		{
			get { return _imageName; }
		}
		private string _profileName;

		public string ProfileName
		{
			get { return _profileName; }
		}

		private string _measurementDataXml;
		public string MeasurementDataXml
		{
			get { return _measurementDataXml; }
		}
		#endregion

		#region Constructor
		/// <summary>
		/// Leaves every property null, and none can be set later because the properties have no
		/// setters.
		/// </summary>
		public MeasuredStripsGUIContainer()
		{
		}

		public MeasuredStripsGUIContainer(string jobSerialNumber, string jobName, string imageName, string profileName, string measurementDataXml)
		{
			_jobSerialNumber = jobSerialNumber;
			_jobName = jobName;
			_imageName = imageName;
			_profileName = profileName;
			_measurementDataXml = measurementDataXml;
		}

		#endregion
	}
}
