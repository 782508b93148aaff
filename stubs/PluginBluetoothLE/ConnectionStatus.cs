// Stands in for Plugin.BluetoothLE: the connection state of a device.
namespace Plugin.BluetoothLE
{
    public enum ConnectionStatus
    {
        Disconnected,
        Disconnecting,
        Connected,
        Connecting
    }
}
