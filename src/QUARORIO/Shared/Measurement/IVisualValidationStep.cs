/*
 * Prints a visual validation chart, optionally simulated, can cancel that print, and exposes an
 * Image bitmap. Its printing events use the same argument types as IMeasureStep's.
 */
using System;
using System.Drawing;

using QUARORIO.Shared.Measurement.Events;

namespace QUARORIO.Shared.Measurement
{
    public interface IVisualValidationStep
    {
        void Print(Boolean simulatePrinting);

        void CancelPrint();
        
        event EventHandler<MeasureStepPrintingEventArgs> OnPrinting;
        
        event EventHandler<MeasureStepPrintedEventArgs> OnPrinted;

        Bitmap Image { get; }
    }
}
