/*
 * Holds the fields of a container ticket context and converts them to and from XML with a generic
 * serializer. SetXml parses a string into a temporary instance and copies its properties onto this
 * one, while GetXml serializes the current instance.
 */
using System;
using System.IO;
using System.Xml.Serialization;
using QUARORIO.Tools.XML;

namespace QUARORIO.CPTypes.GalvaFen.DTO
{
    [Serializable]
    [XmlRoot(ElementName = "Context" )]
    public class DTOGalvaFenContainerTicketContext
    {
        #region Woprkflowticket context members 

        public string Name { get; set; }

        public string Message { get; set; }

        public string Version { get; set; }

        public string ContainerType { get; set; }
        
        public string ContentChecksum { get; set; }

        public Guid ContentFileId { get; set; }

        public long ContentTotalSize { get; set; }

        public string ContentFilePath { get; set; }

        public Guid[] Owner { get; set; }

        public Guid[] ReferencedContainers { get; set; }

        public string AccountName { get; set; }

        public Guid SelectUpdateDialogItem { get; set; }

        public Guid DownloadId { get; set; }

        public Guid InstallId { get; set; }
        #endregion
        /// <summary>
        /// Copies all fourteen properties, so after the call none keeps its earlier value; each
        /// takes whatever the parsed instance holds. The Owner and ReferencedContainers arrays are
        /// taken over by reference from the parsed instance.
        /// </summary>
        public void SetXml(string xml)
        {
            using (new StringReader(xml))
            {
                var dtoCzj = GenericXmlClassSerializer<DTOGalvaFenContainerTicketContext>.LoadXmlFromString(xml);
                Name = dtoCzj.Name;
                Message = dtoCzj.Message;
                Version = dtoCzj.Version;
                ContentChecksum = dtoCzj.ContentChecksum;
                ContentFileId = dtoCzj.ContentFileId;
                ContentFilePath = dtoCzj.ContentFilePath;
                ContentTotalSize = dtoCzj.ContentTotalSize;
                Owner = dtoCzj.Owner;
                ReferencedContainers = dtoCzj.ReferencedContainers;
                AccountName = dtoCzj.AccountName;
                SelectUpdateDialogItem = dtoCzj.SelectUpdateDialogItem;
                DownloadId = dtoCzj.DownloadId;
                InstallId = dtoCzj.InstallId;
                ContainerType = dtoCzj.ContainerType;
            }
        }

        /// <summary>
        /// Serializes this instance with the same generic serializer that SetXml uses to parse.
        /// </summary>
        public string GetXml()
        {
            return GenericXmlClassSerializer<DTOGalvaFenContainerTicketContext>.SaveXmlToString(this);
        }
    }
}
