using System;

namespace QUARORIO.Util.Interfaces
{
/// <summary>
/// Defines the behaviour of the classes that implement this interface.
/// </summary>
/// <remarks>
/// When an object will be serialized, it has to have a constructor with no
/// parameters and has to have the Serializable attribute set.
/// This could be done, because when you serialize something, it will call a
/// constructor with NO ARGUMENTS, and then sets the public fields of that
/// particular object. This does not have to work for all .NET implementations!!!
/// (like it doesn't work in Mono. Therefore the Serializable attribute has
/// to be applied to the class always.)
/// 
/// This is why the "BeforeDeserialization" event is not in this interface.
/// With this event on every call of the constructor there would be hardly to
/// determine if the creation of the object happened during serialization or
/// during a regular instantiation.
/// </remarks>
	public interface ISerializeEventProvider
	{
        /// <summary>
        /// Called when an object is beginning to serialize.
        /// </summary>
		void BeforeSerialization();
        /// <summary>
        /// Called when an object is completed with serialization.
        /// </summary>
		void AfterSerialization();	
        /// <summary>
        /// Called when an object is completed with deserialization.
        /// </summary>
        void AfterDeserialization();
	}
}
