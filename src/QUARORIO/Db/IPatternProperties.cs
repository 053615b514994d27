/*
 * Looks up a property ID by its title and reports success through the return value.
 */
using System;

namespace QUARORIO.Db
{
    internal interface IPatternProperties
    {
        bool GetIdByTitle(string propertyTitle, out Guid propID);
    }
}
