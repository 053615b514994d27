/*
 * A cache item for a strip that can return an image preview for a given strip type id.
 */
using System;
using QUARORIO.Cache.Interface;

namespace QUARORIO.Caching.Interfaces
{
    public interface ICachedStrip : ICacheItem
    {
        IPreview GetImagePreview(Guid stripTypeID);
    }

}
