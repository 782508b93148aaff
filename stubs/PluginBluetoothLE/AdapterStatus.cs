// Stands in for Plugin.BluetoothLE: the state of a Bluetooth adapter.
namespace Plugin.BluetoothLE
{
    public enum AdapterStatus
    {
        Unknown,
        Unsupported,
        Unauthorized,
        PoweredOff,
        PoweredOn
    }
}
