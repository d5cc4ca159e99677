/*
 * Builds the statistics the view shows from the activity-log database: a list of per-application
 * totals, a dictionary of per-network totals, connected time per category name, and seven days of
 * daily bandwidth. Update clears all four, seeds a zero time for every category name, and then
 * reads every record once, feeding each record into all four collections. Both GetTop methods sort
 * the shared application list in place and copy at most NumAppsDisplay entries, filtered by
 * category, into a new observable collection. The interface properties hand out these same
 * objects, so callers see Update clear and refill them.
 */
using KillerUX;
using System;
using System.Collections.Generic;
using System.Linq;
using System.ServiceProcess;

namespace KillerNetworkManager_Statistics
{
    // This class should be agnostic to WPF/WinForms
    public class KillerStatisticsAddIn_DataSourceHelper : IKillerStatisticsAddIn_DataSourceHelper
    {
        /// <summary>
        /// Positions matter here. GetCategoryID turns a name into a CategoryID by its index in this
        /// list, and UpdateAppData turns a CategoryID back into a dictionary key by indexing this
        /// list. The order must therefore match the numeric values of CategoryID.
        /// </summary>
        private List<string> CategoryIDStrs = new List<string> { "All", "Downloads", "Creator", "Default", "Games", "RealTime", "Streaming", "WebDownloads" };
        List<AppData> IKillerStatisticsAddIn_DataSourceHelper.AppDataList { get { return _AppDataList; } }
        private List<AppData> _AppDataList { get; set; } = new List<AppData>();
        BandwidthPast7Days IKillerStatisticsAddIn_DataSourceHelper.BandwidthPast7Days { get { return _BandwidthPast7Days; } }
        private BandwidthPast7Days _BandwidthPast7Days { get; set; } = new BandwidthPast7Days();
        Dictionary<string, AccessPoint> IKillerStatisticsAddIn_DataSourceHelper.AccessPointDict { get { return _AccessPointDict; } }
        private Dictionary<string, AccessPoint> _AccessPointDict { get; set; } = new Dictionary<string, AccessPoint>();
        Dictionary<string, TimeSpan> IKillerStatisticsAddIn_DataSourceHelper.CategoriesTimeSpanDict { get { return _CategoriesTimeSpanDict; } }
        private Dictionary<string, TimeSpan> _CategoriesTimeSpanDict { get; set; } = new Dictionary<string, TimeSpan>();

        /// <summary>
        /// Only SetConsent changes this value, from 5 to 50, and nothing lowers it again.
        /// </summary>
        public int NumAppsDisplay { get; private set; } = 5; 


        public KillerStatisticsAddIn_DataSourceHelper()
        {
        }

        public void SetConsent(DCAConsentRegistryValue ConsentVal)
        {
            if (ConsentVal == DCAConsentRegistryValue.CONSENT_YES)
            {
                NumAppsDisplay = 50;
            }
            // Consent affects only the display limit, but the data is rebuilt here for any consent
            // value.
            Update();
        }

        public void Update()
        {
            Clear();
            CategoryIDStrs.ForEach(catStr =>
            {
                // Every key must exist before UpdateAppData runs, since it indexes the dictionary
                // directly. Clear runs first because Add throws on a key that is already present.
                _CategoriesTimeSpanDict.Add(catStr, new TimeSpan(0, 0, 0, 0));
            });
            UpdateAppData();
        }

        public void Clear()
        {
            _AppDataList.Clear();
            _BandwidthPast7Days.Clear();
            _AccessPointDict.Clear();
            _CategoriesTimeSpanDict.Clear();
        }

        public System.Collections.ObjectModel.ObservableCollection<AppData> GetTopBandwidthByCategoryID(CategoryID CatID)
        {
            System.Collections.ObjectModel.ObservableCollection<AppData> returnList = new System.Collections.ObjectModel.ObservableCollection<AppData>();
            // Sorting reorders the shared list itself, so the order seen through AppDataList
            // changes after each call.
            SortByBandwidth(_AppDataList);
            if (CatID == CategoryID.ALL)
            {
                foreach (AppData item in _AppDataList.Take(NumAppsDisplay))
                {
                    returnList.Add(item);
                }
            }
            else if (CatID == CategoryID.DOWNLOADS)
            {
                // The Downloads view also includes web-download applications.
                foreach (AppData item in _AppDataList.Where(x => (x.CategoryID == CatID) || (x.CategoryID == CategoryID.WEBDOWNLOAD)).Take(NumAppsDisplay) )
                {
                    returnList.Add(item);
                }
            }
            else
            {
                foreach (AppData item in _AppDataList.Where(x => x.CategoryID == CatID).Take(NumAppsDisplay))
                {
                    returnList.Add(item);
                }
            }
            return returnList;
        }

        public System.Collections.ObjectModel.ObservableCollection<AppData> GetTopTimeByCategoryID(CategoryID CatID)
        {
            System.Collections.ObjectModel.ObservableCollection<AppData> returnList = new System.Collections.ObjectModel.ObservableCollection<AppData>();
            // Same selection as GetTopBandwidthByCategoryID, but ordered by total connected time.
            SortByTime(_AppDataList);
            if (CatID == CategoryID.ALL)
            {
                foreach (AppData item in _AppDataList.Take(NumAppsDisplay))
                {
                    returnList.Add(item);
                }
            }
            else if (CatID == CategoryID.DOWNLOADS)
            {
                foreach (AppData item in _AppDataList.Where(x => (x.CategoryID == CatID) || (x.CategoryID == CategoryID.WEBDOWNLOAD)).Take(NumAppsDisplay))
                {
                    returnList.Add(item);
                }
            }
            else
            {
                foreach (AppData item in _AppDataList.Where(x => x.CategoryID == CatID).Take(NumAppsDisplay))
                {
                    returnList.Add(item);
                }
            }
            return returnList;
        }

        private void SortByTime(List<AppData> AppList)
        {
            // Comparing y to x gives descending order, largest first.
            AppList.Sort((x, y) => y.TimeSpanTotal.TotalSeconds.CompareTo(x.TimeSpanTotal.TotalSeconds));
        }

        private void SortByBandwidth(List<AppData> AppList)
        {
            AppList.Sort((x, y) => y.BandwidthTotalBits.CompareTo(x.BandwidthTotalBits));
        }

        private int UpdateAppData()
        {
            // Returns -1 without reading when the database has not been opened. It also returns -1
            // on any exception, and records processed before the failure stay in the collections.
            if (AnalyticsHelper.analytics == null)
            {
                return -1;
            }

            try
            {
                List<AnalyticsDataAccess.IAppDomainStatistics> statsListFirehoseDomains = AnalyticsHelper.analytics.GetAppDomainStatistics(false);
                foreach (AnalyticsDataAccess.IAppDomainStatistics item in statsListFirehoseDomains)
                {
                    NetworkInterface_ConnectionType connType = AccessPoint.GetNetworkConnectionType(item.NetworkInterfaceType);
                    // A Wi-Fi record without a positive score is treated as UNKNOWN, so it adds to
                    // the daily totals but not to the Wi-Fi split.
                    if(item.Score <= 0 && connType == NetworkInterface_ConnectionType.WIFI)
                    {
                        connType = NetworkInterface_ConnectionType.UNKNOWN;
                    }
                    CategoryID categoryID = GetCategoryID(item.Category);
                    AddAppConnection(item.Name, item.Description, categoryID, item.Duration, item.BandwidthUp, item.BandwidthDown);
                    // Networks receive upload plus download as one traffic figure.
                    AddAccessPoint(item.NetworkName, item.Duration, (item.BandwidthDown + item.BandwidthUp), item.Score, connType);
                    TimeSpan tempDur = _CategoriesTimeSpanDict[CategoryIDStrs[(int)categoryID]];
                    // Duration is in seconds; the category's time is keyed by its name from
                    // CategoryIDStrs.
                    _CategoriesTimeSpanDict[CategoryIDStrs[(int)categoryID]] = tempDur.Add(new TimeSpan(0, 0, item.Duration));
                    _BandwidthPast7Days.Add(connType, item.BandwidthUp, item.BandwidthDown, item.TimeStart, item.TimeEnd);
                }
            }
            catch 
            {
                return -1;
            }
            return 0;
        }

        private void AddAccessPoint(string NetworkNameStr, int Duration, long Traffic, int WifiScore, NetworkInterface_ConnectionType ConnType)
        {
            if(String.IsNullOrWhiteSpace(NetworkNameStr))
            {
                // Records with a blank network name are pooled under one entry.
                NetworkNameStr = "Other";
            }
            if (!_AccessPointDict.ContainsKey(NetworkNameStr))
            {
                _AccessPointDict[NetworkNameStr] = new AccessPoint(NetworkNameStr, Duration, Traffic, WifiScore, ConnType);
            }
            else
            {
                _AccessPointDict[NetworkNameStr].Add(Duration, Traffic, WifiScore, ConnType);
            }
        }

        private void AddAppConnection(string AppName, string Desc, CategoryID Category, int Duration, long BandwidthUp, long BandwidthDown)
        {
            AppData appDataEntry = null;
            // Applications are matched by name alone. A later record's description and category
            // are ignored, and the first ones stay.
            appDataEntry = _AppDataList.FirstOrDefault(x => x.Name == AppName);
            if (appDataEntry == null)
            {
                appDataEntry = new AppData(AppName, Desc, Category, Duration, BandwidthUp, BandwidthDown);
                _AppDataList.Add(appDataEntry);
            }
            else
            {
                appDataEntry.AddConnection(AppName, Duration, BandwidthUp, BandwidthDown);
            }
        }

        private CategoryID GetCategoryID(string CategoryStr)
        {
            CategoryID categoryFinal = CategoryID.DEFAULT;
            // The match is exact and case-sensitive, and any name not in the list becomes DEFAULT.
            if (CategoryIDStrs.Contains(CategoryStr))
            {
                categoryFinal = (CategoryID)CategoryIDStrs.IndexOf(CategoryStr);
            }

            return categoryFinal;
        }

        private long BitsToMegaBytes(long Bits)
        {
            // Eight million bits make one decimal megabyte, and integer division drops the rest,
            // so 12,000,000 bits give 1.
            return Bits / 8000000;
        }
    }
}
