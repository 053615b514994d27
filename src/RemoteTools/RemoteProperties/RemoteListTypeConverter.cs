/*
 * Turns a remote property that has a value list into a drop-down in a property grid.
 * GetStandardValues offers the RemoteListItem entries, ConvertTo maps a stored key to its display
 * name, and ConvertFrom maps the chosen display name back to its key. Every override defers to the
 * base TypeConverter when no descriptor context is given or IsPropertyValidList fails. The list is
 * read from the property on each call, so it reflects the property's current values.
 */
using System;
using System.Collections;
using System.ComponentModel;
using System.Globalization;

namespace RemoteTools.RemoteProperties
{
    public class RemoteListTypeConverter : TypeConverter
    {
        #region Construction

        public RemoteListTypeConverter(IRemoteProperty property)
        {
            _property = property;
        }

        #endregion Construction

        #region TypeConverter

        public override StandardValuesCollection GetStandardValues(ITypeDescriptorContext context)
        {
            if (context == null)
            {
                return base.GetStandardValues(context);
            }
            if (!IsPropertyValidList())
            {
                return base.GetStandardValues(context);
            }
            IList values = new ArrayList();
            // Items are added as RemoteListItem objects; the grid shows them through ToString,
            // which returns the display name.
            foreach (RemoteListItem listItem in _property.Values)
            {
                values.Add(listItem);
            }
            return new StandardValuesCollection(values);
        }

        public override bool GetStandardValuesSupported(ITypeDescriptorContext context)
        {
            if (context == null)
            {
                return base.GetStandardValuesSupported(context);
            }
            // Standard values are offered only with a context and a valid list; otherwise the base
            // answer is used.
            return IsPropertyValidList() || base.GetStandardValuesSupported(context);
        }

        public override bool CanConvertFrom(ITypeDescriptorContext context, Type sourceType)
        {
            if ((context == null) || !sourceType.Equals(typeof(string)))
            {
                return base.CanConvertFrom(context, sourceType);
            }
            // Only string sources are claimed, matching the display-name lookup in ConvertFrom.
            return IsPropertyValidList() || base.CanConvertFrom(context, sourceType);
        }

        public override object ConvertFrom(ITypeDescriptorContext context, CultureInfo culture, object value)
        {
            if ((context == null) || !(value is string))
            {
                return base.ConvertFrom(context, culture, value);
            }
            if (!IsPropertyValidList())
            {
                return base.ConvertFrom(context, culture, value);
            }
            string displayName = value as string;
            if (string.IsNullOrEmpty(displayName))
            {
                return base.ConvertFrom(context, culture, value);
            }
            // The first item whose DisplayName matches exactly (case-sensitive) wins. For example,
            // with items (1, "Low") and (2, "High"), "High" gives 2, while "high" matches nothing
            // and falls through to base conversion.
            foreach (RemoteListItem listItem in _property.Values)
            {
                if (listItem.DisplayName == displayName)
                {
                    return listItem.Key;
                }
            }
            return base.ConvertFrom(context, culture, value);
        }

        public override bool CanConvertTo(ITypeDescriptorContext context, Type destinationType)
        {
            if ((context == null) || !destinationType.Equals(typeof(string)))
            {
                return base.CanConvertTo(context, destinationType);
            }
            return IsPropertyValidList() || base.CanConvertTo(context, destinationType);
        }

        public override object ConvertTo(ITypeDescriptorContext context, CultureInfo culture,
                                         object value, Type destinationType)
        {
            if ((context == null) || (value == null) || !destinationType.Equals(typeof(string)))
            {
                return base.ConvertTo(context, culture, value, destinationType);
            }
            if (!IsPropertyValidList())
            {
                return base.ConvertTo(context, culture, value, destinationType);
            }
            // Keys are compared with Equals, so a boxed int key 2 matches a value of 2, but a long
            // value of 2 does not.
            foreach (RemoteListItem listItem in _property.Values)
            {
                if (listItem.Key.Equals(value))
                {
                    return listItem.DisplayName;
                }
            }
            // Unlike ConvertFrom, an unmatched key is not passed to the base; it is shown as its
            // own text, so a value of 3 with no item displays as "3".
            return value.ToString();
        }

        #endregion TypeConverter

        #region Helpers

        /// <summary>
        /// Only the first item is checked: it must be non-null, with a non-null key and a non-empty
        /// display name. Later items are not inspected. Values is read several times per call.
        /// </summary>
        private bool IsPropertyValidList()
        {
            if (_property == null)
            {
                return false;
            }
            if (_property.Values == null)
            {
                return false;
            }
            if (_property.Values.Count <= 0)
            {
                return false;
            }
            if (_property.Values[0] == null)
            {
                return false;
            }
            if (_property.Values[0].Key == null)
            {
                return false;
            }
            if (string.IsNullOrEmpty(_property.Values[0].DisplayName))
            {
                return false;
            }
            return true;
        }

        #endregion Helpers

        #region Members

        private IRemoteProperty _property;

        #endregion Members
    }
}
