using System.Xml.Serialization;

namespace QUARORIO.Tools.XML
{
	/// <summary>
	/// Interface that defines behaviour for <see cref="QUARORIO.Util.Interfaces.ISerializeEventProvider"/>,
	/// </summary>
	/// <remarks>
	/// It is recommended to use <see cref="QUARORIO.Util.Interfaces.ISerializeEventProvider"/>
	/// instead.
	/// </remarks>
    public interface IQuarorioSerializationObserver
    {
		/// <summary>
		/// Will be called before the object goes to be serialized.
		/// </summary>
        void BeforeSerialization();
		/// <summary>
		/// Will be called after the object is serialized.
		/// </summary>
        void AfterSerialization();
		/// <summary>
		/// This method will be called before the object takes the deserialization process.
		/// </summary>
		void BeforeDeserialization();
		/// <summary>
		/// This method will be called after the object is deserialized.
		/// </summary>
        void AfterDeserialization();
    }
}
