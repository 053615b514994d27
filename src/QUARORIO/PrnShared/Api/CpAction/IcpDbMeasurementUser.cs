/*
 * Lets an action be handed the IcpMeasurementDbAdapter it should use.
 */
namespace QUARORIO.PrnShared.Api.CpAction
{
  public interface IcpDbMeasurementUser
  {
    void SetMeasurementAdapter(IcpMeasurementDbAdapter adapter);
  }
}
