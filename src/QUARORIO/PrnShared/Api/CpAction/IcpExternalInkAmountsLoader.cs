/*
 * Returns ink amounts as XML for the given caliset settings and proof type.
 */
namespace QUARORIO.PrnShared.Api.CpAction
{
  public interface IcpExternalInkAmountsLoader
  {
    string GetInkAmountsXml(IcpPrintJobPageCalisetHwSettings caliSettings, Capabilities.ProofType proofType);
  }
}
