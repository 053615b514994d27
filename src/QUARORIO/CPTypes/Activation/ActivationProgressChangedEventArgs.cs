/*
 * Carries one integer progress percentage, set once in the constructor and read-only afterwards.
 */
using System;

namespace QUARORIO.CPTypes.Activation
{
  public class ActivationProgressChangedEventArgs : EventArgs
  {
	public readonly int ProgressPercent;

	public ActivationProgressChangedEventArgs(int progressPercent)
	{
	  ProgressPercent = progressPercent;
	}
  }
}
