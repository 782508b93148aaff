/*
 * View model contract for choosing a scanned device and stopping the scan.
 */
using ElsaNix.Library.Interface.ApplicationInfrostructure;
using System;

namespace ElsaNix.Life.Core.ViewModels
{
    public interface IDeviceSelectorViewModel : IViewModel, IDisposable
    {
        void SelectDevice(DeviceViewModel device);

        void StopScan();
    }
}
