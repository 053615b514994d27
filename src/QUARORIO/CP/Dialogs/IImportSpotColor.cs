/*
 * Exposes the input path to import spot colors from, together with the name of the spot color
 * selected there.
 */
using QUARORIO.CP.Controller;
using QUARORIO.Colors.SpotColors.Dialogs;
using QUARORIO.CPTypes.System;
using QUARORIO.CP.SpotColors;

namespace QUARORIO.CP.Dialogs
{
    public interface IImportSpotColor
    {
        string InputPath
        {
            get;
            set;
        }

        string SelectedSpotColor
        {
            get;
            set;
        }
    }
}
