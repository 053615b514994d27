/*
 * Serializable record of a strip type id before and after a change.
 */
using System;

namespace QUARORIO.CPTypes.PauseProofControlInline
{
    [Serializable]
    public class PauseProofControlInlineStripChange
    {
        public Guid StripTypeOld { get; set; }

        public Guid StripTypeChanged { get; set; }
    }
}
