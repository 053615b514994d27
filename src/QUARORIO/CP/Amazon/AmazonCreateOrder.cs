/*
 * Defines the order payload sent for a calibration set: encryption data, flow and cp identity,
 * file descriptions and image and standard names. It also defines a base entity with a JSON id.
 */
using System;
using System.Collections.Generic;
using Newtonsoft.Json;
using QUARORIO.CP.Amazon.Interfaces;

namespace QUARORIO.CP.Amazon
{
	public class AmazonCreateOrder
	{
        public string encryptionData;

        public string encryptionCertId;

		public string flowId;

        public string cpId;
        
		public string cpVersion;

		public List<AmazonOrderFile> files;

        public List<string> ImageName;

        public List<string> StandardName;

		/// <summary>
		/// All three lists start empty, so callers can Add to them without null checks.
		/// </summary>
		public AmazonCreateOrder()
		{
			files = new List<AmazonOrderFile>();
            ImageName = new List<string>();
            StandardName = new List<string>();
		}

		public class AmazonOrderFile
		{
			public string FileName;

			public string FileType;

			public int FileSize;

			public string MD5Checksum;

			public string Version;
		}
	}

    public class AmazonEntityBase : IAmazonEntity
    {
        /// <summary>
        /// Serialized under the lowercase JSON name "id".
        /// </summary>
        [JsonProperty("id")]
        public Guid Id { get; set; }

        public String cpId;
    }
}
