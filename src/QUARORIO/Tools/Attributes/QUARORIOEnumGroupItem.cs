namespace QUARORIO.Tools.Attributes
{
	/// <summary>
	/// Names of the enum groups that <see cref="QUARORIOEnumGroupAttribute"/> puts properties in;
	/// the property pages pick their properties by these names.
	/// </summary>
	public static class QUARORIOEnumGroupItem
	{
		public const string Maintenance = "Maintenance";
		public const string ScheduledMaintenance = "ScheduledMaintenance";
		public const string AutoCalibrationConstraints = "AutoCalibrationConstraints";
		public const string AutomaticActions = "AutomaticActions";
		public const string AutoScheduledMaintenance = "AutoScheduledMaintenance";
		public const string AutoCaliVerification = "AutoCaliVerification";
		public const string AutoCalibrationConstraints_Dependent = "AutoCalibrationConstraints_Dependent";
	}
}
