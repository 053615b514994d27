namespace QUARORIO.ServiceTools
{
  /// <summary>
  /// An empty arguments string has its own meaning, so never substitute it for null.
  /// </summary>
  public interface IStandby
  {
    /// <param name="arguments">
    /// an empty string - if <b>tookOver</b> is also false - indicates to other instances, that they finally failed to take over, and one new intance will have to be created
    /// </param>

    bool TakeOver(string arguments);
    bool IsInStandby { get; }
  }
}
