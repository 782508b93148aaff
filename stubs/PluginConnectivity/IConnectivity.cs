// Stands in for Xam.Plugin.Connectivity: what the app asks about the network.
namespace Plugin.Connectivity.Abstractions
{
    public interface IConnectivity
    {
        bool IsConnected { get; }
    }
}
