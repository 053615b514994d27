using System;

namespace QUARORIO.PrnShared.Common
{
    /// <summary>
    /// Registers an installed-printer type with the DriverFactory: its printer type id, the model type
    /// it shares with its siblings and the driver extender ("Namespace.Class+Extender") the print
    /// service applies to it.
    /// </summary>
    [AttributeUsage(AttributeTargets.Class, AllowMultiple = false, Inherited = false)]
    public class InitializationAttribute : Attribute
    {
        public InitializationAttribute(string id, Type modelType, string extenderTypeName)
        {
            Id = new Guid(id);
            ModelType = modelType;
            ExtenderTypeName = extenderTypeName;
        }

        public Guid Id { get; private set; }

        public Type ModelType { get; private set; }

        public string ExtenderTypeName { get; private set; }
    }
}
