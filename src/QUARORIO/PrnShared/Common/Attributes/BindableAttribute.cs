using System;

namespace QUARORIO.PrnShared.Common.Attributes
{
    /// <summary>
    /// Binds the visibility of a printer setting to a named switch (e.g. "Advanced.Epson.VacuumVisible").
    /// </summary>
    [AttributeUsage(AttributeTargets.Property)]
    public class BindableAttribute : Attribute
    {
        public BindableAttribute(string binding)
        {
            Binding = binding;
        }

        public string Binding { get; private set; }
    }
}
