using System;
using System.Collections.Generic;
using QUARORIO.CPTypes.Types;

namespace QUARORIO.CPTypes.UploadContainerWizard
{
    public class UploadContainerWizardModel
    {
        #region Constructors

        /// <summary>
        /// Only UploadedEntities is created here. SelectedPapers, SelectedCaliSets,
        /// SelectedStandards and SelectedSpotColors stay null until assigned, so readers must check
        /// for null.
        /// </summary>
        public UploadContainerWizardModel()
        {
            UploadedEntities = new List<UploadDownloadResultTableItem>();
        }
        #endregion


        #region User credentials
        public String UploadUserName { get; set; }

        /// <summary>
        /// Held for the life of the model, and no property here checks or clears it.
        /// </summary>
        public String UploadPassword { get; set; }

        public String WrongCredentialsMessage { get; set; }

        public bool SaveCredentials { get; set; }
        #endregion

        // <summary>
        // type of available entities of current step
        // </summary>
        public GUIControlingType EntityType { get; set; }

        //<summary>
        //selected paper standard ID s
        //</summary>
        public List<Guid> SelectedPapers
        { get; set; }

        //<summary>
        //selected calibration set ID s
        //</summary>
        public List<Guid> SelectedCaliSets
        { get; set; }

        //<summary>
        //selected standard ID s
        //</summary>
        public Dictionary<Guid, List<Guid>> SelectedStandards
        { get; set; }

        //<summary>
        //selected spotcolor ID s (catalogid, spotcolorid)
        //</summary>
        public Dictionary<Guid, List<Guid>> SelectedSpotColors
        { get; set; }

        //<summary>
        //uploaded paper standards, calibration sets, standards (with profiles), spotcolor catalogs
        //</summary>
        public List<UploadDownloadResultTableItem> UploadedEntities { get; set; }

    }
}
