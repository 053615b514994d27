/*
 * Converts one calibration container entity by running a fixed sequence of accessor steps.
 * DoProcess transfers standard-detail links, then spot-color-detail links, container details and
 * bindings. It then retrieves related conversions, converts jobs, frames and workflows, and
 * finally converts printer calibrations. Every step runs even after an earlier one failed, and the
 * conversion is marked done only if all of them succeeded. Several steps run a creator and then
 * walk every bucket in Migration.BucketPool, so they depend on what the pool holds at that point.
 * DoPostProcess removes related source rows and then the container itself.
 */
using DbSetup.Migration.Accessor;
using DbSetup.Migration.Data;

namespace DbSetup.Migration.Processor
{
	public class CaliContainerProcessor : EntityProcessorBase
	{
		private const string StatusMessage = "Convert Calibration Set {0} of {1}: ";

		public override bool DoProcess()
		{
			bool result = true;

			// The call is placed before "&& result" so each transfer runs even when an earlier one
			// returned false. For example, if the first returns false, the second still executes
			// and result stays false.
			result = TransferStandardDetailsCaliContainer() && result;
			result = TransferSpotColorDetailsCaliContainer() && result;
			result = TransferCaliContainerDetail() && result;
			result = TransferCaliContainerBinding() && result;

			// TransferJobFrameWorkflow and TransferPrinterCali read
			// EntityConversionRelated_Conversion_Retrieval.Conversions, so this retrieval runs
			// before them.
			EntityConversionRelated_Conversion_Retrieval relatedRetrieval = new EntityConversionRelated_Conversion_Retrieval();
			result = relatedRetrieval.Execute(Data) && result;

			result = TransferJobFrameWorkflow() && result;

			result = TransferPrinterCali() && result;

			// The result of MarkAsDone replaces result, and it runs only when every step above
			// succeeded.
			if (result)
			{
				EntityConversion_MarkAsDone markAsDone = new EntityConversion_MarkAsDone();
				result = markAsDone.Execute(Data);
			}
			return result;
		}

		/// <summary>
		/// The creator and removal results are not checked. Only a failing PrinterCali_Convertor
		/// returns false, and it stops at the first such failure.
		/// </summary>
		private bool TransferPrinterCali()
		{
			SetStatus(StatusMessage + "Calibrations");
			Bucket_Creator printerCaliCreator = new Bucket_Creator(EntityType.PrinterCali, false);
			printerCaliCreator.Execute(null);

			foreach (Bucket printerCaliBucket in Migration.BucketPool.GetAll())
			{
				PrinterCali_Bucket_Removal removerNew = new PrinterCali_Bucket_Removal();
				removerNew.Execute(printerCaliBucket);
			}

			// Only conversions of container details are passed to the convertor. Other entity
			// types are skipped.
			foreach (RelatedEntity conversion in EntityConversionRelated_Conversion_Retrieval.Conversions)
			{
				if (conversion.EntityType != EntityType.PrinterCaliContainerDetails)
				{
					continue;
				}
				PrinterCali_Convertor convertor = new PrinterCali_Convertor();
				if (!convertor.Execute(conversion))
				{
					return false;
				}
			}
			return true;
		}

		/// <summary>
		/// Having no bindings for this container counts as success with nothing to convert.
		/// Otherwise a conversion is created for every bucket in the pool, and processing stops at
		/// the first failure.
		/// </summary>
		private bool TransferCaliContainerBinding()
		{
			Bucket_Creator printerCaliContainerBindingBucket = new Bucket_Creator(EntityType.PrinterCaliContainerBindings);
			if (!printerCaliContainerBindingBucket.Execute(Data))
			{
				return false;
			}
			if (printerCaliContainerBindingBucket.RelatedEntries.Count == 0)
			{
				return true;
			}
			SetStatus(StatusMessage + "Print Modes");

			foreach (Bucket bucket in Migration.BucketPool.GetAll())
			{
				Bucket_Convertion_Creator convCreator = new Bucket_Convertion_Creator();
				if (!convCreator.Execute(bucket))
				{
					return false;
				}
			}
			return true;
		}

		/// <summary>
		/// Follows the same flow as the binding transfer, applied to container details. DoProcess
		/// runs it before the bindings.
		/// </summary>
		private bool TransferCaliContainerDetail()
		{
			Bucket_Creator printerCaliContainerDetailBucket = new Bucket_Creator(EntityType.PrinterCaliContainerDetails);
			if (!printerCaliContainerDetailBucket.Execute(Data))
			{
				return false;
			}
			if (printerCaliContainerDetailBucket.RelatedEntries.Count == 0)
			{
				return true;
			}
			SetStatus(StatusMessage + "Initial Measurements");

			foreach (Bucket bucket in Migration.BucketPool.GetAll())
			{
				Bucket_Convertion_Creator convCreator = new Bucket_Convertion_Creator();
				if (!convCreator.Execute(bucket))
				{
					return false;
				}
			}
			return true;
		}

		/// <summary>
		/// Converts jobs, frames and workflows first for the container's own data and then for each
		/// related conversion, in that order. It returns false at the first failure.
		/// </summary>
		private bool TransferJobFrameWorkflow()
		{
			SetStatus(StatusMessage + "Workflows, Jobs and Frames");
			Job_Convertor jobConvertor = new Job_Convertor();
			if (!jobConvertor.Execute(Data))
			{
				return false;
			}
			Frame_Convertor frameConvertor = new Frame_Convertor();
			if (!frameConvertor.Execute(Data))
			{
				return false;
			}
			Workflow_Convertor workflowConvertor = new Workflow_Convertor();
			if (!workflowConvertor.Execute(Data))
			{
				return false;
			}

			foreach (RelatedEntity conversion in EntityConversionRelated_Conversion_Retrieval.Conversions)
			{
				Job_Convertor relatedJobConvertor = new Job_Convertor();
				if (!relatedJobConvertor.Execute(conversion))
				{
					return false;
				}
				Frame_Convertor relatedFrameConvertor = new Frame_Convertor();
				if(!relatedFrameConvertor.Execute(conversion))
				{
					return false;
				}
				Workflow_Convertor relatedWorkflowConvertor = new Workflow_Convertor();
				if (!relatedWorkflowConvertor.Execute(conversion))
				{
					return false;
				}
			}

			return true;
		}

		/// <summary>
		/// The report bucket builder's result is not checked. An empty RelatedEntries from the link
		/// convertor ends the step as success before any status is set.
		/// </summary>
		private bool TransferSpotColorDetailsCaliContainer()
		{
			Bucket_Report_Creator fileBucketBuilder = new Bucket_Report_Creator(EntityType.SpotColorDetails);
			fileBucketBuilder.Execute(Data);

			CaliContainer_SCCC_Convertor linksConvertor = new CaliContainer_SCCC_Convertor();
			if (!linksConvertor.Execute(Data))
			{
				return false;
			}
			if (linksConvertor.RelatedEntries.Count == 0)
			{
				TraceVerbose("SpotColorDetails: Nothing to do.");
				return true;
			}
			SetStatus(StatusMessage + "SpotColors");

			DefaultCC_SpotColorDetail_Convertor customBuilder = new DefaultCC_SpotColorDetail_Convertor();
			if (!customBuilder.Execute(Data))
			{
				return false;
			}

			SpotColorDetail_Bucket_Creator bucketCreator = new SpotColorDetail_Bucket_Creator();
			if (!bucketCreator.Execute(Data))
			{
				return false;
			}

			// Each bucket goes through conversion creation, redirection and link conversion, in
			// that order, before the next bucket starts.
			foreach (Bucket bucket in Migration.BucketPool.GetAll())
			{
				Bucket_Convertion_Creator convCreator = new Bucket_Convertion_Creator();
				if (!convCreator.Execute(bucket))
				{
					return false;
				}
				Bucket_Conversion_Redirector convRedirector = new Bucket_Conversion_Redirector();
				if (!convRedirector.Execute(bucket))
				{
					return false;
				}
				Bucket_SCCC_Convertor linker = new Bucket_SCCC_Convertor();
				if (!linker.Execute(bucket))
				{
					return false;
				}
			}
			// Duplicate removal runs once, after all buckets are processed.
			SpotColorDetailsCaliContainers_Duplicate_Removal duplicateRemoval = new SpotColorDetailsCaliContainers_Duplicate_Removal();
			if (!duplicateRemoval.Execute(Data))
			{
				return false;
			}

			return true;
		}

		/// <summary>
		/// Mirrors the spot-color transfer but uses the standard-detail accessors. It is the first
		/// step in DoProcess.
		/// </summary>
		private bool TransferStandardDetailsCaliContainer()
		{
			Bucket_Report_Creator fileBucketBuilder = new Bucket_Report_Creator(EntityType.StandardDetails);
			fileBucketBuilder.Execute(Data);

			CaliContainer_SDCC_Convertor linksConvertor = new CaliContainer_SDCC_Convertor();
			if (!linksConvertor.Execute(Data))
			{
				return false;
			}
			if (linksConvertor.RelatedEntries.Count == 0)
			{
				TraceVerbose("StandardDetails: Nothing to do.");
				return true;
			}
			SetStatus(StatusMessage + "Standards");

			DefaultCC_StandardDetail_Convertor customBuilder = new DefaultCC_StandardDetail_Convertor();
			if (!customBuilder.Execute(Data))
			{
				return false;
			}

			StandardDetail_Bucket_Creator bucketCreator = new StandardDetail_Bucket_Creator();
			if (!bucketCreator.Execute(Data))
			{
				return false;
			}

			foreach (Bucket bucket in Migration.BucketPool.GetAll())
			{
				Bucket_Convertion_Creator convCreator = new Bucket_Convertion_Creator();
				if (!convCreator.Execute(bucket))
				{
					return false;
				}
				Bucket_Conversion_Redirector convRedirector = new Bucket_Conversion_Redirector();
				if (!convRedirector.Execute(bucket))
				{
					return false;
				}
				Bucket_SDCC_Convertor linker = new Bucket_SDCC_Convertor();
				if (!linker.Execute(bucket))
				{
					return false;
				}
			}
			StandardDetailCaliContainer_Duplicate_Removal duplicateRemoval = new StandardDetailCaliContainer_Duplicate_Removal();
			if (!duplicateRemoval.Execute(Data))
			{
				return false;
			}

			return true;
		}

		/// <summary>
		/// Always returns true, because the removal results are not checked. Bindings and details
		/// rows are removed before the container itself.
		/// </summary>
		public override bool DoPostProcess()
		{
			SetStatus(StatusMessage + "Cleanup");
			bool result = true;

			EntityConversionRelated_Source_Removal removeRelated = new EntityConversionRelated_Source_Removal(EntityType.PrinterCaliContainerBindings);
			removeRelated.Execute(Data);

			removeRelated = new EntityConversionRelated_Source_Removal(EntityType.PrinterCaliContainerDetails);
			removeRelated.Execute(Data);

			CaliContainer_Removal containerRemoval = new CaliContainer_Removal();
			containerRemoval.Execute(Data);

			return result;
		}
	}
}
