/*
 * Extends a legacy advanced paper with the id of a parent paper.
 */
using System;
using QUARORIO.CPTypes.Printer;

namespace QUARORIO.PrnShared.Api.CpAction
{
  public interface IAdvancedPaperWithParent : IAdvancedPaperLegacy
  {
    Guid ParentPaper { get; set; }
  }
}
