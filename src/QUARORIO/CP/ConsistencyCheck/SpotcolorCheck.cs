/*
 * Checks every detail of every spot color in the pool, walking the spots and then their details in
 * order. Each detail first has its calibration containers checked. If that passes, EsSml details
 * have their input file checked, Spot and Calibration details are reported as unsupported types,
 * and details of other types pass. One inconsistency is counted per failing detail, and
 * termination is checked after every detail and after every spot.
 */
using System;
using System.Collections.Generic;
using QUARORIO.CP.CaliContainers;
using QUARORIO.CP.SpotColors;
using QUARORIO.CPTypes.SpotColors;
using QUARORIO.Localized.Resources.Properties;

namespace QUARORIO.CP.ConsistencyCheck
{
	public class SpotcolorCheck : ConsistencyCheckBase, IConsistencyCheck
	{
		public SpotcolorCheck(IConsistencyCheckEnvironment environment)
			: base(environment)
		{
		}

		protected override void DoCheck()
		{
			// This is the same call that GetNumberOfItems makes, so while the pool is unchanged
			// the item total matches the details visited here.
			foreach (SpotColor spot in Environment.SpotColorPool.GetSpotColors(Guid.Empty))
			{
				foreach (SpotColorDetail detail in spot.GetDetails())
				{
					int numberOfFailed = 0;

					ItemCount++;
					OnProgressChangedWithItemCount();

					//spot database error
					var spotDBError = Environment.EntityUpdate.SpotActivation.CheckCaliContainers(detail);
					// A database error skips the file and type checks; it is counted below as an
					// inconsistency like the others.
					if (!spotDBError.Succeeded)
					{
						string errorDescription = spotDBError.UserMessage;
						var errors = new List<string>();
						errors.Add(errorDescription);
						
						var ti = new ErrorConsistencyInfoItem(detail.ID, detail, errorDescription, errors);	
							AddItem(ti);

						numberOfFailed++;
					}
					else
					{
						//input file does not exist
						if (detail.SpotSetType == SpotDbType.EsSml)
						{
							var fileResult = Environment.EntityUpdate.SpotActivation.CheckInputFile(detail);
							if (!fileResult.Succeeded)
							{
								string colorDescription = string.Empty;
								string profileDescription = string.Empty;
								// The container names only enrich the message; without a
								// container, both descriptions stay empty.
								CaliContainer caliContainer = Environment.CaliContainers.Get(detail.DefaultCaliContainerID);
								if (caliContainer != null)
								{
									Environment.GetNamesFromBinding(caliContainer.Bindings, ref colorDescription, ref profileDescription);
								}
								string errorDescription = string.Format(Resources.ConsistencyCheck_SpotFileNotFound, detail.InputPath, profileDescription, colorDescription);
								
								var errors = new List<string>();
								errors.Add(errorDescription);

								// The item's description is the activation's user message, while
								// its error list holds the formatted file-not-found text.
								var ti = new ConsistencyInfoItem(detail.ID, detail, fileResult.UserMessage, errors);
										
								// QUARORIO-owned details point at the missing file; others are
								// fixed in the database.
								if (detail.IsQUARORIO)
								{
									ti.TargetType = ItemTargetType.QuarorioSurfacedItem;
									ti.RelatedFile = detail.InputPath;
								}
								else
								{
									ti.TargetType = ItemTargetType.Database;
								}

								AddItem(ti);
								numberOfFailed++;
							}
							//spot type not supported
						}
						else if (detail.SpotSetType == SpotDbType.Spot 
								|| detail.SpotSetType == SpotDbType.Calibration)
						{
							
							List<string> errors = new List<string>();
							// The version is appended to the parent name after a space, and an
							// empty string fills the second format argument.
							errors.Add(string.Format(Resources.ErrorMsg_SpotColorTypeNotSupported, detail.ParentName + " " + detail.Version, String.Empty));
							
							ConsistencyInfoItem ti = new ConsistencyInfoItem(detail.ID, detail, errors[0], errors, ItemTargetType.Database);	
							AddItem(ti);
							numberOfFailed++;
						}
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

				if (IsTerminated)
				{
					break;
				}
			}
		}

		/// <summary>
		/// Counts the details across all spots, which matches the one ItemCount step per detail in
		/// DoCheck.
		/// </summary>
		internal override int GetNumberOfItems()
		{
			int count = 0;

			foreach (SpotColor spot in Environment.SpotColorPool.GetSpotColors(Guid.Empty))
			{
				SpotColorDetail[] details = spot.GetDetails();
				count += details.Length;
			}

			return count;
		}
	}
}
