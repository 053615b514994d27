/*
 * Fetches the calibration containers and runs three checks through the calibration activation
 * service: the container itself, its file references, and each of its details. Each message in a
 * check result becomes an info item. An exception thrown by a check is logged and recorded as an
 * error item, and the loop moves on. A container adds one inconsistency if any of its checks
 * produced at least one item. Progress advances once per detail, which matches GetNumberOfItems
 * summing detail counts over the same container query. The loops stop after the current detail or
 * container once IsTerminated is set.
 */
using CPTools.Controller.Consistency;
using QUARORIO.CP.CaliContainers;
using QUARORIO.CPTypes.QuarorioResult;
using QUARORIO.CPTypes.System;
using QUARORIO.Localized.Resources.Properties;
using System;
using System.Collections.Generic;

namespace QUARORIO.CP.ConsistencyCheck
{
    /// <summary>
    /// Validates calibration stetps and imported calibration sets
    /// </summary>
    /// 
    public class CalibrationSetCheck : ConsistencyCheckBase, IConsistencyCheck
    {
        #region constructors

        public CalibrationSetCheck(IConsistencyCheckEnvironment environment)
            : base(environment)
        { }

        #endregion

        #region methods

        protected override void DoCheck()
         {
             // Keep these arguments in step with the query in GetNumberOfItems, so the progress
             // total matches the details walked here.
             var caliContainers = Environment.CaliContainers.GetCaliContainers(Guid.Empty, Guid.Empty, string.Empty, string.Empty);
             ICalibrationActivation calibrationActivation = Environment.EntityUpdate.CalibrationActivation;

             foreach (var currentCaliContainer in caliContainers)
             {
                 // Counts the items added for this container across all its checks. Only whether
                 // it ends above zero is used.
                 int typeOfItem = 0;
                 try
                 {
                     IQuarorioResult result = calibrationActivation.CheckCaliContainer(currentCaliContainer);
                     CalculateConsistency(currentCaliContainer.ID, currentCaliContainer, currentCaliContainer.IsQUARORIOCaliContainer, result, ref typeOfItem);
                     // Shares the try block with the container check, so an exception from
                     // CheckCaliContainer skips the file-reference check for this container.
                     result = calibrationActivation.CheckFileReferences(currentCaliContainer);
                     CalculateConsistency(currentCaliContainer.ID, currentCaliContainer, currentCaliContainer.IsQUARORIOCaliContainer, result, ref typeOfItem);
                 }
                 catch (Exception ex)
                 {
                     global::BasicTools.Logging.Logging.LogException(ex);
                     var details = new List<string> { ex.Message };
                     var newItem = new ErrorConsistencyInfoItem(currentCaliContainer.ID, currentCaliContainer, ex.Message, details);
                     AddItem(newItem);
                     // Marks the container as inconsistent even though no result was converted.
                     ++typeOfItem;
                 }

                 // Details are still checked after a container-level exception, since that catch
                 // does not leave the loop.
                 foreach (var detail in currentCaliContainer.DetailList.Values)
                 {
                     // ItemCount rises before the detail is checked, so progress counts a detail
                     // as done when it starts.
                     ItemCount += 1;

                     OnProgressChangedWithItemCount();

                     try
                     {
                         IQuarorioResult result = calibrationActivation.CheckContainerDetails(detail);
                         // Detail results are reported against the container's ID and object. An
                         // exception below reports the detail's own ID and object instead.
                         CalculateConsistency(currentCaliContainer.ID, currentCaliContainer, currentCaliContainer.IsQUARORIOCaliContainer, result, ref typeOfItem);
                     }
                     catch (Exception ex)
                     {
                         global::BasicTools.Logging.Logging.LogException(ex);

                         var details = new List<string> { ex.Message };
                         var newItem = new ErrorConsistencyInfoItem(detail.ID, detail, ex.Message, details);
                         AddItem(newItem);
                         ++typeOfItem;
                     }

                     if (IsTerminated)
                         break;
                 }

                 // For example, two detail messages plus one thrown exception give typeOfItem 3,
                 // yet Inconsistencies rises by only 1 for the container.
                 if (typeOfItem > 0)
                 {
                     Inconsistencies++;
                     OnInconsistentChanged();
                 }

                 if (IsTerminated)
                     break;
             }
         }

        /// <summary>
        /// Adds one info item for each message in the result and raises numberOfFailed by that
        /// many. Warnings always go to Database; only errors of QUARORIO containers go to QUARORIO,
        /// with the file attached when the result names one.
        /// </summary>
        private void CalculateConsistency(Guid entityID, object tag, bool isQuarorio, IQuarorioResult result, ref int numberOfFailed)
        {
            foreach (var info in ConvertResult(entityID, tag, result))
            {
                // The type test is on the whole result, so every item converted from one result
                // gets the same target. Non-warnings of containers that are not QUARORIO
                // containers go to Global.
                if (result.ResultType == QuarorioResultType.UnspecWarning)
                    info.TargetType = ItemTargetType.Database;
                else if (isQuarorio)
                {
                    info.TargetType = ItemTargetType.QUARORIO;
                    // RelatedFile is filled only when the result payload is an
                    // InvalidFileResultArg.
                    if (result.Result is QUARORIO.Tools.QuarorioResult.InvalidFileResultArg)
                        info.RelatedFile = (result.Result as QUARORIO.Tools.QuarorioResult.InvalidFileResultArg).Filename;
                }
                else
                {
                    info.TargetType = ItemTargetType.Global;
                }

                AddItem(info);
                numberOfFailed++;
            }
        }

        /// <summary>
        /// Containers with no details add zero here and never advance progress in DoCheck.
        /// </summary>
        internal override int GetNumberOfItems()
        {
            int itemNumber = 0;
            var caliContainers = Environment.CaliContainers.GetCaliContainers(Guid.Empty, Guid.Empty, string.Empty, string.Empty);
            foreach (var currentCaliContainer in caliContainers)
            {
                itemNumber += currentCaliContainer.DetailList.Values.Count;
            }
            return itemNumber;
        }
        #endregion
    }
}
