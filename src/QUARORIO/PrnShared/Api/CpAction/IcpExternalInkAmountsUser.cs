/*
 * Lets an action be handed the loader it uses to get ink amounts XML.
 */
namespace QUARORIO.PrnShared.Api.CpAction
{
  public interface IcpExternalInkAmountsUser
  {
    void SetExternalInkAmountsLoader(IcpExternalInkAmountsLoader loader);
  }
}
