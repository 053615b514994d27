/*
 * Property attribute pairing a use-case name with a string value; the constructor argument always
 * replaces the field's initial value, null included.
 */
using System;

namespace DBBraraNex5_0_0.GeneratorAttributes
{
    [AttributeUsage(AttributeTargets.Property)]
    public class UseValue4UseCaseAttribute : UseCaseBaseAttribute
    {
        private string _value = "";

        public UseValue4UseCaseAttribute(string useCaseName, string value)
            : base(useCaseName)
        {
            _value = value;
        }

        public string Value
        {
            get
            {
                return _value;
            }
        }
    }
}
