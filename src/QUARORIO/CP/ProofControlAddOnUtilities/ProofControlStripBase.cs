namespace QUARORIO.CP.ProofControlAddOnUtilities {
    /// <summary>
    /// Base of the strip descriptions written as XML for the proof control add-on: what was
    /// measured (strip, device, proof mode) and which profile was used.
    /// </summary>
    public abstract class ProofControlStripBase {
        protected QUARORIO.CPTypes.System.ICPSystem _cpSystem;

        protected ProofControlStripBase() {
        }

        protected ProofControlStripBase(QUARORIO.Caching.Interfaces.IJob job, QUARORIO.CPTypes.System.ICPSystem cpSystem) {
            _cpSystem = cpSystem;
        }

        public string StripName { get; set; }

        public string TypeOfTheStrip { get; set; }

        public string MeasuringDevice { get; set; }

        public string ProofMode { get; set; }

        public string Comment { get; set; }

        public string ProfileChecksum { get; set; }

        public string LinkForThumbImage { get; set; }

        /// <summary>
        /// Proof type 0 is the dot proof, any other a contone proof.
        /// </summary>
        protected string GetProofType(int proofType) {
            return proofType == 0 ? "DotProof" : "ContoneProof";
        }

        /// <summary>
        /// The strip description as XML text; empty for a strip that writes no file.
        /// </summary>
        public virtual string GetSerialized() {
            return string.Empty;
        }

        /// <summary>
        /// File name of the XML; empty for a strip that writes no file.
        /// </summary>
        public virtual string GetXmlName() {
            return string.Empty;
        }
    }
}
