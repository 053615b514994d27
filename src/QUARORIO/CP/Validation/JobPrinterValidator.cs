/*
 * Checks that the job's printer is known and not disabled or auto-starting. For BraraNexRIP
 * connections it also checks that paper and printer agree on rotary setup. Each finding goes into
 * one ValidationResult registered in valResults up front, and any exception becomes the returned
 * error result.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using QUARORIO.Caching.Interfaces;
using QUARORIO.CP.Printer;
using QUARORIO.CP.Validation;
using QUARORIO.CP.Validation.Interfaces;
using QUARORIO.CacheStructure.Validator;
using QUARORIO.CPTypes;
using QUARORIO.CPTypes.QuarorioResult;
using QUARORIO.CPTypes.System;
using QUARORIO.Localized.Resources.Properties;
using BasicTools.Logging;

namespace QUARORIO.CP.Validation
{
    /// <summary>
    /// Validates if Job's printer is still available and haven't a disabled state.
    /// If an error occurs an warning - that can't be ignored - is shown.
    /// </summary>
    [Log("Printer")]
    internal class JobPrinterValidator : ValidatorBase<JobPrinterValidator>, IValidator<IJobElement>
	{
		/// <summary>
		/// Paper names equal to this value count as rotary paper.
		/// </summary>
		private const string _rolandRotary = "ROLAND Rotary";

		public JobPrinterValidator(IValidationSystem iSystem) : base(iSystem) { }

		#region IValidator Members

		public IQuarorioResult Validate(IJobElement jobElement, ref IList<IValidatorResult<IJobElement>> valResults)
		{
			IQuarorioResult retVal = QuarorioResultFactory.GetSuccess();
			IValidatorResult<IJobElement> valRes = new ValidationResult<IJobElement>(jobElement, UpdateGroup.JobPrinterID);
			valResults.Add(valRes);
			try
			{
				Trace(TraceLevels.Verbose, ".Validate()");
				// A non-job element throws here and ends in the catch below.
				IJob job = (IJob)jobElement;
				Guid printerID = job.Printer;

				// validate if the printer is in the database
				CPTypes.Types.PrinterProperties printerProperties = _cpSystem.SystemDB.DBGUI.GetPrinterStatus(printerID);
				// A database entry with disabled or autoStarting status yields a status warning;
				// no entry at all yields a printer ID error.
				if (printerProperties != null)
				{
					if (printerProperties.status == BasicTypes.States.QueueStatus.disabled || BasicTypes.States.QueueStatus.autoStarting == printerProperties.status)
					{
						valRes.errors.Add(new JobPrinterStatusError<IJobElement>(jobElement));
						valRes.relatedItem = jobElement;
						valRes.relatedGroup = UpdateGroup.JobPrinterID;
					}
				}
				else
				{
					valRes.errors.Add(new JobPrinterIDError<IJobElement>(jobElement));
					valRes.relatedItem = jobElement;
					valRes.relatedGroup = UpdateGroup.JobPrinterID;
				}

				Guid binding = job.ColorProcess.CaliContainerBindingID;
				PrinterBase printer = _cpSystem.SystemPools.PrinterPool.GetPrinter(printerID);
				if (printer != null)
				{
					// The rotary check runs only for a printer found in the pool with a
					// BraraNexRIP connection and a known calibration container binding.
					if (printer.CurrentConnection.ConnectType == ConnectionType.BraraNexRIP)
					{
						CP.CaliContainers.CaliContainer.Binding caliContainerBinding = _cpSystem.SystemPools.CaliContainers.GetCaliContainerBinding(binding);
						if (caliContainerBinding != null)
						{
							// Paper counts as rotary when either the binding's paper type or the
							// media's parent paper carries the rotary name.
							bool paperTypeIsRotary = _cpSystem.SystemPools.PaperPool.GetPaperType(caliContainerBinding.PaperType).Name == _rolandRotary;
							bool? printerIsRotary = null;

							if (!paperTypeIsRotary)
							{
								paperTypeIsRotary = printer.Media.GetParentPaperName() == _rolandRotary;
							}

							List<BiDirItemBase> extra = printer.GetExtra();
							if (extra != null && extra.Count > 0)
							{
								// If there are several rotary items, the last one decides.
								foreach (BiDirItemBase item in extra)
								{
									if (item is RotaryBiDirItem)
									{
										printerIsRotary = (item as RotaryBiDirItem).IsRotary;
									}
								}
							}

							// Without a rotary item the printer's state is unknown, so no check is
							// made. A mismatch reuses the status error at Error rank, with the
							// message chosen by the printer's rotary state.
							if (printerIsRotary != null && !(paperTypeIsRotary == (bool)printerIsRotary))
							{
								JobPrinterStatusError<IJobElement> printerError = new JobPrinterStatusError<IJobElement>(jobElement);
								if ((bool)printerIsRotary == true)
								{
									printerError.Description = Resources.ErrMsg_JobPrinterStatusErrorRotary1;
								}
								else
								{
									printerError.Description = Resources.ErrMsg_JobPrinterStatusErrorRotary2;
								}
								printerError.Rank = UIErrorUpdater.MsgRank.Error;
								valRes.errors.Add(printerError);
								valRes.relatedItem = jobElement;
								valRes.relatedGroup = UpdateGroup.JobPrinterID;
							}
						}
					}
				}
			}
			catch (Exception ex)
			{
				retVal = QuarorioResultFactory.GetErrorFromException(ex);
			}
			return retVal;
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
