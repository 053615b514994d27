/*
 * Carries a nested list of strips along with the standard ID, profile type and proof type they
 * belong to. The constructor stores every value as given, and the properties only read them back.
 */
using System;
using System.Collections.Generic;
using QUARORIO.Caching.Interfaces;
using QUARORIO.CPTypes.ColorProcessing;

namespace QUARORIO.CP.ImageAddOns.Strip
{
    [System.Runtime.InteropServices.ComVisible(false)]
    public class StripEventArgs : EventArgs
    {
        /// <summary>
        /// Only the reference is readonly; the lists passed in are kept as is, so their contents
        /// can still change.
        /// </summary>
        private readonly IList<IList<IStrip>> _strips;

        private readonly Guid _standardId;
        private readonly ProfileType _profileType;
        private readonly int _proofType;

        public StripEventArgs(IList<IList<IStrip>> strips, Guid standardId, ProfileType profileType, int proofType) 
        {
            _strips = strips;
            _standardId = standardId;
            _profileType = profileType;
            _proofType = proofType;
        }

        public IList<IList<IStrip>> Strips
        {
            get { return _strips; }
        }

        public Guid StandardId
        {
            get { return _standardId; }
        }

        public ProfileType ProfileType
        {
            get { return _profileType; }
        }

        public int ProofType
        {
            get
            {
                return _proofType;
            }
        }
    }
}
