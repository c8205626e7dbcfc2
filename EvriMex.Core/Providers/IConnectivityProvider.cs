/*
 * Reports which network paths are reachable; MainViewModel exposes IsNetworkReachable.
 */
namespace EvriMex.Core.Providers
{
    public interface IConnectivityProvider
    {
        bool IsNetworkReachable { get; }

        bool IsDataReachable { get; }

        bool IsWifiReachable { get; }
    }
}
