using System.Runtime.InteropServices;
using QUARORIO.CPTypes.Classes;
using QUARORIO.Caching.Interfaces;

namespace QUARORIO.CPTypes.Interfaces.ExportImport
{
    /// <summary>
    /// Hidden from COM, and unlike its siblings it does not extend IExportImportTask.
    /// </summary>
    [ComVisible(false)]
    public interface IExportImportLabelTemplate 
    {
        /// <summary>
        /// The entity for a label template
        /// </summary>
        LabelTemplateEntity LabelTemplateEntity { get; set; }
    }
}
