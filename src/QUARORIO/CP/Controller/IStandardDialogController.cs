/*
 * Declares the controller behind the standard dialog, combining the dialog, Mcp standard, import
 * and cali set control contracts. It holds the profile type and the Mx, Icc and Mxn property sets
 * with their profile paths. It saves the standard, checks duplicates and workflow use, and builds
 * proof control standards, including one averaged from selected measured strips.
 */
using QUARORIO.CP.CaliContainers;
using QUARORIO.CP.CaliContainers.Interfaces;
using QUARORIO.CP.Dialogs.Interfaces;
using QUARORIO.CP.Standard;
using QUARORIO.CPTypes.ColorProcessing;
using QUARORIO.CPTypes.Interfaces.GamutViewer;
using QUARORIO.CPTypes.Types;
using System;
using System.Collections.Generic;

namespace QUARORIO.CP.Controller
{
    public interface IStandardDialogController : IDialogController, IOCStandardDialogController, IImportStandardDialogController, ICaliSetCtrlController
    {
        ProfileType TypeOfProfile { get; }
        /// <summary>
        /// TypeOfProfile is get-only, so this method is the only way given here to change the
        /// profile type.
        /// </summary>
        void SetProfileType(ProfileType profileType);
        void ChecksumUpdate();

        string DefaultIccProfilePath { get; }
        string DefaultProofProfilePath { get; }

        string GetPath();

        bool HasStandardDuplicate();

        void SaveStandard();

        string StandardDetailVersion { get; set; }
        string IccInputProfile { get; set; }
        string IccOutputProfile { get; set; }

        MxProperties MxProperties { get; }
        IccProperties IccProperties { get; }
        MxnProperties MxnProperties { get; }
        bool IsDotproofAvailable { get; }
        bool IsDotProogXGAvailable { get; }

        /// <summary>
        /// C# requires the out list to be assigned on every normal return, so callers receive a
        /// value even when the result is false, though it may be null.
        /// </summary>
        bool TryGetWorkflowNamesUsedByStandard(out List<string> names);

        string MxContoneProfile { get; set; }
        string MxDotProofProfile { get; set; }
        string IccCharacterizationProfile { get; set; }
        string MxnContoneProfile { get; set; }
        string MxnDotProofProfile { get; set; }
        string MxnIccCharacterizationProfile { get; set; }

        string ProofControlStandardTemplate { get; }
        string CreateProofControlStandard(string inputProfile, bool isDotProof);

        string GetStandardXmlFileName(string inputProfileName);

        IStandardControllerAccess Standard { get; }
        IStandardDetailControllerAccess StandardDetail { get; }

        void ReplaceNameOrInit(string name);

        void ChangeName(string name);

        IGamutViewerSettings GamutViewerSettings { get; }

        void UpdateProperties();
        void SetProofControlStandardTemplate(System.Guid stripId);
        bool IsExistingDuplicateStandardNameAndDetailVersionCheck();
        bool IsPCIStandardEditable(string proofStandardFilePath);
        /// <summary>
        /// errorMessage is passed by ref, so a message can come back alongside the returned
        /// wrapper. The ProofControlStandardTemplate argument is separate from the property of the
        /// same name.
        /// </summary>
        StandardProofControlWrapper SetStandardAndCalculateAverageOfTargetValuesForPatches(List<Dialogs.MeasuredStripsGUIContainer> selectedMeasuredStrips, string ProofControlStandardTemplate, string outputFileName, ref string errorMessage);

        bool CheckMeasurementData(List<Dialogs.MeasuredStripsGUIContainer> selectedMeasuredStrips, StandardProofControlWrapper standard);

        event EventHandler<EventArgs> ParamsChanged;
        IMeasuredStrips MeasuredStrips { get; }
    }

    /// <summary>
    /// Access to the standard held by the dialog: read-only and null flags, name, description and
    /// default control strip. It also edits the proof control standard list by adding, removing,
    /// reprioritising and replacing templates.
    /// </summary>
    public interface IStandardControllerAccess
    {
        bool IsReadOnly { get; }
        bool IsStandardNull { get; }
        string Name { get; }
        String Description { get; set; }
        String DefaultControlStrip { get; set; }

        bool CheckMxnFilter(StandardProofControlFilter profileFilter);
        List<StandardProofControl> GetStandardProofControls();
        List<StandardProofControl> GetFixedStandardProofControls();

        /// <summary>
        /// As with any out parameter, isOCStandard is assigned on every normal return.
        /// </summary>
        bool TryGetIsOCStandard(out bool isOCStandard);

        void RemoveProofControlStandard(Guid id);
        bool SetProofControlStandardPriority(Guid id, int priority);
        bool SetNewProofControlTemplate(Guid id, string newProofStandardFilePath);
        StandardProofControl AddEmptyProofControlStandard();
        StandardProofControl AddGeneratedPCstandardToList(string standardFilePath);
        void UpdatedProofControlStdList(StandardProofControlFilter filter, StandardProofControlBacking backing, string proofStandardFilePath);
    }

    /// <summary>
    /// Access to the standard detail: OpenColor V1 and read-only flags, an Mx check, and whether
    /// Mxc cali sets exist.
    /// </summary>
    public interface IStandardDetailControllerAccess
    {
        bool IsOpenColorStandardV1 { get; }
        bool IsReadOnly { get; }

        void CheckExistingMx();
        bool HasMxcCaliSets();
    }

}
