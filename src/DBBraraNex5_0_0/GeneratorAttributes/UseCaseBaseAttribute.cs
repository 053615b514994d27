/*
 * Abstract base for attributes keyed by a use-case name. The constructor sets the name, and
 * afterwards only subclasses can replace it.
 */
using System;

namespace DBBraraNex5_0_0.GeneratorAttributes
{
    public abstract class UseCaseBaseAttribute : Attribute
    {
        private string _useCaseName;
        public string UseCaseName
        {
            get { return _useCaseName; }
            protected set { _useCaseName = value; }
        }
        public UseCaseBaseAttribute(string useCaseName)
        {
            _useCaseName = useCaseName;
        }
    }
}
