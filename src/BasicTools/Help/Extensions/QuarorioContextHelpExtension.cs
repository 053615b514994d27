using System.Windows.Forms;

namespace BasicTools.Help.Extensions
{
	/// <summary>
	/// Context help for callers that hold the help as a value.
	/// </summary>
	public static class QuarorioContextHelpExtension
	{
		/// <summary>
		/// opens the help at the topic of the help source (see QuarorioRipHelp.ShowContextHelp)
		/// </summary>
		public static void ShowContextHelp(this QuarorioRipHelp help, Control parent, object helpSource)
		{
			help.ShowContextHelp(parent, helpSource);
		}
	}
}
