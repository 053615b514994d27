/*
 * Drives the grid's drop-down, text conversion and row expansion from the QUARORIOProperty behind
 * a row. Each override walks the same chain: context, its PropertyDescriptor, the
 * QUARORIOPropertyDescriptor cast, its Property, and then the source list or Children. The first
 * missing link falls back to the base TypeConverter. The source list from GetSource maps display
 * text to ItemValue in ConvertFrom through FindText, and a value back to item text in ConvertTo
 * through Find. A non-null Children collection makes the row expandable.
 */
using System;
using System.ComponentModel;
using System.Globalization;

namespace QUARORIO.Tools.Attributes
{
    /// <summary>
    /// Supplies the drop-down list, text conversion and child rows for QUARORIOPropertyDescriptor
    /// rows from the property's source list. Other descriptors fall back to the default
    /// TypeConverter behaviour.
    /// </summary>
    public class QUARORIOTypeConverter : TypeConverter
    {
        public QUARORIOTypeConverter()
        {
        }

        /// <summary>
        /// Always returns a collection, even an empty one, because the grid enumerates the result.
        /// </summary>
        public override StandardValuesCollection GetStandardValues(ITypeDescriptorContext context)
        {
            // This empty collection is the result for every fallback case below.
            QUARORIOPropertyItemCollection itemList = new QUARORIOPropertyItemCollection();

            if (context == null)
            {
                return new StandardValuesCollection(itemList);
            }

            if (context.PropertyDescriptor == null)
            {
                return new StandardValuesCollection(itemList);
            }

            if (!(context.PropertyDescriptor is QUARORIOPropertyDescriptor))
            {
                return new StandardValuesCollection(itemList);
            }

            QUARORIOPropertyDescriptor desc = (QUARORIOPropertyDescriptor)context.PropertyDescriptor;
            QUARORIOProperty tempProperty = desc.Property;

            if (tempProperty == null)
            {
                return new StandardValuesCollection(itemList);
            }

            // GetSource is called again on each grid call, since nothing is cached here.
            QUARORIOPropertyItemCollection items = tempProperty.GetSource();

            if (items == null)
            {
                return new StandardValuesCollection(itemList);
            }

            return new StandardValuesCollection(items);
        }

        /// <summary>
        /// A drop-down is offered only when the source list has at least one item.
        /// </summary>
        public override bool GetStandardValuesSupported(ITypeDescriptorContext context)
        {
            if (context == null)
            {
                return false;
            }

            if (context.PropertyDescriptor == null)
            {
                return false;
            }

            if (!(context.PropertyDescriptor is QUARORIOPropertyDescriptor))
            {
                return false;
            }

            QUARORIOPropertyDescriptor ret = (QUARORIOPropertyDescriptor)context.PropertyDescriptor;
            QUARORIOProperty tempProperty = ret.Property;

            if (tempProperty == null)
            {
                return false;
            }

            // GetStandardValuesExclusive is not overridden, so the base returns false and the user
            // may type text that is not in the list. ConvertFrom turns such text into null.
            QUARORIOPropertyItemCollection itemList = tempProperty.GetSource();

            if (itemList == null)
            {
                return false;
            }

            // An empty list turns the drop-down off, even though GetStandardValues would still
            // return it.
            if (itemList.Count <= 0)
            {
                return false;
            }

            return true;
        }

        public override bool CanConvertFrom(ITypeDescriptorContext context, Type sourceType)
        {
            // Strings are accepted only when a context is given, because the lookup needs the
            // descriptor.
            return context == null || !sourceType.Equals(typeof(string)) ? base.CanConvertFrom(context, sourceType) : true;
        }

        public override object ConvertFrom(ITypeDescriptorContext context, CultureInfo culture, object value)
        {
            // Only string input from a known descriptor is looked up in the source list.
            if (context == null || !(value is string))
            {
                return base.ConvertFrom(context, culture, value);
            }

            if (context.PropertyDescriptor == null)
            {
                return base.ConvertFrom(context, culture, value);
            }

            if (!(context.PropertyDescriptor is QUARORIOPropertyDescriptor))
            {
                return base.ConvertFrom(context, culture, value);
            }

            QUARORIOPropertyDescriptor desc = (QUARORIOPropertyDescriptor)context.PropertyDescriptor;
            QUARORIOProperty tempProperty = desc.Property;

            if (tempProperty == null)
            {
                return base.ConvertFrom(context, culture, value);
            }

            QUARORIOPropertyItemCollection items = tempProperty.GetSource();

            if (items == null)
            {
                return base.ConvertFrom(context, culture, value);
            }

            // Text that is not in the source list converts to null instead of falling back to the
            // base converter.
            int index = items.FindText((string)value);
            if (index < 0)
            {
                return null;
            }

            // Returns the item's ItemValue, not the item itself. So typing an item's text stores
            // its value, and ConvertTo maps that value back to the item's text.
            return items[index].ItemValue;
        }

        public override object ConvertTo(ITypeDescriptorContext context, CultureInfo culture, object value, Type destinationType)
        {
            if (value == null)
            {
                return base.ConvertTo(context, culture, value, destinationType);
            }

            // A list item is shown by its display name before any context checks, so it displays
            // even without a descriptor.
            if (value is QUARORIOPropertyItem)
            {
                return ((QUARORIOPropertyItem)value).DisplayName;
            }

            // Conversions to types other than string use the base converter.
            if (context == null || !destinationType.Equals(typeof(string)))
            {
                return base.ConvertTo(context, culture, value, destinationType);
            }

            if (context.PropertyDescriptor == null)
            {
                return base.ConvertTo(context, culture, value, destinationType);
            }

            if (!(context.PropertyDescriptor is QUARORIOPropertyDescriptor))
            {
                return base.ConvertTo(context, culture, value, destinationType);
            }

            QUARORIOPropertyDescriptor desc = (QUARORIOPropertyDescriptor)context.PropertyDescriptor;
            QUARORIOProperty tempProperty = desc.Property;

            if (tempProperty == null)
            {
                return base.ConvertTo(context, culture, value, destinationType);
            }

            QUARORIOPropertyItemCollection items = tempProperty.GetSource();

            if (items == null)
            {
                return base.ConvertTo(context, culture, value, destinationType);
            }

            // A value that is not in the list falls back to the base converter.
            int index = items.Find(value);
            if (index < 0)
            {
                return base.ConvertTo(context, culture, value, destinationType);
            }

            // Returns the matched item's ToString().
            return items[index].ToString();
        }

        /// <summary>
        /// Child rows come from the property's Children, which lets the grid expand a row.
        /// </summary>
        public override PropertyDescriptorCollection GetProperties(ITypeDescriptorContext context, object value, Attribute[] attributes)
        {
            // Expansion needs the same descriptor chain as the conversions.
            if (context == null)
            {
                return base.GetProperties(context, value, attributes);
            }

            if (context.PropertyDescriptor == null)
            {
                return base.GetProperties(context, value, attributes);
            }

            if (!(context.PropertyDescriptor is QUARORIOPropertyDescriptor))
            {
                return base.GetProperties(context, value, attributes);
            }

            QUARORIOPropertyDescriptor desc = (QUARORIOPropertyDescriptor)context.PropertyDescriptor;
            QUARORIOProperty tempProperty = desc.Property;

            if (tempProperty == null)
            {
                return base.GetProperties(context, value, attributes);
            }

            if (tempProperty.Children == null)
            {
                return base.GetProperties(context, value, attributes);
            }

            // Returns Children as they are, ignoring value and the attributes filter.
            return tempProperty.Children;
        }

        public override bool GetPropertiesSupported(ITypeDescriptorContext context)
        {
            if (context == null)
            {
                return base.GetPropertiesSupported(context);
            }

            if (context.PropertyDescriptor == null)
            {
                return base.GetPropertiesSupported(context);
            }

            if (!(context.PropertyDescriptor is QUARORIOPropertyDescriptor))
            {
                return base.GetPropertiesSupported(context);
            }

            QUARORIOPropertyDescriptor desc = (QUARORIOPropertyDescriptor)context.PropertyDescriptor;
            QUARORIOProperty tempProperty = desc.Property;

            if (tempProperty == null)
            {
                return base.GetPropertiesSupported(context);
            }

            if (tempProperty.Children == null)
            {
                return base.GetPropertiesSupported(context);
            }

            // Any non-null Children marks the row as expandable.
            return true;
        }
    }
}
