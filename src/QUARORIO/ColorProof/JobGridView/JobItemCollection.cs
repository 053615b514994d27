/*
 * Two enums whose members share the values 0, 1 and 2: internal grid row types and public item
 * types.
 */
namespace QUARORIO.ColorProof.JobGridView
{
  internal enum JobGridViewRowType
  {
    HeaderRow = 0,
    MessageRow = 1,
    SubitemRow = 2
  }

  public enum JobItemType
  {
    Header = 0,
    UserMessage = 1,
    SubItem = 2
  }
}
