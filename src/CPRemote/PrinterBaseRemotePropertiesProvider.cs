/*
 * Chooses by reflection which public properties of an object a remote client may see and edit. A
 * property is included only when it carries exactly one QUARORIOEnumGroupAttribute naming one of
 * the groups given at construction and exactly one QUARORIODisplayAttribute. Each chosen property
 * becomes a RemotePropertyStub carrying the display attribute's name, description and category,
 * plus a list-item provider tied to its SourceName. With no usable groups, every call yields an
 * empty list.
 */
using System;
using System.Collections.Generic;
using System.Reflection;

using QUARORIO.Shared.Measurement;
using QUARORIO.CP.Printer;
using QUARORIO.CP.CaliWizardTools;
using QUARORIO.CPTypes.System;
using QUARORIO.Interfaces.QuarorioResult;
using QUARORIO.BasicTypes.States;
using QUARORIO.Tools.Attributes;

using CPRemoteTypes;

using RemoteTools.RemoteEvents;

using RemoteTools.RemoteProperties;


namespace CPRemote
{
	public class PrinterBaseRemotePropertiesProvider : IRemotePropertiesProvider
	{
		List<String> _groups;
		/// <summary>
		/// Null and empty group names are dropped, so ("HardwareEx", "", null) keeps one group; a
		/// null array leaves the list empty.
		/// </summary>
		public PrinterBaseRemotePropertiesProvider(params string[] groups)
		{
			_groups = new List<string>();
			int count = 0;
			if (groups != null)
			{
				count = groups.Length;
			}
			if (count <= 0)
			{
				return;
			}
			for (int i = 0; i < count; i++)
			{
				if (String.IsNullOrEmpty(groups[i]))
				{
					continue;
				}
				_groups.Add(groups[i]);
			}
		}

		/// <summary>
		/// Returns a new list on each call, empty for a null instance or when no groups are
		/// configured. The readOnly flag is passed to every stub, and Type.GetProperties() without
		/// flags returns only public properties.
		/// </summary>
		public IList<IRemoteProperty> GetProperties(object instance, bool readOnly)
		{
			List<IRemoteProperty> remoteProps = new List<IRemoteProperty>();

			if (instance == null)
			{
				return remoteProps;
			}
			if (_groups == null)
			{
				return remoteProps;
			}
			if (_groups.Count <= 0)
			{
				return remoteProps;
			}
			
			Type t = instance.GetType();
			if (t == null)
			{
				return remoteProps;
			}

			PropertyInfo[] pInfos = t.GetProperties();

			if (pInfos == null)
			{
				return remoteProps;
			}
			int count = pInfos.Length;
			if (count <= 0)
			{
				return remoteProps;
			}

			QUARORIODisplayAttribute quarorioDisplay = null;
			IRemoteListItemProvider itemsProvider = null;

			for (int i = 0; i < count; i++)
			{
				// quarorioDisplay is only set for properties in a configured group. It is cleared
				// after each pass, so a display attribute cannot carry over to the next property.
				if (HasGroup(pInfos[i]))
				{
					quarorioDisplay = GetDisplay(pInfos[i]);
				}
				if (quarorioDisplay != null)
				{
					// A fresh item provider is built for each included property, bound to that
					// property, the instance and the attribute's SourceName.
					itemsProvider = new QUARORIODisplayAttributeRemoteListItemProvider(pInfos[i], instance, quarorioDisplay.SourceName);
					remoteProps.Add(new RemotePropertyStub(instance, 
															pInfos[i],
															readOnly,
															quarorioDisplay.DisplayName,
															quarorioDisplay.Description,
															quarorioDisplay.Category,
															itemsProvider));
				}
				quarorioDisplay = null;
				itemsProvider = null;
			}

			return remoteProps;
		}

		/// <summary>
		/// Inherited attributes are included in the search. A property with zero or more than one
		/// group attribute does not match, and one matching configured group is enough.
		/// </summary>
		bool HasGroup(PropertyInfo propInfo)
		{
			if (_groups == null ||
				propInfo == null)
			{
				return false;
			}
			object[] attrs = propInfo.GetCustomAttributes(typeof(QUARORIOEnumGroupAttribute), true);
			if (attrs == null)
			{
				return false;
			}
			if (attrs.Length != 1)
			{
				return false;
			}
			QUARORIOEnumGroupAttribute quarorioGroup = attrs[0] as QUARORIOEnumGroupAttribute;
			if (quarorioGroup == null)
			{
				return false;
			}
			foreach (string group in _groups)
			{
				if (quarorioGroup.HasGroup(group))
				{
					return true;
				}
			}
			return false;
		}

		/// <summary>
		/// Returns the property's display attribute only when exactly one is present, inherited
		/// ones included; otherwise null, which excludes the property.
		/// </summary>
		QUARORIODisplayAttribute GetDisplay(PropertyInfo propInfo)
		{
			if (propInfo == null)
			{
				return null;
			}
			object[] attrs = propInfo.GetCustomAttributes(typeof(QUARORIODisplayAttribute), true);
			if (attrs == null)
			{
				return null;
			}
			if (attrs.Length != 1)
			{
				return null;
			}
			QUARORIODisplayAttribute quarorioDisplay = attrs[0] as QUARORIODisplayAttribute;
			if (quarorioDisplay == null)
			{
				return null;
			}
			return quarorioDisplay;
		}
	}
}
