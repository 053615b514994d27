/*
 * Declares lookups of measured strips by strip ID. A GUIControlingElement for a strip can be built
 * in two ways: from a standard wrapper with a default strip name and ID, or from a strip ID, name
 * and output file name.
 */
using QUARORIO.CP.Dialogs;
using QUARORIO.CP.Standard;
using QUARORIO.CPTypes.Types;
using System.Collections.Generic;
using System;

namespace QUARORIO.CP.Controller
{
    public interface IMeasuredStrips
    {
        List<MeasuredStripsGUIContainer> GetMeasuredStripList(Guid selectedStripID);
        bool HasMeasuredStrips(Guid selectedStripID);
        GUIControlingElement GetStrip(StandardProofControlWrapper standard, string defaultStripName, Guid defaultStripID);
        GUIControlingElement GetStrip(Guid stripId, string stripName, string outputFileName);
    }
}
