using System;
using System.Resources;
using System.Threading;
using System.Windows.Forms;
using System.Reflection;
using QUARORIO.BasicTools.Caches;

namespace QUARORIO.Tools.Attributes
{
	/// <summary>
	/// QUARORIO Attributes
	/// </summary>
	[AttributeUsage(AttributeTargets.Class |AttributeTargets.Field)]
	public class QUARORIOLabelAttribute : QUARORIOAttribute
	{
		#region Variables
		private string _label = "";
		private Type _resourceType = null;
		private string _searchValue = null;
		private string _parentLabelSource = "";

		/// <summary>
		/// the type of the resource from which the label is read
		/// </summary>
		public Type ResourceType
		{
			get { return _resourceType; }
			set
			{
				_resourceType = value;
				// Setting ResourceType or SearchValue re-reads the label once both are set, so
				// attribute named arguments may appear in either order.
				SetLabel(_resourceType, _searchValue);
			}
		}
		/// <summary>
		/// the resource key of the label
		/// </summary>
		public string SearchValue
		{
			get { return _searchValue; }
			set
			{
				_searchValue = value;
				SetLabel(_resourceType, _searchValue);
			}
		}
		
		/// <summary>
		/// full Label, read only string
		/// </summary>
		public string Label { get { return _label; } }

		/// <summary>
		/// can set a parent LabelSource
		/// </summary>
		public string ParentLabelSource
		{
			get { return _parentLabelSource; }
			set
			{
				if (null == value)
				{
					_parentLabelSource = "";
					return;
				}
				_parentLabelSource = value;
			}
		}
		#endregion

		#region [Con]Destructors
		/// <summary>
		/// Constructor
		/// </summary>
		/// <param name="label">the Label</param>
		public QUARORIOLabelAttribute(string label)
		{
			_label = "";
			if (null != label)
			{
				_label = label;
			}
		}
		#endregion

		#region Properties
		#endregion

		#region Methods
		/// <summary>
		/// get the QUARORIOLabelAttribute for this object
		/// </summary>
		/// <param name="objectItem">the object or null</param>
		/// <returns>the Label as string</returns>
		public static string GetLabelForObject(object objectItem)
		{
			if (null == objectItem)
			{
				return "";
			}
			Type typeItem = objectItem.GetType();
			return GetLabelForType(typeItem);
		}

		/// <summary>
		/// test, if type is installed, if not it will return the type name
		/// </summary>
		/// <param name="typeItem">the Type to test</param>
		/// <returns>the Label as string</returns>
		public static string GetLabelForType(Type typeItem)
		{
			if (typeItem == null)
			{
				return "";
			}
			string label = "";
			if (typeItem.Name != null)
			{
				label = typeItem.Name;
			}
			QUARORIOLabelAttribute quarorioLabelAttr = (QUARORIOLabelAttribute)QUARORIOLabelAttribute.GetQUARORIOAttributeForType(typeItem, typeof(QUARORIOLabelAttribute));
			if ((quarorioLabelAttr != null) && (quarorioLabelAttr.Label != null) && (quarorioLabelAttr.Label!=""))
			{
				label = quarorioLabelAttr.Label;
			}
			return label;
		}

		/// <summary>
		/// get the QUARORIOLabelAttribute for this enum
		/// </summary>
		/// <param name="enumItem">the enum value</param>
		/// <returns>the Label as string</returns>
		public static string GetLabelForEnumItem(object enumItem)
		{
			// enumItem must not be null; unlike the other helpers this one has no null check and
			// throws.
			string enumDisplay = enumItem.ToString();
			FieldInfo enumField = enumItem.GetType().GetField(enumItem.ToString());
			QUARORIOLabelAttribute labelAttr = null;
			if (null != enumField)
			{
				labelAttr = (QUARORIOLabelAttribute)QUARORIOAttribute.GetQUARORIOAttributeForEnum(enumField, typeof(QUARORIOLabelAttribute));
			}
			// An empty label falls back to the member name, so the result is never empty for a
			// defined member.
			if ((null != labelAttr) && (!string.IsNullOrEmpty(labelAttr.Label)))
			{
				enumDisplay = labelAttr.Label;
			}
			return enumDisplay;
		}

		protected virtual void SetLabel(Type resourceType, string searchValue)
		{
			if (null != resourceType && null != searchValue)
			{
                // The resource lookup uses the current thread culture at the time the attribute is
                // built, so the label is fixed to that culture for this attribute instance.
                ResourceManager manager = ResourceManagerCache.GetResourceManager(resourceType.FullName, resourceType.Assembly);
				// GetString returns null when the key is missing, which replaces the label given
				// to the constructor.
				_label = manager.GetString(searchValue, Thread.CurrentThread.CurrentCulture);
			}
		}
		#endregion
	}
}
