/*
 * Settings view model contract: device choice, async Start and Stop, and a single
 * StartAndStopCommand for the UI.
 */
using System;
using System.Threading.Tasks;
using ElsaNix.Library.Interface.ApplicationInfrostructure;
using System.Windows.Input;

namespace ElsaNix.Life.Core.ViewModels
{
    public interface ISettingsViewModel : IViewModel, IDisposable
    {
        void SelectDevice(DeviceViewModel device);
        ICommand StartAndStopCommand { get; }
        Task Start();
        Task Stop();
    }
}
