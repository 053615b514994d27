/*
 * Holds color space settings in an XML-serializable class: a dimension type that starts as CMYK
 * and a profile string that starts empty, each exposed through a property with display and
 * serialization attributes. Also declares an exception type that has only a parameterless
 * constructor and adds no members of its own.
 */
using QUARORIO.Tools.Attributes;
using QUARORIO.CPTypes.Properties;
using QUARORIO.Tools.XML;

namespace QUARORIO.CP.Standard
{
	[QUARORIOXmlSerializable]
	public class ColorSpaceClass	
	{
		#region Contructors

		public ColorSpaceClass()
		{}
		#endregion
		
		#region Public Properties

		/// <summary>
		/// These initial values are what a new instance reports until a setter assigns something
		/// else.
		/// </summary>
		Dimension _dim = Dimension.CMYK;
		string _profile = string.Empty;

		[QUARORIODisplay("Type", "Basic", 
		    "Type of color space.", 
		    ResourceType = typeof(Resources), 
		    DisplayNameSearchValue = "Type",
			CategoryNameSearchValue = "Basic",
			DisplayDescriptionSearchValue="TypeOfColorSpace")]
		[QUARORIOEnumGroup("Basic")]
		[QUARORIOXmlSerializeProperty(NodeName = "Type")]
		public Dimension ColorSpaceType
		{
			get {return _dim;}
			// The setter stores any value as given, with no range or enum check.
			set 
			{_dim = value;
			}
		}
		

		[QUARORIODisplay("Profile", "Basic", 
		    "Characterization profile for the color space.", 
		    ResourceType = typeof(Resources), 
		    DisplayNameSearchValue = "Profile",
			CategoryNameSearchValue = "Basic",
			DisplayDescriptionSearchValue="CharacterizationProfileForColorSpace")]
		[QUARORIOEnumGroup("Basic")]
		[QUARORIOXmlSerializeProperty(NodeName = "Profile")]
		public string ColorSpaceProfile
		{
			get {return _profile;}
			// Any string is accepted here, including null, and the getter returns it unchanged.
			set 
			{_profile = value;
			}
		}
		#endregion
	}

	#region InvalidReferencedCaliContainerException

	public class InvalidReferencedCaliContainerException : System.ApplicationException 
	{
		public InvalidReferencedCaliContainerException()
		{}
	}
	#endregion
}
