/*
 * Kind of network a logged row used; no matching bit gives UNKNOWN.
 */
namespace KillerNetworkManager_Statistics
{
    public enum NetworkInterface_ConnectionType
    {
        UNKNOWN,
        WIFI,
        ETHERNET
    }
}
