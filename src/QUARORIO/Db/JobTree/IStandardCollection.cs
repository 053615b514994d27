/*
 * Saves and retrieves the standard ID linked to a standard detail ID.
 */
using System;
namespace QUARORIO.Db.JobTree
{
    internal interface IStandardCollection
    {
        void SaveStandard(Guid standardDetailId, Guid standardId); 
        System.Guid GetStandard(Guid standardDetailId); 
    }
}
