/*
 * Reads and writes proof-control entries in the StandardProofControl table. Each entry ties a file
 * path, priority, filter and backing to a standard. The class also builds XML descriptions of
 * these entries and of the proof-control add-on settings. File paths are stored relative through
 * the injected path translator and turned absolute on read. When a translation fails, it is traced
 * and the stored path is kept. Set updates one row and inserts it when the update touched nothing,
 * while Remove deletes a standard's rows except the ones named. Calling Set for each kept entry
 * and then Remove therefore leaves exactly those rows. GetForFrame and Get(Guid, out string) open
 * their own read-only access inside TransactionRepeater; the other methods use the selector or
 * accessor they are given.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using System.Xml;
using BasicTools.Logging;
using QUARORIO.CP.Standard;
using QUARORIO.CPTypes;
using QUARORIO.CPTypes.DB;
using QUARORIO.CPTypes.QuarorioResult;
using QUARORIO.CPTypes.Types;
using QUARORIO.Db.JobTree;
using QUARORIO.Db.Utilities;
using QUARORIO.Tools.XML;
using QUARORIO.Util.Interfaces;

namespace QUARORIO.Db.ProofControlAddOn
{
	public class DbProofControlStandard : DbEntity<DbProofControlStandard>
    {
		#region columns
		/// <summary>
		/// These column names are also used as XML element names in the generated standards XML.
		/// The ID constant is reused as the key column when querying the Frame and Strip tables.
		/// </summary>
		private const string _controlColumnStandard 		    = "Standard";
		private const string _controlColumnID 					= "ID";
		private const string _controlColumnPriority				= "Priority";
		private const string _controlColumnFilter 				= "Filter";
		private const string _controlColumnBacking				= "Backing";
		private const string _controlColumnProofControlStandard = "ProofControlStandard";
		#endregion columns
		/// <summary>
		/// Converts between stored relative paths and absolute paths, and supplies SystemPath for
		/// the settings XML.
		/// </summary>
		private readonly IPathTranslate _pathTranslator;

	public DbProofControlStandard(DbAccessFactory factory, IPathTranslate pathTranslator) : base(factory)
		{
			_pathTranslator = pathTranslator;
		}

        /// <summary>
        /// Loads proof-control entries into a dictionary that maps each entry to the ID of the
        /// standard owning it. A non-null subquery limits the rows to standards whose ID it
        /// returns; null loads every row. The results are assigned even when the select fails, and
        /// the return value is the selector's result.
        /// </summary>
        public bool Get(IDbReadonly selector, SelectTable sqlFilteredSpotDetails, out Dictionary<StandardProofControl, Guid> results)
		{
			var theResults = new Dictionary<StandardProofControl, Guid>();
			var query = new SelectTable("StandardProofControl");
			if (sqlFilteredSpotDetails != null)
			{
				query.AddInSubqueryCondition(_controlColumnStandard, sqlFilteredSpotDetails, true);
			}

			query.AddGuidColumn(_controlColumnStandard);
			query.AddGuidColumn(_controlColumnID);
			query.AddNumericColumn(_controlColumnPriority);
			query.AddStringColumn(_controlColumnFilter);
			query.AddStringColumn(_controlColumnBacking);
			query.AddStringColumn(_controlColumnProofControlStandard);

			bool retval = selector.Select(query, new ProcessRowDelegate((DbDataReader reader) =>
			{
				// Ordinals are resolved once, before the rows are read.
				int standardOrdinal = reader.GetOrdinal(_controlColumnStandard);
				int idOrdinal = reader.GetOrdinal(_controlColumnID);
				int priorityOrdinal = reader.GetOrdinal(_controlColumnPriority);
				int filterOrdinal = reader.GetOrdinal(_controlColumnFilter);
				int backingOrdinal = reader.GetOrdinal(_controlColumnBacking);
				int fileOrdinal = reader.GetOrdinal(_controlColumnProofControlStandard);

				while (reader.Read())
				{
					// A null value, or text that is not an enum name, falls back to the enum
					// default. Enum.IsDefined compares names case-sensitively, so text that
					// differs from a name only by case also gets the default, even though Parse
					// ignores case.
					StandardProofControlFilter filter = default(StandardProofControlFilter);
					if (!reader.IsDBNull(filterOrdinal))
					{
						string filterText = reader.GetString(filterOrdinal);
						if (Enum.IsDefined(typeof(StandardProofControlFilter), filterText))
						{
							filter = (StandardProofControlFilter)Enum.Parse(typeof(StandardProofControlFilter), filterText, true);
						}
					}

					StandardProofControlBacking backing = default(StandardProofControlBacking);
					if (!reader.IsDBNull(backingOrdinal))
					{
						string backingText = reader.GetString(backingOrdinal);
						if (Enum.IsDefined(typeof(StandardProofControlBacking), backingText))
						{
							backing = (StandardProofControlBacking)Enum.Parse(typeof(StandardProofControlBacking), backingText, true);
						}
					}

					// -1 marks a row whose Priority is null.
					int priority = -1;
					if (!reader.IsDBNull(priorityOrdinal))
					{
						priority = reader.GetInt32(priorityOrdinal);
					}

					string filePathName = reader.GetString(fileOrdinal);
					try
					{
						string translatedFileNameRaw = string.Empty;
						PathType pathType = PathType.ApplicationBinDirectory;
						// The path is replaced only when translation reports success; otherwise
						// the stored text is passed on unchanged.
						if (_pathTranslator.TranslateToAbsolutePath(filePathName, ref translatedFileNameRaw, ref pathType))
						{
							filePathName = translatedFileNameRaw;
						}
					}
					catch (Exception exception)
					{
						Trace(exception, "GetProofControlStandardNode translate path failed");
					}

					var controlStandard = new StandardProofControl(reader.GetGuid(idOrdinal), priority, filter, backing, filePathName);
					theResults.Add(controlStandard, reader.GetGuid(standardOrdinal));
				}

				return true;
			}));

			results = theResults;
			return retval;
		}

		/// <summary>
		/// Writes one entry for a standard. Priority, standard ID, filter and backing are written
		/// as strings, and the enums are stored by name so that Get can parse them back. An empty
		/// FilePathName returns false before any database call. The path is made relative before
		/// storing. The method returns true when the update or the insert affected at least one
		/// row.
		/// </summary>
		public bool Set(IDbModify accessor, Guid standardID, StandardProofControl controlStandard)
		{
			var query = new SelectTable("StandardProofControl");
			// The entry's ID is the update key, so the update touches only the row of this entry.
			query.AddGuidCondition(_controlColumnID, controlStandard.ID, Comparasion.equal);
			query.AddStringColumn(_controlColumnPriority, controlStandard.Priority);
			query.AddStringColumn(_controlColumnStandard, (Guid?)standardID);
			query.AddStringColumn(_controlColumnFilter, controlStandard.Filter.ToString());
			query.AddStringColumn(_controlColumnBacking, controlStandard.Backing.ToString());

			string filePathName = controlStandard.FilePathName;
			if (string.IsNullOrEmpty(filePathName))
			{
				return false;
			}

			try
			{
				string relativeFileName = string.Empty;
				PathType pathType = PathType.ApplicationBinDirectory;
				if (_pathTranslator.TranslateToRelativePath(filePathName, ref relativeFileName, ref pathType))
				{
					filePathName = relativeFileName;
				}
			}
			catch (Exception exception)
			{
				Trace(exception, "");
			}

			query.AddStringColumn(_controlColumnProofControlStandard, filePathName);

			int affectedRows = accessor.Update(query);
			if (affectedRows == 0)
			{
				// The ID column is added only for the insert, because for the update it already
				// serves as the condition.
				query.AddStringColumn(_controlColumnID, (Guid?)controlStandard.ID);
				affectedRows = accessor.Insert(query);
			}

			return affectedRows > 0;
		}

        /// <summary>
        /// Deletes every row of the standard whose ID is not among expectedControlStandards. An
        /// empty list therefore deletes all of the standard's rows. Deleting nothing still returns
        /// true, because zero affected rows passes the test.
        /// </summary>
        public bool Remove(IDbModify accessor, Guid standardID, IEnumerable<StandardProofControl> expectedControlStandards)
		{
			var query = new SelectTable("StandardProofControl");
			query.AddGuidCondition(DbProofControlStandard._controlColumnStandard, standardID, Comparasion.equal);

			foreach (StandardProofControl standard in expectedControlStandards)
			{
				query.AddGuidCondition(DbProofControlStandard._controlColumnID, standard.ID, Comparasion.non_equal); // Don't delete what we just have inserted
			}

			int affectedRows = accessor.Delete(query);
			return affectedRows >= 0;
		}

		/// <summary>
		/// Builds the standards XML for a frame's own proof-control file. Each run of the repeater
		/// opens a new read-only access and disposes it when the run ends.
		/// </summary>
		internal string GetForFrame(Guid frameId)
		{
			return TransactionRepeater.Run(string.Empty, () =>
			{
				using (IDbCustomizeableReadonly reader = Factory.BeginReadOnlyAccess())
				{
					string xml = this.GetImageProofControlStandard(reader, frameId);
					return xml;
				}
			});
		}

		/// <summary>
		/// Returns false when GetProofControlStandard fails. The XML is passed out through the
		/// lambda's out parameter.
		/// </summary>
		internal bool Get(Guid stdID, out string proofControlStandardsXML)
		{
			return TransactionRepeater.Run(false, out proofControlStandardsXML, (out string localProofControlStandardsXML) =>
			{
				using (IDbCustomizeableReadonly reader = Factory.BeginReadOnlyAccess())
				{
					if (!this.GetProofControlStandard(reader, stdID, out localProofControlStandardsXML).Succeeded)
					{
						return false;
					}
				}

				return true;
			});
		}

		/// <summary>
		/// Resolves a strip's proof-control definition file in two lookups. The frame's StripXml
		/// gives a strip type ID, and the Strip table gives that type's ProofControlDefinition
		/// path. definitionFile stays empty unless the path is found. Every exception, including a
		/// missing row at Rows[0] or an unparsable Guid, becomes an error result.
		/// </summary>
		internal IQuarorioResult GetControlStripDefinitionFile(IDbReadonly selector, Guid frameID, Guid stripID, out string definitionFile)
		{
			definitionFile = string.Empty;
			try
			{
				// Read strip description from frame
				QUARORIOTable query = new QUARORIOTable("Frame");
				query.AddGuidCondition(_controlColumnID, frameID, Comparasion.equal);
				query.AddStringColumn("StripXml");
				DataSet sqlResult = selector.Select(query);
				if (sqlResult == null)
				{
					return QuarorioResultFactory.GetErrorFromException(new NotSupportedException("Frame not found"));
				}

				IDbField2Model castAdapter = selector.Adaption.FieldCast.Item1;
				string jobStrip = castAdapter.Cast<string>(sqlResult.Tables[0].Rows[0]["StripXml"]);
				// A null StripXml is reported as a missing frame, while an empty one means the
				// frame holds no strips.
				if (jobStrip == null)
				{
					return QuarorioResultFactory.GetErrorFromException(new NotSupportedException("Frame not found"));
				}

                if (string.IsNullOrEmpty(jobStrip))
                {
                    return QuarorioResultFactory.GetErrorFromException(new NotSupportedException("Frame is not a strip"));
                }

				// The loop stops only on an enabled strip with a matching ID. A matching but
				// disabled strip, or one with an empty StripTypeID, leaves Guid.Empty so the
				// fallback below applies.
				Guid stripTypeID = Guid.Empty;
				FastXMLReader frameXML = new FastXMLReader(jobStrip);
				foreach (string strip in frameXML.GetAllNodes("Strips|Strip"))
				{
					FastXMLReader stripXML = new FastXMLReader(strip);
					string value = stripXML.GetFirstNodeValue("Strip|ID");
					if (stripID == XmlConvert.ToGuid(value))
					{
						value = stripXML.GetFirstNodeValue("Strip|Enable");
						if (XmlConvert.ToBoolean(value))
						{
							value = stripXML.GetFirstNodeValue("Strip|StripTypeID");
							stripTypeID = (string.IsNullOrEmpty(value)) ? Guid.Empty : XmlConvert.ToGuid(value);
							break;
						}
					}
				}

				// With no enabled matching strip, the whole frame XML is queried for a JobStrip
				// type.
				if (stripTypeID == Guid.Empty)
				{
					string value = frameXML.GetFirstNodeValue("JobStrip|StripTypeID");
					stripTypeID = (string.IsNullOrEmpty(value)) ? Guid.Empty : XmlConvert.ToGuid(value);
					if (stripTypeID == Guid.Empty)
					{
						return QuarorioResultFactory.GetErrorFromException(new NotSupportedException("No strip found"));
					}
				}

				// Read definition file path from striptype
				QUARORIOTable selectQuery = new QUARORIOTable("Strip");
				selectQuery.AddGuidCondition(_controlColumnID, stripTypeID, Comparasion.equal);
				selectQuery.AddStringColumn("ProofControlDefinition");
				DataSet selectResult = selector.Select(selectQuery);
				if (selectResult == null)
				{
					return QuarorioResultFactory.GetErrorFromException(new NotSupportedException("Striptype not defined"));
				}

				// A null definition still ends in success, with definitionFile left empty.
				string definitionFileRaw = castAdapter.Cast<string>(selectResult.Tables[0].Rows[0]["ProofControlDefinition"]);

				if (definitionFileRaw != null)
				{
					definitionFile = definitionFileRaw;
					// Translation is optional here; without a translator, or when translation
					// fails, the raw stored path is returned.
					if (_pathTranslator != null)
					{
						try
						{
							string translatedFileNameRaw = string.Empty;
							PathType pathType = PathType.ApplicationBinDirectory;
							if (_pathTranslator.TranslateToAbsolutePath(definitionFile, ref translatedFileNameRaw, ref pathType))
							{
								definitionFile = translatedFileNameRaw;
							}
						}
						catch (Exception)
						{
							// No output we simply take the file
						}
					}
				}
			}
			catch (Exception exception)
			{
				return QuarorioResultFactory.GetErrorFromException(exception);
			}


			return QuarorioResultFactory.GetSuccess();
		}

		/// <summary>
		/// Builds a ProofControlAddOnSettings XML document from the ProofControl info entries, one
		/// element each, in a fixed order. Only the two label modes and the metric get defaults
		/// when the read fails or yields an empty string: DirectLabelMode Off, ExternalLabelMode
		/// Both and metric undefined. Every other element holds whatever ReadInfo put in its out
		/// variable. Any exception returns an error result with settings left empty.
		/// </summary>
		internal IQuarorioResult GetProofControlSettings(IDbReadonly selector, out string settings)
        {
            settings = string.Empty;
            try
            {
                XmlTextWriterString xmlWtiter = new XmlTextWriterString();
				xmlWtiter.WriteStartDocument();
				xmlWtiter.WriteStartElement("ProofControlAddOnSettings");

				string outputFolder;
				DbUtil.ReadInfo(selector, _pathTranslator, "ProofControl", "OutputFolder", out outputFolder);
				xmlWtiter.WriteElementString("OutputFolder", outputFolder);

				// FileName
				string directLabelLogo;
				DbUtil.ReadInfo(selector, _pathTranslator, "ProofControl", "DirectLabelLogo", out directLabelLogo);
				xmlWtiter.WriteElementString("DirectLabelLogo", directLabelLogo);

                // DirectLabelMode
                string directLabelMode;
                if (!DbUtil.ReadInfo(selector, _pathTranslator, "ProofControl", "DirectLabelMode", out directLabelMode) || directLabelMode == string.Empty)
                {
                    directLabelMode = ProofControlAddOnProcessingMode.Off.ToString();
                }
                xmlWtiter.WriteElementString("DirectLabelMode", directLabelMode);

				// FileName
				string externalLabelLogo;
				DbUtil.ReadInfo(selector, _pathTranslator, "ProofControl", "ExternalLabelLogo", out externalLabelLogo);
				xmlWtiter.WriteElementString("ExternalLabelLogo", externalLabelLogo);

                // ExternalLabelMode
                string externalLabelMode;
                if (!DbUtil.ReadInfo(selector, _pathTranslator, "ProofControl", "ExternalLabelMode", out externalLabelMode) || externalLabelMode == string.Empty)
                {
                    externalLabelMode = ProofControlAddOnProcessingMode.Both.ToString();
                }
                xmlWtiter.WriteElementString("ExternalLabelMode", externalLabelMode);

				// ExternalLabelSpooler
				string externalLabelSpooler;
				DbUtil.ReadInfo(selector, _pathTranslator, "ProofControl", "ExternalLabelSpooler", out externalLabelSpooler);
				xmlWtiter.WriteElementString("ExternalLabelSpooler", externalLabelSpooler);

				string proofControlMaximumColorDifference;
				DbUtil.ReadInfo(selector, _pathTranslator, "ProofControl", "ProofControlMaximumColorDifference", out proofControlMaximumColorDifference);
				xmlWtiter.WriteElementString("ProofControlMaximumColorDifference", proofControlMaximumColorDifference);

				string proofControlAverageColorDifference;
				DbUtil.ReadInfo(selector, _pathTranslator, "ProofControl", "ProofControlAverageColorDifference", out proofControlAverageColorDifference);
				xmlWtiter.WriteElementString("ProofControlAverageColorDifference", proofControlAverageColorDifference);

				// ProofControlDifferenceMetric
				string proofControlDifferenceMetric;
				// The DefaultMetric info key is written under the ProofControlDifferenceMetric
				// element name.
				if (!DbUtil.ReadInfo(selector, _pathTranslator, "ProofControl", "DefaultMetric", out proofControlDifferenceMetric) || proofControlDifferenceMetric == string.Empty)
				{
					proofControlDifferenceMetric = BasicTypes.Definitions.ColorDifferenceMetric.undefined.ToString();
				}
				xmlWtiter.WriteElementString("ProofControlDifferenceMetric", proofControlDifferenceMetric);

				// ProofControlValidationResult
				string proofControlValidationResult;
				DbUtil.ReadInfo(selector, _pathTranslator, "ProofControl", "ProofControlValidationResult", out proofControlValidationResult);
				xmlWtiter.WriteElementString("ProofControlValidationResult", proofControlValidationResult);

				// ProofControlIsoNorm2016
				string isoNorm2016;
				// The IsoNorm2016 info key is written under the ISONormVersion2016 element name.
				DbUtil.ReadInfo(selector, _pathTranslator, "ProofControl", "IsoNorm2016", out isoNorm2016);
				xmlWtiter.WriteElementString("ISONormVersion2016", isoNorm2016);

				// The translator's SystemPath is appended last, after all the info entries.
				xmlWtiter.WriteElementString("SystemPath", _pathTranslator.SystemPath);
				xmlWtiter.WriteEndElement();
				xmlWtiter.WriteEndDocument();

				xmlWtiter.Close();
				settings = xmlWtiter.GetXml();
            }
            catch (Exception exception)
            {
                return QuarorioResultFactory.GetErrorFromException(exception);
            }

            if (string.IsNullOrEmpty(settings))
            {
                QuarorioResultFactory.GetErrorFromException(new NullReferenceException("No ProofControl Settings"));
            }

            return QuarorioResultFactory.GetSuccess();
        }

		/// <summary>
		/// Reads the proof-control file named in the frame's process definition and wraps it as a
		/// single ProofControlStandard entry. An empty string is returned when the node is missing
		/// or empty, or when loading the standard reports an error. The entry's ID is Guid.Empty
		/// because it has no database row. Its Backing and Filter come from the loaded file, no
		/// Priority element is written, and the path is written exactly as the frame holds it.
		/// </summary>
		string GetImageProofControlStandard(IDbReadonly selector, Guid frameId)
		{
			string frameXml = FrameDbUtil.ReadFrame(selector, frameId);

			var xDoc = new XmlDocument();
			xDoc.LoadXml(frameXml);
			XmlNode filePathNode = XmlTool.GetXmlNode(xDoc.DocumentElement, "ImageDef|SourceImageDescription|ProcessDefinition|ProofControlValidation|FilePathName");
			if (filePathNode == null || string.IsNullOrEmpty(filePathNode.InnerText))
			{
				return string.Empty;
			}

			string filePathName = filePathNode.InnerText;
			var proofWrapper = new StandardProofControlWrapper();
			string error;
			proofWrapper.LoadStandard(filePathName, out error, false);
			if (!string.IsNullOrEmpty(error))
			{
				return string.Empty;
			}

			var xmlDoc = new XmlDocument();
			XmlElement root = xmlDoc.CreateElement("ProofControlStandards");
			xmlDoc.AppendChild(root);

			XmlNode node = XmlTool.CreateXmlNodeAlways(root, _controlColumnProofControlStandard);
			XmlTool.WriteXmlNode(node, _controlColumnID, Guid.Empty.ToString());
			XmlTool.WriteXmlNode(node, _controlColumnBacking, proofWrapper.Backing.ToString());
			XmlTool.WriteXmlNode(node, _controlColumnFilter, proofWrapper.Filter.ToString());
			XmlTool.WriteXmlNode(node, "FilePathName", filePathName);

			return xmlDoc.OuterXml;
		}

		/// <summary>
		/// Every column is selected as a string, and GetProofControlStandard casts the values to
		/// their types afterwards.
		/// </summary>
		DataSet Get(IDbReadonly selector, Guid stdID)
		{
			var query = new QUARORIOTable("StandardProofControl");
			query.AddGuidCondition(_controlColumnStandard, stdID, Comparasion.equal);
			query.AddStringColumn(_controlColumnPriority);
			query.AddStringColumn(_controlColumnID);
			query.AddStringColumn(_controlColumnFilter);
			query.AddStringColumn(_controlColumnBacking);
			query.AddStringColumn(_controlColumnProofControlStandard);

			return selector.Select(query);
		}

		/// <summary>
		/// Converts a standard's rows into ProofControlStandards XML, with one ProofControlStandard
		/// node per row holding ID, Backing, Filter, Priority and an absolute FilePathName. A null
		/// result set is an error. No rows gives success with an empty root element. Any exception
		/// is traced and returned as an error with the XML left empty.
		/// </summary>
		IQuarorioResult GetProofControlStandard(IDbReadonly selector, Guid stdID, out string proofControlStandardsXML)
		{
			proofControlStandardsXML = string.Empty;

			try
			{
				DataSet dbResult = Get(selector, stdID);
				if (dbResult == null)
				{
					return QuarorioResultFactory.GetErrorFromException(new NotSupportedException("Standard not found"));
				}

				IDbField2Model castAdapter = selector.Adaption.FieldCast.Item1;

				var xmlDoc = new XmlDocument();
				XmlElement root = xmlDoc.CreateElement("ProofControlStandards");
				xmlDoc.AppendChild(root);
				if (dbResult.Tables[0].Rows.Count <= 0)
				{
					proofControlStandardsXML = xmlDoc.OuterXml;
					return QuarorioResultFactory.GetSuccess();
				}

				foreach (DataRow row in dbResult.Tables[0].Rows)
				{
					XmlNode bodyNode = XmlTool.CreateXmlNodeAlways(root, _controlColumnProofControlStandard);
					XmlTool.WriteXmlNode(bodyNode, _controlColumnID, castAdapter.Cast<Guid>(row[_controlColumnID]).ToString());
					XmlTool.WriteXmlNode(bodyNode, _controlColumnBacking, castAdapter.Cast<string>(row[_controlColumnBacking]));
					XmlTool.WriteXmlNode(bodyNode, _controlColumnFilter, castAdapter.Cast<string>(row[_controlColumnFilter]));
					// A null Priority is written as 1, so a row with priority NULL produces the
					// element value "1".
					XmlTool.WriteXmlNode(bodyNode, _controlColumnPriority, (castAdapter.Cast<int?>(row[_controlColumnPriority]) ?? 1).ToString());

					string filePathName = castAdapter.Cast<string>(row[_controlColumnProofControlStandard]);
					try
					{
						string translatedFileNameRaw = string.Empty;
						PathType pathType = PathType.ApplicationBinDirectory;
						if (_pathTranslator.TranslateToAbsolutePath(filePathName, ref translatedFileNameRaw, ref pathType))
						{
							filePathName = translatedFileNameRaw;
						}
					}
					catch (Exception exception)
					{
						// On failure the stored path is still written, untranslated.
						Trace(exception, "GetProofControlStandard Path translation");
					}
					XmlTool.WriteXmlNode(bodyNode, "FilePathName", filePathName);
				}

				proofControlStandardsXML = xmlDoc.OuterXml;
			}
			catch (Exception exception)
			{
				Trace(exception, "GetProofControlStandard");
				return QuarorioResultFactory.GetErrorFromException(exception);
			}

			return QuarorioResultFactory.GetSuccess();
		}
	}
}
