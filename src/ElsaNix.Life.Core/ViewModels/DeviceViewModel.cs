/*
 * Holds display state for one scanned Bluetooth LE device as reactive properties, refreshed from
 * each scan result by Update, which also rebuilds the FullName label.
 */
using ElsaNix.Library.Common.Convertors;
using Plugin.BluetoothLE;
using Reactive.Bindings;
using System;
using Xamarin.Forms;

namespace ElsaNix.Life.Core.ViewModels
{
    public class DeviceViewModel
    {
        public ReactiveProperty<Guid> Uuid { get; set; } = new ReactiveProperty<Guid>();
        public ReactiveProperty<int> Rssi { get; set; } = new ReactiveProperty<int>();
        public ReactiveProperty<string> Name { get; set; } = new ReactiveProperty<string>();
        public ReactiveProperty<string> MacAddress { get; set; } = new ReactiveProperty<string>();
        public ReactiveProperty<string> FullName { get; set; } = new ReactiveProperty<string>();  

        /// <summary>
        /// The label is the name followed by the RSSI in parentheses; for example, name "HR" with
        /// RSSI -62 gives "HR (-62)". A non-empty MacAddress is appended in square brackets.
        /// </summary>
        private string GetFullName()
        {
            var name = $"{Name.Value} ({Rssi.Value})";
            if (!string.IsNullOrEmpty(MacAddress.Value))
                name += $" [{MacAddress.Value}]";
            return name;
        }

        public void Update(IScanResult scanResult)
        {
            Uuid.Value = scanResult.Device.Uuid;
            Name.Value = scanResult.Device.Name;
            Rssi.Value = scanResult.Rssi;
            // A MAC address is derived from the UUID only on Android; on other platforms
            // MacAddress is never set here, so the label has no bracket part.
            if (Device.RuntimePlatform == Device.Android)
                MacAddress.Value = MacGuidConverter.MacAddressToString(Uuid.Value);

            FullName.Value = GetFullName();
        }
    }

}
