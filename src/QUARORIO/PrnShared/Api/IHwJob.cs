/*
 * Base for hardware jobs: records the executing device and the execution context, and is
 * disposable.
 */
using System;

namespace QUARORIO.PrnShared.Api
{
  public interface IHwJob: IDisposable
  {

    IHwDevice ExecutingOn { get; set; }

    ExecutionContextDual ExecutionContext { get; set; }

  }
}
