/*
 * Origin of a job, with fixed numeric values from 0 to 9, Unknown being 0.
 */
namespace QUARORIO.CPTypes
{
  public enum JobType
  {
    Unknown = 0,
    Manual = 1,
    Workflow = 2,
    Remote = 3,
    StandardApi = 4,
    Nesting = 5,
    JodType_Dyn = 6,
    WorkflowAPIProvider = 7,
    StandardAPIProvider = 8,
    DropfolderProvider = 9,
  }
}
