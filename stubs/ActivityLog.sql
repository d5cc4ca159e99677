-- Schema of the host's activity log, ActivityLog.db. Duration in seconds, bandwidth in bits,
-- times in local time as 'yyyy-MM-dd HH:mm:ss'.
CREATE TABLE AppDomainStatistics (
    Name TEXT,
    Description TEXT,
    Category TEXT,
    Duration INTEGER,
    BandwidthUp INTEGER,
    BandwidthDown INTEGER,
    NetworkName TEXT,
    Score INTEGER,
    NetworkInterfaceType INTEGER,
    TimeStart TEXT,
    TimeEnd TEXT
);
