using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using QUARORIO.CPTypes.Classes;
using QUARORIO.CP.AutoCaliWizard.Interfaces;
using QUARORIO.CP.CaliContainers;
using QUARORIO.CP.ConsistencyCheck;
using QUARORIO.CP.Printer;
using QUARORIO.Shared.Measurement;
using QUARORIO.Printers;
using QUARORIO.CP.Dialogs;
using QUARORIO.Controls;
using QUARORIO.CP.JobImageDlg;
using QUARORIO.Dialogs.CaliWizard;

namespace QUARORIO.CP.AutoCaliWizard
{
	/// <summary>
	/// IAutoCaliProcess interface defines all the settings of an 
	/// AutoCaliWizard that are want that required to be exposed through
	/// out the state/step classes.
    /// All calibration process settings will be exposed in this interface so that
    /// other interfaces can inherit this interface if access to those objects is
    /// required.
	/// </summary>
	[ComVisible(false)]
	public interface IAutoCaliProcess : IAutoCaliWizardDisplayParams
	{
        /// <summary>
        /// Shared settings of a calibration run; each step is reached through its own property
        /// below.
        /// </summary>
        Guid PrinterID 
        { 
            get; 
        }

        PrinterBase Printer
        {
            get;
        }

        CaliContainer.Binding CaliContainerBinding
        {
            get;
        }

        IProfile StartProfile
        {
            get;
        }

        /// <summary>
        /// Limits per value key used to judge whether a calibration iteration is good enough.
        /// </summary>
        Dictionary<string, double> Thresholds
        {
            get;
        }

        /// <summary>
        /// Limits per value key used for the pre-linearization, kept apart from Thresholds.
        /// </summary>
        Dictionary<string, double> PreLinThresholds
        {
            get;
        }

        /// <summary>
        /// Upper bound on how many calibration iterations are run.
        /// </summary>
        int MaximumIterationCount
        {
            get;
        }

        IAutoCaliPreCheckStep PreCheckStep
        {
            get;
        }

        IAutoCaliPreLinearizationStep PreLinearizationStep
        {
            get;
        }

        IAutoCaliMaintenanceStep MaintenanceStep
        {
            get;
        }

        IAutoCaliPrintStep PrintStep
        {
            get;
        }

        IAutoCaliDryingStep DryingStep
        {
            get;
        }

        IAutoCaliEvaluationStep EvaluationStep
        {
            get;
        }

        IAutoCaliCalculationStep CalculationStep
        {
            get;
        }

        IAutoCaliFinalizationStep FinalizationStep
        {
            get;
        }
	} ;
}
