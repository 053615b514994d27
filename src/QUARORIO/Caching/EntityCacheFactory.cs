using QUARORIO.Db;
using QUARORIO.Db.EntityCache;
using QUARORIO.Db.Utilities;
using BasicTools.Interfaces;
using System.Runtime.InteropServices;
using QUARORIO.CPTypes.PaperSettings;
using QUARORIO.CPTypes.Printer;
using QUARORIO.CP.SpotColors;
using QUARORIO.CPTypes.System;
using QUARORIO.Nesting;

namespace QUARORIO.Caching
{
  /// <summary>
  /// Provides creation services for all EntityCaches. The classes have been named WorkflowCache, FrameCache, etc.
  /// Otherwise it would be confusing that the instance would be named EntityCache after calling 
  ///   .Create(...) on the factory class EntityCacheFactory.
  /// 
  /// Be careful:
  ///   1. The first inovcation of those methods only ensures the existence and correct operation of the database triggers.
  ///      It has to be called only once in a timeout interval of 15 minutes. Otherwise a better performance is not
  ///      guaranteed.
  ///      
  ///      ATTENTION:
  ///        The CreateXXXCache methods are NOT THREAD-SAFE for the first call per application.
  ///        Don't create a second instance while the first call has not returned.
  ///        
  ///   2. The invalidation of entries in EntityCaches happens only after committing the
  ///        currently established transaction on your DbCommon Instance.
  ///          The performance will degenerate, i.e. database queries are issued to load the entries, if a method
  ///        creates several Cache instances using CreateXXXCache and you'd like to retrieve items from several types of
  ///        EntityCaches and you don't call Selector/Modifier.DbTransCommit() in-between.
  ///  
  /// </summary>
  [ComVisible(false)]
  public class EntityCacheFactory
  {
    /// <summary>
    /// No trigger validation is done here; the remark about the first call in the class comment
    /// does not apply to this method.
    /// </summary>
    public static IWorkflowCache CreateWorkflowCacheWithoutValidation(IDbCommon db)
    {
      return global::QUARORIO.Db.Utilities.WorkflowCache.Create(db);
    }

    public static IFrameCache CreateFrameCache(IDbGUI db, QUARORIO.Caching.Interfaces.IJobTreeAccessor jobTreeAccessor)
    {
      return global::QUARORIO.Db.EntityCache.FrameCache.Create(db, jobTreeAccessor);
    }

    public static IEntityCache<INestingTemplate> CreateNestingTemplateCache(IDbNestingTemplate db)
    {
      // The as-cast gives null if db is not a DbNestingTemplate, and that null is passed straight
      // to NestingTemplateCache.Create.
      return NestingTemplateCache.Create(db as DbNestingTemplate);
    }

    public static IEntityCache<PaperSizeSettings> CreatePaperSizeSettingsCache(IDbGUI dbGUI)
    {
      return PaperSizeSettingsCache.Create(dbGUI);
    }

    public static IEntityCache<PrinterTypeSettings> CreatePrinterTypeSettingsCache(IDbGUI dbGUI)
    {
      return PrinterTypeSettingsCache.Create(dbGUI);
    }

    public static IEntityCache<SpotColor> CreateSpotColorCache(IDbCommon db, ICaliContainerPool caliContainerPool)
    {
      return SpotColorCache.Create(db, caliContainerPool);
    }
    
  }
}
