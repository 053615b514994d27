/*
 * Entity cache for nesting templates. It takes each template's XML from DbNestingTemplate.GetXml
 * by id, and leaves turning that XML into an INestingTemplate to the base EntityCache. Instances
 * come only from Create.
 */
using System;
using System.Runtime.InteropServices;
using BasicTools.Interfaces;
using Caching = QUARORIO.Caching;
using QUARORIO.Interfaces.QuarorioResult;
using QUARORIO.Nesting;

namespace QUARORIO.Db.EntityCache
{
    [ComVisible(false)]
    internal class NestingTemplateCache : Caching.EntityCache<INestingTemplate>
    {
        private readonly DbNestingTemplate _dbCommon;

        public static NestingTemplateCache Create(DbNestingTemplate db)
        {
            return new NestingTemplateCache(db);
        }

        private NestingTemplateCache(DbNestingTemplate db)
            : base()
        {
            _dbCommon = db;
        }

        protected override string GetEntityXml(Guid id)
        {
            return _dbCommon.GetXml(id);
        }
    }
}
