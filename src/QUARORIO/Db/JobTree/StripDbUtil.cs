/*
 * Queries the Strip table. One method collects the IDs of the strips that belong to a context. The
 * other reads a strip's Params XML and reports whether any preview channel lacks descreening or
 * has a screen frequency that is not positive.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Xml;
using QUARORIO.CPTypes;
using QUARORIO.CPTypes.DB;
using QUARORIO.CPTypes.QuarorioResult;
using QUARORIO.Tools.XML;

namespace QUARORIO.Db.JobTree
{
    public class StripDbUtil
    {
        public static List<Guid> GetStripIdsByContextId(IDbReadonly selector, Guid contextID)
        {
            List<Guid> retIDs = new List<Guid>();
			QUARORIOTable quarorioTable = new QUARORIOTable("Strip");
			quarorioTable.AddStringColumn("ID");
			quarorioTable.AddGuidCondition("ContextID", contextID, Comparasion.equal, false);
			DataSet ds = selector.Select(quarorioTable);
			// A null dataset or no rows gives an empty list rather than an error.
			if (ds == null || ds.Tables[0].Rows.Count == 0)
			{
				return retIDs;
			}
			IDbField2Model cast = selector.Adaption.FieldCast.Item1;
			foreach (DataRow dr in ds.Tables[0].Rows)
			{
				retIDs.Add(cast.Cast<Guid>(dr["ID"]));
			}
            return retIDs;
        }

        public static IQuarorioResult CheckStripForWrongOrNoDescreening(IDbReadonly selector, Guid stripTypeID, out bool noDescreening, out bool wrongDescreening)
        {
            noDescreening = false;
            wrongDescreening = false;

			QUARORIOTable quarorioTable = new QUARORIOTable("Strip");
			quarorioTable.AddGuidCondition("ID", stripTypeID, Comparasion.equal);
			quarorioTable.AddStringColumn("Params");
			DataSet ds = selector.Select(quarorioTable);
			if (ds == null || ds.Tables[0].Rows.Count == 0)
			{
				return QuarorioResultFactory.GetErrorFromException(new NotSupportedException("Striptype not defined"));
			}
			string parameterString = selector.Adaption.FieldCast.Item1.Cast<string>(ds.Tables[0].Rows[0]["Params"]);
			if (parameterString != null)
			{
				XmlDocument xmlPars = new XmlDocument();
                xmlPars.LoadXml(parameterString);
                // Channels are checked in document order, starting at Preview/Images/Channels and
                // continuing through the following siblings named Channels. The walk stops at the
                // first problem, so at most one out flag ends up true. Example: if the first
                // channel has ScreenFreq 0, wrongDescreening becomes true and later channels are
                // not checked.
                string tag = "Preview/Images/Channels";
                // If there is no Channels node, both flags stay false and the result is success.
                XmlNode channel = XmlTool.GetXmlNode(xmlPars.DocumentElement, tag);
                while (channel != null && channel.Name == "Channels")
                {
                    XmlNode descreening = XmlTool.GetXmlNode(channel, "Descreening");
                    if (descreening != null)
                    {
                        // A ScreenFreq value that XmlConvert cannot parse throws, and so does
                        // malformed Params XML at LoadXml; neither exception is caught here.
                        double screenfreq = XmlConvert.ToDouble(XmlTool.ReadXmlNode(descreening, "ScreenFreq"));
                        if (screenfreq <= 0)
                        {
                            wrongDescreening = true;
                            break;
                        }
                    }
                    else
                    {
                        noDescreening = true;
                        break;
                    }
                    channel = channel.NextSibling;
                }
			}
            else
            {
                return QuarorioResultFactory.GetErrorFromException(new NotSupportedException("Strip parameter not defined"));
            }
            return QuarorioResultFactory.GetSuccess();
        }
    }
}
