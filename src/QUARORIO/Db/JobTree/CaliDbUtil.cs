/*
 * Reads the calibration row that links a printer to a calibration container and decides whether
 * that calibration is still current, using a CalibrationOutdated flag in the row's Properties XML.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using System.Xml;
using BasicTools.Logging;
using QUARORIO.CP.CaliContainers;
using QUARORIO.CPTypes;
using QUARORIO.CPTypes.DB;
using QUARORIO.Tools.XML;

namespace QUARORIO.Db.JobTree
{
	public class CaliDbUtil
	{
		public static bool IsCalibrationUpToDate(IDbReadonly selector, Guid printerId, Guid caliContainerId)
		{
			// Starts as false, so a null result set or one with no rows reports the calibration as
			// not up to date.
			bool isUpToDate = false;

			(string selector, IEnumerable<DbParameter> param) sqlSelect = ExtraDAL.GetCaliFromPrinterAndCaliContainer(selector.Adaption, printerId, caliContainerId);
			DataSet dbResult = selector.Select(sqlSelect);

			if (dbResult != null && dbResult.Tables[0].Rows.Count > 0)
			{
				// Only a warning is traced when several rows match; the first row alone decides
				// the result.
				global::BasicTools.TraceBase<GenericTrace>.StaticTraceIf(dbResult.Tables[0].Rows.Count > 1, TraceLevels.Warning, "More than one PrinterCali found.");
				IDbField2Model castAdapter = selector.Adaption.FieldCast.Item1;

				// Set before Properties is read, so a null or empty Properties value leaves the
				// calibration up to date.
				isUpToDate = true;

				string properties = castAdapter.Cast<string>(dbResult.Tables[0].Rows[0]["Properties"]);
				if (!string.IsNullOrEmpty(properties))
				{
					var xDoc = new XmlDocument();
					xDoc.LoadXml(properties);
					// A missing flag reads as false here, so properties lacking the
					// CalibrationOutdated node count as up to date.
					if (XmlTool.ReadXmlNodeBool(xDoc.DocumentElement, "CalibrationOutdated", false))
					{
						isUpToDate = false;
					}
				}
			}

			return isUpToDate;
		}
	}
}
