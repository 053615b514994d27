/*
 * Contract for checking printer types, media, calibration sets, standards and spot sets, and for
 * adjusting them where the method name includes Update. Each Check method returns an
 * IQuarorioResult. The bool and string members answer by Guid.
 */
using System;
using System.Collections.Generic;
using QUARORIO.CP.Printer;
using QUARORIO.CP.CaliContainers;
using QUARORIO.CP.Standard;
using QUARORIO.CP.SpotColors;
using QUARORIO.CPTypes.System;
using QUARORIO.Interfaces.QuarorioResult;
using QUARORIO.CPTypes.PaperSettings;

namespace QUARORIO.ExportImport.Interfaces
{
    public interface IRemovedEntitiesHandler
    {
        IQuarorioResult CheckPrinterType(Guid printerTypeId, string printerName);
        /// <summary>
        /// Receives paper types, paper bundles and printer-type paper assignments together in a
        /// single call.
        /// </summary>
        IQuarorioResult CheckAndUpdateMedia(List<PaperTypeClass> paperTypes, List<Paper> paperBundles, List<PrinterTypePaperAssignment> paperAssignments);
        IQuarorioResult CheckAndUpdateCalibrationSet(CaliContainer calibrationSet);        
        /// <summary>
        /// Standards and spot sets are checked against a caller-supplied ICaliContainerPool.
        /// </summary>
        IQuarorioResult CheckAndUpdateStandard(ICaliContainerPool caliContainerPool, Standard standard);
        IQuarorioResult CheckAndUpdateSpotSet(ICaliContainerPool caliContainerPool, SpotColor spotSet);
        bool PrinterTypeIsUnsupported(Guid printerTypeId);
        bool CalibrationSetIsUnsupported(Guid calibrationSetId);
        string GetUnsupportedPrinterTypeName(Guid printerTypeId);
    }
}
