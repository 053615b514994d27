/*
 * Exposes one row of a parent Channel's gradation data. X is the parent's X array and Y is the
 * parent's Y row at the given index; both are read from the parent on every access, not stored
 * here.
 */
using System;

namespace QUARORIO.PrnService.Driver.Common.Gradations
{
  /// <summary>
  /// class to store gradation data
  /// </summary>
  public class SingleChannel
  {
    private Channel _parent;
    private int _subchannelNumber;

    public SingleChannel(Channel parent, int subchannelNumber)
    {
      if (subchannelNumber >= parent.Rows)
      {
        throw new ArgumentException("wrong subchannel number");
      }

      _parent = parent;
      _subchannelNumber = subchannelNumber;
    }

    public double[] X
    {
      get { return _parent.X; }
    }

    public double[] Y
    {
      get { return _parent.Y[_subchannelNumber]; }
    }
  }
}
