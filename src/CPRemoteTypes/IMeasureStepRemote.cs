using System;
using QUARORIO.BasicTypes.States;
using QUARORIO.Shared.Measurement;
using RemoteTools.RemoteEvents;
using ValleTro.Controls.Table.Elements;

namespace CPRemoteTypes
{
    /// <summary>
    /// A measuring step of a remote calibration session: prints the charts, takes the measured
    /// patches, computes the result and finishes the calibration; progress is published as
    /// remote events.
    /// </summary>
    public interface IMeasureStepRemote
    {
        ProfileType Profile { get; }

        PreLinType Prelin { get; }

        bool IsPrelinStep { get; }

        PreLinState PreLinStatus { get; }

        string PreLinResultProfileName { get; }

        string ChartGroup { get; }

        void Print(int idx, string[] labelText);

        void CancelPrint(int idx);

        void Cancel();

        IMeasureStepRemote CreateNextStep();

        void SetPatchMeasureResult(int[] chartStructure, string xml);

        IMeasureState CalculateError(out GroupCollection tableColumns, out ITableSource tableSource);

        void Finish(string outputProfile, ref LastMeasurementResults lastMeasurementResults);

        bool CheckPrinterSettings();

        void SavePrinterSettings();

        IRemoteEventGet<EventArgs> OnCreateMeasureStepStarted { get; }

        IRemoteEventGet<DoubleProgressRemoteEventArgs> OnCreateMeasureStepProgress { get; }

        IRemoteEventGet<EventArgs> OnCreateMeasureStepFinished { get; }

        IRemoteEventGet<PrintFinishRemoteEventArgs> OnPrinted { get; }

        IRemoteEventGet<PrintProgressRemoteEventArgs> OnPrinting { get; }
    }
}
