/*
 * Extends the standard-detail controller with an Open Color database link kept in an
 * MxnStandardPropertiesModel. The model is built in Init from the detail's stored MXN properties,
 * with saved dialog settings as fallback. RefreshDatabaseConnection and RefreshDatabaseResults
 * fill it from the Open Color service: connection status, project list and colors. Save writes the
 * chosen connection, project and keywords back into the detail's MXN XML. Dialog settings are
 * restored from app config in the constructor, updated in memory during refreshes, and written to
 * the configuration file on Dispose together with the recent-connections list. Every member except
 * the constructor and IsOpenColorStandardV1 dereferences the model, so Init must have run first.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using BasicTools.Persistence;
using BasicTools.Logging;
using QUARORIO.CP.Controller;
using QUARORIO.CP.Controller.MultiColorProofStandard;
using QUARORIO.CP.Dialogs;
using QUARORIO.CP.Standard;
using QUARORIO.CPTypes.QuarorioResult;
using QUARORIO.CPTypes.Interfaces;
using QUARORIO.CPTypes.System;
using QUARORIO.Interfaces.QuarorioResult;
using QUARORIO.Localized.Resources.Properties;

namespace QUARORIO.CP.Standard
{
    public class OCStandardDetailControllerAccess : StandardDetailControllerAccess, IStandardDetailControllerAccess, IDisposable
    {
        /// <summary>
        /// Key/value dialog settings read and written under the keys LastUsedDataBaseConnection,
        /// Keywords and TenLastUsedDataBaseConnections.
        /// </summary>
        QuarorioStandardDialogPersistence _quarorioStandardDialogPersistence;
        /// <summary>
        /// Set in Init from the detail's MXN text and stays false when Init finds no detail.
        /// </summary>
        bool _isOpenColorStandardV1 = false;
        /// <summary>
        /// Working model for connection, recent connections, project, keywords and colors. It is
        /// null until Init creates it.
        /// </summary>
        MxnStandardPropertiesModel _mxnStandardModel;

        public OCStandardDetailControllerAccess(ICPSystem system, StandardDetail detail, bool overrideReadOnlyForQUARORIOStandards = false)
            : base(system, detail, overrideReadOnlyForQUARORIOStandards)
        {
            // Loaded here so that CreateMxnModel can fall back to the last used connection,
            // keywords and recent connections.
            _quarorioStandardDialogPersistence = new QuarorioStandardDialogPersistence();
            _quarorioStandardDialogPersistence.RestorePersistenceDataFromAppConfig();
        }

        internal override void Init()
        {
            base.Init();
            if (_standardDetail != null)
            {
                _isOpenColorStandardV1 = StandardTools.IsObsoleteOpenColorStandard(_standardDetail.MXN);
            }
            _mxnStandardModel = CreateMxnModel();
        }

        /// <summary>
        /// Clears the selection before connecting, so if Connect or GetProject throws,
        /// SelectedProject is left null instead of pointing at the previous project. The error
        /// strings from both calls are not checked.
        /// </summary>
        public void UpdateSelectedOpenColorProject(Guid projectId)
        {
            _mxnStandardModel.SelectedProject = null;
            string error;
            IOpenColorConnection connection = _cpSystem.OpenColorService.Connect(_mxnStandardModel.DatabaseConnection, out error);
            _mxnStandardModel.SelectedProject = connection.GetProject(projectId, out error);
        }

        private MxnStandardPropertiesModel CreateMxnModel()
        {
            // Connection source order is: the detail's own stored connection, then the last used
            // one from settings, then localhost:8080.
            MxnStandardPropertiesModel mxnModel = new MxnStandardPropertiesModel();

            if (!string.IsNullOrEmpty(_standardDetail.MXNProperties.DatabaseConnection))
            {
                mxnModel.DatabaseConnection = this._standardDetail.MXNProperties.DatabaseConnection;
            }
            else if (_quarorioStandardDialogPersistence.PersistenceData.ContainsKey("LastUsedDataBaseConnection"))
            {
                mxnModel.DatabaseConnection = _quarorioStandardDialogPersistence.PersistenceData["LastUsedDataBaseConnection"];
            }
            else
            {
                mxnModel.DatabaseConnection = "localhost:8080";
            }
            
            if (_quarorioStandardDialogPersistence.PersistenceData.ContainsKey("Keywords"))
            {
                mxnModel.Keywords = _quarorioStandardDialogPersistence.PersistenceData["Keywords"];
            }

            if (_quarorioStandardDialogPersistence.PersistenceData.ContainsKey("TenLastUsedDataBaseConnections"))
            {
                // The stored recent list is comma-joined by Dispose. Empty pieces are dropped, so
                // "a:1,,b:2," yields the two entries a:1 and b:2.
                string[] connections = Array.FindAll<string>(_quarorioStandardDialogPersistence.PersistenceData["TenLastUsedDataBaseConnections"].Split(','), c => !String.IsNullOrEmpty(c));
                mxnModel.DatabaseConnectionsList.AddRange(connections);
            }

            // The project comes from the name, id and last-change values stored in the detail, not
            // from the server. RefreshDatabaseConnection later reloads it by id when connected.
            mxnModel.SelectedProject = CreateOpenColorProject();

            return mxnModel;
        }

        internal void RefreshDatabaseConnection()
        {
            try
            {
                // Printing-condition values stay hidden while refreshing and are shown again only
                // if the refresh ends disconnected.
                _mxnStandardModel.DisplayPrintingConditionValues = false;
                if (!string.IsNullOrEmpty(_mxnStandardModel.DatabaseConnection))
                {
                    _quarorioStandardDialogPersistence.PersistenceData["LastUsedDataBaseConnection"] = _mxnStandardModel.DatabaseConnection;
                }

                // Keeps a most-recently-used list with the newest entry at the end. A known
                // connection is moved to the end; a new one is appended, and when that makes 11
                // entries the oldest, at index 0, is dropped.
                if (_mxnStandardModel.DatabaseConnectionsList.Contains(_mxnStandardModel.DatabaseConnection))
                {
                    _mxnStandardModel.DatabaseConnectionsList.Remove(_mxnStandardModel.DatabaseConnection);
                    _mxnStandardModel.DatabaseConnectionsList.Add(_mxnStandardModel.DatabaseConnection);
                }
                else
                {
                    _mxnStandardModel.DatabaseConnectionsList.Add(_mxnStandardModel.DatabaseConnection);
                    if (_mxnStandardModel.DatabaseConnectionsList.Count > 10)
                    {
                        _mxnStandardModel.DatabaseConnectionsList.RemoveAt(0);
                    }
                }

                _mxnStandardModel.Colors.Clear();
                _mxnStandardModel.ProjectList.Clear();

                 IOpenColorConnection openColorConnection;
                 // TryConnect reports failure through its result instead of throwing, so projects
                 // are requested only when Succeeded is true.
                 QUARORIO.CPTypes.QuarorioResult.IQuarorioResult connectResult = _cpSystem.OpenColorService.TryConnect(_mxnStandardModel.DatabaseConnection, out openColorConnection);
                 OpenColorProjectCollection projectCollection = null;
                 string error;
                 if (connectResult.Succeeded)
                     projectCollection = openColorConnection.GetProjects(string.Empty, out error);
                 

                 // A successful connection that returns no projects is also treated as
                 // Disconnected.
                 if (projectCollection != null && projectCollection.Projects.Count > 0)
                {
                    _mxnStandardModel.McpConnectionStatus = McpConnectionStatus.Connected;
                    _mxnStandardModel.ProjectList.AddRange(projectCollection.Projects);
                    // Guid.Empty means no project was stored. Otherwise the project is fetched
                    // again by id so that its name and last-change values match the server.
                    if (_mxnStandardModel.SelectedProject != null && _mxnStandardModel.SelectedProject.Id != Guid.Empty)
                    {
                        _mxnStandardModel.SelectedProject = openColorConnection.GetProject(_mxnStandardModel.SelectedProject.Id, out error );
                    }
                }
                else
                {
                    _mxnStandardModel.McpConnectionStatus = McpConnectionStatus.Disconnected;
                }
                if (_mxnStandardModel.McpConnectionStatus == McpConnectionStatus.Connected)
                {
                    // Colors are only loaded when connected. Otherwise they stay cleared from the
                    // step above.
                    RefreshDatabaseResults();
                }
            }
            catch (Exception e)
            {
                // Any exception during the refresh is logged and ends as Disconnected, not
                // rethrown.
                _mxnStandardModel.McpConnectionStatus = McpConnectionStatus.Disconnected;
                Logging.LogException(e);
            }
            // Runs after both the normal and the exception path.
            if(_mxnStandardModel.McpConnectionStatus == McpConnectionStatus.Disconnected)
            {
                _mxnStandardModel.DisplayPrintingConditionValues = true;
            }
        }

        internal void RefreshDatabaseResults()
        {
            
            try
            {
                // Settings are only updated in memory here. Dispose writes them to the
                // configuration file.
                if (!String.IsNullOrEmpty(_mxnStandardModel.DatabaseConnection))
                {
                    _quarorioStandardDialogPersistence.PersistenceData["LastUsedDataBaseConnection"] = _mxnStandardModel.DatabaseConnection;
                }
                if (!String.IsNullOrEmpty(_mxnStandardModel.Keywords))
                {
                    _quarorioStandardDialogPersistence.PersistenceData["Keywords"] = _mxnStandardModel.Keywords;
                }

                // Cleared before loading, so if Connect or the color query throws, the model is
                // left with no colors.
                _mxnStandardModel.Colors.Clear();
                if (_mxnStandardModel.SelectedProject != null)
                {
                    string error;
                    IOpenColorConnection colorConnection = _cpSystem.OpenColorService.Connect(_mxnStandardModel.DatabaseConnection, out error);
                    _mxnStandardModel.Colors = colorConnection.GetColorModelsFromProjectID(_mxnStandardModel.SelectedProject.Id);
                }
            }
            catch (Exception e)
            {
                _mxnStandardModel.McpConnectionStatus = McpConnectionStatus.Disconnected;
                Logging.LogException(e);
            }
        }

        /// <summary>
        /// Virtual so that a derived class can supply the initial project. The stored Id may be
        /// Guid.Empty when no project was chosen.
        /// </summary>
        internal virtual OpenColorProject CreateOpenColorProject()
        {
            return new OpenColorProject
            {
                Name = _standardDetail.MXNProperties.OpenColorProjectName,
                Id = _standardDetail.MXNProperties.OpenColorProjectId,
                LastChange = _standardDetail.MXNProperties.OpenColorProjectLastChange
            };
        }

        internal override void Save(Standard standard)
        {
            // SelectedProject must be non-null here because its fields are read directly.
            IMxnStandardProperties mxnProperties = _standardDetail.MXNProperties;

            mxnProperties.DatabaseConnection = _mxnStandardModel.DatabaseConnection;
            mxnProperties.OpenColorProjectId = _mxnStandardModel.SelectedProject.Id;
            mxnProperties.OpenColorProjectName = _mxnStandardModel.SelectedProject.Name;
            mxnProperties.OpenColorProjectLastChange = _mxnStandardModel.SelectedProject.LastChange;
            mxnProperties.Keywords = _mxnStandardModel.Keywords;

            // The properties are serialized into the detail's MXN text before base.Save runs, so
            // the base works with the updated XML.
            _standardDetail.MXN = mxnProperties.GetXml();
            base.Save(standard);
        }
      

        /// <summary>
        /// Value fixed when Init ran. Later edits to the detail's MXN text do not change it.
        /// </summary>
        public override bool IsOpenColorStandardV1 { get { return _isOpenColorStandardV1; } }
        public MxnStandardPropertiesModel MxnStandardModel { get { return _mxnStandardModel; } }

        #region IDisposable
        public void Dispose()
        {
            // Joins the recent connections with commas and trims the trailing one. For example,
            // [a, b] becomes "a,b" and an empty list becomes an empty string.
            StringBuilder builder = new StringBuilder();
            foreach (string connection in _mxnStandardModel.DatabaseConnectionsList)
            {
                builder.Append(connection);
                builder.Append(',');
            }

            String configstring = builder.ToString();
            if (configstring.EndsWith(","))
            {
                configstring = configstring.Remove(configstring.Length - 1);
            }

            _quarorioStandardDialogPersistence.PersistenceData["TenLastUsedDataBaseConnections"] = configstring;

            // Also persists LastUsedDataBaseConnection and Keywords set during the refreshes.
            _quarorioStandardDialogPersistence.StorePersistenceDataToConfigurationFile();

        }
        #endregion
    }
}
