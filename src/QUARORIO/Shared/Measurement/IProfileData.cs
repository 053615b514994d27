/*
 * Profile data shared by IProfile and IMeasureStep.Profile: a measure state, table columns, a
 * table source and a read-only ProfileType.
 */
using System;
using QUARORIO.BasicTypes.Definitions;
using QUARORIO.ColorDomain;
using ValleTro.Controls.Table.Elements;

namespace QUARORIO.Shared.Measurement
{
    [CLSCompliant(false)]
    public interface IProfileData
    {
        IMeasureState MeasureState { get; set; }

        GroupCollection TableColumns { get; set; }

        ITableSource TableSource { get; set; }
        
        ProfileType Type { get; }
    }
}
