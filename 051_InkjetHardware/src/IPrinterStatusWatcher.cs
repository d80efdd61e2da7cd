/*
 * Contract for a disposable watcher that, once started with an interval, raises events when the
 * printer list, a printer's status or a property changes, plus one when a refresh finishes.
 */
using System;
using System.Management;
namespace Inkjet.Hardware
{
    public interface IPrinterStatusWatcher : IDisposable
    {
        event EventHandler<PrinterListChangedEventArgs> PrinterListChanged;
        event EventHandler<PrinterStatusChangedEventArgs> PrinterStatusChanged;
        event EventHandler<PrinterPropertyChangedEventArgs> PrinterPropertyChanged;
        event EventHandler RefreshCompleted;
        bool IsRunning { get; }
        bool UpdatePrinterStatus { get; set;}
        void StartStatusWatcher(int interval);
        void StopStatusWatcher();
        void RefreshPrinterStatus();
    }
}
