namespace QUARORIO.PrnShared.Api.Capabilities
{
  /// <summary>
  /// Proofing style that selects profiles, resolution and distortions.
  /// </summary>
  public enum ProofType
  {
    DotProof,
    ContoneProof,
    FormProof,
    /// <summary>
    /// No proof style given for the page.
    /// </summary>
    None
  }
}
