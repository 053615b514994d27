/*
 * Gives the rest of the program GalvaFen tickets, files, items, workflows, containers and images
 * by passing each request to one shared GalvaFenAccess, together with an access opened for that
 * request alone. Most reads use a read-only access, report success through a bool and return the
 * data in out parameters. Writes use a committable transaction and call Commit only when the
 * access method reports success. The connection state and the settings are kept as named string
 * values in the GalvaFenSettings section of an IDbInfo store. GetSettings hands this instance to
 * the settings object it builds, so that object can write values back through SetSetting.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using BasicTools.Logging;

using QUARORIO.CPTypes.GalvaFen.DTO;
using QUARORIO.CPTypes.GalvaFen;
using QUARORIO.Util.Interfaces;
using QUARORIO.Db.Utilities;

namespace QUARORIO.Db.GalvaFen
{
    /// <summary>
    /// Database facade for GalvaFen data. Every call opens its own short-lived access or transaction
    /// through the factory and runs it inside TransactionRepeater, so no transaction spans two
    /// calls.
    /// </summary>
    [Log("GalvaFen")]
    public class DbGalvaFen : DbEntity<DbGalvaFen>, IDbGalvaFen, IGalvaFenSettingsSaver
    {
        #region member


        /// <summary>
        /// Key-value store read and written under section "GalvaFenSettings". It holds the
        /// connection state as well as every setting that GetSettings and SetSetting handle.
        /// </summary>
        private IDbInfo _dbInfoServer;
        /// <summary>
        /// Used only for its SystemPath, which AddDownloadedGalvaFenFileToDataBase passes on to the
        /// access layer.
        /// </summary>
        private IPathTranslate _pathTranslator;

        /// <summary>
        /// Created once in the constructor and shared by every call. It is given no access of its
        /// own: each method passes it the access or transaction that method opened.
        /// </summary>
        private GalvaFenAccess _galvaFenAcccess;
        /// <summary>
        /// Last connection state read from the store by the property below. Null means it has not
        /// been read yet, or the stored text did not name a GalvaFenConnectionState member.
        /// </summary>
        private GalvaFenConnectionState? _connectionState = null;
        #endregion member

        #region constructor
        /// <summary>
        /// The factory goes to the base class and is reached again through Factory in every
        /// database method.
        /// </summary>
        public DbGalvaFen(DbAccessFactory factory, IDbInfo dbInfoServer, IPathTranslate pathTranslator)
            : base(factory)
        {
            this._pathTranslator = pathTranslator;
            this._dbInfoServer = dbInfoServer;
            this._galvaFenAcccess = new GalvaFenAccess();
        }
        #endregion constructor

        #region properties
        /// <summary>
        /// Private accessor for the shared access object. Some methods below use it with this. and
        /// some without, to the same effect.
        /// </summary>
        GalvaFenAccess GalvaFenAccess
        {
            get
            {
                return _galvaFenAcccess;
            }
        }
        #endregion properties

        #region methods

        #region IDbGalvaFen

        #region download
        /// <summary>
        /// Success depends only on whether the access layer returned a list, so an empty list still
        /// returns true.
        /// </summary>
        public bool GetGalvaFenContainerTickets(out List<DTOGalvaFenTicket> containerTickets)
        {
            // The first argument, false, is the repeater's fallback result. The lambda's out
            // parameter is what reaches containerTickets.
            return TransactionRepeater.Run<bool, List<DTOGalvaFenTicket>>(false, out containerTickets, (out List<DTOGalvaFenTicket> localGalvaFenContainerTickets) =>
            {
                // A read-only access is enough because nothing is written. The using block
                // disposes it on every path, including both returns.
                using (IDbCustomizeableReadonly ts = Factory.BeginReadOnlyAccess())
                {
                    localGalvaFenContainerTickets = this.GalvaFenAccess.GetGalvaFenContainerTickets(ts);
                    // A null list is the only failure signal from the access layer. It is logged
                    // at Error level, while success is logged at Verbose.
                    if (localGalvaFenContainerTickets != null)
                    {
                        // Only the call name is traced here; unlike the file and image queries, no
                        // count is logged.
                        Trace(TraceLevels.Verbose, "GetGalvaFenContainerTickets");

                        return true;
                    }
                    else
                    {
                        Trace(TraceLevels.Error, "GetGalvaFenContainerTickets: failed");
                        return false;
                    }
                }
            });
        }

        /// <summary>
        /// Same pattern as the container query: a non-null list, even an empty one, means success.
        /// </summary>
        public bool GetGalvaFenJobTickets(out List<DTOGalvaFenTicket> jobTickets)
        {
            return TransactionRepeater.Run<bool, List<DTOGalvaFenTicket>>(false, out jobTickets, (out List<DTOGalvaFenTicket> localGalvaFenJobTickets) =>
            {
                using (IDbCustomizeableReadonly ts = Factory.BeginReadOnlyAccess())
                {
                    localGalvaFenJobTickets = this.GalvaFenAccess.GetGalvaFenJobTickets(ts);
                    if (localGalvaFenJobTickets != null)
                    {
                        Trace(TraceLevels.Verbose, "GetGalvaFenJobTickets");
                        return true;
                    }
                    else
                    {
                        Trace(TraceLevels.Error, "GetGalvaFenJobTickets: failed");
                        return false;
                        
                    }
                }
            });
        }

        /// <summary>
        /// Explicit interface implementation, so callers reach it only through an IDbGalvaFen
        /// reference.
        /// </summary>
        bool IDbGalvaFen.GetGalvaFenCommandTickets(out List<DTOGalvaFenTicket> galvaFenCommandTickets)
        {
            return TransactionRepeater.Run<bool, List<DTOGalvaFenTicket>>(false, out galvaFenCommandTickets, (out List<DTOGalvaFenTicket> localGalvaFenCommandTickets) =>
            {
                using (IDbCustomizeableReadonly ts = Factory.BeginReadOnlyAccess())
                {
                    localGalvaFenCommandTickets = this.GalvaFenAccess.GetGalvaFenCommandTickets(ts);
                    if (localGalvaFenCommandTickets != null)
                    {
                        Trace(TraceLevels.Verbose, "GetGalvaFenCommandTickets");
                        return true;
                    }
                    else
                    {
                        Trace(TraceLevels.Error, "GetGalvaFenCommandTickets: failed");
                        return false;
                        
                    }
                }
            });
        }
        /// <summary>
        /// Unlike the other getters, there is no success flag here. The repeater's fallback is a
        /// new, empty DTOGalvaFenJobTicket, so callers cannot tell a failure from an empty ticket by
        /// null.
        /// </summary>
        DTOGalvaFenTicket IDbGalvaFen.GetGalvaFenTicketForFile(Guid fileId)
        {
            // The access result is returned as is, so a null from GetGalvaFenTicketForFile reaches
            // the caller unchanged.
            return TransactionRepeater.Run<DTOGalvaFenTicket>(new DTOGalvaFenJobTicket(), () =>
            {
                using (IDbCustomizeableReadonly ts = Factory.BeginReadOnlyAccess())
                {
                    return this.GalvaFenAccess.GetGalvaFenTicketForFile(ts, fileId);
                }
            });

        }
        /// <summary>
        /// A missing ticket gives false, with the id in an Error trace.
        /// </summary>
        bool IDbGalvaFen.GetGalvaFenTicket(Guid id, out DTOGalvaFenTicket galvaFenTicket)
        {
            return TransactionRepeater.Run<bool, DTOGalvaFenTicket>(false, out galvaFenTicket, (out DTOGalvaFenTicket localGalvaFenTicket) =>
            {
                using (IDbCustomizeableReadonly ts = Factory.BeginReadOnlyAccess())
                {
                    localGalvaFenTicket = this.GalvaFenAccess.GetGalvaFenTicket(ts, id);
                    if (localGalvaFenTicket != null)
                    {
                        Trace(TraceLevels.Verbose, "GetGalvaFenTicket: " + id.ToString());
                        return true;
                    }
                    else
                    {
                        Trace(TraceLevels.Error, "GetGalvaFenTicket " + id.ToString() + ": failed");
                        return false;
                    }
                    
                }
            });
        }
        #endregion download

        /// <summary>
        /// The trace is written once per call, before the repeater, so it appears even when the
        /// removal fails.
        /// </summary>
        bool IDbGalvaFen.RemoveGalvaFenTicket(Guid id)
        {
            Trace(TraceLevels.Verbose, "RemoveGalvaFenTicket");

            return TransactionRepeater.Run<bool>(false, () =>
            {
                using (IDbCommitableModify ts = Factory.BeginTransaction())
                {
                    // On false the block returns before Commit, so the removal is not committed by
                    // this call.
                    if (!this.GalvaFenAccess.RemoveGalvaFenTicket(ts, id))
                    {
                        return false;
                    }

                    // Commit runs inside the using block, before the transaction is disposed.
                    ts.Commit();
                }
                return true;
            });
        }


        /// <summary>
        /// Every ticket goes through one transaction. An empty list commits a transaction with no
        /// writes and returns true; a null list throws as soon as foreach starts.
        /// </summary>
        bool IDbGalvaFen.AddOrUpdateGalvaFenTickets(List<DTOGalvaFenTicket> galvaFenTickets)
        {
            return TransactionRepeater.Run<bool>(false, () =>
            {
                // The transaction is opened inside the lambda, so each run of the block through
                // the repeater starts a fresh one.
                using (IDbCommitableModify ts = Factory.BeginTransaction())
                {
                    // Tickets are written in list order, and the loop stops at the first one the
                    // access layer rejects.
                    foreach (DTOGalvaFenTicket ticket in galvaFenTickets)
                    {
                        if (!this.GalvaFenAccess.AddOrUpdateGalvaFenTicket(ts, ticket))
                        {
                            Trace(TraceLevels.Verbose, "AddOrUpdateGalvaFenTicket: " + ticket.ID + " failed");
                            // Returning here skips Commit, so the earlier tickets in the list are
                            // not committed either. Example: with three tickets where the second
                            // fails, the first is written in the transaction but not committed,
                            // and the third is never tried.
                            return false;
                        }
                        else
                        {
                            Trace(TraceLevels.Verbose,"AddOrUpdateGalvaFenTicket: " + ticket.ID );
                        }
                    }

                    // Reached only when every ticket in the list succeeded. The per-ticket Verbose
                    // traces were already written before this commit.
                    ts.Commit();
                }

                return true;
            });
        }

        /// <summary>
        /// Single-ticket form of the batch method above, with its own transaction.
        /// </summary>
        bool IDbGalvaFen.AddOrUpdateGalvaFenTicket(DTOGalvaFenTicket galvaFenTicket)
        {
            return TransactionRepeater.Run<bool>(false, () =>
            {
                using (IDbCommitableModify ts = Factory.BeginTransaction())
                {
                    if (!this.GalvaFenAccess.AddOrUpdateGalvaFenTicket(ts, galvaFenTicket))
                    {
                        Trace(TraceLevels.Verbose, "AddOrUpdateGalvaFenTicket: " + galvaFenTicket.ID + " failed");
                        return false;
                    }
                    else
                    {
                        Trace(TraceLevels.Verbose, "AddOrUpdateGalvaFenTicket: " + galvaFenTicket.ID );
                    }

                    // The success trace above is written before this Commit call, so it does not
                    // prove the commit went through.
                    ts.Commit();
                }

                return true;
            });
        }

        #region download
        /// <summary>
        /// A non-null list counts as success and its count is traced, so an empty result shows as
        /// 0. Failure is traced at Verbose level here, not Error.
        /// </summary>
        bool IDbGalvaFen.GetGalvaFenFilesForJobticket(Guid jobticketId, out List<DTOGalvaFenFile> galvaFenFiles)
        {
            return TransactionRepeater.Run<bool, List<DTOGalvaFenFile>>(false, out galvaFenFiles, (out List<DTOGalvaFenFile> localGalvaFenFiles) =>
            {
                using (IDbCustomizeableReadonly ts = Factory.BeginReadOnlyAccess())
                {
                    localGalvaFenFiles= GalvaFenAccess.GetGalvaFenFilesForJobticket(ts, jobticketId);
                    if (localGalvaFenFiles != null)
                    {
                        Trace(TraceLevels.Verbose, "GetGalvaFenFilesForJobticket " + jobticketId.ToString()+ ": " + localGalvaFenFiles.Count);
                        return true;
                    }
                    else
                    {
                        Trace(TraceLevels.Verbose, "GetGalvaFenFilesForJobticket failed: " + jobticketId.ToString() );
                        return false;
                    }
                    
                }
            });
        }

        /// <summary>
        /// The image check runs in the same read access as the file query, and only when at least
        /// one file was found, so hasGalvaFenImage is false for a frame with no files.
        /// </summary>
        bool IDbGalvaFen.GetGalvaFenFilesForFrame(Guid frameId, out List<DTOGalvaFenFile> galvaFenFiles, out bool hasGalvaFenImage)
        {
            return TransactionRepeater.Run<bool, List<DTOGalvaFenFile>, bool>(false, out galvaFenFiles,out hasGalvaFenImage, (out List<DTOGalvaFenFile> localGalvaFenFiles, out bool localHasGalvaFenImage) =>
            {
                using (IDbCustomizeableReadonly ts = Factory.BeginReadOnlyAccess())
                {
                    localGalvaFenFiles = GalvaFenAccess.GetGalvaFenFilesForFrame(ts, frameId);
                    // The out parameter must be set on every path, including the null-list return,
                    // so it starts as false.
                    localHasGalvaFenImage =false;
                    if (localGalvaFenFiles != null)
                    {
                        Trace(TraceLevels.Verbose, "GetGalvaFenFilesForFrame " + frameId.ToString() + ": " + localGalvaFenFiles.Count);
                        // Skips the second query when the frame has no files. Example: 0 files
                        // gives true, an empty list and false; 2 files gives true and whatever
                        // ExistsGalvaFenImageForFrame returns.
                        if(localGalvaFenFiles.Count >0)
                        {
                            localHasGalvaFenImage = GalvaFenAccess.ExistsGalvaFenImageForFrame(ts,frameId);
                        }
                        return true;
                    }
                    else
                    {
                        return false;
                    }
                    
                }
            });
        }

        /// <summary>
        /// Always returns true once the query completes. The answer is carried in hasGalvaFenImage,
        /// not in the return value.
        /// </summary>
        bool IDbGalvaFen.HasGalvaFenImageForFrame(Guid frameId, out bool hasGalvaFenImage)
        {
            return TransactionRepeater.Run<bool, bool>(false, out hasGalvaFenImage, (out bool localHasGalvaFenImage) =>
            {
                using (IDbCustomizeableReadonly ts = Factory.BeginReadOnlyAccess())
                {
                    localHasGalvaFenImage = GalvaFenAccess.ExistsGalvaFenImageForFrame(ts, frameId);

                    return true;
                }
            });
        }

        /// <summary>
        /// Returns the DTOFile record rather than a DTOGalvaFenFile. A missing entry gives false
        /// and an Error trace without the id.
        /// </summary>
        bool IDbGalvaFen.GetFile(Guid fileId, out DTOFile file)
        {
            return TransactionRepeater.Run<bool, DTOFile>(false, out file, (out DTOFile localFile) =>
            {
                using (IDbCustomizeableReadonly ts = Factory.BeginReadOnlyAccess())
                {
                    localFile = GalvaFenAccess.GetFile(ts, fileId);
                    if (localFile != null)
                    {
                        Trace(TraceLevels.Verbose, "GetGalvaFenFile: " + fileId);
                        return true;
                    }
                    else 
                    {
                        Trace(TraceLevels.Error, "GetGalvaFenFile: failed");
                        return false;
                    }
                }
            });
        }

        /// <summary>
        /// Same success rule as the other single-record reads: non-null means true, and null means
        /// false with an Error trace.
        /// </summary>
        bool IDbGalvaFen.GetGalvaFenFileByFileId(Guid fileId, out DTOGalvaFenFile galvaFenFile)
        {
            return TransactionRepeater.Run<bool, DTOGalvaFenFile>(false, out galvaFenFile, (out DTOGalvaFenFile localGalvaFenFile) =>
            {
                using (IDbCustomizeableReadonly ts = Factory.BeginReadOnlyAccess())
                {
                    localGalvaFenFile = GalvaFenAccess.GetGalvaFenFileByFileId(ts, fileId);
                    if (localGalvaFenFile != null)
                    {
                        Trace(TraceLevels.Verbose, "GetGalvaFenFileByFileId: " + fileId);
                        return true;
                    }
                    else
                    {
                        Trace(TraceLevels.Error, "GetGalvaFenFileByFileId: failed");
                        return false;
                    }
                }
            });
        }

        /// <summary>
        /// Takes an id passed to GetGalvaFenFile, unlike the method above, which passes a file id
        /// to GetGalvaFenFileByFileId. Both use the same success rule.
        /// </summary>
        bool IDbGalvaFen.GetGalvaFenFile(Guid id, out DTOGalvaFenFile galvaFenFile)
        {
            return TransactionRepeater.Run<bool, DTOGalvaFenFile>(false, out galvaFenFile, (out DTOGalvaFenFile localGalvaFenFile) =>
            {
                using (IDbCustomizeableReadonly ts = Factory.BeginReadOnlyAccess())
                {
                    localGalvaFenFile = GalvaFenAccess.GetGalvaFenFile(ts, id);
                    if (localGalvaFenFile != null)
                    {
                        Trace(TraceLevels.Verbose, "GetGalvaFenFile: " + id);
                        return true;
                    }
                    else
                    {
                        Trace(TraceLevels.Error, "GetGalvaFenFile: failed");
                        return false;
                    }
                }
            });
        }
        #endregion download

        /// <summary>
        /// Commits only when the access layer reports success. No failure trace is written; only
        /// the Verbose entry before the repeater appears.
        /// </summary>
        bool IDbGalvaFen.RemoveGalvaFenFile(Guid id)
        {
            Trace(TraceLevels.Verbose, "RemoveGalvaFenFile");

            return TransactionRepeater.Run<bool>(false, () =>
            {
                using (IDbCommitableModify ts = Factory.BeginTransaction())
                {
                    if (!GalvaFenAccess.RemoveGalvaFenFile(ts, id))
                    {
                        return false;
                    }
                    

                    ts.Commit();
                }

                return true;
            });
        }

        /// <summary>
        /// galvaFenFile.ID is read only in the success trace, after Commit.
        /// </summary>
        bool IDbGalvaFen.AddOrUpdateGalvaFenFile(DTOGalvaFenFile galvaFenFile)
        {
            return TransactionRepeater.Run<bool>(false, () =>
            {
                using (IDbCommitableModify ts = Factory.BeginTransaction())
                {
                    if (!GalvaFenAccess.AddOrUpdateGalvaFenFile(ts, galvaFenFile))
                    {
                        Trace(TraceLevels.Error, "AddOrUpdateGalvaFenFile: failed");
                        return false;
                    }
                    // The success trace follows Commit, so it is logged only after the commit call
                    // has returned.
                    ts.Commit();
                    Trace(TraceLevels.Verbose, "AddOrUpdateGalvaFenFile: " + galvaFenFile.ID);
                }
                return true;
            });
        }

        #region download
        /// <summary>
        /// Only the call itself is logged, before the query. No trace tells success from failure.
        /// </summary>
        bool IDbGalvaFen.GetGalvaFenItem(Guid id, out DTOGalvaFenItem galvaFenItem)
        {
            Trace(TraceLevels.Verbose, "GetGalvaFenItem");
            
            return TransactionRepeater.Run<bool, DTOGalvaFenItem>(false, out galvaFenItem, (out DTOGalvaFenItem localGalvaFenItem) =>
            {
                using (IDbCustomizeableReadonly ts = Factory.BeginReadOnlyAccess())
                {
                    localGalvaFenItem = this.GalvaFenAccess.GetGalvaFenItem(ts, id);
                    // A null item is the failure signal. The item, null or not, still goes out
                    // through galvaFenItem.
                    return localGalvaFenItem != null;
                }
            });
        }

        /// <summary>
        /// The access layer decides both the result and the out value, and this method passes both
        /// through unchanged.
        /// </summary>
        bool IDbGalvaFen.GetGalvaFenWorkflowByName(string workflowName, out DTOGalvaFenItem galvaFenWorkflow)
        {
            Trace(TraceLevels.Verbose, "GetGalvaFenWorkflowByWorkflowID");

            return TransactionRepeater.Run<bool, DTOGalvaFenItem>(false, out galvaFenWorkflow, (out DTOGalvaFenItem localGalvaFenWorkflow) =>
            {
                using (IDbCustomizeableReadonly ts = this.Factory.BeginReadOnlyAccess())
                {
                    // The bool from the access method becomes the block's result, so false here
                    // follows whatever rule GetGalvaFenWorkflowByName applies.
                    return this.GalvaFenAccess.GetGalvaFenWorkflowByName(ts, workflowName, out localGalvaFenWorkflow);
                }
            });
        }

        /// <summary>
        /// Same pass-through as the name lookup, keyed by a Guid instead of a string.
        /// </summary>
        bool IDbGalvaFen.GetGalvaFenWorkflowByWorkflowID(Guid workflowID, out DTOGalvaFenItem galvaFenWorkflow)
        {
            Trace(TraceLevels.Verbose, "GetGalvaFenWorkflowByWorkflowID");

            return TransactionRepeater.Run<bool, DTOGalvaFenItem>(false, out galvaFenWorkflow, (out DTOGalvaFenItem localGalvaFenWorkflow) =>
            {
                using (IDbCustomizeableReadonly ts = this.Factory.BeginReadOnlyAccess())
                {
                    return this.GalvaFenAccess.GetGalvaFenWorkflowByWorkflowID(ts, workflowID, out localGalvaFenWorkflow);
                }
            });
        }

        #endregion download


        /// <summary>
        /// Same commit-on-success pattern as the other removals: a rejected removal leaves the
        /// transaction uncommitted.
        /// </summary>
        bool IDbGalvaFen.RemoveGalvaFenItem(Guid id)
        {
            Trace(TraceLevels.Verbose, "RemoveGalvaFenItem");
            
            return TransactionRepeater.Run<bool>(false, () =>
            {
                using (IDbCommitableModify ts = Factory.BeginTransaction())
                {
                    if (!this.GalvaFenAccess.RemoveGalvaFenItem(ts,id))
                    {
                        return false;
                    }

                    ts.Commit();
                }

                return true;
            });
        }

        /// <summary>
        /// Logged once before the repeater. Success or failure shows only in the return value.
        /// </summary>
        bool IDbGalvaFen.AddOrUpdateGalvaFenItem(DTOGalvaFenItem galvaFenItem)
        {
            Trace(TraceLevels.Verbose, "AddOrUpdateGalvaFenItem");

            return TransactionRepeater.Run<bool>(false, () =>
            {
                using (IDbCommitableModify ts = Factory.BeginTransaction())
                {
                    if (!this.GalvaFenAccess.AddOrUpdateGalvaFenItem(ts, galvaFenItem))
                    {
                        return false;
                    }

                    ts.Commit();
                }

                return true;
            });
        }

        #region download
        /// <summary>
        /// Workflows and the containers below both come back as DTOGalvaFenItem lists, and the
        /// access layer's bool is passed through as the result.
        /// </summary>
        bool IDbGalvaFen.GetGalvaFenWorkflows(out List<DTOGalvaFenItem> galvaFenWorkflows)
        {
            Trace(TraceLevels.Verbose, "GetGalvaFenWorkflows");

            return TransactionRepeater.Run<bool, List<DTOGalvaFenItem>>(false, out galvaFenWorkflows, (out List<DTOGalvaFenItem> localGalvaFenWorkflows) =>
            {
                using (IDbCustomizeableReadonly ts = this.Factory.BeginReadOnlyAccess())
                {
                    // The out list is filled by the access method itself, so its content on a
                    // false result depends on that method.
                    return this.GalvaFenAccess.GetGalvaFenWorkflows(ts, out localGalvaFenWorkflows);
                }
            });
        }

        bool IDbGalvaFen.GetGalvaFenContainers(out List<DTOGalvaFenItem> galvaFenContainers)
        {
            Trace(TraceLevels.Verbose, "GetGalvaFenContainers");

            return TransactionRepeater.Run<bool, List<DTOGalvaFenItem>>(false, out galvaFenContainers, (out List<DTOGalvaFenItem> localGalvaFenContainers) =>
            {
                using (IDbCustomizeableReadonly ts = this.Factory.BeginReadOnlyAccess())
                {
                    return this.GalvaFenAccess.GetGalvaFenContainers(ts, out localGalvaFenContainers);
                }
            });
        }

        /// <summary>
        /// galvaFenImage must be non-null, because its ID is used in both trace messages.
        /// </summary>
        bool IDbGalvaFen.GetGalvaFenImageReprints(out List<DTOGalvaFenImage> galvaFenImages, DTOGalvaFenImage galvaFenImage)
        {
            // The list comes from the access layer for the given image. Null means failure; an
            // empty list is success, with a count of 0 traced.
            return TransactionRepeater.Run<bool, List<DTOGalvaFenImage>>(false, out galvaFenImages, (out List<DTOGalvaFenImage> localcoZoneImages) =>
            {
                using (IDbCustomizeableReadonly ts = this.Factory.BeginReadOnlyAccess())
                {
                    localcoZoneImages = this.GalvaFenAccess.GetGalvaFenImageReprints(ts, galvaFenImage);
                    if (localcoZoneImages != null)
                    {
                        Trace(TraceLevels.Verbose, "GetGalvaFenImageReprints for " + galvaFenImage.ID.ToString() + ": " + localcoZoneImages.Count);
                        return true;
                    }
                    else
                    {
                        Trace(TraceLevels.Verbose, "GetGalvaFenImageReprints " + galvaFenImage.ID.ToString() + ": failed");
                        return false;
                    }
                }
            });
        }

        /// <summary>
        /// Unlike the other list reads, this uses the single-result repeater overload, whose
        /// fallback is a new empty list.
        /// </summary>
        bool IDbGalvaFen.GetGalvaFenImagesForJobticket(out List<DTOGalvaFenImage> galvaFenImages, Guid jobticketId)
        {
            Trace(TraceLevels.Verbose, "GetGalvaFenImagesForJobticket: " + jobticketId.ToString());
            // The repeater's result is written straight to the out parameter. If the repeater
            // falls back, the caller gets the empty list passed in here.
            galvaFenImages = TransactionRepeater.Run(new List<DTOGalvaFenImage>(), () =>
            {
                using (IDbCustomizeableReadonly ts = this.Factory.BeginReadOnlyAccess())
                {
                    return this.GalvaFenAccess.GetGalvaFenImagesForJobticket(ts,jobticketId);
                }
            });

            // True whenever the list is non-null, so an empty list, whether from the query or the
            // fallback, counts as success.
            return galvaFenImages != null ? true : false;
        }

        /// <summary>
        /// Null from the access layer is the only failure. On success the number of images is
        /// traced.
        /// </summary>
        bool IDbGalvaFen.GetUnsendDeletedGalvaFenImages(out List<DTOGalvaFenImage> galvaFenImages)
        {
            return TransactionRepeater.Run<bool, List<DTOGalvaFenImage>>(false, out galvaFenImages, (out List<DTOGalvaFenImage> localcoZoneImages) =>
            {
                using (IDbCustomizeableReadonly ts = this.Factory.BeginReadOnlyAccess())
                {
                    localcoZoneImages = this.GalvaFenAccess.GetUnsendDeletedGalvaFenImages(ts);
                    if (localcoZoneImages != null)
                    {
                        Trace(TraceLevels.Verbose, "GetUnsendDeletedGalvaFenImages: " + localcoZoneImages.Count);
                        return true;
                    }
                    else
                    {
                        Trace(TraceLevels.Verbose, "GetUnsendDeletedGalvaFenImages: failed");
                        return false;
                    }
                }
            });
        }

        /// <summary>
        /// Reads all images, with the same rule: null means failure and otherwise the count is
        /// traced.
        /// </summary>
        bool IDbGalvaFen.GetGalvaFenImages(out List<DTOGalvaFenImage> galvaFenImages)
        {
            return TransactionRepeater.Run<bool, List<DTOGalvaFenImage>>(false, out galvaFenImages, (out List<DTOGalvaFenImage> localcoZoneImages) =>
            {
                using (IDbCustomizeableReadonly ts = this.Factory.BeginReadOnlyAccess())
                {
                    localcoZoneImages = this.GalvaFenAccess.GetGalvaFenImages(ts);
                    if (localcoZoneImages != null)
                    {
                        Trace(TraceLevels.Verbose, "GetGalvaFenImages: " + localcoZoneImages.Count);
                        return true;
                    }
                    else
                    {
                        Trace(TraceLevels.Verbose, "GetGalvaFenImages: failed");
                        return false;
                    }
                }
            });
        }

        /// <summary>
        /// Success is simply a non-null image. Only the call name is traced, before the query.
        /// </summary>
        bool IDbGalvaFen.GetGalvaFenImage(Guid id, out DTOGalvaFenImage galvaFenImage)
        {
            Trace(TraceLevels.Verbose, "GetGalvaFenImage");

            return TransactionRepeater.Run<bool, DTOGalvaFenImage>(false, out galvaFenImage, (out DTOGalvaFenImage localGalvaFenImage) =>
            {
                using (IDbCustomizeableReadonly ts = this.Factory.BeginReadOnlyAccess())
                {
                    localGalvaFenImage = this.GalvaFenAccess.GetGalvaFenImage(ts, id);
                    return localGalvaFenImage != null;
                }
            });
        }

        /// <summary>
        /// Looks the image up by frame id. The success trace includes the frame id; the failure
        /// trace does not.
        /// </summary>
        public bool GetGalvaFenImageForFrameId(Guid frameId, out DTOGalvaFenImage galvaFenImage)
        {
            return TransactionRepeater.Run<bool, DTOGalvaFenImage>(false, out galvaFenImage, (out DTOGalvaFenImage localGalvaFenImage) =>
            {
                using (IDbCustomizeableReadonly ts = this.Factory.BeginReadOnlyAccess())
                {
                    localGalvaFenImage = this.GalvaFenAccess.GetGalvaFenImageForFrameId(ts, frameId);
                    if (localGalvaFenImage != null)
                    {
                        Trace(TraceLevels.Verbose, "GetGalvaFenImageFromFrameId: FrameID " + frameId);
                        return true;
                    }
                    else
                    {
                        Trace(TraceLevels.Verbose, "GetGalvaFenImageFromFrameId: failed");
                        return false;
                    }
                }
            });
        }

        #endregion download
        /// <summary>
        /// Same commit-on-success pattern as the other removals, with no failure trace.
        /// </summary>
        bool IDbGalvaFen.RemoveGalvaFenImage(Guid id)
        {
            Trace(TraceLevels.Verbose, "RemoveGalvaFenImage");

            return TransactionRepeater.Run<bool>(false, () =>
            {
                using (IDbCommitableModify ts = Factory.BeginTransaction())
                {
                    if (!this.GalvaFenAccess.RemoveGalvaFenImage(ts, id))
                    {
                        return false;
                    }

                    ts.Commit();
                }

                return true;
            });
        }

        /// <summary>
        /// The trace reads galvaFenImage before any database work, so a null image throws here rather
        /// than inside the retried block.
        /// </summary>
        bool IDbGalvaFen.AddOrUpdateGalvaFenImage(DTOGalvaFenImage galvaFenImage)
        {
            Trace(TraceLevels.Verbose, "AddOrUpdateGalvaFenImage: " + galvaFenImage.ID + " " + galvaFenImage.State + " " + galvaFenImage.UserFriendlyName);


            // The lambda captures galvaFenImage, so each run of the block writes the same object.
            return TransactionRepeater.Run<bool>(false, () =>
            {
                using (IDbCommitableModify ts = Factory.BeginTransaction())
                {
                    if (!this.GalvaFenAccess.AddOrUpdateGalvaFenImage(ts, galvaFenImage))
                    {
                        return false;
                    }

                    ts.Commit();
                }

                return true;
            });
        }

        /// <summary>
        /// Returns Guids only, not file records. The count is traced on success.
        /// </summary>
        bool IDbGalvaFen.GetDownloadableGalvaFenFiles(out List<Guid> downloadableGalvaFenFiles)
        {
            return TransactionRepeater.Run<bool, List<Guid>>(false, out downloadableGalvaFenFiles, (out List<Guid> localDownloadableGalvaFenFiles) =>
            {
                using (IDbCustomizeableReadonly ts = this.Factory.BeginReadOnlyAccess())
                {
                    localDownloadableGalvaFenFiles = this.GalvaFenAccess.GetDownloadableGalvaFenFiles(ts);
                    if (localDownloadableGalvaFenFiles != null)
                    {
                        Trace(TraceLevels.Verbose, "GetDownloadableTickets: " + localDownloadableGalvaFenFiles.Count);
                        return true;
                    }
                    else
                    {
                        Trace(TraceLevels.Error, "GetDownloadableTickets: failed");
                        return false;
                    }
                }
            });
        }

        /// <summary>
        /// The date travels by ref, so the caller's value goes in and the block overwrites it with
        /// what the access layer returns.
        /// </summary>
        bool IDbGalvaFen.GetLastPrintedDateForJob(ref DateTime lastPrinted, Guid jobId)
        {
            return TransactionRepeater.Run<bool, DateTime>(false, ref lastPrinted, (ref DateTime lastPrintedLocal) =>
            {
                using (IDbCustomizeableReadonly ts = this.Factory.BeginReadOnlyAccess())
                {
                    // The access method returns a DateTime directly, with no separate found flag.
                    lastPrintedLocal = this.GalvaFenAccess.GetLastPrintedDateForJob(ts, jobId);
                    Trace(TraceLevels.Verbose, "GetLastPrintedDateForJob: " + lastPrintedLocal.ToString());
                    // The block returns true whenever the query runs without throwing, so the
                    // caller learns the result from the date, not from the return value.
                    return true;
                }
            });
        }

        /// <summary>
        /// Stores a downloaded file record in its own transaction, passing the translator's system
        /// path along with it.
        /// </summary>
        bool IDbGalvaFen.AddDownloadedGalvaFenFileToDataBase(DTOFile file)
        {
            // Read once, before the repeater and outside the transaction. The lambda captures this
            // value, so a rerun of the block uses the same path.
            var localSystemPath = _pathTranslator.SystemPath;

            return TransactionRepeater.Run<bool>(false, () =>
            {
                using (IDbCommitableModify ts = Factory.BeginTransaction())
                {
                    // On failure Commit is skipped and an Error trace is written without the file
                    // id.
                    if (!this.GalvaFenAccess.AddDownloadedGalvaFenFileToDataBase(ts,file, localSystemPath ))
                    {
                        Trace(TraceLevels.Error, "AddDownloadedGalvaFenFileToDataBase: failed");
                        return false;
                    }
                    ts.Commit();
                    Trace(TraceLevels.Verbose, "AddDownloadedGalvaFenFileToDataBase: " + file.ID);
                }
                return true;
            });
        }

        /// <summary>
        /// Same commit-on-success pattern, keyed by file id. The id is traced only after a
        /// successful commit.
        /// </summary>
        bool IDbGalvaFen.RemoveFileEntryFromDatabase(Guid fileId)
        {
            return TransactionRepeater.Run<bool>(false, () =>
            {
                using (IDbCommitableModify ts = Factory.BeginTransaction())
                {
                    if (!this.GalvaFenAccess.RemoveFileEntryFromDatabase(ts, fileId))
                    {
                        Trace(TraceLevels.Error, "RemoveFileEntryFromDatabase: failed");
                        return false;
                    }
                    ts.Commit();
                    Trace(TraceLevels.Verbose, "RemoveFileEntryFromDatabase: " + fileId);
                }
                return true;
            });

        }

        /// <summary>
        /// Runs StartProcessingDownloadedFile in its own transaction. Success is traced with the
        /// file id after Commit; failure skips Commit and is traced at Error level.
        /// </summary>
        bool IDbGalvaFen.StartProcessingDownloadedFile(Guid fileId)
        {
            return TransactionRepeater.Run<bool>(false, () =>
            {
                using (IDbCommitableModify ts = Factory.BeginTransaction())
                {
                    if (!this.GalvaFenAccess.StartProcessingDownloadedFile(ts, fileId))
                    {
                        Trace(TraceLevels.Error, "StartProcessingDownloadedFile: failed");
                        return false;
                    }
                    ts.Commit();
                    Trace(TraceLevels.Verbose, "StartProcessingDownloadedFile: " + fileId);
                }
                return true;
            });
        }


        #region GalvaFenConnectionState
        /// <summary>
        /// Backed by the store, not by the field. The getter reads the store on every access and
        /// refreshes the cached value as a side effect.
        /// </summary>
        public GalvaFenConnectionState GalvaFenConnectionState
        {
            get
            {
                this._connectionState = this.GetGalvaFenConnectionState();

                // A missing or unreadable stored state reads as Disconnected, while the field
                // stays null.
                if (this._connectionState == null)
                {
                    return GalvaFenConnectionState.Disconnected;
                }

                // The nullable has just been checked, so it holds a value here.
                return (GalvaFenConnectionState)this._connectionState;
            }        
            set
            {
                // The store is read only when nothing has been cached yet, so the comparison below
                // may use the value left by an earlier get.
                if(this._connectionState == null)
                {
                    this._connectionState = this.GetGalvaFenConnectionState();
                }

                // Writes only when nothing valid is cached or the new value differs. Example: a
                // cached Disconnected and a value of Disconnected skip the write; any other value
                // is written.
                if (this._connectionState == null || this._connectionState != value)
                {
                    // The enum member's name is stored as text, which is the form
                    // GetGalvaFenConnectionState reads back.
                    this._dbInfoServer.WriteDbInfo("GalvaFenSettings", "GalvaFenConnectionState", value.ToString());
                }
            }
        }

        /// <summary>
        /// Null covers both a failed read and stored text that is not a member name.
        /// </summary>
        GalvaFenConnectionState? GetGalvaFenConnectionState()
        {
            string value = string.Empty;
            // Enum.IsDefined with a string compares member names exactly, case included. So "1",
            // or a name in different case, fails here and yields null, even though Enum.Parse
            // below would ignore case.
            if (this._dbInfoServer.ReadDbInfo("GalvaFenSettings", "GalvaFenConnectionState", out value) 
                && Enum.IsDefined(typeof(GalvaFenConnectionState), value))
            {
                // Parse cannot fail here, because IsDefined has already matched the exact name.
                return (GalvaFenConnectionState)Enum.Parse(typeof(GalvaFenConnectionState), value, true);
            }

            // Callers of this method turn null into Disconnected (the getter) or into an
            // unconditional write (the setter).
            return null;
        }
        #endregion GalvaFenConnectionState

        #region IGalvaFenSettingsSaver
        /// <summary>
        /// Writes into the same GalvaFenSettings section that GetSettings reads, so the key must
        /// match one of the names used there for the value to be picked up again.
        /// </summary>
        public bool SetSetting(string key, string value)
        {
            // Returns the store's write result directly. The key is not checked against the names
            // GetSettings reads.
            return _dbInfoServer.WriteDbInfo("GalvaFenSettings", key, value);
        }

        /// <summary>
        /// Builds settings from individually stored keys. A key that is missing or fails to parse
        /// leaves the default from the new GalvaFenSettings in place, so a partly written store still
        /// yields a usable object. Returns false only if reading throws.
        /// </summary>
        public bool GetSettings(out GalvaFenSettings settings)
        {
            // Created before the try, so the caller always gets an object, even when a read throws
            // part way through.
            settings = new GalvaFenSettings();

            try
            {
                string value = string.Empty;

                // Boolean.TryParse rejects text such as "1" or "yes", which leaves the default.
                // "True" or "false" in any case is accepted.
                if (this._dbInfoServer.ReadDbInfo("GalvaFenSettings", "GalvaFenConnectionEnabled", out value))
                {
                    bool result;
                    if (Boolean.TryParse(value, out result))
                    {
                        settings.GalvaFenConnectionEnabled = result;
                    }

                }

                // String settings are copied exactly as stored, with no trimming or validation.
                if (this._dbInfoServer.ReadDbInfo("GalvaFenSettings", "GalvaFenServerName", out value))
                {
                    settings.GalvaFenServerName = value;
                }

                if (this._dbInfoServer.ReadDbInfo("GalvaFenSettings", "GalvaFenContainerServerName", out value))
                {
                    settings.GalvaFenContainerServerName = value;
                }

                if (this._dbInfoServer.ReadDbInfo("GalvaFenSettings", "GalvaFenServerUserName", out value))
                {
                    settings.GalvaFenServerUserName = value;
                }

                if (this._dbInfoServer.ReadDbInfo("GalvaFenSettings", "GalvaFenServerPairingCode", out value))
                {
                    settings.GalvaFenPairingCode = value;
                }

                // The stored key is GalvaFenServerPairingCode and GalvaFenUsePairing, while the
                // properties are named GalvaFenPairingCode and GalvaFenUsePairing. Anything that
                // writes these through SetSetting must use the stored key names, not the property
                // names.
                if (this._dbInfoServer.ReadDbInfo("GalvaFenSettings", "GalvaFenUsePairing", out value))
                {
                    bool result;
                    if (Boolean.TryParse(value, out result))
                    {
                        settings.GalvaFenUsePairing = result;
                    }
                }

                if (this._dbInfoServer.ReadDbInfo("GalvaFenSettings", "GalvaFenServerPassword", out value))
                {
                    settings.GalvaFenServerPassword = value;
                }

                if (this._dbInfoServer.ReadDbInfo("GalvaFenSettings", "GalvaFenUseProxy", out value))
                {
                    bool result;
                    if (Boolean.TryParse(value, out result))
                    {
                        settings.GalvaFenUseProxy = result;
                    }
                }

                if (this._dbInfoServer.ReadDbInfo("GalvaFenSettings", "GalvaFenProxyServerAddress", out value))
                {
                    settings.GalvaFenProxyServerAddress = value;
                }

                // Only a positive integer replaces the default port.
                if (this._dbInfoServer.ReadDbInfo("GalvaFenSettings", "GalvaFenProxyServerPort", out value))
                {
                    int result = -1;
                    // TryParse sets result to 0 when parsing fails, overwriting the -1, so the
                    // check below also covers text that cannot be parsed. Example: "8080" gives
                    // 8080, while "abc" gives 0 and "-5" gives -5, and both of those keep the
                    // default.
                    Int32.TryParse(value, out result);
                    if (result > 0)
                    {
                        settings.GalvaFenProxyServerPort = result;
                    }
                }

                if (this._dbInfoServer.ReadDbInfo("GalvaFenSettings", "GalvaFenProxyServerUserName", out value))
                {
                    settings.GalvaFenProxyServerUserName = value;
                }

                if (this._dbInfoServer.ReadDbInfo("GalvaFenSettings", "GalvaFenProxyServerPassword", out value))
                {
                    settings.GalvaFenProxyServerPassword = value;
                }

                // Set only at the end of the try, so settings returned after an exception have no
                // saver.
                settings.GalvaFenSettingsSaver = this;
            }
            catch(Exception exc)
            {
                // The exception is logged and swallowed. The caller gets false together with
                // whatever fields were filled before it was thrown.
                Trace(exc, "GetSettings");
                return false;
            }

            return true;
        }
        #endregion IGalvaFenSettingsSaver
        #endregion IDbGalvaFen

        #endregion methods        
    }
}
