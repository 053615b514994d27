/*
 * Looks up default entities for a region and printer type, returning Guid ids or, for standards,
 * names mapped to version lists.
 */
using System;
using System.Collections.Generic;

namespace QUARORIO.CPTypes.Interfaces.Controller.Dialogs
{
    public interface IDefaultEntitiesSelector
    {
       Guid GetDefaultPaperId(string region, Guid printerTypeId);
       /// <summary>
       /// Also needs a paper type id, a value of the kind GetDefaultPaperId returns.
       /// </summary>
       Guid GetDefaultCalibrationId(string region, Guid printerTypeId, Guid paperTypeId);
       IDictionary<String, IList<string>> GetDefaultStandardsAndVersions(string region, Guid printerTypeId);
    }
}
