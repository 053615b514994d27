/*
 * An attribute allowed only on properties; its constructor records the name of another property,
 * which is exposed read-only as BoundPropertyName.
 */
using System;
using System.Runtime.InteropServices;
using QUARORIO.Tools.Attributes;

namespace QUARORIO.Controls.PropertyControls
{
    [AttributeUsage(AttributeTargets.Property)]
    [GuidAttribute("02001503-C5ED-4473-9636-E080C78F9768")]
    public sealed class QUARORIODisplayCheckBoxAttribute : QUARORIOAttribute
    {
        private string _boundPropertyName;
        
        public string BoundPropertyName
        {
           get { return _boundPropertyName; }
        }

        /// <summary>
        /// The name is stored as given; nothing checks that it names a real property.
        /// </summary>
        public QUARORIODisplayCheckBoxAttribute(string boundPropertyName)
        {
            _boundPropertyName = boundPropertyName;
        }
    }
}
