/*
 * Holds five strings describing a measured strip set: job serial number, job name, image name,
 * profile name and the measurement data as XML. The values are fixed by the constructor and
 * exposed read-only.
 */
namespace QUARORIO.CP.Dialogs
{
    public class MeasuredStripsGUIContainer
    {
        private string _jobSerialNumber; public string JobSerialNumber { get { return _jobSerialNumber; } }
        private string _jobName; public string JobName { get { return _jobName; } }
        private string _imageName; public string ImageName { get { return _imageName; } }
        private string _profileName; public string ProfileName { get { return _profileName; } }
        private string _measurementDataXml; public string MeasurementDataXml { get { return _measurementDataXml; } }

        /// <summary>
        /// This constructor leaves every property null, because none of the fields has an
        /// initializer.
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
    }
}
