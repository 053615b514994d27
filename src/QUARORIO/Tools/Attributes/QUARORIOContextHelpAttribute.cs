using System;

namespace QUARORIO.Tools.Attributes
{
	/// <summary>
	/// Names the topic of the help that F1 opens for a form, control or page.
	/// </summary>
	[AttributeUsage(AttributeTargets.Class, Inherited = true)]
	public class QUARORIOContextHelpAttribute : QUARORIOAttribute
	{
		#region Variables
		private readonly string _topicID;
		#endregion

		#region [Con]Destructors
		/// <summary>
		/// Constructor
		/// </summary>
		/// <param name="topicID">the id of the help topic</param>
		public QUARORIOContextHelpAttribute(string topicID)
		{
			_topicID = topicID;
		}
		#endregion

		#region Properties
		/// <summary>
		/// get the id of the help topic
		/// </summary>
		public string TopicID { get { return _topicID; } }
		#endregion

		#region Methods
		/// <summary>
		/// get the topic id for the type or some base class, null if none has one
		/// </summary>
		public static string GetTopicIDForType(Type typeItem)
		{
			QUARORIOContextHelpAttribute attr = (QUARORIOContextHelpAttribute)GetQUARORIOAttributeForType(typeItem, typeof(QUARORIOContextHelpAttribute));
			if (null == attr)
				return null;
			return attr.TopicID;
		}
		#endregion
	}
}
