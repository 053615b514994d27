/*
 * Property marker that carries only a use-case name, stored by UseCaseBaseAttribute; it adds no
 * data.
 */
using System;

namespace DBBraraNex5_0_0.GeneratorAttributes
{
    [AttributeUsage(AttributeTargets.Property)]
    public class IgnoreColumn4UseCaseAttribute : UseCaseBaseAttribute
    {
        public IgnoreColumn4UseCaseAttribute(string useCaseName)
            : base(useCaseName)
        {
        }
    }
}
