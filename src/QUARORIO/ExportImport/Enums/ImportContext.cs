/*
 * Names the restore or upgrade source of an import, with display text in Description attributes.
 */
using System.ComponentModel;

namespace QUARORIO.ExportImport.Enums
{
    public enum ImportContext
    {
        [Description("Product restore")]
        Full,
        [Description("Upgrade from Color Profiler 5.2.0")]
        Version522,
        [Description("Upgrade from Color Profiler 5.2.3")]
        Version523
    }
}
