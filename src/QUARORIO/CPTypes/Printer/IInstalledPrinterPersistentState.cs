/*
 * Stores a settable job counter for an installed printer and lets listeners subscribe to property
 * changes.
 */
using System.ComponentModel;

namespace QUARORIO.CPTypes.Printer
{
    public interface IInstalledPrinterPersistentState : INotifyPropertyChanged
    {
        int JobCounter { get; set; }
    }
}
