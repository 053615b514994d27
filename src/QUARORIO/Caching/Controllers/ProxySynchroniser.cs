/*
 * Walks an object graph of sync items and applies one per-item step to every item it can reach,
 * then records each child's parent. Sync and Check both hand their step to Iterate. Iterate runs
 * the step on a node, reads every public property of that node's Item by reflection, and recurses
 * into properties that hold ISyncItemAdmin values, whether single, in lists or as dictionary
 * values. After a child's subtree returns, the child's SyncParent is set to the current node's
 * Item, so Sync and Check both assign parents. Sync fills in a missing Bundler from the
 * constructor argument; Check only traces warnings.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using QUARORIO.Caching.Interfaces;
using QUARORIO.CP.Proxy;
using QUARORIO.CP.Validation.Interfaces;
using BasicTools;
using BasicTools.Logging;

namespace QUARORIO.Caching.Controllers
{
    [Log("Proxy")]
    class ProxySynchroniser : TraceBase<ProxySynchroniser>
    {
        /// <summary>
        /// Bundler handed in at construction; DoSync gives it to every visited item whose Item has
        /// none.
        /// </summary>
        protected IBundler iBundler;

        public ProxySynchroniser(IBundler bundler)
        {
            iBundler = bundler;
        }

        /// <summary>
        /// Virtual so a derived synchroniser can change the per-node step; an Item that already has
        /// a Bundler keeps it.
        /// </summary>
        protected virtual ISyncItemAdmin DoSync(ISyncItemAdmin element)
        {   if (element.Item.Bundler == null)
                element.Item.Bundler = iBundler;
            return element;
        }

        /// <summary>
        /// Runs before Iterate sets this node's SyncParent in the current pass, so a warning here
        /// means no earlier pass set it. The root never gets a SyncParent from Iterate, so it warns
        /// whenever its own is null.
        /// </summary>
        private ISyncItemAdmin DoCheck(ISyncItemAdmin element)
        {   TraceIf(element.SyncParent == null, TraceLevels.Warning, "SyncParent missing in check for " + element.Item.GetType().ToString());
            TraceIf(element.Item.Bundler == null, TraceLevels.Warning, "Bundler missing in check for " + element.Item.GetType().ToString());
            return element;
        }

        public ISyncItemAdmin Sync(ISyncItemAdmin element)
        {
            return Iterate(element, DoSync);
        }

        public ISyncItemAdmin Check(ISyncItemAdmin element)
        {
            return Iterate(element, DoCheck);
        }

        /// <summary>
        /// Pre-order walk: dofunc runs on a node before any of its children, and a child's
        /// SyncParent is assigned only after that child's whole subtree is done. A null element
        /// returns null. Otherwise the node returned by dofunc is returned, which lets callers
        /// chain the SyncParent assignment.
        /// </summary>
        private ISyncItemAdmin Iterate(ISyncItemAdmin element, Func<ISyncItemAdmin, ISyncItemAdmin> dofunc)
        {   if (element == null)
                return null;

            element = dofunc(element);
            PropertyInfo[] properties = element.Item.GetType().GetProperties();
            // Value-typed properties (int, bool, enums, structs) fail the IsInterface/IsClass test
            // and are skipped. String properties and any property marked SyncParentIgnore are
            // skipped too, along with everything beneath them.
            foreach (PropertyInfo pi in properties)
            {   
                // skip atomic classes
            	if (! (pi.PropertyType.IsInterface || pi.PropertyType.IsClass))
                    continue;
                
                // skip explicit classes
            	if (pi.PropertyType == typeof(string))
            		continue;
                
                // exclude if stated
            	object[] ignore = pi.GetCustomAttributes(typeof(SyncParentIgnore), false);
            	if ((ignore != null) && (ignore.Length > 0))
            		continue;
                
                // Handling IEnumerables
                if (typeof(IEnumerable).IsAssignableFrom(pi.PropertyType))
                {   var enumerable = (IEnumerable)pi.GetValue(element.Item, null);
                    // Arrays implement IList and are walked like lists, and a null collection is
                    // skipped. Any other non-null enumerable that is neither IDictionary nor
                    // IList, such as a HashSet, throws NotSupportedException.
                    if (enumerable != null)
                    {   if (enumerable is IDictionary)
                        {   var enumerator = enumerable.GetEnumerator() as IDictionaryEnumerator;
                            // An ISyncItemAdmin key throws. The first value that is not
                            // ISyncItemAdmin, a null value included, ends the scan. For example,
                            // values A (sync item), B (plain), C (sync item) in that order visit
                            // only A.
                            while (enumerator.MoveNext())
                            {   if (enumerator.Key is ISyncItemAdmin)
                                    throw new NotSupportedException("Dictionary Keys for Proxy not supported");
                                if (! (enumerator.Value is ISyncItemAdmin))
                                    break;
                                Trace(TraceLevels.Verbose, pi.Name + " : " + enumerator.Value.GetType().ToString());
                                Iterate(enumerator.Value as ISyncItemAdmin, dofunc).SyncParent = element.Item;
                            }
                        }
                        else
                        if (enumerable is IList)
                        {   var enumerator = enumerable.GetEnumerator();
                            // Unlike the dictionary case, list elements that are null or not sync
                            // items are skipped one by one, and the rest are still visited.
                            while (enumerator.MoveNext())
                                if (enumerator.Current is ISyncItemAdmin)
                                {
                                    Trace(TraceLevels.Verbose, pi.Name + " : " + enumerator.Current.GetType().ToString());
                                    Iterate(enumerator.Current as ISyncItemAdmin, dofunc).SyncParent = element.Item;
                                }
                        }
                        else
                            throw new NotSupportedException("Unsuppoerted enumeration proxy type: " + enumerable.GetType()?.ToString());
                    }
                }
                else // local class member, which is an interface
                {   object subElement = pi.GetValue(element.Item, null);
                    // Followed only when the declared property type is an interface; a sync item
                    // held in a property declared as a concrete class is not visited.
                    if ((subElement != null) && (subElement is ISyncItemAdmin) && pi.PropertyType.IsInterface)
                    {   Trace(TraceLevels.Verbose, pi.Name + " : " + pi.PropertyType.ToString());
                        Iterate(subElement as ISyncItemAdmin, dofunc).SyncParent = element.Item;
                    }
                }
            }
            return element;
        }
    }
}
