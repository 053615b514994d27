/*
 * Holds a strip record with a name, two locations, screening and parameter strings, preview bytes
 * and a hex text form of them. Most strings start as empty, not null. Setting Preview also
 * rebuilds PreviewStr through LoadPreviewStr, so the two match only when Preview is the one
 * assigned; assigning PreviewStr alone leaves Preview untouched.
 */
using System;
using DBBraraNex5_0_0.GeneratorAttributes;

namespace DBBraraNex5_0_0
{
    public class DBStrip : IDBStrip, IGetID
    {
        private Guid _iD = Guid.Empty;
        public Guid ID { get { return _iD; } set { _iD = value; } }
        private string _name = string.Empty;
        public string Name { get { return _name; } set { _name = value; } }
        private string _location = string.Empty;
        public string Location { get { return _location; } set { _location = value; } }
        private string _locationPDF = string.Empty;
        public string LocationPDF { get { return _locationPDF; } set { _locationPDF = value; } }
        private string _screening = string.Empty;
        public string Screening { get { return _screening; } set { _screening = value; } }
        private string _params = string.Empty;
        public string Params { get { return _params; } set { _params = value; } }
        private string _previewStr = string.Empty;
        public string PreviewStr { get { return _previewStr; } set { _previewStr = value; } }
        /// <summary>
        /// Starts as an empty array while _previewStr starts as "" rather than "0x0", because
        /// LoadPreviewStr runs only from the setter.
        /// </summary>
        private byte[] _preview = new byte[0];
        /// <summary>
        /// Assigning Preview after PreviewStr overwrites PreviewStr; in the reverse order the
        /// string set last is kept.
        /// </summary>
        public byte[] Preview { get { return _preview; } set { _preview = value; LoadPreviewStr(); } }
        private bool? _userDefined;
        public bool? UserDefined { get => _userDefined; set => _userDefined = value; }

        private Guid? _contextID;
        public Guid? ContextID { get => _contextID; set => _contextID = value; }

        string _proofControlDefinition = string.Empty;
        public string ProofControlDefinition { get => _proofControlDefinition; set => _proofControlDefinition = value; }

        /// <summary>
        /// Turns _preview into an uppercase hex string with a 0x prefix: the bytes 0x0A and 0xFF
        /// give "0A-FF" from BitConverter, then "0AFF", then "0x0AFF". An empty array gives "" and
        /// so "0x0". A null array returns early and any exception is swallowed, so in both cases
        /// _previewStr keeps its previous value.
        /// </summary>
        void LoadPreviewStr()
        {
            try
            {
                if (_preview == null)
                    return;
                string preview = BitConverter.ToString(_preview).Replace("-", string.Empty);
                _previewStr = string.IsNullOrEmpty(preview) ? "0x0" : "0x" + preview;;
            }
            catch
            {
            }
        }

    }
}
