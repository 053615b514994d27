namespace QUARORIO.CPTypes.Classes
{
    /// <summary>
    /// Converts SmartHotfolderRuleDetail.SearchType property of type SmartHotfolderRuleSearchType into a string and vice versa 
    /// </summary>
    public class SmartHotfolderRuleSearchTypeTypeConverter : global::System.ComponentModel.TypeConverter
    {
        /// <summary>
        /// Method indicating if the converter can convert from a specific type to another one
        /// </summary>
        /// <param name="context">Description of the context where the converter is used</param>
        /// <param name="sourceType">Source type</param>
        /// <returns>True if the conversion is allowed, false otherwise</returns>
        public override bool CanConvertFrom(global::System.ComponentModel.ITypeDescriptorContext context, global::System.Type sourceType)
        {
            // Only strings are accepted as input. For any other source type the component model is
            // told the conversion is not possible.
            if (sourceType == typeof(string))
                return true;

            return false;
        }

        /// <summary>
        /// Method indicating whether the <see cref="GetStandardValues"/> returns an exclusive list of standard values
        /// </summary>
        /// <param name="context">Description of the context where the converter is used</param>
        /// <returns>True if the list is exclusive, false otherwise</returns>
        public override bool GetStandardValuesExclusive(global::System.ComponentModel.ITypeDescriptorContext context)
        {
            // An exclusive list makes a property grid offer a drop-down limited to the two names
            // below, with no free text.
            return true;
        }

        /// <summary>
        /// Method indicating whether the converter supports standard values for the specified context
        /// </summary>
        /// <param name="context">Description of the context where the converter is used</param>
        /// <returns>True if it supports, false otherwise</returns>
        public override bool GetStandardValuesSupported(global::System.ComponentModel.ITypeDescriptorContext context)
        {
            return true;
        }

        /// <summary>
        /// Method which gets the defined values available for the converter.
        /// These values are specific per setting property but all values contain the possible values for the <see cref="SmartHotfolderRuleSearchType"/> enumeration:
        /// SearchProofStandard and SearchCustomProfile
        /// </summary>
        /// <param name="context">Description of the context where the converter is used</param>
        /// <returns>The collection of standard values</returns>
        public override StandardValuesCollection GetStandardValues(global::System.ComponentModel.ITypeDescriptorContext context)
        {
            // The names come from the enum's ToString, so they match what ConvertFrom and
            // ConvertTo accept. A new enum member has to be added here and in both of those
            // methods.
            return new StandardValuesCollection(new string[] {SmartHotfolderRuleSearchType.SearchProofStandard.ToString(),
                                                              SmartHotfolderRuleSearchType.SearchCustomProfile.ToString()});

        }

        /// <summary>
        /// Method which allows conversion of a specific object to a specific type
        /// </summary>
        /// <param name="context">Description of the context where the converter is used</param>
        /// <param name="culture">Culture related information</param>
        /// <param name="value">Instance of the object to be converted</param>
        /// <returns>The converted object</returns>
        public override object ConvertFrom(global::System.ComponentModel.ITypeDescriptorContext context, global::System.Globalization.CultureInfo culture, object value)
        {
            // A null value stays null and is not mapped to a default search type.
            if (value == null)
                return null;

            //Setting values are kept as strings so we need to cast it to get the value the user selected
            string stringValue = value.ToString();

            //SearchProofStandard
            if (stringValue.Equals("SearchProofStandard") || stringValue.Equals(SmartHotfolderRuleSearchType.SearchProofStandard.ToString()))
                return SmartHotfolderRuleSearchType.SearchProofStandard;
     
            //SearchCustomProfile
            if (stringValue.Equals("SearchCustomProfile") || stringValue.Equals(SmartHotfolderRuleSearchType.SearchCustomProfile.ToString()))
                return SmartHotfolderRuleSearchType.SearchCustomProfile;

            // Any other text yields null instead of throwing. That includes the same names in
            // different casing, because Equals is case-sensitive here.
            return null;
        }

        /// <summary>
        /// Method which allows conversion of a specific object to a string
        /// </summary>
        /// <param name="context">Description of the context where the converter is used</param>
        /// <param name="culture">Culture related information</param>
        /// <param name="value">Instance of the object to be converted</param>
        /// <param name="destinationType">Destination type to which we want to convert the objects</param>
        /// <returns>The converted object</returns>
        public override object ConvertTo(global::System.ComponentModel.ITypeDescriptorContext context, global::System.Globalization.CultureInfo culture, object value, global::System.Type destinationType)
        {
            // Null becomes an empty string, so the grid shows a blank cell.
            if (value == null)
                return "";

            //Setting values are kept as strings so we need to cast it to get the value the user selected
            string stringValue = value.ToString();

            //SearchProofStandard
            if (stringValue.Equals("SearchProofStandard") || stringValue.Equals(SmartHotfolderRuleSearchType.SearchProofStandard.ToString()))
                return SmartHotfolderRuleSearchType.SearchProofStandard.ToString();
      
            //SearchCustomProfile
            if (stringValue.Equals("SearchCustomProfile") || stringValue.Equals(SmartHotfolderRuleSearchType.SearchCustomProfile.ToString()))
                return SmartHotfolderRuleSearchType.SearchCustomProfile.ToString();

            // Unrecognised values also give an empty string. The result is always a string
            // whatever destinationType asks for.
            return "";
        }
    }
}
