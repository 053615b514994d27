/*
 * Lets callers push a list of warning descriptions into the dialog and call ShowHideChardDataEntry
 * with a bool.
 */
using System.Collections.Generic;
using QUARORIO.Controls;

namespace QUARORIO.CP.Strips.StripsTD
{
    public interface IStripsDialogTD
    {
        void UpdateValidation(IList<IWarningDescription> iList);
        void ShowHideChardDataEntry(bool p);
    }
}
