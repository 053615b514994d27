/*
 * Models one row of an update-selection list, plus a variant that bundles an update with the items
 * it references. SelectUpdatesDialogItem keeps its plain identity fields itself and forwards the
 * XmlIgnore'd properties (files, entities, folder, error, tooltip, account) to a context object,
 * so those values reach XML only through the serialized Context element. The context's runtime
 * type tells which kind of source the item came from. Equals compares items field by field and
 * then by context type. CumulatedUpdateDialogItem copies a base item and merges its own error
 * message with those of its referenced items.
 */
using System;
using System.Collections.Generic;
using System.Xml.Serialization;
using QUARORIO.CP.Dialogs;

namespace QUARORIO.CPTypes.FileLoadService
{
    public class CumulatedUpdateDialogItem : SelectUpdatesDialogItem
    {
        #region Members
        List<SelectUpdatesDialogItem> _referencedItems;
        #endregion

        #region Constructors
        /// <summary>
        /// Copies the base item's values; Context is taken by reference, so both items share one
        /// context and any write through either, including the ErrorMessage setter, shows in the
        /// other. The referenced list is kept as given, not copied.
        /// </summary>
        public CumulatedUpdateDialogItem(SelectUpdatesDialogItem baseItem, List<SelectUpdatesDialogItem> referencedItems)
        {
            _referencedItems = referencedItems;

            IsSelected = baseItem.IsSelected;
            Context = baseItem.Context;
            Id = baseItem.Id;
            EntityId = baseItem.EntityId;
            EntityName = baseItem.EntityName;
            InstallationState = baseItem.InstallationState;
            EntityType = baseItem.EntityType;
            Source = baseItem.Source;
            Version = baseItem.Version;
            Date = baseItem.Date;
            UpdateType = baseItem.UpdateType;
            IsRepositoryError = baseItem.IsRepositoryError;
        }
        #endregion
        #region Properties
        public List<SelectUpdatesDialogItem> ReferencedItems => _referencedItems;

        public override string ErrorMessage
        {
            get
            {
                List<string> errors = new List<string>();

                // The base item's own message always comes first, even when it is null or empty.
                errors.Add(base.ErrorMessage);

                // Referenced messages that are null or empty are dropped, and repeats (exact
                // string match against what is already collected) are skipped, keeping first-seen
                // order.
                foreach (string errMsg in ReferencedItems.ConvertAll((ri) =>
                {
                    return ri.ErrorMessage;
                }).FindAll((s) =>
                {
                    return !string.IsNullOrEmpty(s);
                }))
                {
                    if (!errors.Contains(errMsg))
                        errors.Add(errMsg);
                }

                // Each entry is followed by a line break, e.g. base "A" with referenced "B", ""
                // and "A" gives "A\nB\n"; a null base message still contributes an empty line.
                string msg = string.Empty;
                errors.ForEach((s) =>
                {
                    msg += s + global::System.Environment.NewLine;
                });

                return msg;
            }
            // Writes go to the shared context, so reading back returns the merged text, not just
            // the value that was set.
            set
            {
                base.ErrorMessage = value;
            }
        }
        #endregion
    }

    [Serializable]
    [XmlRoot(ElementName = "SelectUpdatesDialogItem")]
    public class SelectUpdatesDialogItem : IEquatable<SelectUpdatesDialogItem>
    {
        public static string UpdateDataFolder = "UpdateFolder";

        #region Members
        InstallationState _installationState;
        /// <summary>
        /// Starts as a plain base context so the forwarding properties work on a new item;
        /// replacing Context swaps all of them at once, since none are stored on the item itself.
        /// </summary>
        SelectUpdatesDialogItemContextBase _context = new SelectUpdatesDialogItemContextBase();
        #endregion

        #region Constructors
        public SelectUpdatesDialogItem()
        {
        }
        #endregion

        #region Properties
        public bool IsSelected { get; set; }

        /// <summary>
        /// Context
        /// </summary>
        public SelectUpdatesDialogItemContextBase Context
        {
            get { return _context; }
            set { _context = value; }
        }

        /// <summary>
        /// The unique id of the update.
        /// </summary>
        public Guid Id { get; set; }

        /// <summary>
        /// The unique id of the entity.
        /// </summary>
        public Guid EntityId { get; set; }

        /// <summary>
        /// The name of the entity.
        /// </summary>
        public string EntityName { get; set; }

        /// <summary>
        /// Update installation state
        /// </summary>
        public InstallationState InstallationState
        {
            get { return _installationState; }
            set { _installationState = value; }
        }

        /// <summary>
        /// Entity type
        /// </summary>
        public EntityType EntityType { get; set; }

        /// <summary>
        /// Update source.
        /// </summary>
        public UpdateDataType Source { get; set; }

        /// <summary>
        /// The version of the update.
        /// </summary>
        public string Version { get; set; }

        /// <summary>
        /// The date of the update.
        /// </summary>
        public DateTime Date { get; set; }

        /// <summary>
        /// The type of the update.
        /// </summary>
        public EntityUpdateType UpdateType { get; set; }

        /// <summary>
        /// True if there is a repositoryconnection/host error.
        /// </summary>
        public bool IsRepositoryError { get; set; }

        /// <summary>
        /// File paths of referenced files
        /// </summary>
        [XmlIgnore]
        public List<string> ReferencedFiles
        {
            get { return _context.ReferencedFiles; }
            set { _context.ReferencedFiles = value; }
        }

        /// <summary>
        /// Say whether this item was installed as referenced or not
        /// </summary>
        [XmlIgnore]
        public bool IsInstalledAsReference
        {
            get { return _context.IsInstalledAsReference; }
            set { _context.IsInstalledAsReference = value; }
        }

        /// <summary>
        /// Path to folder where entity depending binary data (like icc profile for printconditoin entity) are instaled
        /// </summary>
        [XmlIgnore]
        public string ExtractedFilesFolder
        {
            get { return _context.ExtractedFilesFolder; }
            set { _context.ExtractedFilesFolder = value; }
        }

        /// <summary>
        /// Error message
        /// </summary>
        [XmlIgnore]
        public virtual string ErrorMessage
        {
            get { return _context.ErrorMessage; }
            set { _context.ErrorMessage = value; }
        }
        
        /// <summary>
        /// The GalvaFen ticket of a container server item; Guid.Empty for items of other sources.
        /// </summary>
        [XmlIgnore]
        public Guid GalvaFenTicketId
        {
            get
            {
                // A null Context also gives Guid.Empty here, unlike the other forwarding
                // properties, which dereference it.
                var containerServerContext = _context as SelectUpdatesDialogItemContainerServerContext;
                return containerServerContext != null ? containerServerContext.GalvaFenTicketId : Guid.Empty;
            }
        }

        /// <summary>
        /// Dependencies tooltip string
        /// </summary>
        [XmlIgnore]
        public string DependenciesTooltip
        {
            get { return _context.DependenciesTooltip; }
            set { _context.DependenciesTooltip = value; }
        }

        /// <summary>
        /// Account
        /// </summary>
        [XmlIgnore]
        public string Account
        {
            get { return _context.Account; }
            set { _context.Account = value; }
        }

        /// <summary>
        /// List referenced entities
        /// </summary>
        [XmlIgnore]
        public List<Guid> ReferencedEntities
        {
            get
            {
                return _context.ReferencedEntities;
            }
            set
            {
                _context.ReferencedEntities = value;
            }
        }
        #endregion

        /// <summary>
        /// Id, IsSelected and InstallationState are left out, so two rows with the same update
        /// content compare equal even with different ids or selection; other must be non-null.
        /// </summary>
        public bool Equals(SelectUpdatesDialogItem other)
        {
            if (Date != other.Date)
                return false;
            if (EntityId != other.EntityId)
                return false;
            if (EntityName != other.EntityName)
                return false;
            if (EntityType != other.EntityType)
                return false;
            if (Source != other.Source)
                return false;
            if (Version != other.Version)
                return false;
            if (UpdateType != other.UpdateType)
                return false;
            if (IsRepositoryError != other.IsRepositoryError)
                return false;

            // The typed Equals is picked from this item's context type; the other context is cast
            // with as, so a context of a different type reaches that overload as null.
            if (Context is SelectUpdatesDialogItemOpenColorContext)
            {
                if (!((Context as SelectUpdatesDialogItemOpenColorContext).Equals(other.Context as SelectUpdatesDialogItemOpenColorContext)))
                    return false;
            }
            else if (Context is SelectUpdatesDialogItemContainerServerContext)
            {
                // The container-server context declares no typed overload, so this resolves to the
                // base comparison and GalvaFenTicketId takes no part.
                if (!((Context as SelectUpdatesDialogItemContainerServerContext).Equals(other.Context as SelectUpdatesDialogItemContainerServerContext)))
                    return false;
            }
            else
            {
                // The base comparison looks at account, error-message prefix, extracted folder and
                // reference flag, but not at the referenced lists or tooltip.
                if (!Context.Equals(other.Context))
                    return false;
            }

            return true;
        }
    }
}
