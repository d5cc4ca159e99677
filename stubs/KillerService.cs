// Stand-in for the host's network service library (KillerService), which can't be had here:
// only the members that the add-in calls, and an empty service for the host to hand in.
using KillerNetworkServiceLib;

namespace KillerService
{
    public interface IKillerNetworkService
    {
    }

    public class KillerNetworkService : IKillerNetworkService
    {
    }

    public interface INetworkInterfaceType
    {
        NetworkInterfaceType_Type InterfaceType { get; }
        bool IsType(NetworkInterfaceType_Type type);
    }

    public static class ServiceUtils
    {
        // The raw value holds the flag bits of NetworkInterfaceType_Type.
        public static INetworkInterfaceType GetNetworkInterfaceTypeFromRaw(int raw)
        {
            return new NetworkInterfaceType((NetworkInterfaceType_Type)raw);
        }

        private class NetworkInterfaceType : INetworkInterfaceType
        {
            public NetworkInterfaceType_Type InterfaceType { get; private set; }

            public NetworkInterfaceType(NetworkInterfaceType_Type type)
            {
                InterfaceType = type;
            }

            public bool IsType(NetworkInterfaceType_Type type)
            {
                return (InterfaceType & type) != 0;
            }
        }
    }
}
