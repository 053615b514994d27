using System;
using System.Collections.Generic;
using System.IO;
using System.Xml.Serialization;

namespace QUARORIO.Cz.Network.Data
{
    /// <summary>
    /// A workflow as published to the GalvaFen service.
    /// </summary>
    public class CpWorkflow
    {
        public Guid ID { get; set; }

        public string Name { get; set; }

        /// <summary>The name last published, so the service can rename; empty for a new workflow.</summary>
        public string OldName { get; set; }

        public bool IsInlineProofVerificationSupported { get; set; }

        public int MaximumUsablePaperWidth { get; set; }

        public string ProofStandard { get; set; }

        public List<string> SupportedSpotColors { get; set; }

        /// <summary>
        /// The published fields as XML, for a checksum that changes when one of them changes.
        /// OldName is left out: a rename alone is seen through Name.
        /// </summary>
        public string GetXmlForCheckSum()
        {
            string oldName = OldName;
            OldName = null;
            try
            {
                XmlSerializer serializer = new XmlSerializer(typeof(CpWorkflow));
                using (StringWriter writer = new StringWriter())
                {
                    serializer.Serialize(writer, this);
                    return writer.ToString();
                }
            }
            finally
            {
                OldName = oldName;
            }
        }
    }
}
