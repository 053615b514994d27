/*
 * Drives a whole migration run. Init finds pending conversions, checks each one and creates a
 * processor for every entity that passes. DoProcess runs the processors in ascending EntityType
 * order and records each result by entity ID. DoPostProcess writes a report from the report
 * buckets, then post-processes the successful processors in descending order and removes unlinked
 * spot-color and standard details. Init must come before DoProcess, and DoProcess before
 * DoPostProcess, because the later steps read the list and result map that Init builds.
 */
using System;
using System.Collections.Generic;

using DbSetup.Migration.Data;
using DbSetup.Migration.Accessor;

namespace DbSetup.Migration.Processor
{
	/// <summary>
	/// Orders by the numeric value of Data.EntityType, lowest first. Equal types compare as 0, so
	/// their relative order after List.Sort is not guaranteed.
	/// </summary>
	public class EntityProcessorComparerAsc : IComparer<EntityProcessorBase>
	{
		public int Compare(EntityProcessorBase x, EntityProcessorBase y)
		{
			int xIndex = (int)x.Data.EntityType;
			int yIndex = (int)y.Data.EntityType;
			if (xIndex > yIndex)
			{
				return 1;
			}
			if (xIndex < yIndex)
			{
				return -1;
			}
			return 0;
		}
	}

	/// <summary>
	/// Swaps the arguments to the ascending comparer, so the highest entity type comes first.
	/// </summary>
	public class EntityProcessorComparerDesc : IComparer<EntityProcessorBase>
	{
		private EntityProcessorComparerAsc comparer = new EntityProcessorComparerAsc();

		public int Compare(EntityProcessorBase x, EntityProcessorBase y)
		{
			return comparer.Compare(y, x);
		}
	}
	public class EntitiesProcessor : ProcessorBase<IEntities>
	{
		#region Members
		private List<EntityProcessorBase> _processors;
		private Dictionary<Guid, bool> _transferResults;
		private string _report;
		#endregion
		#region Properties
		#region Report
		public string Report
		{
			get { return _report; }
		}
		#endregion
		#endregion

		/// <summary>
		/// Resets the report, processor list and result map. It then loads conversions through
		/// EntityConversion_Retrieval and passes its static Conversions to Init(IEntities).
		/// </summary>
		public bool Init()
		{
			SetStatus("Searching for conversions ...");
			_report = string.Empty;
			_processors = new List<EntityProcessorBase>();
			_transferResults = new Dictionary<Guid, bool>();
			EntityConversion_Retrieval convRetriever = new EntityConversion_Retrieval();
			convRetriever.Execute(null);
			return Init(EntityConversion_Retrieval.Conversions);
		}

		/// <summary>
		/// Entities that fail EntityConvertion_Check are skipped. Each accepted entity gets a
		/// processor and a false entry in the result map keyed by TheID, so a repeated TheID makes
		/// Dictionary.Add throw.
		/// </summary>
		public override bool Init(IEntities data)
		{
			ProgressConsumer.SetMaximum(data.Count);
			SetStatus("Create conversion {0} of {1}");
			int progress = 0;
			foreach (Entity conversionEntitiyData in data)
			{
				progress++;
				ProgressConsumer.SetProgress(progress);
				EntityConvertion_Check checker = new EntityConvertion_Check();
				if (!checker.Execute(conversionEntitiyData))
				{
					continue;
				}
				EntityProcessorBase processor = EntityProcessorBase.Create(conversionEntitiyData, ProgressConsumer);
				_processors.Add(processor);
				_transferResults.Add(processor.Data.TheID, false);
			}
			return base.Init(data);
		}

		/// <summary>
		/// Every processor runs even after another fails. Its result overwrites the false
		/// placeholder, and DoProcessorPostProcessing later checks that value.
		/// </summary>
		public override bool DoProcess()
		{
			bool result = true;
			ProgressConsumer.SetMaximum(_processors.Count);
			_processors.Sort(new EntityProcessorComparerAsc());

			Trace("Convert " + _processors.Count.ToString() + " entities");
			int progress = 0;

			foreach (EntityProcessorBase processor in _processors)
			{
				progress++;
				ProgressConsumer.SetProgress(progress);
				_transferResults[processor.Data.TheID] = processor.DoProcess();
				if (!_transferResults[processor.Data.TheID])
				{
					TraceWarning("Process " + processor.ToString() + " failed");
					result = false;
				}
			}

			return result;
		}

		public override bool DoPostProcess()
		{
			bool result = true;
			SetStatus("Generating report ...");
			_report = "Migration Report " + TimeString + Environment.NewLine;
			_report += Environment.NewLine;

			// Each bucket gets its printer type added before the writer renders it. Results are
			// combined so all buckets are handled even after a failure, and empty report text adds
			// nothing.
			foreach (Bucket conversionBucket in Bucket_Report_Creator.ConversionBuckets.GetAll())
			{
				Bucket_AddPrinterType typeSearcher = new Bucket_AddPrinterType();
				result = typeSearcher.Execute(conversionBucket) && result;

				Bucket_Report_Writer reportWriter = new Bucket_Report_Writer();
				result = reportWriter.Execute(conversionBucket) && result;
				if(!string.IsNullOrEmpty(reportWriter.ReportText))
				{
					_report += reportWriter.ReportText + Environment.NewLine;
				}
			}
			result = DoProcessorPostProcessing() && result;
			return result;
		}

		private bool DoProcessorPostProcessing()
		{
			bool result = true;
			// move upwards through obsolete conversions
			_processors.Sort(new EntityProcessorComparerDesc());

			ProgressConsumer.SetMaximum(_processors.Count);
			Trace("PostProcess " + _processors.Count.ToString() + " entities");
			int progress = 0;

			foreach (EntityProcessorBase entityProcessor in _processors)
			{
				progress++;
				ProgressConsumer.SetProgress(progress);
				// Processors whose DoProcess failed are skipped, so their cleanup never runs.
				if (!_transferResults[entityProcessor.Data.TheID])
				{
					TraceWarning("Step over PostProcess " + entityProcessor.ToString());
					continue;
				}
				if (!entityProcessor.DoPostProcess())
				{
					TraceWarning("PostProcess " + entityProcessor.ToString() + " failed");
					result = false;
				}
			}

			// The unlinked removals run after all processors, whatever their results. A failure
			// here returns false without the "finished" trace.
			SpotColorDetail_Unlinked_Removal unlinkedSpotColorRemoval = new SpotColorDetail_Unlinked_Removal();
			if (!unlinkedSpotColorRemoval.Execute(null))
			{
				return false;
			}

			StandardDetail_Unlinked_Removal unlinkedStandardRemoval = new StandardDetail_Unlinked_Removal();
			if (!unlinkedStandardRemoval.Execute(null))
			{
				return false;
			}

			Trace("Conversion finished.");
			return result;
		}

		#region Overrides

		public override string ToString()
		{
			return "Conversion " + CurrentVersion;
		}
	
		#endregion Overrides
	}
}
