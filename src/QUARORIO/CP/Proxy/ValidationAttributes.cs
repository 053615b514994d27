/*
 * Declares attributes that carry validation and bundling settings as plain values. Only
 * BundlerLatencyPeriod has logic: it clamps its value. Interfaces, fields, methods and other
 * targets are tagged with these settings and read elsewhere through reflection.
 */
using System;

namespace QUARORIO.CP.Proxy
{
    /// <summary>
    /// Inherited and AllowMultiple, so one target can carry several use cases.
    /// </summary>
    [AttributeUsage(AttributeTargets.All, Inherited = true, AllowMultiple = true)]
    public class ValidationUseCase : Attribute
    {
        private UpdateUseCase _upUseCase;

        public UpdateUseCase UseCase
        {
            get
            {
                return _upUseCase;
            }
            set
            {
                _upUseCase = value;
            }
        }
    }

    /// <summary>
    /// Restricted to fields and not inherited by derived members.
    /// </summary>
    [AttributeUsage(AttributeTargets.Field, Inherited = false, AllowMultiple = true)]
    public class ValidationRootElement : Attribute
    {
        private bool _root;
        
        public bool Root
        {
            get
            {
                return _root;
            }
            set
            {
                _root = value;
            }
        }

        public ValidationRootElement(bool isRoot)
        {
            _root = isRoot;
        }
    }

    [AttributeUsage(AttributeTargets.All, Inherited = false, AllowMultiple = true)]
    public class BundlerLatencyPeriod : Attribute
    {
        private int _latencyTime;

        public int LatencyTime
        {
            get
            {
                return _latencyTime;
            }
            set
            {
                _latencyTime = value;

                // The value is clamped to the range 10 to 1000. For example, 5 becomes 10, 2500
                // becomes 1000, and 250 stays 250.
                if (_latencyTime < 10)
                {
                    _latencyTime = 10;
                }
                else if (_latencyTime > 1000)
                {
                    _latencyTime = 1000;
                }
            }
        }

        public BundlerLatencyPeriod(int latencyTime)
        {
            // The constructor assigns through the property, so its argument is clamped too.
            LatencyTime = latencyTime;
        }
    }

    /// <summary>
    /// Allowed only on interfaces.
    /// </summary>
    [AttributeUsage(AttributeTargets.Interface, Inherited = true)]
    public class ValidationBase : Attribute
    {
        private UpdateBase _upBase;

        public UpdateBase Base
        {
            get
            {
                return _upBase;
            }
            set
            {
                _upBase = value;
            }
        }
    }


#region MethodSolveProxyLock
    /// <summary>
    /// Methods tagged with this attribute will ignore the proxy lock state. This is useful
    /// if the method does not access any synchronized items.
    /// </summary>
    [AttributeUsage(AttributeTargets.Method, Inherited = true)]
    public class MethodSolveProxyLock : Attribute
    {
        private bool _ignore;

        public bool Ignore
        {
            get
            {
                return _ignore;
            }
            set
            {
                _ignore = value;
            }
        }

        /// <summary>
        /// Stores the flag given to the constructor; it can also be set later through Ignore.
        /// </summary>
        public MethodSolveProxyLock(bool ignore)
        {
            _ignore = ignore;
        }
    }
#endregion
}
