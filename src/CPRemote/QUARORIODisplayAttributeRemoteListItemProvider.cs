/*
 * Turns the property items produced by a reflected source method into remote list items, each
 * pairing an item value with its display name.
 */
using System;
using System.Collections.Generic;
using RemoteTools.RemoteProperties;
using System.Reflection;
using QUARORIO.Tools.Attributes;

namespace CPRemote
{
    /// <summary>
    /// Builds remote list items by calling, through reflection, a method named _sourceName on the
    /// instance. That method must take (object, PropertyInfo) and return a
    /// QUARORIOPropertyItemCollection.
    /// </summary>
    public class QUARORIODisplayAttributeRemoteListItemProvider : IRemoteListItemProvider
    {
        private PropertyInfo _propInfo;
        private object _instance;
        private string _sourceName = string.Empty;

        public QUARORIODisplayAttributeRemoteListItemProvider(PropertyInfo propInfo,
                                                         object instance, string sourceName)
        {
            _propInfo = propInfo;
            _instance = instance;
            _sourceName = sourceName;
        }

        #region IRemoteListItemProvider Members

        /// <summary>
        /// Returns null, never an empty list, when nothing can be produced.
        /// </summary>
        public IList<RemoteTools.RemoteProperties.RemoteListItem> GetList()
        {
            return GetListIntern(); ;
        }

        #endregion

        private IList<RemoteListItem> GetListIntern()
        {
            // A missing property, instance or source name yields null instead of an exception.
            if (_propInfo == null || _instance == null || string.IsNullOrEmpty(_sourceName))
            {
                return null;
            }
            Type classType = _instance.GetType();

            if (classType == null)
            {
                return null;
            }

            // The lookup matches exact parameter types and, with this overload, finds only public
            // methods; a method with any other signature is not found.
            MethodInfo methodInfo = classType.GetMethod(_sourceName, new Type[] { typeof(object), typeof(PropertyInfo) });

            if (methodInfo == null)
            {
                return null;
            }

            // The instance serves both as the call target and as the first argument. Exceptions
            // thrown inside the source method arrive wrapped in a TargetInvocationException and
            // are not caught here.
            object result = methodInfo.Invoke(_instance, new object[] { _instance, _propInfo });

            if (result == null)
            {
                return null;
            }

            QUARORIOPropertyItemCollection items = result as QUARORIOPropertyItemCollection;
            // A result of any other type is treated as if there were no result.
            if (items == null)
            {
                return null;
            }

            // check if the propertyItemCollection is empty
            if (items.Count <= 0)
            {
                return null;
            }

            List<RemoteTools.RemoteProperties.RemoteListItem> list = new List<RemoteTools.RemoteProperties.RemoteListItem>();
            foreach (QUARORIOPropertyItem item in items)
            {
                list.Add(new RemoteListItem(item.ItemValue, item.DisplayName));
            }
            return list;
        }
    }
}
