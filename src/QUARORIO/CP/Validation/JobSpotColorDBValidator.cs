/*
 * Checks a job's spot color set configuration and records problems as entries in a Channels
 * validation result for the job. Validate turns the job's spot set items into XML, substitutes the
 * install path and parses the XML back into set items. It then runs checks in a fixed order:
 * unsupported active media set types, missing database files, all sets disabled, and gradation
 * file content. Every stage appends warnings to the same result object that is already in the
 * caller's list. The media and database stages end the run when they report anything, while the
 * last two stages always both run.
 */
using QUARORIO.Caching.Interfaces;
using QUARORIO.Controls;
using QUARORIO.CP.SpotColors;
using QUARORIO.CP.Validation.Interfaces;
using QUARORIO.CPTypes.QuarorioResult;
using QUARORIO.CPTypes.SpotColors;
using QUARORIO.UIErrorUpdater;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;

namespace QUARORIO.CP.Validation
{
	internal class JobSpotColorDBValidator : IValidator<IJobElement>
	{
		string _installPath = String.Empty;

		public JobSpotColorDBValidator(string installPath)
		{
			// An empty or null path is only traced, not rejected. It is still stored and later
			// used for the placeholder substitution.
			Trace.WriteLineIf(String.IsNullOrEmpty(installPath), $"{ToString()}: invalid installation Path!");

			_installPath = installPath;
		}

		public IQuarorioResult Validate(IJobElement jobElement, ref IList<IValidatorResult<IJobElement>> valResults)
		{
			if (jobElement == null)
			{
				return QuarorioResultFactory.GetErrorFromException(new ArgumentNullException());
			}

			if (!(jobElement is IJob))
			{
				return QuarorioResultFactory.GetErrorFromException(new ArgumentException());
			}

			IJob job = jobElement as IJob;

			// The result entry goes into the caller's list before the XML checks, so it is present
			// even when Validate returns early with an error.
			IValidatorResult<IJobElement> errors = new ValidationResult<IJobElement>(jobElement, UpdateGroup.Channels);
			valResults.Add(errors);

			string strSpotSetXml = SpotSetItem.GetSpotSetsXml(job.SpotSetItems);

			if(String.IsNullOrEmpty(strSpotSetXml))
			{
				return QuarorioResultFactory.GetErrorFromException(new Exception("No SpotDbXml in job!"));
			}

			// Replaces every *FileSystem* token in the XML with the install path, so file paths
			// inside the sets resolve against this installation.
			strSpotSetXml = strSpotSetXml.Replace("*FileSystem*", _installPath);

			List<ISpotSetItem> spotSetItemLst = SpotSetItem.GetSpotSets(strSpotSetXml);

			// A null parse result counts as nothing to check and reports success with no entries.
			if (spotSetItemLst == null)
			{
				return QuarorioResultFactory.GetSuccess();
			}

			// Work with other spotset types
			List<ISpotSetItem> otherProfSpotSetLst = spotSetItemLst.FindAll(i => { return i.Active && (i.SpotSetType == SpotDbType.MEDIA || i.SpotSetType == SpotDbType.MEDIA_CARR); });

			// Any active MEDIA or MEDIA_CARR set yields one warning per such set, naming it, and
			// stops here. None of the file checks below run for this job.
			if (otherProfSpotSetLst.Count > 0)
			{
				foreach (ISpotSetItem item in otherProfSpotSetLst)
				{
					JobSpotColorDBError<IJobElement> otherProfErr = new JobSpotColorDBError<IJobElement>(jobElement);
					otherProfErr.Rank = MsgRank.MajorWarning;
					otherProfErr.Description = String.Format(Localized.Resources.Properties.Resources.ErrorMsg_SpotColorTypeNotSupported, item.Name);
					errors.errors.Add(otherProfErr);
				}

				return QuarorioResultFactory.GetSuccess();
			}

			IQuarorioResult res = CheckDBAvailability(jobElement, spotSetItemLst, ref errors);
			// CheckDBAvailability always reports success, so the stop here depends on the error
			// count: a single missing database file skips the set and gradation checks.
			if (!res.Succeeded || errors.errors.Count > 0)
			{
				return res;
			}

			res = CheckSetAvailability(jobElement, spotSetItemLst, ref errors);
			if (!res.Succeeded)
			{
				return res;
			}

			res = CheckGradationFile(jobElement, spotSetItemLst, ref errors);
			if (!res.Succeeded)
			{
				return res;
			}

			return res;
		}

		public Validatorgroup Group
		{
			get
			{
				return Validatorgroup.MetaData;
			}
		}

		/// <summary>
		/// Adds one entry per set whose database file is missing. MEDIA, MEDIA_CARR and CALGRATION
		/// sets are not checked against the file system.
		/// </summary>
		IQuarorioResult CheckDBAvailability(IJobElement jobElement, List<ISpotSetItem> spotSetItemList, ref IValidatorResult<IJobElement> valRes)
		{
			foreach (ISpotSetItem item in spotSetItemList)
			{
				if ((item.SpotSetType != SpotDbType.MEDIA) && (item.SpotSetType != SpotDbType.MEDIA_CARR) && (item.SpotSetType != SpotDbType.CALGRATION) && (!File.Exists(item.SpotDBSource)))
				{
					JobSpotColorDBError<IJobElement> spcError = new JobSpotColorDBError<IJobElement>(jobElement);
					spcError.Description = String.Format(Localized.Resources.Properties.Resources.ErrMsg_Channel_DBNotExist, item.SpotDBSource);
					valRes.errors.Add(spcError);
				}
			}

			return QuarorioResultFactory.GetSuccess();
		}

		IQuarorioResult CheckSetAvailability(IJobElement jobElement, List<ISpotSetItem> spotSetItemList, ref IValidatorResult<IJobElement> valRes)
		{
			// Only a job in which every set is inactive, or which has no sets at all, gets the
			// minor warning below.
			if (spotSetItemList.Exists(i => { return i.Active; }))
			{
				return QuarorioResultFactory.GetSuccess();
			}

			JobSpotColorDBError<IJobElement> spcError = new JobSpotColorDBError<IJobElement>(jobElement);
			spcError.Rank = MsgRank.MinorWarning;
			spcError.Description = String.Format(Localized.Resources.Properties.Resources.ErrMsg_Channel_AllSetsDisabled);
			valRes.errors.Add(spcError);

			return QuarorioResultFactory.GetSuccess();
		}

		/// <summary>
		/// Reads the whole gradation file of each set that names one and accepts it only if its
		/// text contains Akima. An unreadable file, or one without that text, adds one major
		/// warning per failing set, and a read error is also traced.
		/// </summary>
		IQuarorioResult CheckGradationFile(IJobElement jobElement, List<ISpotSetItem> spotSetItemList, ref IValidatorResult<IJobElement> valRes)
		{
			foreach (ISpotSetItem item in spotSetItemList)
			{
				if (!String.IsNullOrEmpty(item.Gradation))
				{
					bool isValid = true;

					try
					{ 
						const string elementgToFind = "Akima";
						string content = File.ReadAllText(item.Gradation);

						if (!content.Contains(elementgToFind))
						{
							isValid = false;
						}
					}
					catch (Exception ex)
					{
						Trace.TraceError(String.Format("{0}: {1}: {2}", GetType().ToString(), "CheckGradationFile", ex.Message));
						isValid = false;
					}

					if (!isValid)
					{
						JobSpotColorDBError<IJobElement> spcError = new JobSpotColorDBError<IJobElement>(jobElement);
						spcError.Rank = MsgRank.MajorWarning;
						spcError.Description = Localized.Resources.Properties.Resources.ErrMsg_GradationFileInvalid;
						valRes.errors.Add(spcError);
					}
				}
			}

			return QuarorioResultFactory.GetSuccess();
		}
	}
}
