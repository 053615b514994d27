/*
 * Exposes database reads and hotfolder updates to COM clients through two interfaces, passing
 * every call to one shared DbForWorkflowTransacted backend reached through the static
 * s_singletonBackend. The backend owns a DbAccessFactory built from the connection string, a
 * hotfolder element accessor and a db-info reader. Most backend methods hand a delegate to
 * TransactionRepeater.Run; that delegate opens its own read-only access or transaction and
 * disposes it before returning. Each explicit interface method wraps its backend call in
 * try/catch, logs any exception through ComBorderLog and rethrows it to the COM caller. Several
 * COM signatures take ref strings that the backend fills as out parameters, so incoming values are
 * overwritten.
 */
#region Using directives

using System;
using System.Diagnostics;
using System.Runtime.InteropServices;
using BasicTools.Logging;
using QUARORIO.BasicTools.Caches;
using QUARORIO.CPTypes.DB;
using QUARORIO.CPTypes.QuarorioResult;
using QUARORIO.Workflow;

#endregion

namespace QUARORIO.Db
{
    /// <summary>
    /// This is the COM facade class and will be used by workflow product.
    /// </summary>
    [
        Guid("B87DA205-F149-404D-A5FE-4E6B05A3B4FA"),
        ClassInterface(ClassInterfaceType.None),
        ComVisible(true)
    ]
    public class DbForWorkflowComFacade : IDbTypesForCom,
                                          IDbForWorkflow
    {
        #region private

        /// <summary>
        /// Static, so every facade instance the COM runtime creates uses the backend reached
        /// through Instance, and with it the factory and accessors built in the backend
        /// constructor.
        /// </summary>
        private static readonly WeakRefSingleton<DbForWorkflowTransacted> s_singletonBackend =
            new WeakRefSingleton<DbForWorkflowTransacted>();

        /// <summary>
        /// Does the actual database work; being private, it is reached only through the facade's
        /// interface methods.
        /// </summary>
        private class DbForWorkflowTransacted
        {
            private readonly DbAccessFactory _factory;
            private readonly WorkflowElementAccessBase _hotfolderAccessor;
            private readonly IDbInfo _dbInfoServer;

            /// <summary>
            /// Construction fails at once on a missing connection string, but a missing hotfolder
            /// accessor is only traced.
            /// </summary>
            public DbForWorkflowTransacted()
            {
                var connString = new QUARORIOConnectString();
                // The connect string object is cast to string for this check; null or empty throws
                // ArgumentException before any factory is built.
                if (string.IsNullOrEmpty((string)connString))
                {
                    throw new ArgumentException("connString is null.");
                }
                _factory = new DbAccessFactory(connString);

                _hotfolderAccessor = WorkflowElementAccessBase.Create("Hotfolder");
                // A null accessor is logged and construction continues, so the other members can
                // still be used.
                if (_hotfolderAccessor == null)
                {
                    Trace.TraceError(string.Format("{0}: {1}: {2}", this.GetType().ToString(), "ctor",
                                                   "HotfolderAccessor is null"));
                }
                // The db-info reader is built from the same factory, so ReadDbInfo goes through
                // the same connection string as the other calls.
                _dbInfoServer = UtilityFactory.GetDbInfoTransacted(_factory);
            }

            public bool GetDbFileSettings(out string result)
            {
                // Returns true unconditionally; failures inside GetDbFileSettings reach the caller
                // only as exceptions.
                result = ManagedDbEntities.GetDbFileSettings(_factory);
                return true;
            }

            public bool GetImageTypesForNativeType(Guid nativeTypeID, out string typesXML)
            {
                // The delegate, not this method, opens the read-only accessor, so each run of the
                // delegate works on its own access, which the using block disposes before
                // returning.
                return TransactionRepeater.Run(false, out typesXML, delegate(out String localTypesXML)
                 {
                    using (var accessor = _factory.BeginReadOnlyAccess())
                    {
                        return DbFileTypes.GetImageTypesForNativeType(accessor, nativeTypeID, out localTypesXML);
                    }
                }
                );
            }

            public string GetUnits()
            {
                var units = UtilityFactory.GetDbUnit(_factory).AllUnits;
                return UnitsXmlTool.GetUnitsXml(units);
            }

            public bool GetPatterns(out string patternsXML)
            {
                return DbPattern.GetPatterns(_factory, out patternsXML);
            }

            public bool GetHotfolder(Guid hotfolderID, ref string hotfolderXML)
            {
                // The ref hotfolderXML is passed as an out argument, so any value the caller sent
                // in is discarded.
                return TransactionRepeater.Run(false, out hotfolderXML, delegate(out string localHotfolderXML)
                    {
                        using (var accessor = _factory.BeginReadOnlyAccess())
                        {
                            // The unit provider is taken from the same accessor, so the hotfolder
                            // and its units are read through one access.
                            return _hotfolderAccessor.GetWorkflowElement(accessor, UtilityFactory.GetDbUnit(accessor),
                                                                         hotfolderID, out localHotfolderXML);
                        }
                    }
                    );
            }

            public bool ReadDbInfo(string id, string key, out string value)
            {
                return _dbInfoServer.ReadDbInfo(id, key, out value);
            }

            public bool GetWorkflowRefreshProperties(Guid id, out string workflowPropertiesXML, out string hotfolderXML)
            {
                // One delegate fills both out values, so both XML strings come from the same
                // read-only access.
                return TransactionRepeater.Run(false, out workflowPropertiesXML, out hotfolderXML,
                                               delegate(out String localWorkflowPropertiesXML,
                                                        out String localHotfolderXML)
                    {
                        using (var accessor = _factory.BeginReadOnlyAccess())
                        {
                            return WorkflowRefreshHelper.GetWorkflowRefreshPropertiesXml(accessor, id, out localWorkflowPropertiesXML,
                                                                                  out localHotfolderXML);
                        }
                    }
                    );
            }

            public bool GetWorkflowIDsForRefresh(ref WorkflowRefreshStapshot recentWorkflowSnapshot, out string workflowIDsXML)
            {
                // The snapshot is both input and output: the helper reads the previous snapshot
                // and writes the new one into the same variable, which Run hands back through ref.
                return TransactionRepeater.Run(false, ref recentWorkflowSnapshot, out workflowIDsXML,
                                               delegate(ref WorkflowRefreshStapshot localRecentWorkflowSnapshot,
                                                        out String localWorkflowIDsXML)
                    {
                        using (var accessor = _factory.BeginReadOnlyAccess())
                        {
                            return WorkflowRefreshHelper.GetWorkflowIdXmlForRefresh(accessor, localRecentWorkflowSnapshot,
                                                                                  out localRecentWorkflowSnapshot,
                                                                                  out localWorkflowIDsXML);
                        }
                    }
                    );
            }

            public bool SetHotfolderStatus(Guid hotfolderID, int hotfolderStatus, string stateMessage)
            {
                // Unlike the reads, this opens a commitable transaction; Commit is reached only
                // when SetHotfolderStatus reports success, otherwise the accessor is disposed
                // without Commit and false is returned.
                return TransactionRepeater.Run(false,
                                              delegate()
                                                  {
                                                      using (IDbCommitableModify accessor = _factory.BeginTransaction())
                                                      {
                                                          if (
                                                              !HotfolderTools.SetHotfolderStatus(accessor, hotfolderID,
                                                                                                 hotfolderStatus,
                                                                                                 stateMessage))
                                                          {
                                                              return false;
                                                          }

                                                          accessor.Commit();
                                                      }

                                                      return true;
                                                  }
                    );
            }

            public bool ResetHotfolderMessage(Guid hotfolderID)
            {
                // Same commit pattern as SetHotfolderStatus: false from the tool skips Commit.
                return TransactionRepeater.Run(false,
                                               delegate()
                                                   {
                                                       using (IDbCommitableModify accessor = _factory.BeginTransaction())
                                                       {
                                                           if (!HotfolderTools.ResetHotfolderMessage(accessor, hotfolderID))
                                                           {
                                                               return false;
                                                           }

                                                           accessor.Commit();
                                                       }

                                                       return true;
                                                   }
                    );
            }
        }
        #endregion

        /// <summary>
        /// A public parameterless constructor lets COM clients create the class; it holds no state,
        /// since all work goes to the shared backend.
        /// </summary>
        public DbForWorkflowComFacade()
        {
        }

        #region IDbTypes implementation

        bool IDbTypesForCom.GetImageTypesForNativeType(Guid nativeTypeID, ref string typesXML)
        {
            try
            {
                // Exceptions from the backend, or from obtaining it, are logged and rethrown with
                // throw;, which keeps the original stack trace.
                return s_singletonBackend.Instance.GetImageTypesForNativeType(nativeTypeID, out typesXML);
            }
            catch (Exception ex)
            {
                ComBorderLog(ex);
                throw;
            }
        }
        #endregion

        #region IDbTools implementation

        bool IDbTypesForCom.GetDbFileSettings(out string result)
        {
            try
            {
                return s_singletonBackend.Instance.GetDbFileSettings(out result);
            }
            catch (Exception ex)
            {
                ComBorderLog(ex);
                throw;
            }
        }

        #endregion

        #region IDbForWorkflow implementation

        bool IDbForWorkflow.GetUnits(ref string unitsXML)
        {
            try
            {
                // The backend returns the XML directly, so this method reports true whenever no
                // exception occurs.
                unitsXML = s_singletonBackend.Instance.GetUnits();
                return true;
            }
            catch (Exception ex)
            {
                ComBorderLog(ex);
                throw;
            }
        }

        bool IDbForWorkflow.GetPatterns(ref string patternsXML)
        {
            try
            {
                return s_singletonBackend.Instance.GetPatterns(out patternsXML);
            }
            catch (Exception ex)
            {
                ComBorderLog(ex);
                throw;
            }
        }

        bool IDbForWorkflow.GetHotfolder(Guid hotfolderID, ref string hotfolderXML)
        {
            try
            {
                return s_singletonBackend.Instance.GetHotfolder(hotfolderID, ref hotfolderXML);
            }
            catch (Exception ex)
            {
                ComBorderLog(ex);
                throw;
            }
        }

        bool IDbForWorkflow.ReadDbInfo(string id, string key, out string value)
        {
            try
            {
                return s_singletonBackend.Instance.ReadDbInfo(id, key, out value);
            }
            catch (Exception ex)
            {
                ComBorderLog(ex);
                throw;
            }
        }

        bool IDbForWorkflow.GetWorkflowRefreshProperties(Guid id, ref string workflowPropertiesXML, ref string hotfolderXML)
        {
            try
            {
                // The ref parameters are passed on as out arguments, so the backend overwrites
                // both.
                return s_singletonBackend.Instance.GetWorkflowRefreshProperties(id, out workflowPropertiesXML, out hotfolderXML);
            }
            catch (Exception ex)
            {
                ComBorderLog(ex);
                throw;
            }
        }

        bool IDbForWorkflow.GetWorkflowIDsForRefresh(ref string workflowSnapshot, ref string workflowIDsXML)
        {
            try
            {
                // COM clients exchange the snapshot as a string; it is parsed here into a
                // WorkflowRefreshStapshot, and after the call the updated snapshot is serialized
                // back into workflowSnapshot, also when the result is false.
                var snapshot = new WorkflowRefreshStapshot(workflowSnapshot);
                var result = s_singletonBackend.Instance.GetWorkflowIDsForRefresh(ref snapshot, out workflowIDsXML);
                workflowSnapshot = snapshot.GetXmlForCom();
                return result;
            }
            catch (Exception ex)
            {
                ComBorderLog(ex);
                throw;
            }
        }

        bool IDbForWorkflow.SetHotfolderStatus(Guid hotfolderID, int hotfolderStatus, string stateMessage)
        {
            try
            {
                return s_singletonBackend.Instance.SetHotfolderStatus(hotfolderID, hotfolderStatus, stateMessage);
            }
            catch (Exception ex)
            {
                ComBorderLog(ex);
                throw;
            }
        }

        bool IDbForWorkflow.ResetHotfolderMessage(Guid hotfolderID)
        {
            try
            {
                return s_singletonBackend.Instance.ResetHotfolderMessage(hotfolderID);
            }
            catch (Exception ex)
            {
                ComBorderLog(ex);
                throw;
            }
        }

        #endregion

        #region private

        /// <summary>
        /// Logs only; each caller rethrows afterwards, so the exception still reaches the COM
        /// client.
        /// </summary>
        private void ComBorderLog(Exception ex)
        {
            Logging.Log(ex, Logging.COLORPROOF_PRODUCT_THREAD, "DbForWorkflowComFacade has seen an exception and escalates it to the caller.");
        }

        #endregion
    }
}
