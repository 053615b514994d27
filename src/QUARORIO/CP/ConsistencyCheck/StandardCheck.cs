/*
 * Checks every detail of every standard through the standard activation, then checks each
 * standard's proof control. CalculateConsistency turns a result into items through ConvertResult
 * and picks each item's target: the file for missing dependents or types, a surfaced item for
 * QUARORIO entities, and the database otherwise. Each proof-control nested result that yields
 * items counts as its own inconsistency. An exception in either check is logged and reported as an
 * error item, but it counts as an inconsistency only for a detail.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using BasicTools.Logging;
using QUARORIO.CP.Standard;
using QUARORIO.CPTypes.QuarorioResult;
using QUARORIO.CPTypes.System;

namespace QUARORIO.CP.ConsistencyCheck
{
	public class StandardCheck : ConsistencyCheckBase, IConsistencyCheck
	{
		public StandardCheck(IConsistencyCheckEnvironment environment)
			: base(environment)
		{
		}

		protected override void DoCheck()
		{
			var activation = Environment.EntityUpdate.StandardActivation;

			foreach (Standard.Standard standard in Environment.StdPool.GetStandards(Guid.Empty))
			{
				foreach (StandardDetail detail in standard.GetDetails())
				{
					int numberOfFailed = 0;

					ItemCount++;
					OnProgressChangedWithItemCount();

					try
					{
						var res = activation.CheckStandardDetail(detail);

						// Details made by the QUARORIO creator are routed to surfaced items rather
						// than the database.
						bool detailIsForQuarorioItem = detail.Creator == Standard.Standard.QUARORIOCreatorID;

						// numberOfFailed rises once per item that ConvertResult yields, so a
						// result that converts to no items leaves the detail consistent.
						CalculateConsistency(detail.ID, detail, detailIsForQuarorioItem, res, ref numberOfFailed);
					}
					catch (Exception ex)
					{
						Logging.LogException(ex);
						var errors = new List<string>();
						errors.Add(ex.Message);

						var detailItem = new ErrorConsistencyInfoItem(detail.ID, detail, ex.Message, errors);
						AddItem(detailItem);
						numberOfFailed++;
					}


					if (numberOfFailed > 0)
					{
						Inconsistencies++;
						OnInconsistentChanged();
					}

					if (IsTerminated)
					{
						break;
					}
				}

				// A termination inside the detail loop also skips this standard's proof-control
				// check.
				if (IsTerminated)
				{
					break;
				}

				try
				{
					IQuarorioResult proofCtrlResult = activation.CheckProofControl(standard);
					// A standard counts as QUARORIO if any of its details was made by that
					// creator.
					var isQuarorioStandard = standard.GetDetails().ToList().Any(x => x.Creator == Standard.Standard.QUARORIOCreatorID);

					QuarorioResultFactory.GetCustomError(standard.ToString());

					// Each nested result is judged on its own, so one standard can add several
					// inconsistencies here.
					foreach (IQuarorioResult cbResult in proofCtrlResult.NestedResults)
					{
						int numberOfFailed = 0;

						CalculateConsistency(standard.ID, standard, isQuarorioStandard, cbResult, ref numberOfFailed);

						if (numberOfFailed > 0)
						{
							Inconsistencies++;
							OnInconsistentChanged();
						}

						if (IsTerminated)
						{
							break;
						}
					}
				}
				catch (Exception ex)
				{
					Logging.LogException(ex);
					var errors = new List<string>();
					errors.Add(ex.Message);

					var item = new ErrorConsistencyInfoItem(standard.ID, standard, ex.Message, errors);
					AddItem(item);
				}
			}
		}

		private void CalculateConsistency(Guid entityID, object tag, bool isQuarorio, IQuarorioResult result, ref int numberOfFailed)
		{
			var itemList = ConvertResult(entityID, tag, result);

			foreach (ConsistencyInfoItem detailItem in itemList)
			{
				detailItem.TargetType = ItemTargetType.File;

				// A missing dependent or type always points at the file, even for QUARORIO items.
				if (result.ResultType == QuarorioResultType.DependentNotFound || result.ResultType == QuarorioResultType.TypeNotFound)
				{
					detailItem.TargetType = ItemTargetType.File;
				}
				else if (isQuarorio)
				{
					detailItem.TargetType = ItemTargetType.QuarorioSurfacedItem;
					// For an invalid-file result, the item also carries the file name, so the
					// surfaced item points at that file.
					if (result.Result is QUARORIO.Tools.QuarorioResult.InvalidFileResultArg)
					{
						detailItem.RelatedFile = (result.Result as QUARORIO.Tools.QuarorioResult.InvalidFileResultArg).Filename;
					}
				}
				else
				{
					detailItem.TargetType = ItemTargetType.Database;
				}

				AddItem(detailItem);

				numberOfFailed++;

			}
		}

		/// <summary>
		/// Only details are counted, so proof-control results are not part of the total.
		/// </summary>
		internal override int GetNumberOfItems()
		{
			int count = 0;

			foreach (Standard.Standard standard in Environment.StdPool.GetStandards(Guid.Empty))
			{
				StandardDetail[] details = standard.GetDetails();
				count += details.Length;
			}

			return count;
		}
	}
}
