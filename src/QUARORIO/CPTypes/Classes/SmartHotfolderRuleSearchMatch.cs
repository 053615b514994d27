/*
 * Two enums describe how a name or tag is matched, one for proof files and one for images. Each
 * enum has a TypeConverter that maps between enum names and localized resource texts for display
 * in GUIs. ConvertFrom accepts either the enum name or the localized text and returns the enum
 * value, or null. ConvertTo always returns the localized text, or an empty string.
 * GetStandardValues supplies the localized texts offered as choices. The two converters share the
 * BeginsWith, EndsWith and Contains texts and differ in their fourth entry.
 */
using System;
using System.ComponentModel;
using System.Globalization;

using QUARORIO.CPTypes.Properties;

namespace QUARORIO.CPTypes.Classes
{
    #region Extension searh type "Proof"
    /// <summary>
    /// Provides a detailed list of the possible extension match in the Smart Hotfolder csv files
    /// </summary>
    [TypeConverter(typeof(SmartHotfolderRuleSearchMatchProofTypeConverter))]
    public enum SmartHotfolderRuleSearchMatchProof
    {
        /// <summary>
        /// These three and Equals each have a localized text in the converter below. StandardName
        /// does not.
        /// </summary>
        BeginsWith,
        EndsWith,
        Contains,

        /// <summary>
        /// Specify the exact name to be matched (no extension). Example: Image, Image_v1 , Image2 ...
        /// </summary>
        Equals,
        /// <summary>
        /// StandardName is absent from the standard values and from both conversions.
        /// ConvertFrom("StandardName") returns null, and ConvertTo of this value gives "".
        /// </summary>
        StandardName,
    }

    /// <summary>
    /// Get / Set the ProofSearchMatch value using the QMWeb value as argument
    /// </summary>
    public class SmartHotfolderRuleSearchMatchProofTypeConverter : TypeConverter
    {
        /// <summary>
        /// Only strings are accepted as a source. ConvertFrom still works on any object through
        /// ToString, so an enum value passed in directly is also recognized.
        /// </summary>
        public override bool CanConvertFrom(ITypeDescriptorContext context, Type sourceType)
        {
            if (sourceType == typeof(string))
                return true;

            return false;
        }

        /// <summary>
        /// Returning true makes the offered list exclusive, so a property grid limits input to
        /// these texts instead of allowing free text.
        /// </summary>
        public override bool GetStandardValuesExclusive(ITypeDescriptorContext context)
        {
            return true;
        }

        public override bool GetStandardValuesSupported(ITypeDescriptorContext context)
        {
            return true;
        }

        /// <summary>
        /// The choices are localized strings, not enum values. A chosen text is turned back into
        /// the enum by ConvertFrom.
        /// </summary>
        public override StandardValuesCollection GetStandardValues(ITypeDescriptorContext context)
        {
            return new StandardValuesCollection(new[] 
            {
                Resources.SmartHotfolder_SearchMatch_BeginsWith,
                Resources.SmartHotfolder_SearchMatch_EndsWith,
                Resources.SmartHotfolder_SearchMatch_Contains,
                Resources.SmartHotfolder_SearchMatch_Equals
            });
        }

        /// <summary>
        /// Matching is exact and case-sensitive. For example, "Contains" or the localized Contains
        /// text both give Contains. Anything else, including a differently cased name, yields null
        /// rather than an exception, so callers must check for null before unboxing.
        /// </summary>
        public override object ConvertFrom(ITypeDescriptorContext context, CultureInfo culture, object value)
        {
            if (value == null)
                return null;

            string parseString = value.ToString();

            if (parseString.Equals("BeginsWith") || parseString.Equals(Resources.SmartHotfolder_SearchMatch_BeginsWith))
                return SmartHotfolderRuleSearchMatchProof.BeginsWith;

            if (parseString.Equals("EndsWith") || parseString.Equals(Resources.SmartHotfolder_SearchMatch_EndsWith))
                return SmartHotfolderRuleSearchMatchProof.EndsWith;

            if (parseString.Equals("Contains") || parseString.Equals(Resources.SmartHotfolder_SearchMatch_Contains))
                return SmartHotfolderRuleSearchMatchProof.Contains;

            if (parseString.Equals("Equals") || parseString.Equals(Resources.SmartHotfolder_SearchMatch_Equals))
                return SmartHotfolderRuleSearchMatchProof.Equals;

            return null;
        }

        /// <summary>
        /// destinationType is ignored and the result is always a string. For example, EndsWith or
        /// its localized text gives the localized EndsWith text. Null or an unrecognized value
        /// gives "".
        /// </summary>
        public override object ConvertTo(ITypeDescriptorContext context, CultureInfo culture, object value, Type destinationType)
        {
            if (value == null)
                return "";

            string parseString = value.ToString();

            if (parseString.Equals("BeginsWith") || parseString.Equals(Resources.SmartHotfolder_SearchMatch_BeginsWith))
                return Resources.SmartHotfolder_SearchMatch_BeginsWith;

            if (parseString.Equals("EndsWith") || parseString.Equals(Resources.SmartHotfolder_SearchMatch_EndsWith))
                return Resources.SmartHotfolder_SearchMatch_EndsWith;

            if (parseString.Equals("Contains") || parseString.Equals(Resources.SmartHotfolder_SearchMatch_Contains))
                return Resources.SmartHotfolder_SearchMatch_Contains;

            if (parseString.Equals("Equals") || parseString.Equals(Resources.SmartHotfolder_SearchMatch_Equals))
                return Resources.SmartHotfolder_SearchMatch_Equals;

            return "";
        }
    }

    #endregion

    #region Extension searh type "Image"

    /// <summary>
    /// Provides a detailed list of the possible extension match in the Smart Hotfolder csv files
    /// </summary>
    [TypeConverter(typeof(SmartHotfolderRuleSearchMatchImageTypeConverter))]
    public enum SmartHotfolderRuleSearchMatchImage
    {
        /// <summary>
        /// File name contains the setup tag in front.  Example: Image_v1
        /// </summary>
        BeginsWith,
        /// <summary>
        /// File name contains the setup tag in back.  Example: 02_Img
        /// </summary>
        EndsWith,
        /// <summary>
        /// File name contains the setup tag before the character , and after the character _ .  Example: Image_v1_  , Label_Img123_
        /// </summary>
        Contains,
        /// <summary>
        /// All files in the folder will contain this setup tag.  The Files folder will become Image_v1 folder.
        /// </summary>
        InFolder,
        /// <summary>
        /// Checksum, like StandardName above, has no entry in this enum's converter. It converts
        /// from text to null and to text as an empty string.
        /// </summary>
        Checksum,
    }
    /// <summary>
    /// Get / Set the ImageSearchMatch value using the QMWeb value as argument
    /// </summary>
    public class SmartHotfolderRuleSearchMatchImageTypeConverter : TypeConverter
    {
        public override bool CanConvertFrom(ITypeDescriptorContext context, Type sourceType)
        {
            if (sourceType == typeof(string))
                return true;
            return false;
        }

        public override bool GetStandardValuesExclusive(ITypeDescriptorContext context)
        {
            return true;
        }

        public override bool GetStandardValuesSupported(ITypeDescriptorContext context)
        {
            return true;
        }

        /// <summary>
        /// The first three texts are the same ones the proof converter offers. The fourth is the
        /// Folder text, which stands for InFolder.
        /// </summary>
        public override StandardValuesCollection GetStandardValues(ITypeDescriptorContext context)
        {
            return new StandardValuesCollection(new[] 
            {
                Resources.SmartHotfolder_SearchMatch_BeginsWith,
                Resources.SmartHotfolder_SearchMatch_EndsWith,
                Resources.SmartHotfolder_SearchMatch_Contains,
                Resources.SmartHotfolder_SearchMatch_Folder
            });
        }

        /// <summary>
        /// InFolder is accepted by its enum name or by the Folder resource text. The text "Folder"
        /// alone is not an enum name and matches only if it equals the localized resource.
        /// </summary>
        public override object ConvertFrom(ITypeDescriptorContext context, CultureInfo culture, object value)
        {
            if (value == null)
                return null;

            string parseString = value.ToString();

            if (parseString.Equals("BeginsWith") || parseString.Equals(Resources.SmartHotfolder_SearchMatch_BeginsWith))
                return SmartHotfolderRuleSearchMatchImage.BeginsWith;

            if (parseString.Equals("EndsWith") || parseString.Equals(Resources.SmartHotfolder_SearchMatch_EndsWith))
                return SmartHotfolderRuleSearchMatchImage.EndsWith;

            if (parseString.Equals("Contains") || parseString.Equals(Resources.SmartHotfolder_SearchMatch_Contains))
                return SmartHotfolderRuleSearchMatchImage.Contains;

            if (parseString.Equals("InFolder") || parseString.Equals(Resources.SmartHotfolder_SearchMatch_Folder))
                return SmartHotfolderRuleSearchMatchImage.InFolder;

            return null;
        }

        /// <summary>
        /// The result is string.Empty for null. InFolder, given as the enum value or its name, is
        /// shown with the Folder resource text. Checksum and any other unknown value fall through
        /// to string.Empty.
        /// </summary>
        public override object ConvertTo(ITypeDescriptorContext context, CultureInfo culture, object value, Type destinationType)
        {
            if (value == null)
                return string.Empty;

            string parseString = value.ToString();

            if (parseString.Equals("BeginsWith") || parseString.Equals(Resources.SmartHotfolder_SearchMatch_BeginsWith))
                return Resources.SmartHotfolder_SearchMatch_BeginsWith;

            if (parseString.Equals("EndsWith") || parseString.Equals(Resources.SmartHotfolder_SearchMatch_EndsWith))
                return Resources.SmartHotfolder_SearchMatch_EndsWith;

            if (parseString.Equals("Contains") || parseString.Equals(Resources.SmartHotfolder_SearchMatch_Contains))
                return Resources.SmartHotfolder_SearchMatch_Contains;

            if (parseString.Equals("InFolder") || parseString.Equals(Resources.SmartHotfolder_SearchMatch_Folder))
                return Resources.SmartHotfolder_SearchMatch_Folder;

            return string.Empty;
        }
    }
    #endregion
}
