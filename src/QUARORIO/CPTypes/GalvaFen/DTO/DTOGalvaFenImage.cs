/*
 * Carries the data of one image linked to a ticket: several state strings, two of them paired with
 * optional timestamps, proof-verification text and a checksum, copy and page numbers, and a file
 * set. Unlike the other DTOs here, the type has no XmlRoot or Serializable attribute. The copy
 * constructor duplicates every field but shares Files, and Equals compares IDs only.
 */
using System;
using System.Xml.Serialization;
using QUARORIO.Tools.Attributes;

namespace QUARORIO.CPTypes.GalvaFen.DTO
{
    public class DTOGalvaFenImage : IEquatable<DTOGalvaFenImage>
    {
        #region fields

        private Guid _id;
        private Guid _galvaFenTicketId;
        private string _state;
        private Guid _frameId;
        private string _shadowState;
        /// <summary>
        /// Nullable, so an unset time is null rather than DateTime.MinValue; the same holds for
        /// _transmittedTimestamp.
        /// </summary>
        private DateTime? _shadowTimestamp;
        private string _transmittedState;
        private DateTime? _transmittedTimestamp;
        private string _message;
        /// <summary>
        /// Kept as raw text; nothing in this class parses it.
        /// </summary>
        private string _proofVerificationResultXml;
        private string _transmittedProofVerificationResultChecksum;
        private string _userFriendlyName;
        /// <summary>
        /// No constructor creates this, so Files is null on a new image until assigned.
        /// </summary>
        private DTOGalvaFenFiles _files;
        private int _copyNumber;
        /// <summary>
        /// Page number kept as text and defaulting to "1", while _copyNumber is an int defaulting
        /// to 0.
        /// </summary>
        private string _pagenum = "1";

        #endregion

        public DTOGalvaFenImage()
        {
        }

        /// <summary>
        /// copy must be non-null. The copy is shallow: Files is the same DTOGalvaFenFiles instance,
        /// so editing either image's file list changes both.
        /// </summary>
        public DTOGalvaFenImage(DTOGalvaFenImage copy)
        {
            this._id = copy.ID;
            this._galvaFenTicketId = copy.GalvaFenTicketId;
            this._userFriendlyName = copy._userFriendlyName;
            this._state = copy._state;
            this._frameId = copy._frameId;
            this._shadowState = copy._shadowState;
            this._shadowTimestamp = copy._shadowTimestamp;
            this._transmittedState = copy._transmittedState;
            this._transmittedTimestamp = copy._transmittedTimestamp;
            this._message = copy._message;
            this._proofVerificationResultXml = copy._proofVerificationResultXml;
            this._files = copy._files;
            this._transmittedProofVerificationResultChecksum = copy._transmittedProofVerificationResultChecksum;
            this._copyNumber = copy._copyNumber;
            this._pagenum = copy._pagenum;
        }

        public DTOGalvaFenFiles Files
        {
            get { return _files; }
            set { _files = value; }
        }

        /// <summary>
        /// Any string is accepted; nothing checks that it holds a number.
        /// </summary>
        public string PageNumber
        {
            get { return _pagenum; }
            set { _pagenum = value; }
        }

        public int CopyNumber
        {
            get { return _copyNumber; }
            set { _copyNumber = value; }
        }

        public Guid ID
        {
            get { return _id; }
            set { _id = value; }
        }

        public Guid GalvaFenTicketId
        {
            get { return _galvaFenTicketId; }
            set { _galvaFenTicketId = value; }
        }

        public string UserFriendlyName
        {
            get { return _userFriendlyName; }
            set { _userFriendlyName = value; }
        }

        public string State
        {
            get { return _state; }
            set { _state = value; }
        }

        public Guid FrameId
        {
            get { return _frameId; }
            set { _frameId = value; }
        }

        public string ShadowState
        {
            get { return _shadowState; }
            set { _shadowState = value; }
        }

        public DateTime? ShadowTimestamp
        {
            get { return _shadowTimestamp; }
            set { _shadowTimestamp = value; }
        }

        public string TransmittedState
        {
            get { return _transmittedState; }
            set { _transmittedState = value; }
        }

        public DateTime? TransmittedTimestamp
        {
            get { return _transmittedTimestamp; }
            set { _transmittedTimestamp = value; }
        }

        public string Message
        {
            get { return _message; }
            set { _message = value; }
        }

        public string ProofVerificationResultXml
        {
            get { return _proofVerificationResultXml; }
            set { _proofVerificationResultXml = value; }
        }

        public string TransmittedProofVerificationResultChecksum
        {
            get { return _transmittedProofVerificationResultChecksum; }
            set { _transmittedProofVerificationResultChecksum = value; }
        }

     
        /// <summary>
        /// Equality rests on ID alone: an image with ID X in state "A" equals another with ID X in
        /// state "B", and two new images, both with Guid.Empty IDs, are equal. other must be
        /// non-null. List&lt;DTOGalvaFenImage&gt; methods such as Contains and IndexOf reach this
        /// method through EqualityComparer&lt;T&gt;.Default.
        /// </summary>
        public bool Equals(DTOGalvaFenImage other)
        {
            if (other.ID == this.ID)
            {
                return true;
            }

            return false;
        }
    }
}
