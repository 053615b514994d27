using System;
using System.Globalization;
using System.IO;
using System.Windows.Forms;
using QUARORIO.Tools.Attributes;

namespace BasicTools.Help
{
	/// <summary>
	/// Opens the program's help: the whole help, or the topic a form or control names with its
	/// QUARORIOContextHelp attribute. The help files lie in the "Help" folder beside the program,
	/// one per language ("QUARORIO_de.chm", "QUARORIO_en.chm").
	/// </summary>
	public sealed class QuarorioRipHelp
	{
		private static readonly QuarorioRipHelp _instance = new QuarorioRipHelp();

		private QuarorioRipHelp()
		{
		}

		/// <summary>
		/// the one help of the program
		/// </summary>
		public static QuarorioRipHelp Instance
		{
			get { return _instance; }
		}

		/// <summary>
		/// true when the user interface shows German
		/// </summary>
		public bool IsGerman
		{
			get { return CultureInfo.CurrentUICulture.TwoLetterISOLanguageName == "de"; }
		}

		private string Language
		{
			get { return IsGerman ? "de" : "en"; }
		}

		/// <summary>
		/// the folder of the help files
		/// </summary>
		public string HelpFolder
		{
			get { return Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Help"); }
		}

		/// <summary>
		/// the help file of the current language
		/// </summary>
		public string HelpFile
		{
			get { return Path.Combine(HelpFolder, "QUARORIO_" + Language + ".chm"); }
		}

		/// <summary>
		/// the page that tells what is new in this version, in the current language
		/// </summary>
		public string WhatsNewUrl
		{
			get { return new Uri(Path.Combine(HelpFolder, "WhatsNew_" + Language + ".html")).AbsoluteUri; }
		}

		/// <summary>
		/// opens the help at its start page
		/// </summary>
		public void OpenHelpWindow(Control parent)
		{
			System.Windows.Forms.Help.ShowHelp(parent, HelpFile);
		}

		/// <summary>
		/// opens the help at the given topic; without a topic at its start page
		/// </summary>
		public void ShowContextHelp(Control parent, string topicID)
		{
			if (string.IsNullOrEmpty(topicID))
			{
				OpenHelpWindow(parent);
				return;
			}
			System.Windows.Forms.Help.ShowHelp(parent, HelpFile, HelpNavigator.TopicId, topicID);
		}

		/// <summary>
		/// opens the help at the topic that the object's class (or a base class) names with its
		/// QUARORIOContextHelp attribute; a string is taken as the topic itself
		/// </summary>
		public void ShowContextHelp(Control parent, object helpSource)
		{
			string topicID = helpSource as string;
			if (topicID == null && helpSource != null)
				topicID = QUARORIOContextHelpAttribute.GetTopicIDForType(helpSource.GetType());
			ShowContextHelp(parent, topicID);
		}
	}
}
