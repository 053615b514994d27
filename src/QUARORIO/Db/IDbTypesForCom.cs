using System; // for Guid
using QUARORIO.Db;


namespace QUARORIO
{
    namespace Db
    {        
        /// <summary>
        /// This interface contains  methods that dont use  DBEntities class System.Data.DataTable, IntPtr or System.Collections.ArrayList\n
        /// It is used in two cases\n
        /// - for the .NET RemotingSupport branch, because the order of overloaded methods should be changed when using COM Types\n
        /// - for the XmlRPC Support. We dont have a additional Branch here, so we have to note that we have to change the service if 
        /// the methods of this interface are changed
        /// </summary>        
        public interface IDbReadInfo
        {
            /// <summary>
            /// helpering insurance that all implement IDbReadInfo interface
            /// </summary>
            bool ReadDbInfo(string id, string key, out string value);
        }
        
        /// <summary>
        /// The nested namespace blocks make these types QUARORIO.Db, the same namespace as the
        /// interfaces in IDbInterface.cs.
        /// </summary>
        public interface IDbInfoDetails : IDbReadInfo
        {
            /// <summary>
            /// These are System.Version values, which compare field by field. So 1.10 is newer than
            /// 1.9, whereas a string comparison would give the opposite.
            /// </summary>
            System.Version DbVersion
            {
                get;
            }

            System.Version CpVersion
            {
                get;
            }

            System.Version DbWfSyncVersion
            {
                get;
            }

            /// <summary>
            /// Both properties return IDbInfoCache. Callers choose between them by name.
            /// </summary>
            QUARORIO.Caching.IDbInfoCache CreateNonCachingDbInfo
            {
                get;
            }

            QUARORIO.Caching.IDbInfoCache CreateDbInfoCache
            {
                get;
            }
        }

        public interface IDbPrinterAction
        {
            bool Set(Guid printerId, Guid ActionId, QUARORIO.CP.Printer.PrinterActionType printerAction, string actionXML);
        }
        
        /// <summary>
        /// Get has two overloads: by id it returns one template, without an argument it returns an
        /// array of templates.
        /// </summary>
        public interface IDbNestingTemplate
        {
            QUARORIO.Nesting.INestingTemplate Get(Guid id);
            QUARORIO.Nesting.INestingTemplate[] Get();
            bool Set(QUARORIO.Nesting.INestingTemplate template);
        }

    }
}
