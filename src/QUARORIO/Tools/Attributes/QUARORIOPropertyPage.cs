/*
 * Builds the property list that a property grid shows for one or more objects. The constructor
 * checks the objects, marks them in the per-thread visited list and calls RefreshObject.
 * RefreshObject gets rows from GetAllProperties, which merges shared properties across objects
 * where it can and appends rows for nested reference values. It expands array rows through
 * ResolvePropertyInfo, wraps each row in a QUARORIOPropertyDescriptor and inserts it by priority
 * with AddToDescriptorCollection, then links dependent descriptors to the descriptor that updates
 * them. Translate then localises the finished descriptors and prefixes the categories so they keep
 * their order, and the grid reads the result through the ICustomTypeDescriptor members.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Reflection;
using System.Resources;

namespace QUARORIO.Tools.Attributes
{
    /// <summary>
    /// The object handed to the property grid. It merges the properties of all base objects into
    /// one prioritised descriptor list.
    /// </summary>
    public class QUARORIOPropertyPage : ICustomTypeDescriptor
    {
        /// <summary>
        /// The objects shown on the page. This is set only after every entry has passed the null
        /// check, so it stays null on a page that stopped early.
        /// </summary>
        private object[] _base;
        /// <summary>
        /// The descriptors kept in descending priority order. It stays null when the constructor
        /// returns early; GetProperties then hands out an empty collection and Translate does
        /// nothing.
        /// </summary>
        private PropertyDescriptorCollection _properties;
        /// <summary>
        /// One cache per page, passed to every QUARORIOProperty it creates, so the page and its
        /// rows look up providers through the same instance.
        /// </summary>
        private PropertyProviderCache _providerCache;
        /// <summary>
        /// Objects whose properties are being collected on this thread, by this page and by the
        /// pages built for its rows, so a reference back to one of them is not walked again.
        /// </summary>
        [ThreadStatic]
        private static List<object> _visitedObjects;

        /// <summary>
        /// Compares by reference, not by Equals, so two distinct objects that compare equal are
        /// each still walked. It returns false on a thread where no page has been built yet.
        /// </summary>
        internal static bool IsVisited(object obj)
        {
            return _visitedObjects != null && _visitedObjects.Exists(o => ReferenceEquals(o, obj));
        }

        /// <summary>
        /// Scans the descriptors in list order and returns the ResourceType from the first
        /// QUARORIODisplayAttribute whose CategoryNameSearchValue equals the given name, or null if
        /// none does. It reads _properties, so it works only after RefreshObject has built the
        /// list.
        /// </summary>
        private Type GetCategoryNameResourceType(string categoryNameInEnglish)
        {
            Type resultResourceType = null;

            foreach (PropertyDescriptor propertyDescriptor in _properties)
            {
                foreach (Attribute attribute in propertyDescriptor.Attributes)
                {
                    QUARORIODisplayAttribute quarorioDisplayAttribute = null;
                    if (attribute is QUARORIODisplayAttribute)
                    {
                        quarorioDisplayAttribute = attribute as QUARORIODisplayAttribute;
                    }
                    if ((quarorioDisplayAttribute != null) && (quarorioDisplayAttribute.CategoryNameSearchValue == categoryNameInEnglish))
                    {
                        resultResourceType = quarorioDisplayAttribute.ResourceType;
                        // This break leaves only the attribute loop. The check below stops the
                        // descriptor loop as well.
                        break;
                    }
                }
                // Once a match is found, the scan stops, so the first descriptor in priority order
                // decides the resource type.
                if (resultResourceType != null)
                {
                    break;
                }
            }

            return resultResourceType;
        }

        /// <summary>
        /// The shorter constructors pass null for the group names and the read-only group names,
        /// and false for category translation. A null group list lets every property through
        /// HasGroup.
        /// </summary>
        public QUARORIOPropertyPage(object[] baseObject, 
            Type resourceSource, 
            string[] categories,
            bool forceSplit) :
            this(baseObject,
            resourceSource,
            categories,
            forceSplit,
            null,
            null,
            false)
        {
        }

        public QUARORIOPropertyPage(object[] baseObject, 
            Type resourceSource, 
            string[] categories,
            bool forceSplit,
            string[] groupNames) :
            this(baseObject,
            resourceSource,
            categories,
            forceSplit,
            groupNames,
            null,
            false)
        {
        }

        public QUARORIOPropertyPage(object[] baseObject, 
            Type resourceSource, 
            string[] categories,
            bool forceSplit,
            string[] groupNames,
            string[] readOnlyGroupNames) :
            this(baseObject,
            resourceSource,
            categories,
            forceSplit,
            groupNames,
            readOnlyGroupNames,
            false)
        {
        }

        /// <summary>
        /// Any null entry in baseObject leaves the page empty, because _base and _properties stay
        /// null. Translation runs after the list is built because it walks the finished
        /// descriptors.
        /// </summary>
        public QUARORIOPropertyPage(object[] baseObject, 
            Type resourceSource,
            string[] categories, 
            bool forceSplit, 
            string[] groupNames, 
            string[] readOnlyGroupNames, 
            bool translateCategories)
        {
            // The cache is created before any check, so even an empty page has one.
            _providerCache = new PropertyProviderCache();
            if (baseObject == null)
            {
                return;
            }

            int objectCount = baseObject.Length;
            if (objectCount <= 0)
            {
                return;
            }

            // A single null entry rejects the whole array, because _base is assigned only after
            // this loop.
            for (int i = 0; i < objectCount; i++)
            {
                if (baseObject[i] == null)
                {
                    return;
                }
            }

            _base = baseObject;

            // A [ThreadStatic] field initializer would run on only one thread, so each thread
            // creates its list on first use here.
            if (_visitedObjects == null)
            {
                _visitedObjects = new List<object>();
            }
            // Remembers the length before this page adds its objects. The finally block then
            // removes exactly the entries added here, even if RefreshObject throws, and entries
            // pushed by an outer page on the same thread stay.
            int visitedCount = _visitedObjects.Count;
            // The base objects are marked before the walk so that a property pointing back to any
            // of them is not expanded again.
            _visitedObjects.AddRange(baseObject);
            try
            {
                RefreshObject(resourceSource, categories, forceSplit, groupNames, readOnlyGroupNames);
            }
            finally
            {
                _visitedObjects.RemoveRange(visitedCount, _visitedObjects.Count - visitedCount);
            }
            // Runs after the visited entries are removed, because translation only reads the
            // finished descriptors.
            Translate(resourceSource, categories, translateCategories);
        }

        /// <summary>
        /// Editable groups are added first, then the read-only groups. Both go through the same
        /// priority insert, so the final order depends on priority, not on the pass. isArray means
        /// several objects are shown together.
        /// </summary>
        private void RefreshObject(
            Type resourceSource, 
            string[] categories,
            bool forceSplit, 
            string[] groupNames, 
            string[] readOnlyGroupNames)
        {
            // A fresh collection on each call, which AddToDescriptorCollection then fills in
            // priority order.
            _properties = new PropertyDescriptorCollection(null);

            int propertyCount = 0;

            bool isArray = false;
            // With more than one base object, this flag is passed to every QUARORIOProperty built
            // here.
            if (_base.Length > 1)
            {
                isArray = true;
            }

            QUARORIOPropertyInfo item = null;

            // In the editable pass a null or empty groupNames list accepts all properties.
            QUARORIOPropertyInfo[] itemArray = GetAllProperties(forceSplit, groupNames);
            if (itemArray != null)
            {
                propertyCount = itemArray.Length;
            }

            QUARORIOPropertyInfo[] items = null;
            QUARORIOPropertyInfo element = null;

            int elementCount = 0;

            QUARORIOPropertyDescriptor desc = null;

            ushort priority = 0;

            if (propertyCount > 0)
            {
                for (int i = 0; i < propertyCount; i++)
                {
                    item = itemArray[i];
                    if (item != null)
                    {
                        // An array-typed property is expanded into one row per element by
                        // ResolvePropertyInfo.
                        if (item.IsArray)
                        {
                            // For a single object whose property value is an array of length 3,
                            // this returns 3 rows with indexes 0, 1 and 2. Other rows come back
                            // unchanged as a one-element array.
                            items = ResolvePropertyInfo(item);

                            if (items != null)
                            {
                                elementCount = items.Length;
                            }

                            // elementCount is reset to 0 after each expansion, so a null result
                            // from ResolvePropertyInfo leaves it at 0 and the element loop is
                            // skipped.
                            if (elementCount > 0)
                            {
                                for (int j = 0; j < elementCount; j++)
                                {
                                    element = items[j];
                                    if (element != null)
                                    {
                                        // The fourth argument false marks the row as editable.
                                        desc = new QUARORIOPropertyDescriptor(new QUARORIOProperty(_providerCache, element, isArray, false, resourceSource, categories, forceSplit));
                                        // If any descriptor fails to be built or inserted, the
                                        // rest of the list and the change wiring below are
                                        // skipped.
                                        if (desc == null)
                                        {
                                            return;
                                        }

                                        if (desc.Property == null)
                                        {
                                            return;
                                        }

                                        // The priority comes from the built property and decides
                                        // where AddToDescriptorCollection inserts the descriptor.
                                        priority = desc.Property.Priority;
                                        if (!this.AddToDescriptorCollection(desc, priority))
                                        {
                                            return;
                                        }

                                        desc = null;
                                        priority = 0;
                                        element = null;
                                    }
                                }

                                elementCount = 0;
                            }

                            items = null;
                        }
                        else
                        {
                            desc = new QUARORIOPropertyDescriptor(new QUARORIOProperty(_providerCache, item, isArray, false, resourceSource, categories, forceSplit));
                            if (desc == null)
                            {
                                return;
                            }

                            if (desc.Property == null)
                            {
                                return;
                            }

                            priority = desc.Property.Priority;
                            if (!AddToDescriptorCollection(desc, priority))
                            {
                                return;
                            }

                            desc = null;
                            priority = 0;
                        }

                        item = null;
                    }
                }
            }

            // The same counters are reused for the read-only pass, so they are cleared first.
            propertyCount = 0;
            itemArray = null;

            // Unlike the editable pass, a null or empty list here means no read-only rows rather
            // than all properties.
            if (readOnlyGroupNames != null && readOnlyGroupNames.Length != 0)
            {
                itemArray = GetAllProperties(forceSplit, readOnlyGroupNames);
            }

            if (itemArray != null)
            {
                propertyCount = itemArray.Length;
            }

            if (propertyCount > 0)
            {
                for (int i = 0; i < propertyCount; i++)
                {
                    item = itemArray[i];
                    if (item != null)
                    {
                        if (item.IsArray)
                        {
                            items = ResolvePropertyInfo(item);

                            if (items != null)
                            {
                                elementCount = items.Length;
                            }

                            if (elementCount > 0)
                            {
                                for (int j = 0; j < elementCount; j++)
                                {
                                    element = items[j];
                                    if (element != null)
                                    {
                                        // The fourth argument true marks the row as read-only.
                                        desc = new QUARORIOPropertyDescriptor(new QUARORIOProperty(_providerCache, element, isArray, true, resourceSource, categories, forceSplit));
                                        if (desc == null)
                                        {
                                            return;
                                        }

                                        if (desc.Property == null)
                                        {
                                            return;
                                        }

                                        priority = desc.Property.Priority;
                                        if (!AddToDescriptorCollection(desc, priority))
                                        {
                                            return;
                                        }

                                        desc = null;
                                        priority = 0;
                                        element = null;
                                    }
                                }

                                elementCount = 0;
                            }

                            items = null;
                        }
                        else
                        {
                            desc = new QUARORIOPropertyDescriptor(new QUARORIOProperty(_providerCache, item, isArray, true, resourceSource, categories, forceSplit));
                            if (desc == null)
                            {
                                return;
                            }

                            if (desc.Property == null)
                            {
                                return;
                            }

                            priority = desc.Property.Priority;
                            if (!AddToDescriptorCollection(desc, priority))
                            {
                                return;
                            }

                            desc = null;
                            priority = 0;
                        }

                        item = null;
                    }
                }
            }

            // Wires dependencies: a descriptor with an UpdatePropertyName subscribes to the first
            // descriptor its property accepts through IsUpdateable, so editing that one refreshes
            // this one.
            propertyCount = _properties.Count;
            // An empty list has nothing to link.
            if (propertyCount <= 0)
            {
                return;
            }

            QUARORIOPropertyDescriptor sourceDesc = null;
            QUARORIOPropertyDescriptor dependentDesc = null;
            QUARORIOProperty dependentProperty = null;

            for (int i = 0; i < propertyCount; i++)
            {
                dependentDesc = (QUARORIOPropertyDescriptor)_properties[i];
                if (dependentDesc != null)
                {
                    dependentProperty = dependentDesc.Property;
                    if (dependentProperty == null)
                    {
                        dependentDesc = null;
                    }
                }

                // The source search runs only for descriptors that name a property to update from.
                if (dependentDesc != null && dependentDesc.UpdatePropertyName != string.Empty)
                {
                    // Scans every descriptor, the dependent itself included, and keeps the first
                    // one that the dependent's IsUpdateable accepts. Each dependent is therefore
                    // linked to at most one source.
                    for (int j = 0; j < propertyCount; j++)
                    {
                        sourceDesc = (QUARORIOPropertyDescriptor)_properties[j];
                        if (sourceDesc != null)
                        {
                            if (!dependentProperty.IsUpdateable(sourceDesc.Property))
                            {
                                sourceDesc = null;
                            }
                        }

                        if (sourceDesc != null)
                        {
                            break;
                        }
                    }
                }

                if (dependentDesc != null)
                {
                    if (sourceDesc != null)
                    {
                        // Changing the source descriptor now calls the dependent's OnChange.
                        sourceDesc.PropertyChanged += new PropertyChangedEvent(dependentDesc.OnChange);
                    }
                }

                // Clearing these matters: when the next dependent has an empty UpdatePropertyName,
                // the search is skipped, and a left-over sourceDesc would wrongly link it.
                sourceDesc = null;
                dependentDesc = null;
                dependentProperty = null;
            }
        }

        /// <summary>
        /// Walks the page's own base objects.
        /// </summary>
        private QUARORIOPropertyInfo[] GetAllProperties(bool forceSplit, string[] groupNames)
        {
            return GetAllProperties(_base, forceSplit, groupNames);
        }

        /// <summary>
        /// Collects property rows for the given objects, filtered by group. Properties of reference
        /// type are walked recursively into their current values, and those rows are added at the
        /// end. Any null object or null provider result makes the whole call return null.
        /// </summary>
        private QUARORIOPropertyInfo[] GetAllProperties(object[] objects, bool forceSplit, string[] groupNames)
        {
            if (objects == null || objects.Length == 0)
            {
                return null;
            }

            int objectCount = objects.Length;
            // One map per object, keyed by property Name. Two properties with the same Name from
            // one provider make Dictionary.Add throw.
            Dictionary<string, IBasicPropertyInfo>[] props = new Dictionary<string, IBasicPropertyInfo>[objectCount];
            // Rows found by walking into the values of reference-typed properties. They are
            // appended after all direct rows.
            List<QUARORIOPropertyInfo> refProps = new List<QUARORIOPropertyInfo>();

            for (int i = 0; i < objectCount; i++)
            {
                if (objects[i] == null)
                {
                    return null;
                }

                // The provider is chosen per object through the shared cache. A null property list
                // aborts the whole collection.
                IList<IBasicPropertyInfo> prpInfo = _providerCache.GetPropertyProvider(objects[i]).GetPropertyInfoFor(objects[i]);
                if (prpInfo == null)
                {
                    return null;
                }

                props[i] = new Dictionary<string, IBasicPropertyInfo>();
                // Pushes the current object so that a nested value pointing back to it is skipped.
                // It is popped again below.
                _visitedObjects.Add(objects[i]);
                foreach (IBasicPropertyInfo pi in prpInfo)
                {
                    if (HasGroup(pi, groupNames))
                    {
                        props[i].Add(pi.Name, pi);
                    }

                    // Reference-typed properties are walked whether or not they pass the group
                    // filter. Only the rows inside them are filtered, by the same groupNames.
                    if (pi.HasReferenceType)
                    {
                        object tmp = pi.GetValue(objects[i]);
                        if (tmp != null && !IsVisited(tmp))
                        {
                            // The recursion always passes a single object, so nested rows come
                            // from the single-object branch and are never merged.
                            QUARORIOPropertyInfo[] tmpInfos = GetAllProperties(new object[] { tmp }, forceSplit, groupNames);
                            if (tmpInfos != null)
                            {
                                refProps.AddRange(tmpInfos);
                            }
                        }
                    }
                }

                // Pops the entry pushed above. This relies on each nested call leaving the list as
                // it found it.
                _visitedObjects.RemoveAt(_visitedObjects.Count - 1);
            }

            if (refProps.Count == 0)
            {
                // Returns null when there are no nested rows and no object has a property in the
                // requested groups.
                if (Array.TrueForAll<Dictionary<string, IBasicPropertyInfo>>(props, x => x.Count == 0))
                {
                    return null;
                }
            }

            List<QUARORIOPropertyInfo> items = new List<QUARORIOPropertyInfo>();
            // With one object, each filtered property becomes its own row, and rows flagged
            // HasArrayType are later expanded by RefreshObject.
            if (objectCount == 1)
            {
                foreach (IBasicPropertyInfo pi in props[0].Values)
                {
                    QUARORIOPropertyInfo item = new QUARORIOPropertyInfo(pi.HasArrayType);
                    object fieldValue = null;

                    // Only reference-typed properties carry a sub-object. QUARORIOPropertyInfo
                    // uses it for dynamic labels.
                    if (pi.HasReferenceType)
                    {
                        fieldValue = pi.GetValue(objects[0]);
                    }

                    if (!item.Add(objects[0], fieldValue, pi))
                    {
                        return null;
                    }

                    items.Add(item);
                }
            }
            else
            {
                // With several objects, a property is merged into one row only if every object has
                // it under the same name and type, it is neither a reference nor an array, and its
                // display attributes are groupable. forceSplit turns merging off.
                Dictionary<string, IBasicPropertyInfo> common = new Dictionary<string, IBasicPropertyInfo>();

                foreach (IBasicPropertyInfo baseProp in props[0].Values)
                {
                    Type tp = baseProp.PropertyType;
                    string name = baseProp.Name;
                    QUARORIODisplayAttribute propDisplayAttribute = baseProp.Display;
                    if (!forceSplit)
                    {
                        // Object 0 is the reference, so the comparison starts at object 1. For
                        // example, with 3 objects that all have an int Width, j reaches 3, which
                        // equals objectCount, and the property is merged. If object 2 lacks Width,
                        // the loop breaks at j = 2 and the property is not merged.
                        int j = 0;
                        j = 1;
                        for (; j < objectCount; j++)
                        {
                            IBasicPropertyInfo tmp = null;
                            if (!props[j].TryGetValue(name, out tmp))
                            {
                                break;
                            }

                            if (tmp.HasReferenceType || tmp.HasArrayType)
                            {
                                break;
                            }

                            if (!tp.Equals(tmp.PropertyType))
                            {
                                break;
                            }

                            QUARORIODisplayAttribute tmpDisplayAttribute = tmp.Display;

                            // The attribute of the other object is asked whether it can be grouped
                            // with the attribute of object 0.
                            if (!tmpDisplayAttribute.IsGroupable(propDisplayAttribute))
                            {
                                break;
                            }
                        }

                        // j equals objectCount only when no break happened, and with forceSplit
                        // this block never runs, so common stays empty.
                        if (j >= objectCount)
                        {
                            common.Add(name, baseProp);
                        }
                    }
                }

                foreach (string name in common.Keys)
                {
                    // Merged rows use the default constructor, so IsArray is false and they are
                    // never expanded.
                    QUARORIOPropertyInfo item = new QUARORIOPropertyInfo();

                    for (int j = 0; j < objectCount; j++)
                    {
                        // Every object is sure to have the name here, because the merge check
                        // required it.
                        IBasicPropertyInfo pi = props[j][name];
                        object fieldValue = null;

                        if (pi.HasReferenceType)
                        {
                            fieldValue = pi.GetValue(objects[j]);
                        }

                        if (!item.Add(objects[j], fieldValue, pi))
                        {
                            return null;
                        }

                        // Merged names are removed so the loop below adds only the properties left
                        // per object, each as its own row.
                        props[j].Remove(name);
                    }

                    items.Add(item);
                }


                // What is left per object becomes one row each. The order is merged rows first,
                // then the leftover rows object by object, then the nested rows.
                for (int i = 0; i < objectCount; i++)
                {
                    foreach (IBasicPropertyInfo pi in props[i].Values)
                    {
                        QUARORIOPropertyInfo item = new QUARORIOPropertyInfo(pi.HasArrayType);
                        object fieldValue = null;

                        if (pi.HasReferenceType)
                        {
                            fieldValue = pi.GetValue(objects[i]);
                        }

                        if (!item.Add(objects[i], fieldValue, pi))
                        {
                            return null;
                        }

                        items.Add(item);
                    }
                }
            }

            if (refProps != null && refProps.Count > 0)
            {
                items.AddRange(refProps);
            }

            return items.ToArray();
        }

        /// <summary>
        /// Tests whether a property's group attribute matches any of the requested group names.
        /// </summary>
        private bool HasGroup(IBasicPropertyInfo propInfo, string[] groupNames)
        {
            // No filter accepts every property, and this check comes before the null check.
            if (groupNames == null || groupNames.Length == 0)
            {
                return true;
            }

            if (propInfo == null)
            {
                return false;
            }

            QUARORIOEnumGroupAttribute attr = propInfo.Group;
            if (attr == null)
            {
                // When a filter is given, a property without a group attribute is excluded.
                return false;
            }

            foreach (string name in groupNames)
            {
                if (attr.HasGroup(name))
                {
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// Expands an array property of a single object into one row per element. Elements that are
        /// not classes get no sub-object, so they are labelled by index. An empty array yields
        /// null. Anything else is returned unchanged as a single row.
        /// </summary>
        private QUARORIOPropertyInfo[] ResolvePropertyInfo(QUARORIOPropertyInfo propInfo)
        {
            if (propInfo == null)
            {
                return null;
            }

            object[] baseObjects = propInfo.GetBaseObjects();
            if (baseObjects == null)
            {
                return null;
            }

            int baseObjectCount = baseObjects.Length;
            bool isArray = false;

            IBasicPropertyInfo arrProInfo = null;

            // Only a row that belongs to a single object can be expanded. Merged rows fall through
            // to the single-row case.
            if (baseObjectCount == 1)
            {
                arrProInfo = propInfo.GetPropertyInfo(baseObjects[0]);
                if (arrProInfo != null)
                {
                    if (QUARORIOAttribute.IsArray(arrProInfo.PropertyType))
                    {
                        isArray = true;
                    }
                }
            }

            QUARORIOPropertyInfo[] ret = null;
            if (isArray && arrProInfo != null && baseObjectCount == 1)
            {
                // The property value is used as an Array. Its runtime element type is not checked.
                Array arr = (Array)arrProInfo.GetValue(baseObjects[0]);

                int elementCount = arr.Length;
                if (elementCount <= 0)
                {
                    return null;
                }

                ret = new QUARORIOPropertyInfo[elementCount];
                for (int j = 0; j < elementCount; j++)
                {
                    // Each element gets its own row with index j, which QUARORIOPropertyInfo uses
                    // to read and write just that element.
                    ret[j] = new QUARORIOPropertyInfo();
                    object subObject = arr.GetValue(j);
                    // Elements whose runtime type IsClass rejects keep a null sub-object, so
                    // CheckDisplay labels them by their 1-based index.
                    if (subObject != null && !QUARORIOAttribute.IsClass(subObject.GetType()))
                    {
                        subObject = null;
                    }

                    // The result of Add is ignored. Each row is new and arrProInfo is non-null
                    // here, so Add has nothing to reject.
                    ret[j].Add(baseObjects[0], subObject, arrProInfo, j);
                }
            }
            else
            {
                // A row that is not expanded is wrapped unchanged, so the caller handles both
                // cases alike.
                ret = new QUARORIOPropertyInfo[1];
                ret[0] = propInfo;
            }
            return ret;
        }

        /// <summary>
        /// Keeps the list sorted by descending priority. A new entry goes before the first entry
        /// with lower priority, so equal priorities keep the order they were added in. Priority 0
        /// is always appended at the end.
        /// </summary>
        private bool AddToDescriptorCollection(QUARORIOPropertyDescriptor prop, ushort prio)
        {
            if (_properties == null)
            {
                return false;
            }

            if (prop == null)
            {
                return false;
            }

            int propertyCount = _properties.Count;
            // Priority 0 skips the scan and is appended straight away.
            if (prio == 0 || propertyCount <= 0)
            {
                _properties.Add(prop);
                return true;
            }

            int i = 0;
            foreach (QUARORIOPropertyDescriptor tmp in _properties)
            {
                // A null entry or an entry without a property aborts the insert, and RefreshObject
                // then stops building.
                if (tmp == null)
                {
                    return false;
                }

                if (tmp.Property == null)
                {
                    return false;
                }

                // For example, with priorities [5, 3, 0], inserting a 3 passes 5 and 3 and stops
                // at 0, which gives [5, 3, 3, 0].
                if (tmp.Property.Priority < prio)
                {
                    _properties.Insert(i, prop);
                    return true;
                }
                i++;
            }

            _properties.Add(prop);

            return true;
        }

        private void Translate(Type resourceSource, string[] categories, bool translateCategories)
        {
            if (_properties == null)
            {
                return;
            }

            ResourceManager resourceManager = null;
            if (resourceSource != null)
            {
                // Row names are translated through this manager only when a resource type is
                // given. Otherwise null is passed on to each property.
                resourceManager = new ResourceManager(resourceSource);
            }

            Dictionary<string, string> categoryDictionary = null;
            // Without categories the map stays null, and each property receives null.
            if (categories != null)
            {
                int sum = categories.Length;
                if (sum > 0)
                {
                    categoryDictionary = new Dictionary<string, string>();

                    // The loop runs while sum is above 0. sum counts down with i, so it ends after
                    // categories.Length passes.
                    for (int i = 0; sum > 0; i++)
                    {
                        if (!string.IsNullOrEmpty(categories[i]))
                        {
                            if (translateCategories)
                            {
                                // The resource type is looked up by the untranslated name, before
                                // the array entry is overwritten. The map key is then the
                                // translated name.
                                Type categoryNameResourceType = this.GetCategoryNameResourceType(categories[i]);
                                if (categoryNameResourceType != null)
                                {
                                    ResourceManager resMan = new ResourceManager(categoryNameResourceType);
                                    string categoryNameResource = resMan.GetString(categories[i]);
                                    if (!string.IsNullOrEmpty(categoryNameResource))
                                    {
                                        // Writes the translated name back into the caller's
                                        // categories array.
                                        categories[i] = categoryNameResource;
                                    }
                                }
                            }

                            // Earlier categories get more leading tabs. For 3 categories they get
                            // 3, 2 and 1 tabs. The grid sorts categories by name, so the prefix
                            // keeps the given order while the tabs stay invisible.
                            string catOrder = string.Empty;
                            catOrder = catOrder.PadLeft(sum, '\t');

                            // Two equal non-empty category names make Dictionary.Add throw.
                            categoryDictionary.Add(categories[i], catOrder);
                        }
                        sum--;
                    }
                }
            }

            // Each property gets the same manager and category-to-prefix map.
            foreach (QUARORIOPropertyDescriptor desc in _properties)
            {
                if (desc != null && desc.Property != null)
                {
                    desc.Property.Translate(resourceManager, categoryDictionary);
                }
            }
        }

        /// <summary>
        /// Null when construction stopped at a null or empty object array.
        /// </summary>
        public object[] Base
        {
            get
            {
                return _base;
            }
        }

        #region ICustomTypeDescriptor Member

        /// <summary>
        /// The attribute filter is ignored, so every descriptor is returned.
        /// </summary>
        public PropertyDescriptorCollection GetProperties(Attribute[] attributes)
        {
            return GetProperties();
        }
        public PropertyDescriptorCollection GetProperties()
        {
            if (_properties == null)
            {
                // Returns an empty collection rather than null when the page was never built.
                return new PropertyDescriptorCollection(new PropertyDescriptor[0]);
            }

            return _properties;
        }

        public object GetPropertyOwner(PropertyDescriptor pd)
        {
            // The page itself owns every descriptor, so the grid passes this page to the
            // descriptors as the component.
            return this;
        }

        public AttributeCollection GetAttributes()
        {
            // The remaining members delegate to TypeDescriptor for the page's own type, so
            // attributes, converter, editor and events are those of this class, not of the base
            // objects.
            return TypeDescriptor.GetAttributes(GetType());
        }

        public string GetClassName()
        {
            // The class name is fixed and does not depend on the objects shown.
            return typeof(QUARORIOPropertyPage).FullName;
        }

        public string GetComponentName()
        {
            return TypeDescriptor.GetComponentName(GetType());
        }

        public TypeConverter GetConverter()
        {
            return TypeDescriptor.GetConverter(GetType());
        }

        public EventDescriptor GetDefaultEvent()
        {
            return TypeDescriptor.GetDefaultEvent(GetType());
        }

        public PropertyDescriptor GetDefaultProperty()
        {
            return TypeDescriptor.GetDefaultProperty(GetType());
        }

        public object GetEditor(Type editorBaseType)
        {
            return TypeDescriptor.GetEditor(GetType(), editorBaseType);
        }

        public EventDescriptorCollection GetEvents()
        {
            return TypeDescriptor.GetEvents(GetType());
        }

        public EventDescriptorCollection GetEvents(Attribute[] attributes)
        {
            return TypeDescriptor.GetEvents(GetType(), attributes);
        }
        #endregion
    }
}
