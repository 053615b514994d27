/*
 * Holds one file filter, a text plus a match type, stored as FilterText and FilterType XML
 * elements, and treats two filters as equal when both text and type match.
 */
using System;
using System.Runtime.InteropServices;
using System.Xml.Serialization;
using QUARORIO.Types;

namespace QUARORIO.CP.Workflow
{
    [Serializable]
    [ComVisible(false)]
    public class FileFilterElement : IFileFilterElement, IEquatable<IFileFilterElement>
    {
        #region Properties

            [XmlElement("FilterText")] 
            public string FilterText { get; set; }

            [XmlElement("FilterType")]
            public FileFilterType FilterType { get; set; }

        #endregion

        #region Constructors

            /// <summary>
            /// XmlSerializer needs this parameterless constructor to create the object before
            /// filling its properties.
            /// </summary>
            public FileFilterElement(){}
            /// <summary>
            /// A filter given only text defaults to a Contains match.
            /// </summary>
            public FileFilterElement(string text) : this(text, FileFilterType.Contains){}
            public FileFilterElement(string text, FileFilterType type)
            {
                FilterText = text;
                FilterType = type;
            }

        #endregion

        #region IEquatable

            public bool Equals(IFileFilterElement other)
            {
                // Text is compared case-sensitively, and two null texts count as equal.
                return other != null && string.Equals(other.FilterText, FilterText) && other.FilterType == FilterType;
            }

            public override bool Equals(object obj)
            {
                // Any object that is not an IFileFilterElement becomes null here and so compares
                // unequal.
                return Equals(obj as IFileFilterElement);
            }

            public override int GetHashCode()
            {
                // The hash uses only the text, so filters with equal text but different types
                // share a hash; a null text hashes to 0.
                return FilterText != null ? FilterText.GetHashCode() : 0;
            }

        #endregion
    }
}
