/*
 * Entity recording MediaUsage_sqrm and InkUsage_ml for one Job, linked through JobID.
 */
using System;

namespace DbSetup.EFModel;

public class JobAccounting
{
    public Guid ID { get; set; }

    public Guid JobID { get; set; }

    public double MediaUsage_sqrm { get; set; }

    public double InkUsage_ml { get; set; }

    public virtual Job Job { get; set; }
}
