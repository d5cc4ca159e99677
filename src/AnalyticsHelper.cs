/*
 * Holds one shared activity-log database accessor. Init opens it at the environment-expanded path,
 * and Cleanup disposes it and sets it back to null, which data readers check before querying.
 * GetActivityLogDBStr returns the path unexpanded.
 */
using System;
using AnalyticsDataAccess;
using System.Windows.Forms;

namespace KillerNetworkManager_Statistics
{
    public static class AnalyticsHelper
    {
        private static string _logDBFile = "%programdata%\\CalviVel\\Killer\\ActivityLog\\ActivityLog.db";

        public static IAnalyticsDataAccess analytics = null;

        public static void Init()
        {
            analytics = new AnalyticsDataAccess.AnalyticsDataAccess(Environment.ExpandEnvironmentVariables(_logDBFile));
        }

        public static void Cleanup()
        {
            if (analytics != null)
            {
                analytics.Dispose();
                analytics = null;
            }
        }

        public static string GetActivityLogDBStr()
        {
            return _logDBFile;
        }

    }
}
