namespace ValleTro.Common
{
	/// <summary>
	/// Language number stored under SOFTWARE\QUARORIO\Language; SpectroDeviceBase.SetThreadLanguage
	/// maps it to the thread's UI culture.
	/// </summary>
	public enum Language
	{
		English = 0,
		German,
		French,
		Italian,
		Spanish,
		Japanese,
		Chinese_S,
		Chinese_T,
		Korean
	}
}
