/*
 * Base for validation attributes placed on properties. Create reads the attribute from a property
 * and stores the given system in a static field, and Validate wraps the subclass's DoValidate so
 * any exception counts as invalid.
 */
using System;
using System.Reflection;
using QUARORIO.CP.Proxy;
using QUARORIO.CPTypes;

namespace QUARORIO.CP.UIChecking
{
	/// <summary>
    /// This base class could be derived for creating valid algorithm for different controls.
	/// </summary>
		
	[AttributeUsageAttribute(AttributeTargets.Property, Inherited=false, AllowMultiple = false)]
	public abstract class ValidatorBaseAttribute : Attribute, QUARORIO.BasicTypes.Interfaces.IValidateObject
	{
		/// <summary>
		/// Static, so each Create call replaces it for every validator instance.
		/// </summary>
		protected static QUARORIO.CPTypes.System.ICPSystem _cpSystem;
        /// <summary>
        /// Subclasses append to this; it is never cleared here, so text builds up over repeated
        /// Validate calls on one instance.
        /// </summary>
        protected string UserMessage = string.Empty;
		
		
		protected ValidatorBaseAttribute()
		{		
		}

        protected abstract bool DoValidate(object item);

        public bool Validate(object item)
        {
            try
            {
                if (!DoValidate(item))
                {                                     
                    return false;
                }
                else
                {                    
                    return true;
                }                    
            }
            catch //if there's an exception the item is not valid
            {
                return false;
            }            
        }



        /// <summary>
        /// The system is stored before the lookup, so it is updated even when the property has no
        /// validator and null is returned; any exception also gives null.
        /// </summary>
        public static ValidatorBaseAttribute Create(PropertyInfo propInfo, QUARORIO.CPTypes.System.ICPSystem system)
		{
		    try
		    {
		        _cpSystem = system;
		        ValidatorBaseAttribute attr = (ValidatorBaseAttribute)Attribute.GetCustomAttribute(propInfo, typeof(ValidatorBaseAttribute));
		        return attr;
		    }
		    catch
		    {		
			    return null;
		    }		
		}
	}
}
