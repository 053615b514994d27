/*
 * Holds the tag data attached to database tree nodes: IDs, original name, system and in-use flags,
 * a priority and a status. StandardTagInfo adds profile type, standard type and proof style. The
 * System flag is what QuarorioFirstNodeComparer reads to sort system media nodes first.
 */
using System;

namespace QUARORIO.CP.GUIElements
{
    public class TagInfo
    {
        private Guid _id = Guid.Empty;
        /// <summary>
        /// ID2 is never set by a constructor and stays Guid.Empty until assigned.
        /// </summary>
        private Guid _id2 = Guid.Empty;
        private string _origName = String.Empty;
        private bool _system;
        private bool _inUse;
        private int _prior;
        /// <summary>
        /// Status starts at -1, so an unassigned status differs from one set to 0.
        /// </summary>
        private int _status = -1;

        /// <summary>
        /// Only id, system and inUse are set here. The rest keep their defaults: ID2 empty,
        /// OrigName "", Prior 0 and Status -1.
        /// </summary>
        public TagInfo(Guid id, bool system, bool inUse)
        {
            _id = id;
            _system = system;
            _inUse = inUse;
        }

        public Guid ID
        {
            get { return _id; }
            set { _id = value; }
        }

        public Guid ID2
        {
            get { return _id2; }
            set { _id2 = value; }
        }

        public String OrigName
        {
            get { return _origName; }
            set { _origName = value; }
        }

        public bool System
        {
            get { return _system; }
            set { _system = value; }
        }

        public bool InUse
        {
            get { return _inUse; }
            set { _inUse = value; }
        }

        public int Prior
        {
            get { return _prior; }
            set { _prior = value; }
        }

        public int Status
        {
            get { return _status; }
            set { _status = value; }
        }
    }

    /// <summary>
    /// Extends TagInfo with the profile type, standard type and proof style of a standard.
    /// </summary>
    public class StandardTagInfo : TagInfo
    {
        private QUARORIO.CPTypes.ColorProcessing.ProfileType _profileType;
        private QUARORIO.CPTypes.ColorProcessing.StandardType _standardType;
        private Int32 _proofStyle;

        /// <summary>
        /// The first three arguments go to the base TagInfo; the remaining three are stored here.
        /// </summary>
        public StandardTagInfo(
            Guid id,
            bool system,
            bool inUse,
            QUARORIO.CPTypes.ColorProcessing.ProfileType profileType,
            QUARORIO.CPTypes.ColorProcessing.StandardType standardType,
            Int32 proofStyle)
            :
            base(id, system, inUse)
        {
            _profileType = profileType;
            _standardType = standardType;
            _proofStyle = proofStyle;
        }

        /// <summary>
        /// The profile type
        /// </summary>
        public QUARORIO.CPTypes.ColorProcessing.ProfileType ProfileType
        {
            get { return _profileType; }
            set { _profileType = value; }
        }

        public QUARORIO.CPTypes.ColorProcessing.StandardType StandardType
        {
            get { return _standardType; }
            set { _standardType = value; }
        }

        public Int32 ProofStyle
        {
            get { return _proofStyle; }
            set { _proofStyle = value; }
        }
    }
}
