using System.Diagnostics.CodeAnalysis;

using QUARORIO.CPTypes.DB;

using QUARORIO.Util;
using QUARORIO.Util.Interfaces;

using QUARORIO.PrnShared;

namespace QUARORIO.Db
{
    /// <summary>
    /// Hands out process-wide singletons. Whichever overload runs first fills the field, and the
    /// arguments of later calls are ignored. So all overloads of one getter return the same
    /// instance.
    /// </summary>
    public static class UtilityFactory
    {
        /// <summary>
        /// One lock guards all three singletons, so building one of them blocks building the
        /// others.
        /// </summary>
        private static readonly object s_lock = new object();

        private static IPathTranslate s_pathTranslator = null;
        private static DbUnit s_dbUnit = null;
        private static DbInfoTransacted s_dbInfo = null;

        /// <summary>
        /// Get the Path translator singleton.
        /// Unlike <see cref="GetDbUnit"/> this method does not offer test input.
        /// </summary>
        /// <param name="connectionString">A connection string.</param>
        /// <returns>An <see cref="IPathTranslate"/> instance.</returns>
        public static IPathTranslate GetPathTranslator(ConnectionStringBase connectionString)
        {
            // The field is checked both before and inside the lock. The common path then takes no
            // lock, and only one thread builds the instance.
            if (s_pathTranslator == null)
            {
                lock (s_lock)
                {
                    if (s_pathTranslator == null)
                    {
                        s_pathTranslator = CreatePathTranslator(new DbAccessFactory(connectionString));
                    }
                }
            }
            return s_pathTranslator;
        }

        /// <summary>
        /// Get the Path translator singleton.
        /// Unlike <see cref="GetDbUnit"/> this method does not offer test input.
        /// </summary>
        /// <param name="factory">A <see cref="DbAccessFactory"/> instance.</param>
        /// <returns>An <see cref="IPathTranslate"/> instance.</returns>
        public static IPathTranslate GetPathTranslator(DbAccessFactory factory)
        {
            if (s_pathTranslator == null)
            {
                lock (s_lock)
                {
                    if (s_pathTranslator == null)
                    {
                        s_pathTranslator = CreatePathTranslator(factory);
                    }
                }
            }
            return s_pathTranslator;
        }

        /// <summary>
        /// Get the Path translator singleton.
        /// </summary>
        /// <param name="selector">An <see cref="IDbReadonly"/> instance.</param>
        /// <returns>An <see cref="IPathTranslate"/> instance.</returns>
        public static IPathTranslate GetPathTranslator(IDbReadonly selector)
        {
            if (s_pathTranslator == null)
            {
                lock (s_lock)
                {
                    if (s_pathTranslator == null)
                    {
                        // Built on the caller's selector, outside TransactionRepeater and without
                        // opening its own read-only access.
                        s_pathTranslator = PathTranslate.Create(selector);
                    }
                }
            }
            return s_pathTranslator;
        }


        /// <summary>
        /// Get the DbUnit singleton.
        /// </summary>
        /// <param name="factory">A <see cref="DbAccessFactory"/> instance.</param>
        /// <returns>A <see cref="DbUnit"/> instance.</returns>
        [SuppressMessage("CA1031", "CA1031", Justification = "Bad, but previously chosen Code behavior.")]
        public static DbUnit GetDbUnit(DbAccessFactory factory)
        {
            if (s_dbUnit == null)
            {
                lock (s_lock)
                {
                    // The read-only access is opened and disposed inside the repeated action, and
                    // only the finished DbUnit outlives it. If Run throws, s_dbUnit is not
                    // assigned.
                    DbUnit createdInstance = null;

                    TransactionRepeater.Run(TransactionRepeater.EscalateException, () =>
                    {
                        using (IDbCustomizeableReadonly selector = factory.BeginReadOnlyAccess())
                        {
                            createdInstance = new DbUnit(selector);
                        }
                    });

                    s_dbUnit = createdInstance;
                }
            }
            return s_dbUnit;
        }


        /// <summary>
        /// Get the DbUnit singleton.
        /// </summary>
        /// <param name="selector">An <see cref="IDbReadonly"/> instance.</param>
        /// <returns>A <see cref="DbUnit"/> instance.</returns>
        public static DbUnit GetDbUnit(IDbReadonly selector)
        {
            if (s_dbUnit == null)
            {
                lock (s_lock)
                {
                    if (s_dbUnit == null)
                    {
                        s_dbUnit = new DbUnit(selector);
                    }
                }
            }
            return s_dbUnit;
        }

        /// <summary>
        /// Gets an instance that supports reading and saving values from/to Db Info via a transaction.
        /// </summary>
        /// <param name="factory">A <see cref="DbAccessFactory"/> instance.</param>
        /// <returns>An <see cref="IDbInfo"/> instance.</returns>
        public static IDbInfo GetDbInfoTransacted(DbAccessFactory factory)
        {
            if (s_dbInfo == null)
            {
                lock (s_lock)
                {
                    if (s_dbInfo == null)
                    {
                        s_dbInfo = new DbInfoTransacted(factory);
                    }
                }
            }
            return s_dbInfo;
        }

        /// <summary>
        /// Not cached: every call builds a new CurrentSystemDefaults from the given selector and
        /// translator.
        /// </summary>
        public static ICurrentSystemDefaults LoadCurrentSystemDefaults(IDbReadonly selector, IPathTranslate pathTranslator)
        {
            return new CurrentSystemDefaults(selector, pathTranslator);
        }


        private static IPathTranslate CreatePathTranslator(DbAccessFactory factory)
        {
            // The read-only access is disposed as soon as PathTranslate.Create returns, and Run
            // passes that result back.
            return TransactionRepeater.Run(TransactionRepeater.EscalateException,
                () =>
                {
                    using (IDbCustomizeableReadonly selector = factory.BeginReadOnlyAccess())
                    {
                        return PathTranslate.Create(selector);
                    }
                });
        }
    }
} // end of namespace QUARORIO.Db
