/*
 * Adds column IDs and pre-linearization iteration rows to a wizard state for its table.
 */
using System.Collections.Generic;

namespace QUARORIO.CP.AutoCaliWizard
{
    public interface IPreAutoCaliState : IAutoCaliWizardState
    {
        List<string> ColumnIDs
        {
            get;
        }

        List<PreLinIterationRowData> PreLinIterationData
        {
            get;
        }
    }
}
