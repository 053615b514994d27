/*
 * Minimal identity contract: a Guid ID and an activation status, both read-only.
 */
using System;

namespace QUARORIO.CPTypes
{
  public interface IEntity
  {
    Guid ID { get; }
    ActivationStatus ActivationStatus { get; }
  }
}
