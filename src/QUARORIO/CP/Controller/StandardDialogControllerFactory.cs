using System;
using QUARORIO.CP.Standard;
using QUARORIO.CPTypes.Enums;
using QUARORIO.CPTypes.Interfaces;

namespace QUARORIO.CP.Controller
{
    /// <summary>
    /// This class manage all access to the StandardDialogController
    /// </summary>
    public class StandardDialogControllerFactory
    {
        private ControllerFactory _factory;

        public StandardDialogControllerFactory(ControllerFactory factory)
        {
            _factory = factory;
        }

        public StandardDialogController EditTDStandard(Guid selStandard, Guid selStandardDetail, bool showDeactivated)
        {
            // TD editing always opens at Admin level. InitStandardFromPool then gets true,
            // whatever the standard is.
            return EditStandardFromPool(DialogAccessLevel.FullAccess, showDeactivated, selStandard, selStandardDetail);
        }

        /// <summary>
        /// Open a dialog where the user want to edit a standard
        /// </summary>
        /// <param name="selStandard"></param>
        /// <param name="selStandardDetail"></param>
        /// <param name="showDeactivated"></param>
        /// <returns></returns>
        public StandardDialogController EditStandard(Guid selStandard, Guid selStandardDetail, bool showDeactivated = false)
        {
            // Manager access is granted only in admin mode and only for a detail that
            // IsQuarorioDetail rejects. Every other case opens read-only.
            DialogAccessLevel dlgAccessLevel = (!_factory.CPSystem.SystemPools.StdPool.IsQuarorioDetail(selStandardDetail) && _factory.CPSystem.AdminMode) ? DialogAccessLevel.Manager : DialogAccessLevel.ReadOnly;

            return EditStandardFromPool(dlgAccessLevel, showDeactivated, selStandard, selStandardDetail);
        }

        /// <summary>
        /// Open a dialog where the user want to create a new Standard
        /// </summary>
        /// <param name="isShowDeactivated"></param>
        /// <returns></returns>
        public StandardDialogController CreateNewStandard(bool isShowDeactivated, Guid caliID)
        {
            return CreateNewStandard(DialogAccessLevel.Manager, isShowDeactivated, caliID);
        }

        public StandardDialogController CreateTDNewQuarorioStandard(bool isShowDeactivated, Guid caliID)
        {
            return CreateNewStandard(DialogAccessLevel.FullAccess, isShowDeactivated, caliID);
        }

        /// <summary>
        /// Open a dialog where the user want to create a new MPC Standard
        /// </summary>
        /// <param name="isShowDeactivated"></param>
        /// <returns></returns>
        public StandardDialogController CreateNewMCPStandard(bool isShowDeactivated)
        {
            StandardDialogController standardDialogController = new StandardDialogController(_factory, DialogAccessLevel.Manager, isShowDeactivated);

            // InitNewCustomStandard gets false here, so this creates an ordinary custom standard,
            // not an admin one, before the MXN properties are filled with defaults.
            StandardDetail newStandardDetail = standardDialogController.StandardAccess.InitNewCustomStandard(false);

            // The MXN properties must be set before Init, because Init receives the finished
            // detail.
            newStandardDetail.MXN = new MxnStandardProperties().GetXml();
            standardDialogController.Init(newStandardDetail);
            return standardDialogController;
        }

        /// <summary>
        /// Open a dialog where the user want to create a duplicate of a standard
        /// </summary>
        /// <param name="standardID"></param>
        /// <param name="standardDetailID"></param>
        /// <param name="isShowDeactivated"></param>
        /// <returns></returns>
        public StandardDialogController CreateDuplicateStandard(Guid standardID, Guid standardDetailID, bool isShowDeactivated)
        {
            StandardDialogController standardDialogController = new StandardDialogController(_factory, DialogAccessLevel.Manager, isShowDeactivated);
            // Duplication always opens at Manager level with a non-admin initialisation, even when
            // the source standard was created at admin level.
            StandardDetail newStandardDetail = standardDialogController.StandardAccess.InitStandardFromPoolWithDetailDuplicate(standardID, standardDetailID, false);
            standardDialogController.Init(newStandardDetail);
            return standardDialogController;
        }

        /// <summary>
        /// Open a dialog where the user can see the comparation between the 2 standards
        /// </summary>
        /// <param name="importedStandard"></param>
        /// <param name="importedStandardDetail"></param>
        /// <returns></returns>
        public StandardDialogController CompareStandardForImport(QUARORIO.CP.Standard.Standard importedStandard, StandardDetail importedStandardDetail)
        {   
            Guid stdID = Guid.Empty;
            // The return value is ignored. If no owning standard is found, stdID stays Guid.Empty
            // and is passed on as it is.
            _factory.CPSystem.SystemPools.StdPool.GetStandardIDForStdDetail(importedStandardDetail.ID, out stdID);
            // The imported objects go into the controller so they can be compared, while the pool
            // version, loaded read-only, becomes the detail being shown.
            StandardDialogController standardDialogController = new StandardDialogController(_factory, DialogAccessLevel.ReadOnly, false, importedStandard, importedStandardDetail);
            StandardDetail newStandardDetail = standardDialogController.StandardAccess.InitStandardFromPoolReadOnly(stdID, importedStandardDetail.ID);
            standardDialogController.Init(newStandardDetail);
            return standardDialogController;
        }

        /// <summary>
        /// Load a specific standard from pool
        /// </summary>
        /// <param name="standardID"></param>
        /// <param name="standardDetailID"></param>
        /// <param name="dlgAccessLevel"></param>
        /// <returns></returns>
        private StandardDialogController EditStandardFromPool(DialogAccessLevel dlgAccessLevel, bool isShowDeactivated, Guid standardID, Guid standardDetailID)
        {
            StandardDialogController standardDialogController = new StandardDialogController(_factory, dlgAccessLevel, isShowDeactivated);
            // The admin flag passed to the pool load comes only from the access level. Only Admin
            // dialogs load with it set.
            StandardDetail newStandardDetail = standardDialogController.StandardAccess.InitStandardFromPool(standardID, standardDetailID, dlgAccessLevel == DialogAccessLevel.FullAccess);
            standardDialogController.Init(newStandardDetail);
            return standardDialogController;
        }

        /// <summary>
        /// Create a new custom standard
        /// </summary>
        /// <param name="dlgAccessLevel"></param>
        /// <param name="isShowDeactivated"></param>
        /// <returns></returns>
        public StandardDialogController CreateNewStandard(DialogAccessLevel dlgAccessLevel, bool isShowDeactivated, Guid caliID)
        {
            StandardDialogController standardDialogController = new StandardDialogController(_factory, dlgAccessLevel, isShowDeactivated);

            StandardDetail newStandardDetail = standardDialogController.StandardAccess.InitNewCustomStandard(dlgAccessLevel == DialogAccessLevel.FullAccess);
            // An empty calibration id means no calibration container is attached to the new
            // detail.
            if (caliID != Guid.Empty)
            {
                ((IDetail)newStandardDetail).AddCaliContainer(caliID);
            }

            // The container is attached before Init, so the dialog starts with it already in
            // place.
            standardDialogController.Init(newStandardDetail);
            return standardDialogController;
        }

    }
}
