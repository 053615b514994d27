/*
 * Removes or deactivates printers and printer types, and follows the entities that depend on them
 * down three levels: media, then cali containers, then details. Each level looks up the references
 * of its own entities, splits the dependants it finds into a list to deactivate and a list to
 * remove, and passes them down with its reference lists and a dialog title. Only the details level
 * asks the user. A false answer there travels back up and stops every level, while true lets each
 * level act once its child has returned, so changes go from the details up to the printers. The
 * removedItemIds list, the references dialog and the progress dialog are shared by the whole
 * chain.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Forms;
using BasicTools.Logging;
using CPTools.Controller.Job;
using QUARORIO.CP.CaliContainers;
using QUARORIO.CP.Controller;
using QUARORIO.CP.Standard;
using QUARORIO.CP.SpotColors;
using QUARORIO.CPTypes;
using QUARORIO.CPTypes.EntityChange;
using QUARORIO.CPTypes.Interfaces;
using QUARORIO.CPTypes.Interfaces.Dialog;
using QUARORIO.CPTypes.PaperSettings;
using QUARORIO.CPTypes.System;
using QUARORIO.Localized.Resources.Properties;

namespace QUARORIO.CP
{
	public static class RemoveItemsActionHandler
	{		
		/// <summary>
        /// Use this method to remove or deactivate printer types.
        /// The method checks all references and letn the user to make the decision .
        /// The method can be used only  for printers or only for printer types or for both.(for mixed collections of printers and printerTypes)
        /// </summary>
        /// <param name="printerIDs">Pass list of printerIDs or nul</param>
        /// <param name="printerTypes">Pass list of printerTypesIDs or null</param>
        /// <returns>TRUE if the operation is successfull</returns>
        public static bool RemoveDeactivatePrinterTypes(ControllerFactory cFactory, IProgressDialog progressDialog, IQuarorioShowReferencesDialog errorDialog, IWin32Window owner, List<Guid> printerIDs, List<Guid> printerTypes = null, bool isSilentRemove = false)
        {
		    // Exactly one of the two lists is expected. When both are given, nothing is touched
		    // and false is returned.
		    if (printerIDs != null && printerTypes != null)
		    {
                return false;
		    }

            IPrinterTypeController printerTypeController = cFactory.GetPrinterTypeController();
            List<EntityReferenceList> referencesForRemove = new List<EntityReferenceList>();

            //If we send Printers we should convert them to printer types(And after that to resolve all references)
            //If we try to remove all printers related to this printer type, after that this printer type will be removed too
            if (printerTypes == null)
            {
                printerTypes = new List<Guid>();
                // Maps each requested printer to its type. Two printers of the same type give the
                // same type ID twice.
                printerIDs.ForEach(id => printerTypes.Add(cFactory.CPSystem.SystemPools.PrinterPool.GetPrinterTypeID(id)));

                // printerTypes is passed by ref, so the controller may change the list that the
                // later steps use.
                referencesForRemove.AddRange(printerTypeController.CheckReferences(ref printerTypes));

                // Keeps only the reference lists in which every reference has the first requested
                // printer ID as its Context. For example, a list that also holds a reference to
                // another printer is dropped.
                referencesForRemove.RemoveAll(list =>
                {
                    return list.ReferenceList.Exists(reference => (Guid)reference.Context != printerIDs[0]);
                });

                // With no references left, printerTypes is rebuilt. It keeps a type only when the
                // printer being removed is that type's sole printer, so a type goes away together
                // with its last printer.
                if (referencesForRemove.Count == 0)
                {
                    printerTypes.Clear();

                    printerIDs.ForEach(
                        id =>
                        {
                            Guid typeID = cFactory.CPSystem.SystemPools.PrinterPool.GetPrinterTypeID(id);
                            List<Guid> printerIds = cFactory.CPSystem.SystemPools.PrinterPool.GetPrintersForThisType(typeID);

                            if (printerIds.Count == 1 && printerIds[0] == id)
                            {
                                printerTypes.Add(typeID);
                            }
                        }
                    );
                }
                else
                {
                    // When references remain, no printer is removed. printerTypes keeps whatever
                    // CheckReferences left in it.
                    printerIDs.Clear();
                }
            }
            else if (printerIDs == null)
            {
                // When types are given, every printer of those types is gathered for removal after
                // the type references are checked.
                referencesForRemove.AddRange(printerTypeController.CheckReferences(ref printerTypes));

                printerIDs = new List<Guid>();

                foreach (Guid typeId in printerTypes)
                {
                    printerIDs.AddRange(cFactory.CPSystem.SystemPools.PrinterPool.GetPrintersForThisType(typeId));
                }
            }
		    
            //Check printer types for deactivation
            List<EntityReferenceList> referencesForDeactivation = printerTypeController.CheckReferencesForDeactivation(printerTypes);
            List<PaperTypeClass> quarorioMediaForDeactivateOrDelete = new List<PaperTypeClass>();
            List<PaperTypeClass> customerMediaForDeactivateOrDelete = new List<PaperTypeClass>();
            
            // Only references whose Context is a PaperTypeClass matter here. They are split by
            // Creator: media created by either of the two PaperTypeClass creator constants are
            // only deactivated, and all other media are removed.
            foreach (var item in referencesForDeactivation)
            {
                foreach (var reference in item.ReferenceList)
                {
                    if (reference.Context is PaperTypeClass)
                    {
                        PaperTypeClass media = reference.Context as PaperTypeClass;
                        
                        if (media.Creator == PaperTypeClass.QuarorioCreatorID || media.Creator == PaperTypeClass.AssemblyCreatorID)
                        {
                            // A media item referenced by several printer types is added once.
                            if (!quarorioMediaForDeactivateOrDelete.Contains(media))
                            {
                                quarorioMediaForDeactivateOrDelete.Add(media);
                            }
                        }
                        else
                        {
                            if (!customerMediaForDeactivateOrDelete.Contains(media))
                            {
                                customerMediaForDeactivateOrDelete.Add(media);
                            }
                        }
                    }
                }
            }

            // Collects the IDs of every item removed further down the chain. The list is filled by
            // reference.
            List<Guid> removedMedia = new List<Guid>(0);

            // The printer-type reference lists are handed down as parent lists, so the lower
            // levels reuse them instead of looking up their own, and every dialog title names a
            // printer type. A false result means the user declined below, so no printer is removed
            // and no type is deactivated.
            if (!RemoveItemsActionHandler.RemoveDeactivateMedia(cFactory, progressDialog, errorDialog, owner, quarorioMediaForDeactivateOrDelete, customerMediaForDeactivateOrDelete, ref removedMedia, referencesForRemove, referencesForDeactivation, Resources.SystemTab_DeleteEntity_PrinterType_Singular, isSilentRemove))
            {
                return false;
            }
            if (printerIDs.Count > 0)
            {

                // If no lower level has initialised the dialog yet, the user is asked here with a
                // Yes/No dialog listing the deactivation references, and printers are removed only
                // when it returns OK. If the dialog was already shown below, the chain returned
                // true, so removal goes ahead without asking again.
                if (!errorDialog.IsInit())
                {
                    string entity = Resources.SystemTab_DeleteEntity_PrinterType_Singular;
                    // One printer gives the singular title and two or more give the plural one.
                    if (printerIDs.Count > 1)
                    {
                        entity = Resources.SystemTab_DeleteEntity_PrinterType_Plural;
                    }

                    errorDialog.Init(Resources.SystemTab_DeleteEntity_EntityCouldNotBeDeleted_DialogTitleFormat(entity), Resources.SystemTab_DeleteEntities_NoReferences, referencesForDeactivation, MessageBoxButtons.YesNo);
                    if (errorDialog.ShowDialog(owner) == DialogResult.OK)
                    {
                        RemovePrinters(printerIDs, cFactory.CPSystem, progressDialog, owner);
                    }
                }
                else
                {
                    RemovePrinters(printerIDs, cFactory.CPSystem, progressDialog, owner);
                }
            }

            // Runs whenever the chain returned true, whatever the answer to the question above.
            printerTypeController.UpdateActivation(printerTypes, ActivationStatus.Deactivated);

            return true;
        }

        /// <summary>
        /// Call for remove and deactivation of media ( all objects that are media)
        /// </summary>
        public static bool RemoveDeactivateMedia(ControllerFactory cFactory, IProgressDialog progressDialog, IQuarorioShowReferencesDialog errorDialog, IWin32Window owner, List<PaperTypeClass> papersForUpdateStatus, List<PaperTypeClass> papersForRemove, ref List<Guid> removedItemIds, List<EntityReferenceList> referencesFromParent = null, List<EntityReferenceList> referencesForDeactivationFromParent = null, string parentMessage = null, bool isSilentRemove = false, bool overrideDeactivation = false)
        {
            // Works both standalone and as a child of the printer-type level. When
            // referencesFromParent is given it replaces the media's own reference lookups.
            IMediaController mediaController = cFactory.GetMediaController();

            List<EntityReferenceList> referencesForRemove = new List<EntityReferenceList>();
            // papersForRemove is passed by ref, so the controller may change which media are
            // removed afterwards.
            referencesForRemove.AddRange(mediaController.GetReferencesForCustom(ref papersForRemove, papersForUpdateStatus, overrideDeactivation));

            if (referencesFromParent != null)
            {
                referencesForRemove.AddRange(referencesFromParent);
            }
            else
            {
                // Standalone case: the references of both the removal list and the deactivation
                // list are gathered here.
                referencesForRemove.AddRange(mediaController.GetReferences(ref papersForRemove));
                referencesForRemove.AddRange(mediaController.GetReferences(ref papersForUpdateStatus));
            }

            List<EntityReferenceList> referencesForDeactivation = new List<EntityReferenceList>();
            if (referencesForDeactivationFromParent != null)
            {
                referencesForDeactivation.AddRange(referencesForDeactivationFromParent);
            }

            // The parent's deactivation references come first, followed by those of the union of
            // both media lists, so a media item in both lists is checked once.
            referencesForDeactivation.AddRange(mediaController.GetReferencesForDeactivation(papersForUpdateStatus.Union(papersForRemove).ToList()));
            List<CaliContainer> quarorioCalisForDeactivateOrDelete = new List<CaliContainer>();
            List<CaliContainer> customerCalisForDeactivateOrDelete = new List<CaliContainer>();
            // Cali containers found in the deactivation references are split by the container's
            // own flag. Flagged containers go to the deactivation list and the rest to the removal
            // list. Contains keeps each container once.
            foreach (var item in referencesForDeactivation)
            {
                foreach (var reference in item.ReferenceList)
                {
                    if (reference.Context is CaliContainer)
                    {
                        CaliContainer cali = reference.Context as CaliContainer;

                        if (cali.IsQUARORIOCaliContainer)
                        {
                            if (!quarorioCalisForDeactivateOrDelete.Contains(cali))
                            {
                                quarorioCalisForDeactivateOrDelete.Add(cali);
                            }
                        }
                        else
                        {
                            if (!customerCalisForDeactivateOrDelete.Contains(cali))
                            {
                                customerCalisForDeactivateOrDelete.Add(cali);
                            }
                        }
                    }
                }
            }

            // The media reference lists become the parent lists of the cali level.
            // isCustomItemRemoved is true whenever some media will be removed, which makes the
            // details level use the custom-item wording. If the user declines below, no media is
            // changed.
            if (!RemoveItemsActionHandler.RemoveDeactivateCaliSets(cFactory, progressDialog, errorDialog, owner, quarorioCalisForDeactivateOrDelete, customerCalisForDeactivateOrDelete, ref removedItemIds, referencesForRemove, referencesForDeactivation, parentMessage ?? Resources.SystemTab_DeleteEntity_Media_Singular, (papersForRemove.Count>0), isSilentRemove, overrideDeactivation))
            {
                return false;
            }


            // When both media lists are empty or null, nothing is shown or changed and true is
            // still returned.
            if (HasMediaForDeleteOrDeactivate(papersForUpdateStatus, papersForRemove))
            {
                if (progressDialog != null)
                {
                    if (!progressDialog.IsSetupDone)
                    {
                        // The first level to act sets the progress dialog up. Later levels only
                        // reset it to zero with their own message.
                        progressDialog.SetupAndShow(owner as Form, Resources.SystemTab_DeleteEntities_Media, false);
                    }
                    else
                    {                      
                         progressDialog.ShowProgress(0, Resources.SystemTab_DeleteEntities_Media);
                    }
                }

                // Deactivation runs before removal. An item that is in both lists is deactivated
                // and then removed.
                mediaController.UpdateActivation(papersForUpdateStatus, ActivationStatus.Deactivated);
                mediaController.Remove(papersForRemove);

                // Only IDs of removed media are recorded, each once, even across levels.
                foreach (var paper in papersForRemove)
                {
                    if (!removedItemIds.Contains(paper.ID))
                    {
                        removedItemIds.Add(paper.ID);
                    }
                }

                // The dialog is finished only by a standalone call. A nested call leaves it open
                // for its caller.
                if (IsReferenceFromParent(referencesFromParent, referencesForDeactivationFromParent))
                {
                    if (progressDialog != null)
                    {
                        progressDialog.Finish(1000);
                    }
                }
            }           
            return true;
        }
        /// <summary>
        /// Call for Remove and for Deactivation of Cali containers
        /// </summary>
        public static bool RemoveDeactivateCaliSets(ControllerFactory cFactory, IProgressDialog progressDialog, IQuarorioShowReferencesDialog errorDialog, IWin32Window owner, List<CaliContainer> calisetsForUpdateStatus, List<CaliContainer> calisetsForRemove, ref List<Guid> removedItemIds, List<EntityReferenceList> referencesFromParent = null, List<EntityReferenceList> referencesForDeactivationFromParent = null, string parentMessage = null, bool isCustomItemRemoved = false, bool isSilentRemove = false, bool overrideDeactivation = false)
        {

            // Mirrors RemoveDeactivateMedia one level lower: parent references replace own
            // lookups, deactivation references are appended to the parent's, and dependants are
            // passed to the details level.
            ICaliContainerController calisController = cFactory.GetCaliContainerController();
            List<EntityReferenceList> referencesForRemove = new List<EntityReferenceList>();
            // calisetsForRemove is passed by ref, so the controller may change it before it is
            // used below.
            referencesForRemove.AddRange(calisController.GetReferencesForCustom(ref calisetsForRemove, calisetsForUpdateStatus, overrideDeactivation));

            if (referencesFromParent != null)
            {
                referencesForRemove.AddRange(referencesFromParent);
            }
            else
            {
                referencesForRemove.AddRange(calisController.GetReferences(ref calisetsForRemove));
                referencesForRemove.AddRange(calisController.GetReferences(ref calisetsForUpdateStatus));
            }

            List<EntityReferenceList> referencesForDeactivation = new List<EntityReferenceList>();
            if (referencesForDeactivationFromParent != null)
            {
                referencesForDeactivation.AddRange(referencesForDeactivationFromParent);
            }

            referencesForDeactivation.AddRange(calisController.GetReferencesForDeactivation(calisetsForUpdateStatus.Union(calisetsForRemove).ToList()));
            List<IDetail> quarorioDetailsForDeactivateOrDelete = new List<IDetail>();
            List<IDetail> customerDetailsForDeactivateOrDelete = new List<IDetail>();

             // Deactivation contexts that are lists of StandardDetail or of SpotColorDetail are
             // unpacked detail by detail. Each detail goes to the deactivation list if its
             // IsQUARORIO flag is set, otherwise to the removal list. Other context types are
             // ignored.
             foreach (var item in referencesForDeactivation)
             {
                 foreach (var reference in item.ReferenceList)
                 {
                     if (reference.Context is List<StandardDetail>)
                     {
                         foreach (IDetail detail in (reference.Context as List<StandardDetail>))
                         {
                             if (detail.IsQUARORIO)
                             {
                                 if (!quarorioDetailsForDeactivateOrDelete.Contains(detail))
                                 {
                                     quarorioDetailsForDeactivateOrDelete.Add(detail);
                                 }
                             }
                             else
                             {
                                 if (!customerDetailsForDeactivateOrDelete.Contains(detail))
                                 {
                                     customerDetailsForDeactivateOrDelete.Add(detail);
                                 }
                             }
                         }
                     }
                     else if (reference.Context is List<SpotColorDetail>)
                     {                         
                         foreach (SpotColorDetail detail in (reference.Context as List<SpotColorDetail>))
                         {
                             if (detail.IsQUARORIO)
                             {
                                 if (!quarorioDetailsForDeactivateOrDelete.Contains(detail))
                                 {
                                     quarorioDetailsForDeactivateOrDelete.Add(detail);
                                 }
                             }
                             else
                             {
                                 if (!customerDetailsForDeactivateOrDelete.Contains(detail))
                                 {
                                     customerDetailsForDeactivateOrDelete.Add(detail);
                                 }
                             }
                         }
                     }
                 }
             }

            // The custom flag stays true if the caller removed custom items or if this level
            // removes any cali container. For example, a media call that removes one custom paper
            // makes the details level ask with the custom wording even when no container is
            // removed.
            if (!RemoveItemsActionHandler.RemoveDeactivateDetails(cFactory, progressDialog, errorDialog, owner, quarorioDetailsForDeactivateOrDelete, customerDetailsForDeactivateOrDelete, ref removedItemIds, referencesForRemove, referencesForDeactivation, parentMessage ?? Resources.SystemTab_DeleteEntity_CalibrationSets_Singular, isCustomItemRemoved || calisetsForRemove.Count > 0, isSilentRemove,  overrideDeactivation))
            {
                return false;
            }


            // As for media: setup or reset of the progress dialog, then deactivation, then removal
            // and ID recording, and finishing only when standalone.
            if (HasCalisForDeleteOrDeactivate(calisetsForUpdateStatus, calisetsForRemove))
            {
                if (progressDialog != null)
                {
                    if (!progressDialog.IsSetupDone)
                    {
                        progressDialog.SetupAndShow(owner as Form, Resources.SystemTab_DeleteEntities_CalibrationSet, false);
                    }
                    else
                    {
                        progressDialog.ShowProgress(0, Resources.SystemTab_DeleteEntities_CalibrationSet);
                    }
                }

                calisController.UpdateActivation(calisetsForUpdateStatus, ActivationStatus.Deactivated);
                calisController.Remove(calisetsForRemove);

                foreach (var item in calisetsForRemove)
                {
                    if (!removedItemIds.Contains(item.ID))
                    {
                        removedItemIds.Add(item.ID);
                    }
                }

                if (IsReferenceFromParent(referencesFromParent, referencesForDeactivationFromParent))
                {
                    if (progressDialog != null)
                    {
                        progressDialog.Finish(1000);
                    }
                }
            }
            return true;
        }
        /// <summary>
        /// Call for Remove and for Deactivation of IDetail objects
        /// </summary>
        public static bool RemoveDeactivateDetails(ControllerFactory cFactory, IProgressDialog progressDialog, IQuarorioShowReferencesDialog errorDialog, IWin32Window owner, List<IDetail> detailsForUpdateStatus, List<IDetail> detailsForRemove, ref List<Guid> removedItemIds, List<EntityReferenceList> referencesFromParent = null, List<EntityReferenceList> referencesForDeactivationFromParent = null, string parentMessage = null, bool isCustomItemRemoved = false, bool isSilentRemove = false, bool overrideDeactivation = false)
        {
            // Bottom of the chain and the only level that asks the user. Unlike the levels above,
            // there is no custom reference check here.
            IDetailsController detailsController = cFactory.GetDetailsController();
            List<EntityReferenceList> referencesForRemove = new List<EntityReferenceList>();

            if (referencesFromParent != null)
            {
                referencesForRemove.AddRange(referencesFromParent);
            }
            else
            {
                referencesForRemove.AddRange(detailsController.GetReferences(ref detailsForUpdateStatus));
                referencesForRemove.AddRange(detailsController.GetReferences(ref detailsForRemove));
            }

             // Removal references are only reported, with an OK-only dialog. Its result is not
             // read and the method carries on. The entity name comes from the first reference's
             // Context: a StandardDetail gives the proof-standard name, anything else the
             // spot-color name.
             if (referencesForRemove.Count > 0)
             {
                 string detailsName = referencesForRemove[0].ReferenceList[0].Context is Standard.StandardDetail ? Resources.SystemTab_DeleteEntity_ProofStandard_Singular : Resources.SystemTab_DeleteEntity_SpotColor_Singular;
                 string message = parentMessage ?? detailsName;

                 errorDialog.Init(Resources.SystemTab_DeleteEntity_EntityCouldNotBeDeleted_DialogTitleFormat(message), Resources.SystemTab_DeleteEntity_EntityCouldNotBeDeleted_DialogText, referencesForRemove, MessageBoxButtons.OK);
                 errorDialog.ShowDialog(owner);
             }
            // Only the deactivation references passed in from the parent are used. Details add no
            // deactivation references of their own.
            List<EntityReferenceList> referencesForDeactivation = new List<EntityReferenceList>();
            if (referencesForDeactivationFromParent != null)
            {
                referencesForDeactivation.AddRange(referencesForDeactivationFromParent);
            }

            if (referencesForDeactivation.Count > 0)
            {
                // Silent removal or overridden deactivation skips the question. Otherwise any
                // result other than OK returns false, which every level above returns in turn, so
                // nothing anywhere is changed.
                if(!(isSilentRemove||overrideDeactivation))
                {
                    string detailsName = referencesForDeactivation[0].ReferenceList[0].Context is Standard.StandardDetail ? Resources.SystemTab_DeleteEntity_ProofStandard_Singular : Resources.SystemTab_DeleteEntity_SpotColor_Singular;
                    string message = parentMessage ?? detailsName;

                    // The custom wording is used when custom items are removed at this level or
                    // any level above.
                    errorDialog.Init(Resources.SystemTab_DeleteEntity_EntityCouldNotBeDeleted_DialogTitleFormat(message), (isCustomItemRemoved || detailsForRemove.Count > 0) ? Resources.SystemTab_DeleteEntity_CustomWithReferences : Resources.SystemTab_DeleteEntity_WithReferences, referencesForDeactivation, MessageBoxButtons.YesNo);
                    DialogResult result = errorDialog.ShowDialog(owner);

                    if (result != DialogResult.OK)
                    {
                        return false;
                    }
                }
            }
            else if (isCustomItemRemoved || detailsForRemove.Count > 0)
            {
                if (!(isSilentRemove|| overrideDeactivation))
                {
                    // referencesForDeactivation is empty in this branch, so without parentMessage
                    // the title always uses the plural calibration-set name.
                    string message = parentMessage ?? ((referencesForDeactivation.Count == 1) ? Resources.SystemTab_DeleteEntity_CalibrationSets_Singular : Resources.SystemTab_DeleteEntity_CalibrationSets_Plural);

                    DialogResult result = MessageBox.Show(owner, Resources.SystemTab_DeleteEntity_Custom, Resources.SystemTab_DeleteEntity_EntityCouldNotBeDeleted_DialogTitleFormat(message), MessageBoxButtons.YesNo, MessageBoxIcon.Warning, MessageBoxDefaultButton.Button1);

                    if (result != DialogResult.Yes)
                    {
                        return false;
                    }
                }
            }

            if (HasEntitiesForDeleteOrDeactivate(detailsForUpdateStatus, detailsForRemove))
            {
                if (progressDialog != null)
                {
                    // Unlike the levels above, this level sets up and shows the progress dialog
                    // without checking IsSetupDone.
                    progressDialog.SetupAndShow(owner as Form, Resources.SystemTab_DeleteEntities_Detail, false);                                
                }

                detailsController.UpdateActivation(detailsForUpdateStatus, ActivationStatus.Deactivated);
                detailsController.Remove(detailsForRemove);

                foreach (IDetail detail in detailsForRemove)
                {
                    if (!removedItemIds.Contains(detail.ID))
                    {
                        removedItemIds.Add(detail.ID);
                    }
                }

                if (IsReferenceFromParent(referencesFromParent, referencesForDeactivationFromParent))
                {
                    if (progressDialog != null)
                    {
                        progressDialog.Finish(1000);
                    }
                }
            }
            return true;
        }

        /// <summary>
        /// True when at least one list is non-null and non-empty. For example, null and an empty
        /// list give false.
        /// </summary>
        private static bool HasEntitiesForDeleteOrDeactivate(List<IDetail> forUpdateStatus, List<IDetail> forRemove)
        {
            if ((forUpdateStatus != null && forUpdateStatus.Count > 0) || (forRemove != null && forRemove.Count > 0))
            {
                return true;
            }
            return false;
        }
        /// <summary>
        /// Same test as HasEntitiesForDeleteOrDeactivate, for cali containers.
        /// </summary>
        private static bool HasCalisForDeleteOrDeactivate(List<CaliContainer> forUpdateStatus, List<CaliContainer> forDelete)
        {
            if ((forUpdateStatus != null && forUpdateStatus.Count > 0) || (forDelete != null && forDelete.Count > 0))
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// Same test for media lists.
        /// </summary>
        private static bool HasMediaForDeleteOrDeactivate(List<PaperTypeClass> update, List<PaperTypeClass> remove)
        {
            if ((update != null && update.Count > 0) || (remove != null && remove.Count > 0))
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// True only when neither parent list is given, that is, when the call is not nested in a
        /// higher level.
        /// </summary>
        private static bool IsReferenceFromParent(List<EntityReferenceList> referencesFromParent, List<EntityReferenceList> referencesForDeactivationFromParent)
        {
            if (referencesFromParent == null && referencesForDeactivationFromParent == null)
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// Removes each printer on the thread pool, one printer per iteration. Every failure adds
        /// false to results, and nothing ever adds true. The method succeeds only if the loop
        /// completed and no failure was recorded. For example, three printers with one lock failure
        /// leave one entry, so it returns false.
        /// </summary>
        private static bool RemovePrinters(List<Guid> printerIDs, ICPSystem cpSystem, IProgressDialog progressDialog, IWin32Window owner)
        {
            var parallelResult = new ParallelLoopResult();
            ConcurrentBag<bool> results = new ConcurrentBag<bool>();

            // The message is plural when more than one printer is removed.
            string removingPrinterProgressMessage = printerIDs.Count > 1 ? Resources.RemovePrintersProgressDialogMessage : Resources.Removing_Printer;

            if (progressDialog != null)
            {
                if (!progressDialog.IsSetupDone)
                {
                    progressDialog.SetupAndShow(owner as Form, removingPrinterProgressMessage, false);
                }
                else
                {                    
                        progressDialog.ShowProgress(0, removingPrinterProgressMessage);
                    
                }
            }

            // ShowProgress and MessageBox.Show are called from the loop's worker threads, and
            // printers are handled in no fixed order.
            parallelResult = Parallel.ForEach(printerIDs, printerID =>
            {
                string printerName = cpSystem.SystemPools.PrinterPool.GetPrinterName(printerID);
                if(progressDialog!=null)
                {
                    progressDialog.ShowProgress(0, string.Format("{0} {1}", Resources.Removing_Printer, printerName));
                }
                // A fresh process ID per printer ties the lock to this iteration, so
                // UnLockResources can release exactly it at the end.
                Guid processUid = Guid.NewGuid();
                bool isLockedByMyProcess;
                var lockResult = cpSystem.SystemResourceManager.ExclusivelyLockResource(processUid, new List<Guid>{printerID}, CPTypes.Interfaces.ResourceConsumerID.OutputPage, "Output Page locking printer for safe removal", out isLockedByMyProcess);
                
                // On either lock failure the printer is skipped: a message is shown, the failure
                // is recorded, and the iteration returns before reaching UnLockResources.
                if (!lockResult.Succeeded)
                {
                    MessageBox.Show(lockResult.UserMessage, cpSystem.ProductInfo.ProductCaption, MessageBoxButtons.OK, MessageBoxIcon.Error);
                    results.Add(false);
                    return;
                }
                // The lock call can succeed while the printer is held by another process. That
                // case is also treated as a failure.
                if (!isLockedByMyProcess)
                {
                    MessageBox.Show(Resources.OutputPage_Error_PrinterLockedOnRemove, cpSystem.ProductInfo.ProductCaption, MessageBoxButtons.OK, MessageBoxIcon.Error);
                    results.Add(false);
                    return;
                }
                
                Guid[] jobIDs;
                cpSystem.SystemDB.DBGUI.GetJobsForPrinter(printerID, out jobIDs);

                // A null job array counts as a failure. The printer stays, and the lock is still
                // released below.
                if (jobIDs == null)
                {
                    results.Add(false);
                }
                else
                {
                    // Order matters here. Active jobs are cancelled first, then deleted, then the
                    // code waits until the database no longer returns them, and only then is the
                    // printer removed.
                    if (jobIDs.Length > 0)
                    {
                        RemoveItemsActionHandler.CancelAllPrinterJobs(jobIDs, cpSystem);
                        RemoveItemsActionHandler.DeletePrinterJobs(jobIDs, cpSystem);
                        RemoveItemsActionHandler.WaitDeleteForAllPrinterJobs(jobIDs, cpSystem);
                    }

                    // When the pool refuses the removal, the failure is recorded and the user is
                    // told which printer is in use.
                    if (!cpSystem.SystemPools.PrinterPool.RemovePrinter(printerID))
                    {
                        results.Add(false);
                        MessageBox.Show(string.Format(Resources.Dialog_Printer_InUse, printerName), cpSystem.ProductInfo.ProductCaption, MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                    }
                }
                cpSystem.SystemResourceManager.UnLockResources(processUid);
            });

            if (progressDialog != null)
            {
                progressDialog.Finish(1000);
            }
            return parallelResult.IsCompleted && results.Count == 0;
        }

        /// <summary>
        /// Polls every 500 ms and returns only once ReadJob returns false for every job ID. There
        /// is no time limit. For example, if the last job disappears during the second pass, the
        /// loop ends after two passes and two sleeps, about one second.
        /// </summary>
        private static void WaitDeleteForAllPrinterJobs(Guid[] jobIDs, ICPSystem cpSystem)
        {
            bool isJobInDbQue = true;
            while (isJobInDbQue)
            {
                isJobInDbQue = false;
                // A single job still readable keeps the loop going, but every ID is still read on
                // each pass.
                foreach (Guid jobID in jobIDs)
                {
                    string strFileName = string.Empty;
                    if (cpSystem.SystemDB.DBGUI.ReadJob(jobID, out strFileName))
                    {
                        isJobInDbQue = true;
                    }
                }
                Thread.Sleep(500);
            }
        }

        /// <summary>
        /// A failed database delete is logged and the method goes on with the job's files anyway.
        /// </summary>
        private static void DeletePrinterJobs(Guid[] jobIDs, ICPSystem cpSystem)
        {
            foreach (Guid jobID in jobIDs)
            {                           
                if (!cpSystem.SystemDB.DBGUI.DeleteJob(jobID))
                {
                    Logging.LogMessage("Job: Deletion failed!!!!");
                }

                if (Directory.Exists(cpSystem.SystemDefaults.RipProperties.AdvancedRipProperties.RipOutputFolder))
                {
                    // Looks in the top level of the output folder for a directory named exactly
                    // after the job's GUID. Only the first match is deleted, with its whole
                    // contents.
                    string[] directories = Directory.GetDirectories(cpSystem.SystemDefaults.RipProperties.AdvancedRipProperties.RipOutputFolder, jobID.ToString(), SearchOption.TopDirectoryOnly);

                    if (directories.Length > 0)
                    {
                        try
                        {
                            Directory.Delete(directories[0], true);
                        }
                        catch
                        {
                            //exception can be thrown if files are removed in the same time and this is acceptible
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Cancels only jobs in one of the listed active states. Jobs in other states, and IDs for
        /// which no job data is returned, are left as they are.
        /// </summary>
        private static void CancelAllPrinterJobs(Guid[] jobIDs, ICPSystem cpSystem)
        {
            foreach (Guid jobID in jobIDs)
            {
                QUARORIO.Caching.Interfaces.IJob jobData = JobUtil.RetrieveJobWithoutFrames(jobID, cpSystem.SystemDB.DBGUI);

                if (jobData != null)
                {
                    if (jobData.State == PrintStatus.Spooled ||
                        jobData.State == PrintStatus.Printing ||
                        jobData.State == PrintStatus.Calibrating ||
                        jobData.State == PrintStatus.Measuring ||
                        jobData.State == PrintStatus.Analyzing ||
                        jobData.State == PrintStatus.CalibrationRequired ||
                        jobData.State == PrintStatus.BarCodePrinted ||
                        jobData.State == PrintStatus.ClearedFromBuffer ||
                        jobData.State == PrintStatus.MeasuringRequired)
                    {
                        cpSystem.SystemDB.DBGUI.CancelJob(jobID);
                    }
                }
            }
            // A single pause after all cancellations, before DeletePrinterJobs runs.
            Thread.Sleep(500);
        }
	}
}
