using System;
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics;
using System.Reflection;
using System.Runtime.CompilerServices;
using QUARORIO.BasicTools.Caches;
using QUARORIO.CP.Proxy;
using QUARORIO.CP.Validation.Interfaces;

namespace QUARORIO.Caching.Controllers
{
    /// <summary>
    /// Links the synchronised items of an object tree: every SyncItemBase reached through the
    /// synchronised properties of its owner (directly or inside a collection) gets its owner as
    /// SyncParent and the bundler of the tree, so that the proxy can find the validation root of
    /// a changed item and report the change to the bundler. Properties marked SyncParentIgnore or
    /// SyncProperty(false) are not followed.
    /// </summary>
    public static class SyncReflector
    {
        /// <summary>
        /// Gives the root the bundler and links its whole tree to it. Returns the root itself.
        /// </summary>
        public static T StartSync<T>(T root, IBundler bundler)
        {
            SyncItemBase item = ((object)root) as SyncItemBase;
            if (item == null)
            {
                return root;
            }

            item.Bundler = bundler;
            LinkChildren(item, bundler, NewVisitedSet(item));
            return root;
        }

        /// <summary>
        /// Links the tree below the item again, with the bundler the item has. Used after children
        /// were added or replaced.
        /// </summary>
        public static void DoSync(object item)
        {
            SyncItemBase syncItem = item as SyncItemBase;
            if (syncItem == null)
            {
                return;
            }
            LinkChildren(syncItem, syncItem.Bundler, NewVisitedSet(syncItem));
        }

        /// <summary>
        /// Checks that every item below the root has its owner as parent and the root's bundler;
        /// any item that has not is linked again. Returns true when all links were in place.
        /// </summary>
        public static bool DoCheck(object root)
        {
            SyncItemBase syncItem = root as SyncItemBase;
            if (syncItem == null)
            {
                return true;
            }
            bool consistent = LinkChildren(syncItem, syncItem.Bundler, NewVisitedSet(syncItem));
            Trace.WriteLineIf(!consistent, "SyncReflector: tree links repaired below " + syncItem.GetType().Name);
            return consistent;
        }

        /// <summary>
        /// The synchronised parent of an item, or null when the item has none or is no
        /// synchronised item.
        /// </summary>
        public static object ExtractParent(object child)
        {
            ISyncItem syncItem = child as ISyncItem;
            return syncItem != null ? syncItem.SyncParent : null;
        }

        /// <summary>
        /// Links a cloned item (and its tree) to the parent it was cloned for, with the parent's
        /// bundler.
        /// </summary>
        public static void Clone(object clone, object parent)
        {
            SyncItemBase cloneItem = clone as SyncItemBase;
            SyncItemBase parentItem = parent as SyncItemBase;
            if (cloneItem == null || parentItem == null)
            {
                return;
            }
            Link(cloneItem, parentItem, parentItem.Bundler, NewVisitedSet(parentItem));
        }

        /// <summary>
        /// Calls into the item no longer go through the proxy: no locking and no change reports.
        /// </summary>
        public static void DisableProxyForUI(object item)
        {
            ISyncItemAdmin admin = item as ISyncItemAdmin;
            if (admin != null)
            {
                admin.SetIgnoreProxy(true);
            }
        }

        #region internal linking

        internal static HashSet<object> NewVisitedSet(SyncItemBase start)
        {
            HashSet<object> visited = new HashSet<object>(ReferenceComparer.Instance);
            visited.Add(start);
            return visited;
        }

        /// <summary>
        /// Links child to parent and then the tree below child. Links already in place are left
        /// as they are; the result tells whether all of them were.
        /// </summary>
        internal static bool Link(SyncItemBase child, SyncItemBase parent, IBundler bundler, HashSet<object> visited)
        {
            bool consistent = true;
            if (!ReferenceEquals(child.SyncParent, parent))
            {
                consistent = false;
                child.SyncParent = parent;
            }
            if (!ReferenceEquals(child.Bundler, bundler))
            {
                consistent = false;
                child.Bundler = bundler;
            }

            if (visited.Add(child))
            {
                consistent &= LinkChildren(child, bundler, visited);
            }
            return consistent;
        }

        internal static bool LinkChildren(SyncItemBase owner, IBundler bundler, HashSet<object> visited)
        {
            bool consistent = true;
            foreach (PropertyInfo pi in GetSyncProperties(owner.GetType()))
            {
                object value;
                try
                {
                    value = pi.GetValue(owner, null);
                }
                catch (Exception ex)
                {
                    // A getter that cannot deliver its value in the current state holds no items
                    // to link.
                    Trace.WriteLine("SyncReflector: " + pi.Name + ": " + ex.Message);
                    continue;
                }

                if (value == null || ReferenceEquals(value, owner))
                {
                    continue;
                }

                SyncItemBase child = value as SyncItemBase;
                if (child != null)
                {
                    consistent &= Link(child, owner, bundler, visited);
                    continue;
                }

                IEnumerable items = value as IEnumerable;
                if (items == null || value is string)
                {
                    continue;
                }

                IDictionary dictionary = value as IDictionary;
                if (dictionary != null)
                {
                    items = dictionary.Values;
                }

                foreach (object element in items)
                {
                    SyncItemBase elementItem = element as SyncItemBase;
                    if (elementItem != null && !ReferenceEquals(elementItem, owner))
                    {
                        consistent &= Link(elementItem, owner, bundler, visited);
                    }
                }
            }
            return consistent;
        }

        private static readonly Dictionary<Type, PropertyInfo[]> s_syncProperties = new Dictionary<Type, PropertyInfo[]>();

        /// <summary>
        /// The readable, non-indexed instance properties of a type that may hold synchronised
        /// items, cached per type.
        /// </summary>
        private static PropertyInfo[] GetSyncProperties(Type type)
        {
            lock (s_syncProperties)
            {
                PropertyInfo[] result;
                if (s_syncProperties.TryGetValue(type, out result))
                {
                    return result;
                }

                List<PropertyInfo> list = new List<PropertyInfo>();
                foreach (PropertyInfo pi in type.GetProperties(BindingFlags.Instance | BindingFlags.Public))
                {
                    if (!pi.CanRead || pi.GetIndexParameters().Length != 0)
                    {
                        continue;
                    }
                    Type propertyType = pi.PropertyType;
                    if (propertyType.IsValueType || propertyType == typeof(string))
                    {
                        continue;
                    }
                    if (pi.DeclaringType == typeof(SyncItemBase))
                    {
                        continue;
                    }
                    object[] ignore = ReflectionCache.GetCustomAttributes(pi, typeof(SyncParentIgnore), true);
                    if (ignore != null && ignore.Length != 0)
                    {
                        continue;
                    }
                    if (!SyncPropertyAttribute.ShouldSynchronize(pi))
                    {
                        continue;
                    }
                    list.Add(pi);
                }
                result = list.ToArray();
                s_syncProperties.Add(type, result);
                return result;
            }
        }

        internal sealed class ReferenceComparer : IEqualityComparer<object>
        {
            public static readonly ReferenceComparer Instance = new ReferenceComparer();

            public new bool Equals(object x, object y)
            {
                return ReferenceEquals(x, y);
            }

            public int GetHashCode(object obj)
            {
                return RuntimeHelpers.GetHashCode(obj);
            }
        }

        #endregion
    }

    /// <summary>
    /// Links the pairs a SyncList collected for a bundler of one item type.
    /// </summary>
    public static class SyncReflector<T> where T : class
    {
        /// <summary>
        /// Gives the item the bundler and links its tree again. Returns false when it is no
        /// synchronised item.
        /// </summary>
        public static bool DoSync(object item, IBundler<T> bundler)
        {
            SyncItemBase syncItem = item as SyncItemBase;
            if (syncItem == null)
            {
                return false;
            }
            syncItem.Bundler = bundler;
            SyncReflector.LinkChildren(syncItem, bundler, SyncReflector.NewVisitedSet(syncItem));
            return true;
        }

        /// <summary>
        /// Links child (and its tree) to parent with the given bundler. Returns false when either
        /// of them is no synchronised item.
        /// </summary>
        public static bool DoSync(ISyncItem child, ISyncItem parent, IBundler<T> bundler)
        {
            SyncItemBase childItem = child as SyncItemBase;
            SyncItemBase parentItem = parent as SyncItemBase;
            if (childItem == null || parentItem == null)
            {
                return false;
            }
            SyncReflector.Link(childItem, parentItem, bundler, SyncReflector.NewVisitedSet(parentItem));
            return true;
        }
    }
}
