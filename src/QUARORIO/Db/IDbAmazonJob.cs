/*
 * Read-only access to Amazon jobs and their details, either as a full list or as one item by ID.
 */
using QUARORIO.CPTypes.Job;
using System;
using System.Collections.Generic;

namespace QUARORIO.Db
{
    public interface IDbAmazonJob
    {
        List<AmazonDbJob> Get();
        AmazonDbJob Get(Guid id);
        List<AmazonJobDetailBase> GetDetails();
        AmazonJobDetailBase GetDetail(Guid id);
    }
}
