using System;

namespace QUARORIO.CP.Wizard.UpdateCenter
{
    public interface ISourcePage
    {
        /// <summary>
        /// fire to event the visibilitz of destinationPage
        /// </summary>
        event EventHandler<SourceChangedEventArgs> SourceChanged;

        /// <summary>
        /// fire to event the visibilitz of destinationPage
        /// </summary>
        event EventHandler<CheckedChangedEventArgs> AutoInstallChanged;

        /// <summary>
        /// the user control must get the values form the registry
        /// before we started to show him
        /// </summary>
        void Init();

        /// <summary>
        /// gets the path for searching the file
        /// </summary>
        string SearchPath { get; set; }
    }
}
