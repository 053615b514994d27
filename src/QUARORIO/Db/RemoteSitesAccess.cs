/*
 * Moves remote site records between the RemoteSite table and XML strings. GetRemoteSites selects
 * all rows sorted by Name and passes the DataSet to MakeRemoteSitesXML, which writes one
 * RemoteSite element per row under a RemoteSites root. UpdateRemoteSite parses a single RemoteSite
 * element back into column values and either updates the row with its ID or inserts a new one, and
 * RemoveRemoteSite deletes by ID. Each method catches its own exceptions, traces them and returns
 * false instead of throwing, so callers have to check the return value.
 */
using System;
using System.Data;
using System.Diagnostics;
using System.Xml;

using QUARORIO.CPInterop;
using QUARORIO.Tools.XML;

namespace QUARORIO.Db {
	internal static class RemoteSitesAccess {
		/// <summary>
		/// Returns true only when the select produced a DataSet and the XML was built. On false,
		/// remoteSiteXML keeps whatever the caller passed in, because it is assigned only as the
		/// last step of MakeRemoteSitesXML.
		/// </summary>
		internal static bool GetRemoteSites ( IDbReadonly selector, ref string remoteSiteXML ) {
			try {
				QUARORIOTable table = new QUARORIOTable("RemoteSite");
                table.AddSortingColumn("Name", true);

				// These names must match the row[...] lookups in MakeRemoteSitesXML. If a column
				// is left out here, the DataRow indexer there throws, the exception is caught, and
				// the result becomes false.
				table.AddStringColumn(@"ID");
				table.AddStringColumn(@"Name");
				table.AddStringColumn(@"ColorManagement");
				table.AddStringColumn(@"AutomaticTransfer");
				table.AddStringColumn(@"FtpServerUrl");
				table.AddNumericColumn(@"FtpPort");
				table.AddStringColumn(@"FtpUserName");
				table.AddStringColumn(@"FtpPassword");
				table.AddNumericColumn(@"FtpNumberOfRetries");
				table.AddStringColumn(@"FtpTargetDir");
				table.AddStringColumn(@"NetworkLocation");
				table.AddStringColumn(@"EmailTo");
				table.AddStringColumn(@"EmailCc");
				table.AddStringColumn(@"EmailBcc");
				table.AddNumericColumn(@"PasswordProtection");
				table.AddNumericColumn(@"Password");
				table.AddNumericColumn(@"ReadOnlySettings");
				table.AddStringColumn(@"TargetPrinterName");

				// A null DataSet counts as a failed query, and no XML is built.
				DataSet ds = selector.Select(table);
				if (ds == null)
					return false;
				else
					return MakeRemoteSitesXML ( selector, ds, ref remoteSiteXML, "RemoteSites" );
			} catch (Exception e) {
				Trace.TraceError(string.Format("{0}: {1}: {2}", typeof(RemoteSitesAccess).ToString(), "GetRemoteSites", e.Message));
				return false;
			}
		}

		/// <summary>
		/// Parses one RemoteSite element. isUpdate chooses the statement: true updates the row
		/// whose ID matches, false inserts a new row carrying that ID. Every element except
		/// TargetPrinterName is required. A missing one gives a null node, the InnerText access
		/// throws, and the method returns false before the database is touched.
		/// </summary>
		internal static bool UpdateRemoteSite(IDbModify accessor, string remoteSiteXml, bool isUpdate) {
			try {
				XmlDocument doc = new XmlDocument();
				doc.LoadXml(remoteSiteXml);

				// The ID text must be a GUID, such as the hyphenated form MakeRemoteSitesXML
				// writes. Otherwise new Guid throws FormatException, which is caught below.
				XmlNode nID = doc.SelectSingleNode("RemoteSite/ID");
				Guid remoteSiteID = new Guid(nID.InnerText);

				XmlNode nName = doc.SelectSingleNode("RemoteSite/Name");
				string name = nName.InnerText;
				XmlNode nColorManagement = doc.SelectSingleNode("RemoteSite/ColorManagement");
				string colorManagement = nColorManagement.InnerText;
				XmlNode nAutomaticTransfer = doc.SelectSingleNode("RemoteSite/AutomaticTransfer");
				string automaticTransfer = nAutomaticTransfer.InnerText;
				XmlNode nFtpServerUrl = doc.SelectSingleNode("RemoteSite/FtpServerUrl");
				string ftpServerUrl = nFtpServerUrl.InnerText;
				XmlNode nFtpPort = doc.SelectSingleNode("RemoteSite/FtpPort");
				// FtpPort and FtpNumberOfRetries must be integer text, for example "21". Empty or
				// non-numeric text makes int.Parse throw, and the whole call fails.
				int ftpPort = int.Parse(nFtpPort.InnerText);
				XmlNode nFtpUserName = doc.SelectSingleNode("RemoteSite/FtpUserName");
				string ftpUserName = nFtpUserName.InnerText;
				XmlNode nFtpPassword = doc.SelectSingleNode("RemoteSite/FtpPassword");
				string ftpPassword = nFtpPassword.InnerText;
				XmlNode nFtpNumberOfRetries = doc.SelectSingleNode("RemoteSite/FtpNumberOfRetries");
				int ftpNumberOfRetries = int.Parse(nFtpNumberOfRetries.InnerText);
				XmlNode nFtpTargetDir = doc.SelectSingleNode("RemoteSite/FtpTargetDir");
				string ftpTargetDir = nFtpTargetDir.InnerText;
				XmlNode nNetworkLocation = doc.SelectSingleNode("RemoteSite/NetworkLocation");
				string networkLocation = nNetworkLocation.InnerText;
				XmlNode nEmailTo = doc.SelectSingleNode("RemoteSite/EmailTo");
				string emailTo = nEmailTo.InnerText;
				XmlNode nEmailCc = doc.SelectSingleNode("RemoteSite/EmailCc");
				string emailCc = nEmailCc.InnerText;
				XmlNode nEmailBcc = doc.SelectSingleNode("RemoteSite/EmailBcc");
				string emailBcc = nEmailBcc.InnerText;
				XmlNode nPasswordProtection = doc.SelectSingleNode("RemoteSite/PasswordProtection");
				// bool.Parse accepts "True" or "False" in any letter case. That matches the
				// bool.ToString output written by MakeRemoteSitesXML.
				bool passwordProtection = bool.Parse(nPasswordProtection.InnerText);
				XmlNode nPassword = doc.SelectSingleNode("RemoteSite/Password");
				string password = nPassword.InnerText;
				XmlNode nReadOnlySettings = doc.SelectSingleNode("RemoteSite/ReadOnlySettings");
				bool readOnlySettings = bool.Parse(nReadOnlySettings.InnerText);
				XmlNode nTargetPrinterName = doc.SelectSingleNode("RemoteSite/TargetPrinterName");
				// TargetPrinterName is the only optional element. When it is absent, an empty
				// string is stored, so input without it still loads.
				string targetPrinterName = string.Empty;
				if (nTargetPrinterName != null) {
					targetPrinterName = nTargetPrinterName.InnerText;
				}

				// No ID column is set here. The ID becomes the WHERE condition for an update or a
				// column value for an insert, so an update never rewrites the key.
				QUARORIOTable table = new QUARORIOTable("RemoteSite");
				table.AddStringColumn("Name", name);
				table.AddStringColumn("ColorManagement", colorManagement);
				table.AddStringColumn("AutomaticTransfer", automaticTransfer);
				table.AddStringColumn("FtpServerUrl", ftpServerUrl);
				table.AddNumericColumn("FtpPort", ftpPort);
				table.AddStringColumn("FtpUserName", ftpUserName);
				table.AddStringColumn("FtpPassword", ftpPassword);
				table.AddNumericColumn("FtpNumberOfRetries", ftpNumberOfRetries);
				table.AddStringColumn("FtpTargetDir", ftpTargetDir);
				table.AddStringColumn("NetworkLocation", networkLocation);
				table.AddStringColumn("EmailTo", emailTo);
				table.AddStringColumn("EmailCc", emailCc);
				table.AddStringColumn("EmailBcc", emailBcc);
				table.AddStringColumn("PasswordProtection", passwordProtection);
				table.AddStringColumn("Password", password);
				table.AddStringColumn("ReadOnlySettings", readOnlySettings);
				table.AddStringColumn("TargetPrinterName", targetPrinterName);

				if (isUpdate) {
					table.AddGuidCondition("ID", remoteSiteID);
					accessor.Update(table);
				} else {
					table.AddStringColumn("ID", remoteSiteID);
					accessor.Insert(table);
				}
				// True means only that no exception occurred. The counts returned by Update and
				// Insert are not inspected.
				return true;
			} catch (Exception e) {
				Trace.TraceError(string.Format("{0}: {1}: {2}", typeof(RemoteSitesAccess).ToString(), "UpdateRemoteSite", e.Message));
				return false;
			}
		}

		internal static bool RemoveRemoteSite(IDbModify accessor, Guid id) {
			try {
				QUARORIOTable table = new QUARORIOTable("RemoteSite");
				table.AddGuidCondition("ID", id);
				accessor.Delete(table);
				return true;
			} catch (Exception e) {
				Trace.TraceError(string.Format("{0}: {1}: {2}", typeof(RemoteSitesAccess).ToString(), "RemoveRemoteSite", e.Message));
				return false;
			}
		}

		/// <summary>
		/// Converts each column through the selector's field cast and writes the rows as RemoteSite
		/// children in a fixed order. Numeric and bool values go through ToString, so bools appear
		/// as True/False, which is the form UpdateRemoteSite parses back.
		/// </summary>
		private static bool MakeRemoteSitesXML(IDbReadonly selector, DataSet ds, ref string outStr, string rootNode) {
			try {
				var cast = selector.Adaption.FieldCast.Item1;
				XmlTextWriterString writer = new XmlTextWriterString();
				writer.WriteStartDocument();
				writer.WriteStartElement(rootNode);
				foreach (DataRow row in ds.Tables[0].Rows) {
					var id = cast.Cast<Guid>(row["ID"]);
					writer.WriteStartElement("RemoteSite");
					writer.WriteElementString("ID", id.ToString());
					writer.WriteElementString("Name", cast.Cast<string>(row["Name"]));
					writer.WriteElementString("ColorManagement", cast.Cast<string>(row["ColorManagement"]));
					writer.WriteElementString("AutomaticTransfer", cast.Cast<string>(row["AutomaticTransfer"]));
					writer.WriteElementString("FtpServerUrl", cast.Cast<string>(row["FtpServerUrl"]));
					writer.WriteElementString("FtpPort", cast.Cast<int>(row["FtpPort"]).ToString());
					writer.WriteElementString("FtpUserName", cast.Cast<string>(row["FtpUserName"]));
					writer.WriteElementString("FtpPassword", cast.Cast<string>(row["FtpPassword"]));
					writer.WriteElementString("FtpNumberOfRetries", cast.Cast<int>(row["FtpNumberOfRetries"]).ToString());
					writer.WriteElementString("FtpTargetDir", cast.Cast<string>(row["FtpTargetDir"]));
					writer.WriteElementString("NetworkLocation", cast.Cast<string>(row["NetworkLocation"]));
					writer.WriteElementString("EmailTo", cast.Cast<string>(row["EmailTo"]));
					writer.WriteElementString("EmailCc", cast.Cast<string>(row["EmailCc"]));
					writer.WriteElementString("EmailBcc", cast.Cast<string>(row["EmailBcc"]));
					writer.WriteElementString("PasswordProtection", cast.Cast<bool>(row["PasswordProtection"]).ToString());
					writer.WriteElementString("Password", cast.Cast<string>(row["Password"]));
					writer.WriteElementString("ReadOnlySettings", cast.Cast<bool>(row["ReadOnlySettings"]).ToString());
					writer.WriteElementString("TargetPrinterName", cast.Cast<string>(row["TargetPrinterName"]));
					writer.WriteEndElement();
				}
				writer.WriteEndElement();
				writer.WriteEndDocument();
				// GetXml is read only after the root element and the document have been ended and
				// the writer closed, so the string holds the complete document.
				writer.Close();
				outStr = writer.GetXml();
			} catch (Exception e) {
				Trace.TraceError(string.Format("{0}: {1}: {2}", typeof(RemoteSitesAccess).ToString(), "MakeRemoteSitesXML", e.Message));
				return false;
			}
			return true;
		}
    }
}
