/*
 * Two TypeConverters link the filter and backing choices to their localized resource texts, and a
 * small data class describes a GUI control element. Each converter offers a fixed list of
 * localized strings as its only standard values. ConvertFrom accepts either the invariant keyword,
 * matched case-insensitively, or the exact localized text, and returns the matching member.
 * Unrecognized input gives null rather than throwing. ConvertTo maps a keyword or localized text
 * back to the localized text, ignores destinationType, and gives an empty string for anything
 * unknown. Because both directions use the same resources, every value offered in the list
 * converts back to its member.
 */
using System;
using System.Runtime.InteropServices;
using System.Globalization;
using System.ComponentModel;

using QUARORIO.CPTypes.Properties;

namespace QUARORIO.CPTypes.Types
{
       #region Filters

    /// <summary>
    /// Converter : This class can be used to convert between string and StandardProofControlFilter enumeration (type used in communication with the server).
    /// </summary>
    public class StandardProofControlFilterTypeConverter : TypeConverter
    {
        /// <summary>
        /// Only string sources are accepted, and the base class is not consulted, so every other
        /// source type is refused.
        /// </summary>
        public override bool CanConvertFrom(ITypeDescriptorContext context, global::System.Type sourceType)
        {
            if (sourceType == typeof(string))
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// Exclusive standard values mean a property editor shows a fixed drop-down and does not
        /// accept free text.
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
        /// The array order sets the order the choices appear in. These display texts are the same
        /// resource strings ConvertFrom compares against.
        /// </summary>
        public override TypeConverter.StandardValuesCollection GetStandardValues(ITypeDescriptorContext context)
        {
            return new TypeConverter.StandardValuesCollection(new string[]
                                                                  {
                                                                      Properties.Resources.Filter_NotDefined,
                                                                      Properties.Resources.Filter_NonUV,
                                                                      Properties.Resources.Filter_UVCut,
                                                                      Properties.Resources.Filter_M0,
                                                                      Properties.Resources.Filter_M1,
                                                                      Properties.Resources.Filter_M2
                                                                  });
        }

        /// <summary>
        /// Checks run top to bottom and the first match wins. For example "uvcut" matches the UVCut
        /// keyword case-insensitively. The localized text must match exactly, including case. Null
        /// or unmatched input returns null instead of throwing.
        /// </summary>
        public override object ConvertFrom(ITypeDescriptorContext context, CultureInfo culture, object value)
        {
            if (value == null)
                return null;
            var strValue = value.ToString();
            if (strValue.Equals("NotDefined", StringComparison.InvariantCultureIgnoreCase) ||
                strValue.Equals(Properties.Resources.Filter_NotDefined))
                return StandardProofControlFilter.NotDefined;
            if (strValue.Equals("NonUV", StringComparison.InvariantCultureIgnoreCase) ||
                strValue.Equals(Properties.Resources.Filter_NonUV))
                return StandardProofControlFilter.NonUV;
            if (strValue.Equals("UVCut", StringComparison.InvariantCultureIgnoreCase) ||
                strValue.Equals(Properties.Resources.Filter_UVCut))
                return StandardProofControlFilter.UVCut;
            if (strValue.Equals("M0", StringComparison.InvariantCultureIgnoreCase) ||
                strValue.Equals(Properties.Resources.Filter_M0))
                return StandardProofControlFilter.M0;
            if (strValue.Equals("M1", StringComparison.InvariantCultureIgnoreCase) ||
                strValue.Equals(Properties.Resources.Filter_M1))
                return StandardProofControlFilter.M1;
            if (strValue.Equals("M2", StringComparison.InvariantCultureIgnoreCase) ||
                strValue.Equals(Properties.Resources.Filter_M2))
                return StandardProofControlFilter.M2;

            return null;
        }

        /// <summary>
        /// The comparisons here are ordinal and case-sensitive, unlike ConvertFrom. For example an
        /// input whose text is "M1" returns Resources.Filter_M1, "m1" returns an empty string, and
        /// null returns "". The result is always a string, whatever destinationType asks for.
        /// </summary>
        public override object ConvertTo(ITypeDescriptorContext context,
                                         CultureInfo culture,
                                         object value,
                                         global::System.Type destinationType)
        {
            if (value == null)
                return "";
            var strFilter = value.ToString();
            if (strFilter.Equals("NotDefined") || strFilter.Equals(Properties.Resources.Filter_NotDefined))
                return Properties.Resources.Filter_NotDefined;
            // Resources here is the same Properties.Resources class, reached through the using
            // directive.
            if (strFilter.Equals("NonUV") || strFilter.Equals(Resources.Filter_NonUV))
                return Properties.Resources.Filter_NonUV;
            if (strFilter.Equals("UVCut") || strFilter.Equals(Properties.Resources.Filter_UVCut))
                return Properties.Resources.Filter_UVCut;
            if (strFilter.Equals("M0") || strFilter.Equals(Properties.Resources.Filter_M0))
                return Properties.Resources.Filter_M0;
            if (strFilter.Equals("M1") || strFilter.Equals(Properties.Resources.Filter_M1))
                return Properties.Resources.Filter_M1;
            if (strFilter.Equals("M2") || strFilter.Equals(Properties.Resources.Filter_M2))
                return Properties.Resources.Filter_M2;

            return string.Empty;
        }
    }
    #endregion

    #region Backing

    /// <summary>
    /// Converter : This class can be used to convert between string and StandardProofControlBacking enumeration (type used in communication with the server).
    /// </summary>
    public class StandardProofControlBackingTypeConverter : TypeConverter
    {
        /// <summary>
        /// Like the filter converter, this accepts only string sources.
        /// </summary>
        public override bool CanConvertFrom(ITypeDescriptorContext context, global::System.Type sourceType)
        {
            if (sourceType == typeof(string))
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// This makes the drop-down of backing texts a closed list.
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
        /// The three texts appear in the drop-down in this order.
        /// </summary>
        public override TypeConverter.StandardValuesCollection GetStandardValues(ITypeDescriptorContext context)
        {
            return
                new TypeConverter.StandardValuesCollection(new string[] { Properties.Resources.Backing_NotDefined, Properties.Resources.Backing_Black, Properties.Resources.Backing_White});
        }

        /// <summary>
        /// Keywords match case-insensitively and localized texts match exactly. For example "BLACK"
        /// gives Black. Anything else, or null, gives null.
        /// </summary>
        public override object ConvertFrom(ITypeDescriptorContext context, CultureInfo culture, object value)
        {
            if (value == null)
                return null;
            var strValue = value.ToString();
            if (strValue.Equals("NotDefined", StringComparison.InvariantCultureIgnoreCase) ||
                strValue.Equals(Properties.Resources.Backing_NotDefined))
                return StandardProofControlBacking.NotDefined;
            if (strValue.Equals("Black", StringComparison.InvariantCultureIgnoreCase) ||
                strValue.Equals(Properties.Resources.Backing_Black))
                return StandardProofControlBacking.Black;
            if (strValue.Equals("White", StringComparison.InvariantCultureIgnoreCase) ||
                strValue.Equals(Properties.Resources.Backing_White))
                return StandardProofControlBacking.White;            
            return null;
        }

        /// <summary>
        /// Keywords match case-sensitively here. For example "White" returns the localized white
        /// text, while "white" returns an empty string. Null also gives an empty string.
        /// </summary>
        public override object ConvertTo(ITypeDescriptorContext context,
                                         CultureInfo culture,
                                         object value,
                                         global::System.Type destinationType)
        {
            if (value == null)
                return string.Empty;
            var strBacking = value.ToString();
            if (strBacking.Equals("NotDefined") || strBacking.Equals(Properties.Resources.Backing_NotDefined))
                return Properties.Resources.Backing_NotDefined;
            if (strBacking.Equals("Black") || strBacking.Equals(Properties.Resources.Backing_Black))
                return Properties.Resources.Backing_Black;
            if (strBacking.Equals("White") || strBacking.Equals(Properties.Resources.Backing_White))
                return Properties.Resources.Backing_White;
            return string.Empty;
        }
    }
    #endregion

    #region GUI

    /// <summary>
    /// A plain data holder with public fields, each defaulting to an empty Guid or an empty string.
    /// </summary>
    [Guid("D7B8EB82-B2E4-4ef2-8874-708E26B07D9D")]
    public class GUIControlingElement
    {
        public Guid id = Guid.Empty;
        public Guid groupID = Guid.Empty;
        public string name = "";
        public string description = "";
        public string extraParams = "";

        public GUIControlingType type;

        /// <summary>
        /// Returning name means anything that shows this object through ToString displays its name.
        /// </summary>
        public override string ToString()
        {
            return name;
        }
    }

    #endregion


}
