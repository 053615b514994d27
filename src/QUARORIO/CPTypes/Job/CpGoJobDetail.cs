/*
 * Wraps a job's image details so the whole job round-trips as one JSON document, with each image's
 * JsonIgnore fields dropped.
 */
using System.Collections.Generic;
using Newtonsoft.Json;
using QUARORIO.CPTypes.Image;

namespace QUARORIO.CPTypes.Job
{
  public class CpGoJobDetail
  {
    public List<CpGoImageDetail> ImageDetails;

    public string Serialize()
    {
      return JsonConvert.SerializeObject(this);      
    }

    public static CpGoJobDetail Deserialize(string cpGoJobDetail)
    {
      return JsonConvert.DeserializeObject<CpGoJobDetail>(cpGoJobDetail);
    }
  }
}
