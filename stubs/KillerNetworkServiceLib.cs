// Stand-in for the host's network service type library (KillerNetworkServiceLib), which can't be
// had here: the interface type flags that the add-in reads.
using System;

namespace KillerNetworkServiceLib
{
    [Flags]
    public enum NetworkInterfaceType_Type
    {
        NETWORKINTERFACETYPE_TYPE_UNKNOWN = 0,
        NETWORKINTERFACETYPE_TYPE_WIRED = 1,
        NETWORKINTERFACETYPE_TYPE_WIRELESS = 2
    }
}
