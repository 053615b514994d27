/*
 * Compares the job's paper with the media loaded in the job's printer and records mismatches as
 * warnings or errors. Validate resolves the printer from the system pool and runs
 * ValidatePaperType first. It calls ValidatePaperSizes only when the type check found nothing, so
 * size messages never mix with roll/sheet or support errors. Both checks are static and write into
 * one ValidationResult, which is added to valResults before any check and so is present even when
 * validation stops early.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using QUARORIO.Caching.Globals;
using QUARORIO.Caching.Interfaces;
using QUARORIO.CP.Printer;
using QUARORIO.CP.Validation.Interfaces;
using QUARORIO.CacheStructure.Validator;
using QUARORIO.CPTypes;
using QUARORIO.CPTypes.QuarorioResult;
using QUARORIO.CPTypes.PaperSettings;
using QUARORIO.CPTypes.System;
using QUARORIO.Localized.Resources.Properties;
using BasicTools.Logging;

namespace QUARORIO.CP.Validation
{
	/// <summary>
	/// Validates if Job's paper size differs from  printer media's paper size an shows a warning.
	/// If paper mismatch it show also an warning - that can't be ignored;
	/// </summary>
	internal class JobPaperSizeValidator : ValidatorBase<JobPaperSizeValidator>, IValidator<IJobElement>
	{
		public JobPaperSizeValidator(IValidationSystem cpSystem)
			: base(cpSystem) { }

		#region IValidator Members

		public IQuarorioResult Validate(IJobElement jobElement, ref IList<IValidatorResult<IJobElement>> valResults)
		{
			TraceIf(CacheGlobal.GeneralTraceSwitch.Level == TraceLevel.Info, TraceLevels.Verbose, ToString() + "Validate()");
			IValidatorResult<IJobElement> valRes = new ValidationResult<IJobElement>(jobElement, UpdateGroup.PaperSize);
			valResults.Add(valRes);
			IJob job = jobElement as IJob;
			if (job == null)
			{
				// A non-job element is turned into an error result rather than thrown.
				return QuarorioResultFactory.GetErrorFromException(new ArgumentNullException("No job root"));
			}
			if (_cpSystem == null)
			{
				return QuarorioResultFactory.GetErrorFromException(new ArgumentNullException("CPSystem"));
			}

			PrinterBase printer = _cpSystem.SystemPools.PrinterPool.GetPrinter(job.Printer);
			if (printer == null)
			{
				return QuarorioResultFactory.GetErrorFromException(new ArgumentNullException("No printer found"));
			}
			ValidatePaperType(jobElement, valRes, job, printer.Media.PaperSize, _cpSystem, printer.PrinterTypeID);
			// Errors here are findings, not failures, so success is returned either way.
			if (valRes.errors.Count > 0)
			{
				return QuarorioResultFactory.GetSuccess();
			}

			ValidatePaperSizes(jobElement, valRes, job, printer.Media.PaperSize, _cpSystem);
			return QuarorioResultFactory.GetSuccess();
		}

		internal static void ValidatePaperType(IJobElement jobElement, IValidatorResult<IJobElement> valRes, IJob job, Guid paperSizeID, IValidationSystem cpSystem, Guid printerType)
		{
			// Missing settings are only logged, and both roll checks need both settings to be
			// present.
			PaperSizeSettings paperSize = cpSystem.SystemPools.PaperPool.GetPaperSizeSettings(paperSizeID);
			PaperSizeSettings jobPaperSize = cpSystem.SystemPools.PaperPool.GetPaperSizeSettings(job.PaperSizeID);
			global::BasicTools.Logging.Logging.LogIf(paperSize == null, "Paper size settings for printer not found in paper pool!");
			global::BasicTools.Logging.Logging.LogIf(jobPaperSize == null, "Paper size settings for job not found in paper pool!");
			// A roll job on a sheet printer and a sheet job on a roll printer each add a
			// PaperMismatchError at its default Warning rank.
			if (jobPaperSize != null && paperSize != null && jobPaperSize.Roll && !paperSize.Roll)
			{
				PaperMismatchError<IJobElement> err = new PaperMismatchError<IJobElement>(jobElement);
				err.Description = string.Format(Resources.ErrorMsg_PrinterSheetMismatch);
				valRes.errors.Add(err);
			}
			if (jobPaperSize != null && paperSize != null && !jobPaperSize.Roll && paperSize.Roll)
			{
				PaperMismatchError<IJobElement> err = new PaperMismatchError<IJobElement>(jobElement);
				err.Description = string.Format(Resources.ErrorMsg_PrinterRollMismatch);
				valRes.errors.Add(err);
			}

			// If no paper size matches both the printer type and the job's paper type, the
			// mismatch is raised to Error rank.
			PaperSizeSettings[] papers = cpSystem.SystemPools.PaperPool.GetPaperSizesArrayFilteredByPrinterTypeAndPaperType(printerType, job.ColorProcess.PaperTypeID);
			if (papers == null || papers.Length == 0)
			{
				PaperMismatchError<IJobElement> err = new PaperMismatchError<IJobElement>(jobElement);
				err.Description = string.Format(Resources.ErrorMsg_JobPaperSizeValidator_PrinterDoesNotSupportSameSizeAsMedia);
				err.Rank = UIErrorUpdater.MsgRank.Error;
				valRes.errors.Add(err);
			}
		}

		internal static void ValidatePaperSizes(IJobElement jobElement, IValidatorResult<IJobElement> valRes, IJob job, Guid paperSizeID, IValidationSystem cpSystem)
		{
			// The same size ID means the same paper, so nothing is compared.
			if (paperSizeID != job.PaperSizeID)
			{
				PaperSizeSettings paperSize = cpSystem.SystemPools.PaperPool.GetPaperSizeSettings(paperSizeID);
				PaperSizeSettings jobPaperSize = cpSystem.SystemPools.PaperPool.GetPaperSizeSettings(job.PaperSizeID);
				// Each missing settings entry adds its own PaperSizeError at the default Error
				// rank.
				if (paperSize == null)
				{
					PaperSizeError<IJobElement> paperNotFound = new PaperSizeError<IJobElement>(jobElement);
					paperNotFound.Description = string.Format(Resources.ErrMsg_PaperSize_PaperNotFoundPrinter);
					valRes.errors.Add(paperNotFound);
				}
				if (jobPaperSize == null)
				{
					PaperSizeError<IJobElement> paperNotFound = new PaperSizeError<IJobElement>(jobElement);
					paperNotFound.Description = string.Format(Resources.ErrMsg_PaperSize_PaperNotFoundJob);
					valRes.errors.Add(paperNotFound);
				}
				if (jobPaperSize != null && paperSize != null)
				{
					// Roll lengths count as 0, so two rolls are compared by width only, and a roll
					// printer facing a sheet job counts as shorter.
					double printerPaperLength = paperSize.Height;
					if (paperSize.Roll)
					{
						printerPaperLength = 0;
					}
					double jobPaperLength = jobPaperSize.Height;
					if (jobPaperSize.Roll)
					{
						jobPaperLength = 0;
					}
					if (paperSize.Width != jobPaperSize.Width || printerPaperLength != jobPaperLength)
					{
						// Example: a printer at 297x420 with a job at 420x594 is smaller in both
						// dimensions and gives WrongPaperSize. A printer at 420x594 with a job at
						// 297x420 differs but is not smaller and gives Oversize. Both are
						// warnings.
						if (paperSize.Width < jobPaperSize.Width || printerPaperLength < jobPaperLength)
						{
							PaperSizeError<IJobElement> paperMismatch = new PaperSizeError<IJobElement>(jobElement);
							paperMismatch.Rank = UIErrorUpdater.MsgRank.Warning;
							paperMismatch.Description = string.Format(Resources.ErrMsg_PaperSize_WrongPaperSize);
							valRes.errors.Add(paperMismatch);
						}
						else
						{
							PaperSizeError<IJobElement> paperMismatch = new PaperSizeError<IJobElement>(jobElement);
							paperMismatch.Rank = UIErrorUpdater.MsgRank.Warning;
							paperMismatch.Description = string.Format(Resources.WarnMsg_PaperSize_Oversize);
							valRes.errors.Add(paperMismatch);
						}
					}
				}
			}
			// This also tags errors that ValidatePaperType added earlier when the same result is
			// passed in.
			if (valRes.errors.Count > 0)
			{
				valRes.relatedGroup = UpdateGroup.PaperSize;
				valRes.relatedItem = jobElement;
			}
		}

		public Validatorgroup Group
		{
			get
			{
				return Validatorgroup.Group1;
			}
		}	
		#endregion
	}
}
