/*
 * Answers whether a given printer and calibration pair supports white.
 */
using System;

namespace QUARORIO.CPTypes
{
  public interface IColorProof
  {    
    bool IsWhiteSupported(Guid printerId, Guid caliId);
  }
}
