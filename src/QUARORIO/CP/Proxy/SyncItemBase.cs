/*
 * Provides the base for items whose calls are intercepted and whose changes are reported to a
 * bundler. Because the class is a ContextBoundObject tagged with Sync, instances are activated in
 * a context that holds a SyncProperty, and their calls pass through that property's ProxySync
 * sink. Each instance owns a SyncControlRecord created in its constructor. Locking, the
 * proxy-ignore flag and the parent link are all delegated to that record. FireChange passes a
 * ProxyArgs to the bundler, if one is set.
 */
using System;
using System.Runtime.Remoting.Contexts;
using QUARORIO.Caching.Controllers;
using System.Diagnostics;
using QUARORIO.CP.Validation.Interfaces;
using System.Xml.Serialization;
using QUARORIO.BasicTools.Caches;
using QUARORIO.Caching;
using QUARORIO.CP.Validation;
using QUARORIO.Caching.Interfaces;

namespace QUARORIO.CP.Proxy
{
    [Serializable]
    [Sync]
    public abstract class SyncItemBase : ContextBoundObject, ISyncItemAdmin, ISyncItem
    {
        /// <summary>
        /// Being NonSerialized, the bundler is null after deserialization, so FireChange sends
        /// nothing until Bundler is set again.
        /// </summary>
        [NonSerialized]
        IBundler _bundler;

        [NonSerialized]
        readonly SyncControlRecord _record;

        public SyncItemBase()
        {
            // The record is created with this instance passed in, and it exists for the object's
            // whole life, since the field is readonly.
            _record = new SyncControlRecord(this);
        }

        internal SyncControlRecord Record
        {
            get
            {
                return _record;
            }
        }

        [ProxyIgnore]
        public void SetIgnoreProxy(bool ignoreproxy)
        {
            // The flag is stored on the record, not on the item, so anything reading the record
            // sees it.
            _record.IgnoreProxy = ignoreproxy;
        }

        /// <summary>
        /// SyncPropertyAttribute(false) makes SyncPropertyAttribute.ShouldSynchronize return false
        /// for this property.
        /// </summary>
        [XmlIgnore]
        [SyncPropertyAttribute(false)]
        public IBundler Bundler
        {
            get
            {
                return _bundler;
            }
            set
            {
                _bundler = value;
            }
        }

        /// <summary>
        /// ThreadSafe makes ThreadSafeAttribute.IsThreadSafe return true for these overrides.
        /// </summary>
        [ThreadSafe]
        public override bool Equals(object obj)
        {
            return base.Equals(obj);
        }

        [ThreadSafe]
        public override int GetHashCode()
        {
            return base.GetHashCode();

        }

        #region ISyncItemAdmin
        [ProxyIgnore]
        public bool Lock(bool forWrite)
        {
            // The outcome is whatever the record's Lock reports for the requested read or write
            // mode.
            return _record.Lock(forWrite);
        }

        [ProxyIgnore]
        public bool Unlock(bool forWrite)
        {
            return _record.Unlock(forWrite);
        }

        [SyncPropertyAttribute(false), XmlIgnore]
        public SyncItemBase SyncParent
        {
            get
            {
                // Returns null when no parent record is linked; otherwise it returns the Owner of
                // the parent record.
                return (_record.ParentRecord != null ? _record.ParentRecord.Owner : null);
            }
            set
            {
                try
                {
                    // Assigning null clears the parent link; any other item links that item's
                    // record as the parent record.
                    SyncControlRecord srcr = (value != null ? value.Record : null);
                    _record.ParentRecord = srcr;
                }
                catch
                {
                    throw;
                }
            }
        }
        #endregion

        #region ISyncItem
        [SyncParentIgnore, XmlIgnore]
        public SyncItemBase Item
        {
            get
            {
                // Returns the instance itself; SyncParentIgnore is set on this property.
                return this;
            }
        }

        public void FireChange(ProxyArgs e)
        {
            // With no bundler set, the change notification is dropped without any signal to the
            // caller.
            if (_bundler != null)
            {
                try
                {
                    _bundler.ParameterChange(this, e);
                }
                catch (Exception)
                {
                    // Exceptions from ParameterChange are only traced, so FireChange never throws
                    // on a bundler failure.
                    Trace.WriteLine("Proxy change exception");
                }
            }
        }
        #endregion
    }

    /// <summary>
    /// Can be applied to properties, is inherited, and may be applied more than once.
    /// </summary>
    [AttributeUsage(AttributeTargets.Property, Inherited=true, AllowMultiple=true)]
    public class SyncParentIgnore : Attribute
    {
        public SyncParentIgnore()
        {
        }
    }

    /// <summary>
    /// Immutable payload passed to IBundler.ParameterChange by FireChange; all three fields are
    /// readonly and set once in the constructor.
    /// </summary>
    public class ProxyArgs : EventArgs
    {
        public readonly object ValidationRoot;
        public readonly QUARORIO.CP.Validation.UpdateGroup Group;
        public readonly int LatencyPeriod;

        public ProxyArgs(object validationRoot, QUARORIO.CP.Validation.UpdateGroup group, int latencyPeriod)
        {
            if (validationRoot == null)
            {
                // A null validationRoot is rejected with NullReferenceException, so ValidationRoot
                // is never null after construction.
                throw new NullReferenceException();
            }
            ValidationRoot = validationRoot;
            Group = group;
            LatencyPeriod = latencyPeriod;
        }
    }
}
