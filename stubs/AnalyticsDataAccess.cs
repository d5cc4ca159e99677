// Stand-in for the host's activity log library (AnalyticsDataAccess), which can't be had here:
// it opens the SQLite log (schema in ActivityLog.sql) and reads its rows.
using System;
using System.Collections.Generic;
using System.Globalization;
using Microsoft.Data.Sqlite;

namespace AnalyticsDataAccess
{
    public interface IAppDomainStatistics
    {
        string Name { get; }
        string Description { get; }
        string Category { get; }
        int Duration { get; }
        long BandwidthUp { get; }
        long BandwidthDown { get; }
        string NetworkName { get; }
        int Score { get; }
        int NetworkInterfaceType { get; }
        DateTime TimeStart { get; }
        DateTime TimeEnd { get; }
    }

    public interface IAnalyticsDataAccess : IDisposable
    {
        List<IAppDomainStatistics> GetAppDomainStatistics(bool flag);
    }

    public class AnalyticsDataAccess : IAnalyticsDataAccess
    {
        private SqliteConnection _connection;

        public AnalyticsDataAccess(string dbFile)
        {
            _connection = new SqliteConnection(new SqliteConnectionStringBuilder { DataSource = dbFile.Replace('\\', '/'), Mode = SqliteOpenMode.ReadOnly, Pooling = false }.ToString());
            _connection.Open();
        }

        // The flag's meaning belongs to the real library; its one caller passes false and reads every row.
        public List<IAppDomainStatistics> GetAppDomainStatistics(bool flag)
        {
            List<IAppDomainStatistics> list = new List<IAppDomainStatistics>();
            using (SqliteCommand command = _connection.CreateCommand())
            {
                command.CommandText = "SELECT Name, Description, Category, Duration, BandwidthUp, BandwidthDown, NetworkName, Score, NetworkInterfaceType, TimeStart, TimeEnd FROM AppDomainStatistics";
                using (SqliteDataReader reader = command.ExecuteReader())
                {
                    while (reader.Read())
                    {
                        list.Add(new AppDomainStatistics
                        {
                            Name = Text(reader, 0),
                            Description = Text(reader, 1),
                            Category = Text(reader, 2),
                            Duration = reader.GetInt32(3),
                            BandwidthUp = reader.GetInt64(4),
                            BandwidthDown = reader.GetInt64(5),
                            NetworkName = Text(reader, 6),
                            Score = reader.GetInt32(7),
                            NetworkInterfaceType = reader.GetInt32(8),
                            TimeStart = Time(reader, 9),
                            TimeEnd = Time(reader, 10)
                        });
                    }
                }
            }
            return list;
        }

        public void Dispose()
        {
            _connection.Dispose();
        }

        private static string Text(SqliteDataReader reader, int i)
        {
            return reader.IsDBNull(i) ? null : reader.GetString(i);
        }

        // Times are logged in local time as 'yyyy-MM-dd HH:mm:ss'.
        private static DateTime Time(SqliteDataReader reader, int i)
        {
            return DateTime.ParseExact(reader.GetString(i), "yyyy-MM-dd HH:mm:ss", CultureInfo.InvariantCulture);
        }

        private class AppDomainStatistics : IAppDomainStatistics
        {
            public string Name { get; set; }
            public string Description { get; set; }
            public string Category { get; set; }
            public int Duration { get; set; }
            public long BandwidthUp { get; set; }
            public long BandwidthDown { get; set; }
            public string NetworkName { get; set; }
            public int Score { get; set; }
            public int NetworkInterfaceType { get; set; }
            public DateTime TimeStart { get; set; }
            public DateTime TimeEnd { get; set; }
        }
    }
}
