/*
 * Accumulates per-application totals of connected time and of combined upload and download bits,
 * keeping the name, description and category given when the entry was created. The constructor
 * starts from zero and records the first connection through AddConnection, which each later record
 * for the same application also calls.
 */
using KillerUX;
using System;


namespace KillerNetworkManager_Statistics
{
    public class AppData
    {
        public string Name { get; set; }
        public string Description { get; set; }
        public CategoryID CategoryID { get; set; }
        public TimeSpan TimeSpanTotal { get; set; }
        public long BandwidthTotalBits { get; set; }
        public long BandwidthTotalMB
        {
            get
            {
                // The helper's result is cast to long, which drops any fraction.
                return (long)Utils.BitsPerSecondToMegaBitsPerSecond(BandwidthTotalBits);
            }
        }
        public int HoursTotal
        {
            get
            {
                // The cast truncates toward zero, so 150 minutes reports 2 hours.
                return (int)TimeSpanTotal.TotalHours;
            }
        }

        public AppData(string Name, string Desc, CategoryID CatID, int Duration, long BandwidthUp, long BandwidthDown)
        {
            this.Name = Name;
            this.Description = Desc;
            this.TimeSpanTotal = new TimeSpan(0, 0, 0);
            this.BandwidthTotalBits = 0;
            this.CategoryID = CatID;
            AddConnection(Name, Duration, BandwidthUp, BandwidthDown);
        }

        public void AddConnection(string AppName, int Duration, long BandwidthUp, long BandwidthDown)
        {
            BandwidthTotalBits += BandwidthUp + BandwidthDown;
            // Duration is taken as seconds and added to the running total.
            TimeSpanTotal = TimeSpanTotal.Add(new TimeSpan(0, 0, Duration));
        }

        public string GetString()
        {
            return "Name <" + Name + "> Description <" + Description + "> CategoryID <" + CategoryID + "> TotalHours <" + TimeSpanTotal.TotalHours + "> TotalBandwidthBits <" + BandwidthTotalBits + ">";
        }
    }
}
