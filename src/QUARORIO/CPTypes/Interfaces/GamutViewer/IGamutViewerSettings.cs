/*
 * Holds the gamut viewer program path and signals changes to it. It starts the program for one
 * file, several files or a job.
 */
using System;
using System.Collections.Generic;
namespace QUARORIO.CPTypes.Interfaces.GamutViewer
{
    public interface IGamutViewerSettings
    {
        string GamutViewerApplicationPath { get; set; }

        event EventHandler<EventArgs>? GamutViewerApplicationPathChanged;

        void Init();
        bool CheckGamutConnection();
        void StartGamutViewerApp(string fileToOpenInGamut, bool useDifferenceMode, bool showDeltaECloud);
        void StartGamutViewerApp(List<String> filesToOpenInGamut, bool useDifferenceMode);
        void StartGamutViewerApp(Caching.Interfaces.IJob job);
    }
}
