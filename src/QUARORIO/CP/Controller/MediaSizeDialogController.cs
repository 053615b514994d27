/*
 * Dialog controller for the sizes of one paper type. Init stores the paper type ID that
 * UpdateMediaSizes uses, so Init must come first. UpdateMediaSizes takes a size ID off that paper
 * type's assignment. AddPaperSizeSettings inserts or updates one size setting through the paper
 * pool and turns a database error response into its message.
 */
using System;
using System.Collections.Generic;
using QUARORIO.CP.Dialogs.Media;
using QUARORIO.CPTypes.Enums;
using QUARORIO.CPTypes.PaperSettings;

namespace QUARORIO.CP.Controller
{
    internal class MediaSizeDialogController : DialogController, IMediaSizeDialogController, Dialogs.Media.IPaperProperties
    {
        #region Variables
        private Guid _paperTypeID;
        #endregion

        #region Constructors
        internal MediaSizeDialogController(ControllerFactory factory, DialogAccessLevel dlgAccessLevel, bool showDeactivated)
            : base(factory, dlgAccessLevel, showDeactivated)
        {
        }

        #endregion

        public void Init(Guid paperTypeID)
        {
            _paperTypeID = paperTypeID;
        }

        public void UpdateMediaSizes(Guid newSize)
        {
            // Only user-defined paper types are changed, and an empty ID is ignored. The ID is
            // passed in the removal list, with no additions.
            if (newSize != Guid.Empty && Pools.PaperPool.GetPaperType(_paperTypeID).UserDefined)
            {
                List<Guid> removeSizes = new List<Guid>();
                removeSizes.Add(newSize);
                Pools.PaperPool.UpdatePaperSizesAssignment(_paperTypeID, null, removeSizes);
            }
        }

        /// <returns>null if successfull, otherwise the fail reason</returns>
        public string AddPaperSizeSettings(PaperSizeSettings sizeSettings)
        {
            List<Guid> removePaperSizeIDs = new List<Guid>();
            Dictionary<Guid, PaperSizeSettings> upsertPaperSizeSettings = new Dictionary<Guid, PaperSizeSettings>();
            upsertPaperSizeSettings[sizeSettings.ID] = sizeSettings;
            string dbResponseData =  Pools.PaperPool.UpdatePaperSizes(removePaperSizeIDs, upsertPaperSizeSettings);
            // A null or empty response means success and is returned as is; anything else is
            // parsed as a database error XML.
            if (String.IsNullOrEmpty(dbResponseData))
            {
                return dbResponseData;
            }
            QUARORIO.Db.Error error = new QUARORIO.Db.Error();
            error.SetXml(dbResponseData);
            return error.ErrorMessage;
        }
    }
}
