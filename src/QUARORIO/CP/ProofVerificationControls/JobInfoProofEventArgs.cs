/*
 * Event data that carries whether a proof passed, set by its constructor.
 */
using System;

namespace QUARORIO.CP.ProofVerificationControls
{
    public class JobInfoProofEventArgs : EventArgs
    {
        public bool Passed = true;

        public JobInfoProofEventArgs(bool passed)
        {
            Passed = passed;
        }
    }
}
