/*
 * Eight states from Waiting to Failed, with implicit values 0 to 7.
 */
namespace QUARORIO.PrnShared.Api
{
  public enum States
  {
    Waiting,
    Prepairing,
    Ready,
    Drying,
    Measuring,
    MeasuringDone,
    Cancelled,
    Failed,
  }
}
