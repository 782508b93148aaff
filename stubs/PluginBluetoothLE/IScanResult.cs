// Stands in for Plugin.BluetoothLE: a device heard while scanning.
namespace Plugin.BluetoothLE
{
    public interface IScanResult
    {
        IDevice Device { get; }
        int Rssi { get; }
    }
}
