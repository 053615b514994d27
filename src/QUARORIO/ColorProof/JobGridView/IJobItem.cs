/*
 * Contract for one item of a job: it carries an identifier, a type and a selection flag, links to
 * the previous and next items and to its parent IJob, and returns property values looked up by
 * name.
 */
using System;

namespace QUARORIO.ColorProof.JobGridView
{
  public interface IJobItem
  {
    #region Public members

    Guid ItemID { get; set; }
    JobItemType ItemType { get; set; }
    Boolean Selected { get; set; }
    IJobItem PrevItem { get; set; }
    IJobItem NextItem { get; set; }
    Boolean IsLastDisplayedItem { get; set; }
    IJob ParentJob { get; set; }
    String JobName { get; }
    object GetPropertyValueByName(string propertyName);
    #endregion
  }
}
