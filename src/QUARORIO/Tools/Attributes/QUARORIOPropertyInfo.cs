/*
 * Collects, for one displayed property, the set of objects that carry it and merges them into a
 * single editable value. Each base object is a dictionary key mapped to an InfoItem holding the
 * property accessor, an array index (negative means a plain property) and an optional sub-object
 * used for labels. GetValue reports a value only when every entry yields the same non-null value,
 * and SetValue writes one value to every entry. GetTitle and CheckDisplay build labels through a
 * PropertyProviderCache, and only when exactly one object is held.
 */
using System;
using System.Collections.Generic;

namespace QUARORIO.Tools.Attributes
{
    public class QUARORIOPropertyInfo
    {
        private bool _isArray;

        public QUARORIOPropertyInfo() : this(false)
        {
        }

        private Dictionary<object, InfoItem> _info = new Dictionary<object, InfoItem>();

        public QUARORIOPropertyInfo(bool isArray)
        {
            _isArray = isArray;
        }

        public bool IsArray
        {
            get
            {
                return _isArray;
            }
        }

        public bool Add(object baseObject, object subObject, IBasicPropertyInfo propInfo)
        {
            return Add(baseObject, subObject, propInfo, -1);
        }

        /// <summary>
        /// Returns false and stores nothing for a null base object, a null accessor or a base
        /// object already present, so each object is bound to at most one accessor and index; a
        /// null subObject is accepted.
        /// </summary>
        public bool Add(object baseObject, object subObject, IBasicPropertyInfo propInfo, int index)
        {
            if (baseObject == null)
            {
                return false;
            }

            if (propInfo == null)
            {
                return false;
            }

            if (_info.ContainsKey(baseObject))
            {
                return false;
            }

            _info.Add(baseObject, new InfoItem(propInfo, index, subObject));

            return true;
        }

        public IBasicPropertyInfo GetPropertyInfo(object source)
        {
            if (source == null)
            {
                return null;
            }

            InfoItem item;
            if (!_info.TryGetValue(source, out item))
            {
                return null;
            }

            return item.Info;
        }

        /// <summary>
        /// Returns null, not an empty array, when no objects have been added.
        /// </summary>
        public object[] GetBaseObjects()
        {
            int objectCount = _info.Count;
            if (objectCount <= 0)
            {
                return null;
            }

            object[] ret = new object[objectCount];
            _info.Keys.CopyTo(ret, 0);

            return ret;
        }

        public string GetTitle(PropertyProviderCache providerCache)
        {
            // The title stays "All" for zero or several objects; with one object it becomes that
            // object's static label unless that label is empty.
            string title = "All";

            int objectCount = _info.Count;
            if (objectCount != 1)
            {
                return title;
            }

            foreach (object obj in _info.Keys)
            {
                IBasicTypeInfo ti = providerCache.GetPropertyProvider(obj).GetTypeInfoFor(obj);
                string staticLabel = ti.GetStaticLabel(obj);
                if (!string.IsNullOrEmpty(staticLabel))
                {
                    title = staticLabel;
                    break;
                }
            }

            return title;
        }

        public object GetValue()
        {
            if (_info.Count <= 0)
            {
                return null;
            }

            // isFirst is false until the first entry's value has been stored in value; from then
            // on each further entry is compared against it.
            bool isFirst = false;
            object value = null;

            foreach (KeyValuePair<object, InfoItem> kv in _info)
            {
                InfoItem item = kv.Value;

                IBasicPropertyInfo pro = item.Info;
                if (pro == null)
                {
                    return null;
                }

                if (isFirst)
                {
                    object tempVal = null;
                    //there is no array index and so fall back to old behaviour
                    if (item.Index < 0)
                    {
                        tempVal = pro.GetValue(kv.Key);
                    }
                    else
                    {
                        // An indexed entry reads the whole property as object[] and picks the
                        // element at Index; a null array or an Index past its end makes the merged
                        // result null.
                        object[] tempObjects = (object[])pro.GetValue(kv.Key);
                        if (tempObjects == null)
                        {
                            return null;
                        }

                        if (item.Index >= tempObjects.Length)
                        {
                            return null;
                        }
                        tempVal = tempObjects[item.Index];
                    }

                    if (tempVal == null)
                    {
                        return null;
                    }

                    // Comparison uses Equals on the later value, so objects holding 5 and 5 give 5
                    // while 5 and 6 give null; a null on any entry also gives null.
                    if (!tempVal.Equals(value))
                    {
                        return null;
                    }
                }
                else
                {
                    //there is no array index and so fall back to old behaviour
                    if (item.Index < 0)
                    {
                        value = pro.GetValue(kv.Key);
                    }
                    else
                    {
                        object[] tempObjects = (object[])pro.GetValue(kv.Key);
                        if (tempObjects == null)
                        {
                            return null;
                        }

                        if (item.Index >= tempObjects.Length)
                        {
                            return null;
                        }
                        value = tempObjects[item.Index];
                    }

                    if (value == null)
                    {
                        return null;
                    }
                    isFirst = true;
                }
            }

            return value;
        }

        public void SetValue(object value)
        {
            if (_info.Count <= 0)
            {
                return;
            }

            foreach (KeyValuePair<object, InfoItem> kv in _info)
            {
                IBasicPropertyInfo pro = kv.Value.Info;
                if (pro == null)
                {
                    // A null accessor ends the loop, so entries visited earlier keep the new value
                    // and the rest are not written.
                    return;
                }

                //there is no array index and so fall back to old behaviour
                if (kv.Value.Index < 0)
                {
                    pro.SetValue(kv.Key, value);
                }
                else
                {
                    // An indexed entry passes its Index as the one-element index array of the
                    // three-argument SetValue overload.
                    object[] tempObjects = new object[] { kv.Value.Index };
                    pro.SetValue(kv.Key, value, tempObjects);
                }
            }
        }

        public void CheckDisplay(PropertyProviderCache providerCache, ref string display)
        {
            // Display is changed only when exactly one object is held; otherwise the caller's text
            // stays as it was.
            if (_info.Count != 1)
            {
                return;
            }

            foreach (KeyValuePair<object, InfoItem> kv in _info)
            {
                string tmpDisplay = GetDisplayNameFromSubObject(providerCache, kv.Value);
                if (!string.IsNullOrEmpty(tmpDisplay))
                {
                    display = tmpDisplay;
                }
                else if (kv.Value.Index >= 0)
                {
                    // The stored index is zero-based, so with no sub-object label a display of
                    // "Axis" at index 2 becomes "Axis 3".
                    int index = kv.Value.Index + 1;
                    display = display + @" ";
                    display = display + index.ToString();
                }
            }
        }

        private string GetDisplayNameFromSubObject(PropertyProviderCache providerCache, InfoItem item)
        {
            // Without a sub-object there is no dynamic label, and the empty result lets
            // CheckDisplay fall back to the index suffix.
            if (item.SubObject == null)
            {
                return string.Empty;
            }

            IBasicTypeInfo ti = providerCache.GetPropertyProvider(item.SubObject).GetTypeInfoFor(item.SubObject);

            return ti.GetDynamicLabel(item.SubObject);
        }
        private class InfoItem
        {
            private IBasicPropertyInfo _inf;
            private object _subObject;
            /// <summary>
            /// The -1 default is always replaced by the constructor argument.
            /// </summary>
            private int _ind = -1;

            public InfoItem(IBasicPropertyInfo info, int index, object subObject)
            {
                _inf = info;
                _ind = index;
                _subObject = subObject;
            }

            public IBasicPropertyInfo Info
            {
                get
                {
                    return _inf;
                }
            }

            public int Index
            {
                get
                {
                    return _ind;
                }
            }

            public object SubObject
            {
                get
                {
                    return _subObject;
                }
            }
        }
    }
}
