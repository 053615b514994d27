/*
 * Checks hotfolders and workflows for consistency. Each hotfolder, and each workflow attached to
 * it, goes through a validator from the workflow manager, and its error-rank messages become
 * database-targeted items. A second pass over all workflows flags any whose hotfolder no longer
 * exists, as a file-targeted item. ItemCount and progress advance once per hotfolder and once per
 * workflow reached through a hotfolder. Inconsistencies grows by one per failing hotfolder, per
 * failing workflow and per orphaned workflow, however many messages each one produced.
 */
using System;
using System.Collections.Generic;
using BasicTools.Logging;
using QUARORIO.CP.Validation.Interfaces;
using QUARORIO.CPTypes.QuarorioResult;
using QUARORIO.Types;
using QUARORIO.UIErrorUpdater;

namespace QUARORIO.CP.ConsistencyCheck
{
	public class HotfolderWorkflowCheck : ConsistencyCheckBase, IConsistencyCheck
	{
		public HotfolderWorkflowCheck(IConsistencyCheckEnvironment environment)
			: base(environment)
		{
		}

		protected override void DoCheck()
		{
			//Hotfolders			
			var hotfolders = Environment.HotfolderPool.GetAllHotfolders();

			// With no hotfolders the validation pass is skipped entirely, and only the
			// orphaned-workflow pass below runs.
			if (hotfolders.Length > 0)	//there are hotfolders
			{
				var  hotfolderValidatorFactory = Environment.WorkflowManager.CreateValidatorFactory();
				var workflowValidatorFactory = Environment.WorkflowManager.CreateValidatorFactory();
			

				foreach (IHotfolder h in hotfolders)
				{
					int numberOfHotfolderFailed = 0;

					ItemCount++;
					OnProgressChangedWithItemCount();

					// Starts as a success result, so a hotfolder without a validator reports
					// nothing; the workflow validations below assign to this same variable.
					IQuarorioResult sucess = QuarorioResultFactory.GetSuccess();

					//validation
					
					//validator
					IValidator<IWorkflowElement> hotfolderValidator = hotfolderValidatorFactory.GetValidator(h);

					if (hotfolderValidator != null)
					{
						IList<IValidatorResult<IWorkflowElement>> errorsList = new List<IValidatorResult<IWorkflowElement>>();

						// An exception from the validator is only logged, and the check carries on
						// with whatever sucess and errorsList hold after the call.
						try
						{
							sucess = hotfolderValidator.Validate(h, ref errorsList);
						}
						catch (Exception ex)
						{
							Logging.LogException(ex);
						}

						//errors occured			
						if (sucess.Succeeded && errorsList != null && errorsList.Count > 0)
						{
							foreach (var errorSource in errorsList)
							{
								//convert errors to user message								
								foreach (IError<IWorkflowElement> err in errorSource.errors)
								{
									// Only error-rank messages count, and each one becomes its own
									// item prefixed with the hotfolder name, in the form "Name:
									// Description".
									if (err.Rank == MsgRank.Error)
									{
										string errDescription = string.Format("{0}:  {1}", h.Name, err.Description);

										var errors = new List<string>();
										errors.Add(errDescription);
										
										ConsistencyInfoItem ti = new ConsistencyInfoItem(h.ID, h, errDescription, errors, ItemTargetType.Database);

										AddItem(ti);

										numberOfHotfolderFailed++;
									}
								}
							}
						}
					}

					foreach (IWorkflow wf in Environment.WorkflowPool.GetAllWorkflowsForHotfolder(h.ID))
					{
						int numberOfWorkflowFailed = 0;
						ItemCount++;
						OnProgressChangedWithItemCount();

						//validation						
						var workflowValidator = workflowValidatorFactory.GetValidator(wf);

						//workflow validator not exist -> not need a check
						if (workflowValidator != null)
						{
							IList<IValidatorResult<IWorkflowElement>> errorsList = new List<IValidatorResult<IWorkflowElement>>();

							try
							{
								//validate the workflow
								sucess = workflowValidator.Validate(wf, ref errorsList);
							}
							catch (Exception ex)
							{
								Logging.LogException(ex);
							}

							//errors occured			
							if (sucess.Succeeded && errorsList != null && errorsList.Count > 0)
							{
								foreach (var errorSource in errorsList)
								{
									//convert errors to user message								
									foreach (IError<IWorkflowElement> err in errorSource.errors)
									{
										// Unlike the hotfolder messages, workflow messages with an
										// empty description are skipped.
										if (err.Rank == MsgRank.Error && !string.IsNullOrEmpty(err.Description))
										{
											string errDescription = string.Format("{0}:  {1}", wf.Name, err.Description);
											var errors = new List<string>();
											errors.Add(errDescription);

											ConsistencyInfoItem ti = new ConsistencyInfoItem(wf.ID, wf, errDescription, errors) { TargetType = ItemTargetType.Database };
											AddItem(ti);

											numberOfWorkflowFailed++;
										}
									}
								}
							}
						}

						if (numberOfWorkflowFailed > 0)
						{
							/*even if there are more invalid input color spaces it must be 1 inconsistency 
							  because the user have to change in the workflow overview*/
							Inconsistencies++;
							OnInconsistentChanged();
						}
					}

					if (numberOfHotfolderFailed > 0)
					{
						Inconsistencies++;
						OnInconsistentChanged();
					}

					// Termination is checked only after a hotfolder and all its workflows are
					// done; the orphaned-workflow pass below runs without checking it.
					if (IsTerminated)
					{
						break;
					}
				}
			}

			//Workflows

			//loop the workflow
			foreach (IWorkflow workflow in Environment.WorkflowPool.GetAllWorkflows())
			{
				// A workflow whose hotfolder is gone counts as one inconsistency, targeted at the
				// file rather than the database.
				if (!Environment.HotfolderPool.CheckDoesHotfolderExist(workflow.Hotfolder))
				{
					string errDescription = string.Format("{0}:  {1}", "Hotfolder doesn't exist for Workflow", workflow.Name);
					var errors = new List<string>();
					errors.Add(errDescription);

					ConsistencyInfoItem additem = new ConsistencyInfoItem(workflow.ID, workflow, errDescription, errors) 
																							{ TargetType = ItemTargetType.File };
					AddItem(additem);
					Inconsistencies++;
					OnInconsistentChanged();
				}
			}
		}

		/// <summary>
		/// The total is every hotfolder plus every workflow, taken from the pools' lists.
		/// </summary>
		internal override int GetNumberOfItems()
		{
			return Environment.HotfolderPool.GetHotfoldersList().Count + Environment.WorkflowPool.GetWorkflowList().Count;
		}
	}
}
