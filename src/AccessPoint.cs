/*
 * Accumulates usage totals for one network name: connected time, number of connections, bits
 * transferred, and a running Wi-Fi score sum from which an average is derived. The constructor
 * starts every counter at zero and records the first connection through Add, so an instance always
 * holds at least one connection. Each later record for the same network goes through Add. The
 * static GetNetworkConnectionType turns a raw interface-type number from the service into the
 * Wi-Fi, Ethernet or unknown value that Add and the daily bandwidth arrays use.
 */
using System;

namespace KillerNetworkManager_Statistics
{
    public class AccessPoint
    {
        public string NetworkName { get; set; }
        public TimeSpan TimeSpanTotal { get; set; }
        public int HoursTotal
        {
            get
            {
                // The cast truncates, so 90 minutes of connected time reports 1 hour.
                return (int)TimeSpanTotal.TotalHours;
            }
        }
        public int ConnectionsTotal { get; set; }
        public int ConnectionsWifi { get; set; }
        public long BandwidthTotalBits { get; set; }
        public long BandwidthTotalMB
        {
            get
            {
                return KillerStatisticsAddIn_UX.BitsToMegaBits(BandwidthTotalBits);
            }
        }
        public double BandwidthTotalGB
        {
            get
            {
                // Keeps one decimal by truncating: 12345 MB gives 12.345, times 10 is 123.45,
                // truncated to 123, divided by 10 gives 12.3.
                return Math.Truncate(BandwidthTotalMB / 1000.0 * 10) / 10.0;
            }
        }
        public int AvgWifiScore
        {
            get
            {
                // Only Wi-Fi connections with a positive score enter the divisor, and integer
                // division drops the fraction: a score sum of 250 over 3 connections gives 83.
                if (ConnectionsWifi > 0)
                {
                    return (int)(WifiScoreRunning / ConnectionsWifi);
                }
                else
                {
                    return 0;
                }
            }
        }
        public long WifiScoreRunning { get; set; }
        public NetworkInterface_ConnectionType NetworkConnectionType { get; set; }

        public AccessPoint(string NetworkNameStr, int Duration, long Band, int WifiScore, NetworkInterface_ConnectionType ConnType)
        {
            NetworkName = NetworkNameStr;
            TimeSpanTotal = new TimeSpan(0, 0, 0);
            ConnectionsTotal = 0;
            ConnectionsWifi = 0;
            Add(Duration, Band, WifiScore, ConnType);
        }

        public void Add(int Dur, long Band, int WifiScore, NetworkInterface_ConnectionType ConnType)
        {
            if (ConnType == NetworkInterface_ConnectionType.WIFI && WifiScore > 0)
            {
                ConnectionsWifi++;
                WifiScoreRunning += WifiScore;
            }
            // Dur is taken as a number of seconds.
            TimeSpanTotal = TimeSpanTotal.Add(new TimeSpan(0, 0, Dur));
            BandwidthTotalBits += Band;
            ConnectionsTotal++;
        }

        public static NetworkInterface_ConnectionType GetNetworkConnectionType(int iNetworkInterfaceType)
        {
            KillerService.INetworkInterfaceType NetInterfaceType = KillerService.ServiceUtils.GetNetworkInterfaceTypeFromRaw(iNetworkInterfaceType);
            NetworkInterface_ConnectionType connTypeFinal = NetworkInterface_ConnectionType.UNKNOWN;
            if (NetInterfaceType.InterfaceType != KillerNetworkServiceLib.NetworkInterfaceType_Type.NETWORKINTERFACETYPE_TYPE_UNKNOWN)
            {
                // Wireless is tested before wired, so a type that reports both becomes WIFI; a
                // known type that is neither stays UNKNOWN.
                if (NetInterfaceType.IsType(KillerNetworkServiceLib.NetworkInterfaceType_Type.NETWORKINTERFACETYPE_TYPE_WIRELESS))
                {
                    connTypeFinal = NetworkInterface_ConnectionType.WIFI;
                }
                else if (NetInterfaceType.IsType(KillerNetworkServiceLib.NetworkInterfaceType_Type.NETWORKINTERFACETYPE_TYPE_WIRED))
                {
                    connTypeFinal = NetworkInterface_ConnectionType.ETHERNET;
                }
            }
            return connTypeFinal;
        }

        public string GetString()
        {
            return "NetworkName <" + NetworkName + "> | Connections <" + ConnectionsTotal + "> |ConnectionsWifi <" + ConnectionsWifi + "> |Hours <" + TimeSpanTotal.TotalHours + "> | Bandwidth <" + BandwidthTotalBits + "> | AvgWifiScore <" + AvgWifiScore + "> | >";
        }
    }
}
