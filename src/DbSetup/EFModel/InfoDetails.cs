/*
 * Entity holding a DetailsKey and Info text, with a Title Guid beside an InfoTitle navigation.
 */
using System;

namespace DbSetup.EFModel;

public class InfoDetails
{
    public Guid ID { get; set; }

    public Guid Title { get; set; }

    public string DetailsKey { get; set; }

    public string Info { get; set; }

    public virtual InfoTitle InfoTitle { get; set; }
}
