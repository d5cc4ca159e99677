/*
 * Data side that the screen reads. It offers four read-only collections: apps, the past 7 days'
 * bandwidth, networks by key and time per category. It also records consent, refreshes through
 * Update, and gives the top apps of a category by bandwidth or by time.
 */
using KillerUX;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;

namespace KillerNetworkManager_Statistics
{
    public interface IKillerStatisticsAddIn_DataSourceHelper
    {
        List<AppData> AppDataList { get; }
        BandwidthPast7Days BandwidthPast7Days { get; }
        Dictionary<string, AccessPoint> AccessPointDict { get; }
        Dictionary<string, TimeSpan> CategoriesTimeSpanDict { get; }

        void SetConsent(DCAConsentRegistryValue ConsentVal);
        void Update();
        ObservableCollection<AppData> GetTopBandwidthByCategoryID(CategoryID CatID);
        ObservableCollection<AppData> GetTopTimeByCategoryID(CategoryID CatID);
    }
}
