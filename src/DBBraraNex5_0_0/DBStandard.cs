/*
 * Describes a standard with a name, description, two int settings, a TempStep flag and a default
 * control strip string. It links to an optional next standard both by Guid and by reference, which
 * lets standards form a chain. It owns sets of DBStandardDetails and DBStandardProofControl, both
 * null until assigned. Creator, InstallationVersion and AccountName carry attributes that pair the
 * insert-script use case with fixed literals.
 */
using System;
using System.Collections.Generic;
using DBBraraNex5_0_0.GeneratorAttributes;

namespace DBBraraNex5_0_0
{
    public class DBStandard : IDBStandard, IGetID
    {
        private Guid _iD = Guid.Empty;
        public virtual Guid ID { get { return _iD; } set { _iD = value; } }
        /// <summary>
        /// Name and Description start as empty strings, so reading them on a new instance gives ""
        /// rather than null.
        /// </summary>
        private string _name = string.Empty;
        public virtual string Name { get { return _name; } set { _name = value; } }
        private string _description = string.Empty;
        public virtual string Description { get { return _description; } set { _description = value; } }

        private int _inputCS;
        public virtual int InputCS { get { return _inputCS; } set { _inputCS = value; } }
        private int _outputCS;
        public virtual int OutputCS { get { return _outputCS; } set { _outputCS = value; } }
        private bool _tempStep;
        public virtual bool TempStep { get { return _tempStep; } set { _tempStep = value; } }
        /// <summary>
        /// NextStandard and NextStandardGuid are separate fields with independent setters; a null
        /// NextStandardGuid records no next standard, and nothing here checks that the two agree.
        /// </summary>
        private IDBStandard _nextStandard;
        private Guid? _nextStandardGuid;
        public virtual Guid? NextStandardGuid { get { return _nextStandardGuid; } set { _nextStandardGuid = value; } }
        public virtual IDBStandard NextStandard { get { return _nextStandard; } set { _nextStandard = value; } }

        private Guid? _contextID;
        public Guid? ContextID { get => _contextID; set => _contextID = value; }

        private string _defalultControlStrip;
        public string DefaultControlStrip { get => _defalultControlStrip; set => _defalultControlStrip = value; }

        private Guid? _creator;
        [UseValue4UseCase("UpdateManager_InsertScriptGeneration", "'BD1A98C5-4DF2-4A41-A79B-553FB8938B34'")]
        public Guid? Creator { get => _creator; set => _creator = value; }

        private string _installationVersion;
        [UseValue4UseCase("UpdateManager_InsertScriptGeneration", "'REPLACEME_INSVER'")]
        public string InstallationVersion { get { return _installationVersion; } set { _installationVersion = value; } }
        private string _accountName;
        [UseValue4UseCase("UpdateManager_InsertScriptGeneration", "''")]
        public string AccountName { get { return _accountName; } set { _accountName = value; } }

        /// <summary>
        /// Both sets start null, so a new standard has no detail or proof-control collection until
        /// one is assigned.
        /// </summary>
        private ISet<DBStandardDetails> _standardDetails;
        public virtual ISet<DBStandardDetails> StandardDetails { get => _standardDetails; set => _standardDetails = value; }
        private ISet<DBStandardProofControl> _standardProofControl;
        public ISet<DBStandardProofControl> StandardProofControl { get => _standardProofControl; set => _standardProofControl = value; }

        /// <summary>
        /// Explicit IGetID member over the same _iD as the virtual ID; calls through IGetID do not
        /// see an override of ID.
        /// </summary>
        Guid IGetID.ID { get => _iD; set { _iD = value; } }

    }
}
