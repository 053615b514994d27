namespace QUARORIO.CPTypes
{
    /// <summary>
    /// Values of the integer StandardDetail.ProofStyle (and StandardTagInfo.ProofStyle): a detail
    /// whose MX or MxN profile has a DotProof node reads 0, any other 1.
    /// </summary>
    public static class ProofStyle
    {
        /// <summary>Dot proof.</summary>
        public const int DotProof = 0;

        /// <summary>Dot proof through an MxD profile; the same value as DotProof.</summary>
        public const int MxD = DotProof;
    }
}
