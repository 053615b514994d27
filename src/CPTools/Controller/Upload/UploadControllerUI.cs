/*
 * Connects a wizard dialog to the shared upload controller reached through CPSystem.EntityUpdate
 * and relays that controller's events to the dialog as its own events. Init stores the wizard
 * model, subscribes four handlers and loads any remembered login into the model. StartUpload then
 * begins either a standard or a spot-color upload with the model's credentials and selection. When
 * the shared controller reports completion, each returned id is resolved through the system pools
 * into a result row on Model.UploadedEntities before UploadFinished is raised. Dispose removes the
 * four handlers again, and SaveCredentialsToDB persists the login choice, encrypting the password
 * for the current Windows user.
 */
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using System.Security.Cryptography;
using System.Text;

using BasicTools.Logging;
using CP = QUARORIO.CP.Controller;
using CPTypes = QUARORIO.CPTypes;
using Csrv = QUARORIO.CPTypes.System;

using QUARORIO.Tools.Attributes;
using QUARORIO.CPTypes.FileLoadService;
using QUARORIO.CPTypes.QuarorioResult;
using QUARORIO.CPTypes.Interfaces.Controller.Upload;
using QUARORIO.CPTypes.UploadContainerWizard;
using QUARORIO.CPTypes.Enums;
using QUARORIO.CPTypes.Interfaces.FileLoadService;
using QUARORIO.CPTypes.Interfaces.EntityUpdateSystem;
using QUARORIO.CPTypes.Types;


namespace CPTools.Controller.Upload
{
 /// <summary>
 /// This type supports the QUARORIO infrastructure and should not be used by your code...!
 /// </summary>
  [ComVisible(false)]
  [Log("Upload")]
  public class UploadControllerUI : CP.DialogController, IUploadControllerUI, IDisposable
  {
    #region Properties

    /// <summary>
    /// Shared state for the wizard: Init sets it, FillLoginModel writes the stored login into it,
    /// StartUpload reads credentials and selections from it, and the upload-finished handler
    /// appends result rows to its UploadedEntities.
    /// </summary>
    public UploadContainerWizardModel Model { get; set; }

    #region Colorproof database informations

    /// <summary>
    /// Upload_TitleKey goes as the first argument to every ReadDbInfo and WriteDbInfo call, and
    /// these three name the stored values, so saving and loading have to use the same strings or
    /// stored logins are no longer found.
    /// </summary>
    public readonly string InfoDetails_UploadSaveCredentials = "UploadSaveCredentials";
    public readonly string InfoDetails_UploadUserName = "UploadUserName";
    public readonly string InfoDetails_UploadPassword = "UploadPassword";
    public readonly string Upload_TitleKey = "Upload";

    #endregion

    #endregion

    #region Constructor

    /// <summary>
    /// Internal, so instances come from the controller factory; the base call fixes the dialog
    /// access level to GUI.
    /// </summary>
    internal UploadControllerUI(CP.ControllerFactory factory)
      : base(factory, CPTypes.Enums.DialogAccessLevel.GUI, false)
    {
    }

    #endregion

    #region Public Methods

    #region UploadController.IUploadControllerUI Members

    /// <summary>
    /// Call once before StartUpload; a second call would attach the four handlers again and every
    /// event would then be forwarded twice.
    /// </summary>
    public void Init(UploadContainerWizardModel model)
    {
      this.Model = model;
      // The shared controller keeps references to these handlers, so this instance keeps receiving
      // events until Dispose detaches them.
      CPSystem.EntityUpdate.UploadController.UploadFinished += UploadController_UploadFinished;
      CPSystem.EntityUpdate.UploadController.UploadErrorOccured += UploadController_UploadErrorOccured;
      CPSystem.EntityUpdate.UploadController.UploadProgressChanged += UploadController_UploadProgressChanged;
      CPSystem.EntityUpdate.UploadController.CredentialValidated += UploadController_CredentialValidated;

      // Runs last so the stored login overwrites whatever credentials the passed-in model held.
      FillLoginModel();
    }

    /// <summary>
    /// Starts nothing for entity types other than standard and spot color; the outcome arrives
    /// later through the forwarded events.
    /// </summary>
    public void StartUpload()
    {
      try
      {

        switch (this.Model.EntityType)
        {
          case GUIControlingType.standard:
            CPSystem.EntityUpdate.UploadController.StartStandardUpload(Model.UploadUserName, Model.UploadPassword, Model.SelectedStandards);
            break;
          case GUIControlingType.spotColor:
            CPSystem.EntityUpdate.UploadController.StartSpotUpload(Model.UploadUserName, Model.UploadPassword, Model.SelectedSpotColors);
            break;
          default:
            break;
        }
      }
      catch (Exception ex)
      {
        // An exception thrown while starting is logged and reported through UploadErrorOccured
        // with its message, so the dialog handles start failures the same way as errors the
        // controller reports.
        Logging.LogException(ex);
        OnUploadErrorOccured(ex.Message);
      }
    }

    /// <summary>
    /// Writes the flag every time; when it is false the stored name and password are overwritten
    /// with empty strings so no earlier login stays behind.
    /// </summary>
    public void SaveCredentialsToDB()
    {
      try
      {
        bool saveCredentials = Model.SaveCredentials;
        // bool.ToString gives "True" or "False", which bool.Parse in FillLoginModel reads back.
        CPSystem.SystemDB.DBCommon.WriteDbInfo(Upload_TitleKey, InfoDetails_UploadSaveCredentials, saveCredentials.ToString());
       
        if(saveCredentials)
        {
            CPSystem.SystemDB.DBCommon.WriteDbInfo(Upload_TitleKey, InfoDetails_UploadUserName, Model.UploadUserName);
            // The password is UTF-8 encoded, encrypted with DPAPI under the current user scope
            // with no extra entropy, and base64 encoded for string storage; FillLoginModel
            // reverses these steps, and only the same Windows user can decrypt the value.
            CPSystem.SystemDB.DBCommon.WriteDbInfo(Upload_TitleKey, InfoDetails_UploadPassword, Convert.ToBase64String(ProtectedData.Protect(Encoding.UTF8.GetBytes(Model.UploadPassword), null, DataProtectionScope.CurrentUser)));
        }
        else
        {
            // Clearing the password here means FillLoginModel never has to decrypt a value while
            // the flag is false.
            CPSystem.SystemDB.DBCommon.WriteDbInfo(Upload_TitleKey, InfoDetails_UploadUserName, string.Empty);
            CPSystem.SystemDB.DBCommon.WriteDbInfo(Upload_TitleKey, InfoDetails_UploadPassword, string.Empty);
        }
      }
      catch (Exception ex)
      {
        // Failures are only logged, so the caller gets no sign that nothing was saved.
        Logging.LogException(ex);
      }
    }

    /// <summary>
    /// Detaches from the shared upload controller when the wizard closes.
    /// </summary>
    public void Dispose()
    {
      // Mirrors the four subscriptions made in Init.
      CPSystem.EntityUpdate.UploadController.UploadFinished -= UploadController_UploadFinished;
      CPSystem.EntityUpdate.UploadController.UploadErrorOccured -= UploadController_UploadErrorOccured;
      CPSystem.EntityUpdate.UploadController.UploadProgressChanged -= UploadController_UploadProgressChanged;
      CPSystem.EntityUpdate.UploadController.CredentialValidated -= UploadController_CredentialValidated;
    }
    #endregion

    #endregion

    #region Events

    /// <summary>
    /// Upload progress reuses the download progress argument type and carries a percentage.
    /// </summary>
    public event EventHandler<DownloadProgressChangedEventArgs> UploadProgressChanged;
    public event EventHandler<UploadErrorOccuredEventArgs> UploadErrorOccured;
    public event EventHandler<UploadCredentialValidationEventArgs> CredentialValidated;
    public event EventHandler<UploadResultEventArgs> UploadFinished;
    #endregion

    #region Private Methods

    /// <summary>
    /// The model is only assigned after all reads and decoding succeed, so a bad stored flag
    /// (bool.Parse throws) or a password that cannot be decrypted leaves the model untouched and is
    /// just logged.
    /// </summary>
    private void FillLoginModel()
    {
      try
      {
        string saveCredentialsDb = string.Empty;
        string userNameDb = string.Empty;
        string userPasswordDb = string.Empty;

        this.CPSystem.SystemDB.DBCommon.ReadDbInfo(Upload_TitleKey, InfoDetails_UploadSaveCredentials, out saveCredentialsDb);
        // A missing or empty flag counts as false, so the name and password stay empty.
        bool saveCredentials = !string.IsNullOrEmpty(saveCredentialsDb) ? bool.Parse(saveCredentialsDb) : false;

        if (saveCredentials)
        {
          this.CPSystem.SystemDB.DBCommon.ReadDbInfo(Upload_TitleKey, InfoDetails_UploadUserName, out userNameDb);
          this.CPSystem.SystemDB.DBCommon.ReadDbInfo(Upload_TitleKey, InfoDetails_UploadPassword, out userPasswordDb);
          userPasswordDb = Encoding.UTF8.GetString(ProtectedData.Unprotect(Convert.FromBase64String(userPasswordDb), null, DataProtectionScope.CurrentUser));
        }
        Model.SaveCredentials = saveCredentials;
        Model.UploadUserName = userNameDb;
        Model.UploadPassword = userPasswordDb;
      }
      catch (Exception ex)
      {
        Logging.LogException(ex);
      }
    }

    /// <summary>
    /// The try/catch sits per dictionary entry, so an exception while resolving one entity type
    /// skips the remaining ids of that type but the caller still processes the other entries.
    /// </summary>
    private void FillModelWithUploadedEntities(KeyValuePair<GUIControlingType, List<Guid>> entity)
    {
      try
      {
        switch (entity.Key)
        {
          case GUIControlingType.paper:
            FillModelWithPapers(entity.Value);
            break;
          case GUIControlingType.Caliberation:
            FillModelWithCaliContainer(entity.Value);
            break;

          case GUIControlingType.spotColor:
            FillModelWithSpotcolor(entity.Value);
            break;
          case GUIControlingType.standard:
            FillModelWithStandard(entity.Value);
            break;
        } 
      }
      catch (Exception ex)
      {
        Logging.LogException(ex);
      }
    }

    /// <summary>
    /// Each paper id becomes one row labeled as media, using the pool's name and installation
    /// version.
    /// </summary>
    private void FillModelWithPapers(List<Guid> paperIds)
    {
      foreach (Guid belongingPaperID in paperIds)
      {
        CPTypes.PaperSettings.PaperTypeClass paperType = this.CPSystem.SystemPools.PaperPool.GetPaperType(belongingPaperID);
        Model.UploadedEntities.Add(
          new UploadDownloadResultTableItem 
          { EntityName = paperType.Name, 
            EntityType = QUARORIOLabelAttribute.GetLabelForEnumItem(CPTypes.FileLoadService.EntityType.Media), 
            Version = paperType.InstallationVersion
          });
        }
      }

    private void FillModelWithCaliContainer(List<Guid> caliContainerIds)
    {
      foreach (Guid belongingCaliContainerId in caliContainerIds)
      {
        QUARORIO.CP.CaliContainers.CaliContainer caliContainer = this.CPSystem.SystemPools.CaliContainers.Get(belongingCaliContainerId);
        // Containers that cannot be found, or that have no details, add no row.
        if (caliContainer != null && caliContainer.Details != null)
        {
          Model.UploadedEntities.Add(
              new UploadDownloadResultTableItem
              {
                EntityName = caliContainer.Name,
                EntityType = QUARORIOLabelAttribute.GetLabelForEnumItem(CPTypes.FileLoadService.EntityType.Calibration),
                Version = caliContainer.InstallationVersion
              });
        }
      }
    }

    /// <summary>
    /// An id is looked up both as a spot color and as a spot color detail; a parent match wins, and
    /// ids matching neither add no row.
    /// </summary>
    private void FillModelWithSpotcolor(List<Guid> spotColorIds)
    {
        foreach (Guid belongingSpotColorId in spotColorIds)
        {
            QUARORIO.CP.SpotColors.SpotColor spotColor = this.CPSystem.SystemPools.SpotColorPool.GetSpotColor(belongingSpotColorId);
            QUARORIO.CP.SpotColors.SpotColorDetail spotColorDetail = this.CPSystem.SystemPools.SpotColorPool.GetDetail(belongingSpotColorId);

            if (spotColor != null)
            {
                Model.UploadedEntities.Add(
                    new UploadDownloadResultTableItem
                    {
                        EntityName = spotColor.Name,
                        EntityType = QUARORIOLabelAttribute.GetLabelForEnumItem(CPTypes.FileLoadService.EntityType.CalibrationGrayscale),
                        Version = spotColor.InstallationVersion
                    });
            }
            else if (spotColorDetail != null)
            {
                // Detail rows are named after their parent plus the detail version, in the form
                // "ParentName: Version".
                Model.UploadedEntities.Add(
                    new UploadDownloadResultTableItem
                    {
                        EntityName = spotColorDetail.ParentSpotColor.Name + ": " + spotColorDetail.Version,
                        EntityType = QUARORIOLabelAttribute.GetLabelForEnumItem(CPTypes.FileLoadService.EntityType.SpotColorCurve),
                        Version = spotColorDetail.InstallationVersion
                    });
            }
        }
    }

    /// <summary>
    /// Same resolution as FillModelWithSpotcolor: a standard match wins over a standard detail, and
    /// unmatched ids are skipped.
    /// </summary>
    private void FillModelWithStandard(List<Guid> standardColorIds)
    {
        foreach (Guid belongingStandardId in standardColorIds)
        {
            QUARORIO.CP.Standard.Standard standard = this.CPSystem.SystemPools.StdPool.GetStandard(belongingStandardId);
            QUARORIO.CP.Standard.StandardDetail standardDetail = this.CPSystem.SystemPools.StdPool.GetStandardDetail(belongingStandardId);

            if (standard != null)
            {
                Model.UploadedEntities.Add(
                    new UploadDownloadResultTableItem
                    {
                        EntityName = standard.Name,
                        EntityType = QUARORIOLabelAttribute.GetLabelForEnumItem(CPTypes.FileLoadService.EntityType.CurveSet),
                        Version = standard.InstallationVersion
                    });
            }
            else if (standardDetail != null)
            {
                // Named like spot color details, for example a detail with version 2 under a
                // parent named "A" shows as "A: 2".
                Model.UploadedEntities.Add(
                    new UploadDownloadResultTableItem
                    {
                        EntityName = standardDetail.ParentStandard.Name + ": " + standardDetail.Version,
                        EntityType = QUARORIOLabelAttribute.GetLabelForEnumItem(CPTypes.FileLoadService.EntityType.ProcessStandard),
                        Version = standardDetail.InstallationVersion
                    });
            }
        }
    }
    #endregion

    #region Events

    /// <summary>
    /// Rows are added before UploadFinished is raised, so subscribers already see the filled
    /// UploadedEntities list.
    /// </summary>
    private void UploadController_UploadFinished(object sender, UploadResultEventArgs e)
    {
      // With null content no rows are added, yet UploadFinished is still raised and carries the
      // null.
      if (e.UploadedContent != null)
      {
        foreach (var entity in e.UploadedContent)
        {
          FillModelWithUploadedEntities(entity);
        }
      }
      OnUploadFinished(e.UploadedContent);
    }

    /// <summary>
    /// Only the message text is passed on, the same form StartUpload uses for its own exceptions.
    /// </summary>
    private void UploadController_UploadErrorOccured(object sender, UploadErrorOccuredEventArgs e)
    {
      OnUploadErrorOccured(e.ErrorMessage);
    }

    /// <summary>
    /// Forwards only the percentage, wrapped in a new argument object with this instance as sender.
    /// </summary>
    private void UploadController_UploadProgressChanged(object sender, DownloadProgressChangedEventArgs e)
    {
      OnUploadProgressChanged(e.ProgressPercent);
    }

    /// <summary>
    /// Passes the separate name and password results through, so the dialog can mark each field on
    /// its own.
    /// </summary>
    private void UploadController_CredentialValidated(object sender, UploadCredentialValidationEventArgs e)
    {
      OnCredentialValidated(e.IsUsernameValid, e.IsPasswordValid);
    }

    #endregion

    #region Public Real Event Methods

    /// <summary>
    /// Like the other On methods below, raises nothing when no handler is attached.
    /// </summary>
    private void OnUploadProgressChanged(int progress)
    {
      if (UploadProgressChanged != null)
      {
        UploadProgressChanged(this, new DownloadProgressChangedEventArgs(progress));
      }
    }

    private void OnUploadErrorOccured(string errorMessage)
    {
      if (UploadErrorOccured != null)
      {
        UploadErrorOccured(this, new UploadErrorOccuredEventArgs(errorMessage));
      }
    }

    private void OnCredentialValidated(bool isUsernameValid, bool isPasswordValid)
    {
      if (CredentialValidated != null)
      {
        CredentialValidated(this, new UploadCredentialValidationEventArgs(isUsernameValid, isPasswordValid));
      }
    }

    /// <summary>
    /// Passes the same dictionary the shared controller supplied, which may be null.
    /// </summary>
    private void OnUploadFinished(Dictionary<GUIControlingType, List<Guid>> uploadedContent)
    {
      if (UploadFinished != null)
      {
        UploadFinished(this, new UploadResultEventArgs(uploadedContent));
      }
    }

    #endregion
  }
}
