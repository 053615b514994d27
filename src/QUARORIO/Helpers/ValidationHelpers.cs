/*
 * Checks whether a hotfolder rule depends on a spot set that at least one active printer in the
 * workflow cannot use, by matching the rule's spot-set names against each printer's activated spot
 * sets.
 */
using QUARORIO.CP.SpotColors;
using QUARORIO.CPTypes;
using QUARORIO.CPTypes.Classes;
using QUARORIO.CPTypes.System;
using QUARORIO.Types;
using System.Collections.Generic;
using System.Linq;

namespace QUARORIO.Helpers
{
    internal static class ValidationHelpers
    {
        /// <summary>
        /// Returns true as soon as one active spot set in any mapping detail lacks an activated
        /// match for some printer; inactive spot sets are ignored.
        /// </summary>
        public static bool IsRuleUsingUnavailableSpotSet(SmartHotfolderRuleEntity ruleToCheck, List<IWFPrinterProperties> activePrintersInWF, ISpotColorPool spotSetPool)
        {
            // If the printer list is empty, All is true, so nothing is flagged. Example: with two
            // printers and only one having an activated set whose ParentName equals the name, All
            // is false and the result is true.
            return ruleToCheck.RuleMappingDetails.Any(detailFromRule => detailFromRule.SpotSets.Any(spotSetFromDetail => spotSetFromDetail.Active && 
                                                                                           !activePrintersInWF.All(usedPrinter => 
                                                                                                                       spotSetPool.DetailsUseCaliContainer(usedPrinter.CalibrationSet.CaliContainerID)
                                                                                                                       .Any(printerSpotSet =>  printerSpotSet.ActivationStatus == ActivationStatus.Activated 
                                                                                                                            && printerSpotSet.ParentName.Equals(spotSetFromDetail.Name)))));
        }
    }
}
