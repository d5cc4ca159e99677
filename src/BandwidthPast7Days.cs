/*
 * Keeps seven daily slots of upload and download bits, where index 0 is today and index 6 is six
 * days ago, as a total plus separate Wi-Fi and Ethernet figures. Add places each connection record
 * in the slot for its day and splits records that cross midnight. Clear zeros the slots in place,
 * so the arrays stay the same objects.
 */
using System;

namespace KillerNetworkManager_Statistics
{
    public class BandwidthPast7Days
    {
        public long[] TotalUp { get; set; } = new long[7];
        public long[] TotalDown { get; set; } = new long[7];
        public long[] WifiUp { get; set; } = new long[7];
        public long[] WifiDown { get; set; } = new long[7];
        public long[] EthernetUp { get; set; } = new long[7];
        public long[] EthernetDown { get; set; } = new long[7];

        public BandwidthPast7Days()
        {
        }

        public void Clear()
        {
            for (int i = 0; i < 7; i++)
            {
                TotalUp[i] = 0;
                TotalDown[i] = 0;
                WifiUp[i] = 0;
                WifiDown[i] = 0;
                EthernetUp[i] = 0;
                EthernetDown[i] = 0;
            }
        }

        public void Add(NetworkInterface_ConnectionType ConnType, long BandwidthUp, long BandwidthDown, DateTime TimeStart, DateTime TimeEnd)
        {
            int StartIndex = -1;
            DateTime DTNow = DateTime.Today.ToUniversalTime();
            // This is the number of days from the start date to today: a start today gives 0, and
            // a start in the future gives a negative index that is skipped.
            StartIndex = DTNow.Subtract(TimeStart.Date.ToUniversalTime()).Days;
            // Bandwidth can span multiple dates so split them up to the array's daily entries for 1st 7 days
            if (TimeEnd.Date > TimeStart.Date && DateTime.Today.Date.Subtract(TimeEnd.Date).Days < 7)
            {
                // Current network connection spans multiple dates if this is true
                int TotalDays = TimeEnd.Date.Subtract(TimeStart.Date).Days + 1;

                // Each day gets an equal share by integer division, walking from the start slot
                // toward today. A 100-bit record running from 3 days ago to yesterday puts 33 bits
                // in each of slots 3, 2 and 1, and the remainder is lost.
                for (int i = 0; i < TotalDays; i++)
                {
                    if ((StartIndex - i < 7) && (StartIndex - i > -1))
                    {
                        AddBandwidthToConnType(ConnType, StartIndex - i, BandwidthUp / TotalDays, BandwidthDown / TotalDays);
                    }
                }
            }
            else
            {
                if ((StartIndex < 7) && (StartIndex > -1))
                {
                    AddBandwidthToConnType(ConnType, StartIndex, BandwidthUp, BandwidthDown);
                }
            }
        }

        private void AddBandwidthToConnType(NetworkInterface_ConnectionType ConnType, int Index, long BandwidthUp, long BandwidthDown)
        {
            // Add to totals
            TotalDown[Index] += BandwidthDown;
            // Totals take every connection type, including UNKNOWN; only Wi-Fi and Ethernet are
            // also split out below.
            TotalUp[Index] += BandwidthUp;

            // Add to connection type
            if (ConnType == NetworkInterface_ConnectionType.WIFI)
            {
                WifiDown[Index] += BandwidthDown;
                WifiUp[Index] += BandwidthUp;
            }
            else if (ConnType == NetworkInterface_ConnectionType.ETHERNET)
            {
                EthernetDown[Index] += BandwidthDown;
                EthernetUp[Index] += BandwidthUp;
            }
        }
    }
}
