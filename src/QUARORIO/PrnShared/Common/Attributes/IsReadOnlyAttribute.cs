using System;

namespace QUARORIO.PrnShared.Common.Attributes
{
    /// <summary>
    /// Marks a printer setting that is shown but not edited in the property grid.
    /// </summary>
    [AttributeUsage(AttributeTargets.Property)]
    public class IsReadOnlyAttribute : Attribute
    {
    }
}
