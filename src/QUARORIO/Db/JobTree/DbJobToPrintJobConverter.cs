/*
 * Prepares a job or frame from the database job tree for printing. It runs a list of visitors over
 * the element; the list currently holds only a white-colour-to-spot-definition converter built
 * from the root job. A failing visitor's result is returned at once, before any gamut file is
 * assigned. It then gives each internally measured strip the gamut file of the
 * calibration-container detail whose measurement device type matches the strip's device. The
 * container always comes from the root job's colour process, even when a single frame is
 * converted.
 */
using System;
using System.Collections.Generic;
using System.Data;
using BasicTools;
using BasicTools.Logging;
using QUARORIO.CacheStructure.Controllers;
using QUARORIO.CP.CaliContainers;
using QUARORIO.Db.Entities;
using QUARORIO.CacheStructure;
using QUARORIO.CPTypes;
using QUARORIO.CPTypes.QuarorioResult;
using QUARORIO.Caching.Interfaces;
using QUARORIO.Tools.XML;
using QUARORIO.Util.Interfaces;

namespace QUARORIO.Db.JobTree
{
	internal static class DbJobToPrintJobConverter
	{
		internal static IQuarorioResult ConvertJob(IDbReadonly selector, IJob rootJob, IJob job)
		{
			return ConvertJobElement(selector, rootJob, job);
		}

		internal static IQuarorioResult ConvertFrame(IDbReadonly selector, IJob rootJob, IFrame frame)
		{
			return ConvertJobElement(selector, rootJob, frame);
		}

		/// <summary>
		/// A CaliContainerID of Guid.Empty leaves the container null, and the later gamut-file step
		/// is then skipped entirely.
		/// </summary>
		private static IQuarorioResult ConvertJobElement(IDbReadonly selector, IJob rootJob, IJobElement jobElement)
		{
			var visitors = new List<IVisitorLauncher<IJobElement>>();

			visitors.Add(WhiteColorDefinitionToSpotDefinitionConverterVisitor.Create(rootJob));

			CaliContainer caliContainer = null;
			if (rootJob.ColorProcess.CaliContainerID != Guid.Empty)
			{
				caliContainer = DbCaliContainer.Get(selector, rootJob.ColorProcess.CaliContainerID);
			}

			GetCaliGamutFile(caliContainer);

			foreach (IVisitorLauncher<IJobElement> launcher in visitors)
				{
					IQuarorioResult result = launcher.Start(jobElement);
					if (!result.Succeeded)
					{
						return result;
					}
				}

			//Fill in empty gamut files of measurement with the gamut file of cali container

			IList<IMeasureInternal> measurementList = CacheStructure.JobTreeFilter<IMeasureInternal>.FilterJobTree(jobElement, (theMeasurement) => theMeasurement is IStrip);
			if (measurementList != null && measurementList.Count > 0 && caliContainer != null)
			{
				foreach (IMeasureInternal measurement in measurementList)
				{
					if (measurement.MeasureInternal)
					{
						// Stays null when the device lookup throws, for example when no
						// MeasurementDevice row exists; then no detail matches and the strip's
						// GamutFile is left as it was.
						MeasurementDeviceType? devtype = null;

						try
						{
							Guid measureDeviceId = ((IStrip)measurement as IStripBase).MeasurementDevice;
							const string query = "Select Type From MeasurementDevice WHERE ID = @measDevId";
							var parameter = new[] {selector.Adaption.CreateParameter("measDevId", measureDeviceId)};
							DataSet results = selector.Select((query, parameter));

							var castAdapter = selector.Adaption.FieldCast.Item1;
							devtype = castAdapter.Cast<MeasurementDeviceType>(results.Tables[0].Rows[0]["Type"]);
						}
						catch (Exception)
						{
						}

						// The first detail with a matching device type wins, and later matches are
						// ignored.
						foreach (CaliContainerDetail caliContainerDetail in caliContainer.Details)
						{
							if (devtype != null && caliContainerDetail.Measurement.DeviceType == devtype.Value)
							{
								measurement.GamutFile = caliContainerDetail.GamutFile;
								break;
							}
						}

						// Checked after the loop, so the message appears only when the strip has
						// no gamut file from either a match or an earlier value.
						if (string.IsNullOrEmpty(measurement.GamutFile))
						{
							Logging.LogMessage("No spotcolor verifaction is possible, because of missing gamut file in cali container for this measuring device");
						}
					}
				}
			}

			return QuarorioResultFactory.GetSuccess();
		}

		/// <summary>
		/// Picks a gamut file from a container, preferring spectral details without a UV filter.
		/// There is no break, so the last such detail wins. If there is none, or its file is empty,
		/// the last detail of any kind is used and a warning is traced. Example: details [spectral
		/// UV on, spectral UV off, other] give the second detail's file. Without the second, the
		/// third detail's file is used. A null container or null Details returns an empty string
		/// and logs a message.
		/// </summary>
		private static string GetCaliGamutFile(CaliContainer caliContainer)
		{
			string caliGamutFile = string.Empty;

			if (caliContainer != null)
			{
				CaliContainerDetail detailFallback = null;

				if (caliContainer.Details != null)
				{
					foreach (CaliContainerDetail containerDetail in caliContainer.Details)
					{
						if (containerDetail.Measurement.DeviceType == MeasurementDeviceType.spectral)
						{
							// check if there is at least one detail with UV off still with not UV CSC
							if (!containerDetail.Measurement.UVFilter)
							{
								caliGamutFile = containerDetail.GamutFile;
							}
						}

						// Assigned on every pass, so after the loop it holds the last detail in
						// the list.
						detailFallback = containerDetail;
					}
				}

				if (string.IsNullOrEmpty(caliGamutFile) && detailFallback != null)
				{
					caliGamutFile = detailFallback.GamutFile;
					Logging.Trace(caliContainer, TraceLevels.Warning, "Internal Message: no spectro csc found. Fallback csc used.");
				}
			}

			if (string.IsNullOrEmpty(caliGamutFile))
			{
				Logging.LogMessage("Internal Message: no spectro csc foundand no fallback csc used. (no cali container)");
			}

			return caliGamutFile;
		}
	}
}
