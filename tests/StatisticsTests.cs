/*
 * Drives the add-in the way the host does through TestLog.Start, which writes a new activity log
 * for each case. The screen is checked by reading its lists, found by control name, as '|'-joined
 * rows. Expected numbers follow from the logged rows, and the comments below trace their sums.
 * Cases run one at a time, since they share the log file, the redirected registry and
 * AnalyticsHelper's static state.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Windows.Forms;
using KillerAddIn;
using KillerNetworkManager_Statistics;
using KillerNetworkServiceLib;
using Microsoft.Win32;
using Xunit;
using static Statistics.Tests.TestLog;

namespace Statistics.Tests
{
    public class StatisticsTests
    {
        [Fact]
        public void Factory_CreatesStatisticsOnlyForItsNameAndClosingClosesTheLog()
        {
            KillerAddInFactory factory = new KillerAddInFactory();
            Assert.Equal("Statistics", factory.AddInDetail[0].Name);
            Assert.Equal(KillerAddInTypes.ADDINS, factory.AddInDetail[0].Type);
            // Only the part after the separator picks the add-in: "Host" before it still gives
            // Statistics. "Statistics" before an unknown name, or an empty string, gives null.
            Assert.IsType<KillerStatisticsAddIn>(factory.CreateInstance("Host" + KillerAddInConstants.NameSeparator + "Statistics"));
            Assert.Null(factory.CreateInstance("Statistics" + KillerAddInConstants.NameSeparator + "Other"));
            Assert.Null(factory.CreateInstance(""));

            // Start opens the log through another factory, yet Closing on this one is expected to
            // clear the shared AnalyticsHelper.analytics.
            Start(App("a.exe", "Games", 60, 1));
            factory.Closing();
            Assert.Null(AnalyticsHelper.analytics);
        }

        [Fact]
        public void AddIn_RunShowsTheLogAndCloseClosesIt()
        {
            IKillerAddIn addIn = Start(App("a.exe", "Games", 3600, 2500000));
            Assert.NotNull(AnalyticsHelper.analytics);
            // 2,500,000 downstream bits with no upstream show as 2 in the MB column, and the first
            // pick, ALL, lists the app.
            Assert.Equal(new[] { "a.exe|a.exe app|2" }, Rows(addIn, "listViewTopBandwidth"));
            addIn.Close();
            Assert.Null(AnalyticsHelper.analytics);
        }

        [Fact]
        public void TopBandwidth_ListsAppsByTheirMergedTraffic()
        {
            // a.exe's two rows merge to 3,000,000 + 2,000,000 = 5,000,000, shown as 5, so a.exe
            // comes before b.exe's 4.
            IKillerAddIn addIn = Start(App("a.exe", "Games", 60, 3000000), App("b.exe", "Streaming", 60, 4000000), App("a.exe", "Games", 60, 2000000));
            Assert.Equal(new[] { "a.exe|a.exe app|5", "b.exe|b.exe app|4" }, Rows(addIn, "listViewTopBandwidth"));
        }

        [Fact]
        public void TopTime_ListsAppsByTheirMergedTime()
        {
            // a.exe merges to 3600 + 7200 = 10800 s, shown as 3 hours, ahead of b.exe's 7200 s,
            // shown as 2.
            IKillerAddIn addIn = Start(App("a.exe", "Games", 3600, 9), App("b.exe", "Games", 7200, 1), App("a.exe", "Games", 7200, 1));
            Assert.Equal(new[] { "a.exe|a.exe app|3", "b.exe|b.exe app|2" }, Rows(addIn, "listViewTopTime"));
        }

        [Fact]
        public void Screen_AppCategoryPickerFiltersBothAppLists()
        {
            IKillerAddIn addIn = Start(App("g.exe", "Games", 60, 1), App("s.exe", "Streaming", 120, 2));
            // Setting SelectedItem raises SelectedIndexChanged, so both app lists redraw for
            // GAMES; g.exe's 60 s and 1 bit both show as 0.
            Find<ComboBox>(addIn, "comboBoxAppCategory").SelectedItem = KillerUX.CategoryID.GAMES;
            Assert.Equal(new[] { "g.exe|g.exe app|0" }, Rows(addIn, "listViewTopBandwidth"));
            Assert.Equal(new[] { "g.exe|g.exe app|0" }, Rows(addIn, "listViewTopTime"));
        }

        [Fact]
        public void Downloads_IncludesWebDownloads()
        {
            // w.exe is logged as "WebDownloads" yet is expected under the DOWNLOADS pick. It comes
            // after d.exe both by bits (1,000,000 against 2,000,000) and by time (30 s against 60
            // s), and g.exe stays out.
            IKillerAddIn addIn = Start(App("d.exe", "Downloads", 60, 2000000), App("w.exe", "WebDownloads", 30, 1000000), App("g.exe", "Games", 90, 3000000));
            Find<ComboBox>(addIn, "comboBoxAppCategory").SelectedItem = KillerUX.CategoryID.DOWNLOADS;
            Assert.Equal(new[] { "d.exe|d.exe app|2", "w.exe|w.exe app|1" }, Rows(addIn, "listViewTopBandwidth"));
            Assert.Equal(new[] { "d.exe|d.exe app|0", "w.exe|w.exe app|0" }, Rows(addIn, "listViewTopTime"));
        }

        [Fact]
        public void Networks_GroupByNameWithBlankUnderOtherAndAveragePositiveWifiScores()
        {
            DateTime start = DateTime.Today.AddHours(1);
            // Home gets a, b and c: 3 connections and 3600 + 3600 + 7200 = 14400 s = 4 h, and its
            // Wi-Fi score averages 60 and 80 to 70, leaving out b's 0. The empty and null names of
            // d and e both land under Other with 2 connections. d's 90 comes from a wired row
            // (type 1), and the expected 0 shows it is not averaged.
            IKillerAddIn addIn = Start(
                Row("a.exe", "Games", 3600, 79000000, 1000000000, "Home", 60, 2, start, start),
                Row("b.exe", "Games", 3600, 0, 1500000000, "Home", 0, 2, start, start),
                Row("c.exe", "Games", 7200, 0, 1000000, "Home", 80, 2, start, start),
                Row("d.exe", "Games", 60, 0, 1, "", 90, 1, start, start),
                Row("e.exe", "Games", 60, 0, 1, null, 0, 1, start, start));
            Assert.Equal(new[] { "Home|3|4|2.5|70", "Other|2|0|0|0" }, Rows(addIn, "listViewNetworks"));
        }

        [Fact]
        public void CategoryTime_AddsUpEachCategoryWithUnknownAsDefault()
        {
            // Games adds 3600 + 1800 s = 1.5 h, the category "Unknown" counts as Default with 5400
            // s = 1.5 h, and All is listed with 0.0 although no row names it.
            IKillerAddIn addIn = Start(App("a.exe", "Games", 3600, 1), App("b.exe", "Games", 1800, 1), App("c.exe", "Unknown", 5400, 1));
            string[] rows = Rows(addIn, "listViewCategoryTime");
            Assert.Contains("Games|1.5", rows);
            Assert.Contains("Default|1.5", rows);
            Assert.Contains("All|0.0", rows);
        }

        [Fact]
        public void Bandwidth7Days_SpreadsOverTheDaysAndDropsOutOfRangeDays()
        {
            DateTime today = DateTime.Today;
            // future.exe runs from today 23:00 to tomorrow 01:00 and wired.exe from yesterday
            // 23:00 to today 01:00, each giving half to each day. old.exe runs from eight days
            // back to the midnight that opens six days back. The expected 1|1 on that day is a
            // third of its 3,000,000 bits each way, an even share over the three days touched,
            // with the eighth day back out of range.
            IKillerAddIn addIn = Start(
                Row("future.exe", "Games", 60, 2000000, 2000000, "Office", 0, 1, today.AddHours(23), today.AddHours(25)),
                Row("wifi.exe", "Games", 60, 1000000, 10000000, "Home", 50, 2, today.AddHours(1), today.AddHours(2)),
                Row("wired.exe", "Games", 60, 4000000, 20000000, "Office", 0, 1, today.AddHours(-1), today.AddHours(1)),
                Row("old.exe", "Games", 60, 3000000, 3000000, "Home", 50, 2, today.AddDays(-8), today.AddDays(-6)));
            string day = today.ToShortDateString() + "|", yesterday = today.AddDays(-1).ToShortDateString() + "|", sixDaysAgo = today.AddDays(-6).ToShortDateString() + "|";
            ComboBox picker = Find<ComboBox>(addIn, "comboBoxNetworkCategory");
            Func<int[], string[]> days = indexes =>
            {
                string[] rows = Rows(addIn, "listViewBandwidth7Days");
                return Array.ConvertAll(indexes, i => rows[i]);
            };
            Assert.Equal(7, Rows(addIn, "listViewBandwidth7Days").Length);
            // Today: up 1 (wifi) + 2 (half of wired) + 1 (half of future) = 4, and down 10 + 10 +
            // 1 = 21. Yesterday holds wired's other half, 2|10.
            Assert.Equal(new[] { day + "4|21", yesterday + "2|10", sixDaysAgo + "1|1" }, days(new[] { 0, 1, 6 }));
            picker.SelectedItem = "Wi-Fi";
            // Wi-Fi keeps only type 2 rows: wifi.exe today and old.exe's share six days back.
            Assert.Equal(new[] { day + "1|10", yesterday + "0|0", sixDaysAgo + "1|1" }, days(new[] { 0, 1, 6 }));
            picker.SelectedItem = "Ethernet";
            // Ethernet keeps type 1 rows: today 2 + 1 = 3 up and 10 + 1 = 11 down, and yesterday
            // wired's half.
            Assert.Equal(new[] { day + "3|11", yesterday + "2|10", sixDaysAgo + "0|0" }, days(new[] { 0, 1, 6 }));
        }

        [Fact]
        public void Consent_RaisesTheAppListsFromFiveToFifty()
        {
            object[][] apps = new object[6][];
            for (int i = 0; i < apps.Length; i++)
            {
                // Six apps, so a limit of five shows as a shortened list.
                apps[i] = App("app" + i, "Games", 60, i);
            }
            IKillerAddIn addIn = Start(apps);
            // Without consent the list stops at five of the six apps.
            Assert.Equal(5, Rows(addIn, "listViewTopBandwidth").Length);
            Assert.Equal("Consent not given", Find<Label>(addIn, "labelConsent").Text);

            // The test expects this DWORD set to 1 to make the second Start report consent.
            using (RegistryKey key = Registry.LocalMachine.CreateSubKey(@"SOFTWARE\Intel\SUR\Product\Settings"))
            {
                key.SetValue("Consent", 1, RegistryValueKind.DWord);
            }
            try
            {
                // Confirms the registry write landed under the folder that TestLog's static
                // constructor redirected it to.
                Assert.True(Directory.Exists(Path.Combine(Folder, "registry")));
                addIn = Start(apps);
                // All six apps now show; this checks only that the limit is above five.
                Assert.Equal(6, Rows(addIn, "listViewTopTime").Length);
                Assert.Equal("Consent given", Find<Label>(addIn, "labelConsent").Text);
            }
            finally
            {
                // Deleting the whole SUR tree keeps consent from reaching later cases.
                Registry.LocalMachine.DeleteSubKeyTree(@"SOFTWARE\Intel\SUR");
            }
        }

        [Fact]
        public void Pickers_WriteUserExperienceEvents()
        {
            IKillerAddIn addIn = Start(App("a.exe", "Games", 60, 1));
            StringWriter writer = new StringWriter();
            TextWriterTraceListener listener = new TextWriterTraceListener(writer);
            // The helper in stubs also writes each event to Trace, so a listener catches its text.
            Trace.Listeners.Add(listener);
            try
            {
                // Both picks differ from the current index 0, so each raises its change event.
                Find<ComboBox>(addIn, "comboBoxAppCategory").SelectedItem = KillerUX.CategoryID.GAMES;
                Find<ComboBox>(addIn, "comboBoxNetworkCategory").SelectedItem = "Wi-Fi";
            }
            finally
            {
                Trace.Listeners.Remove(listener);
            }
            // Expected text follows the helper's order after name and version: event, qualifier,
            // location, value.
            Assert.Contains("Click TopAppCategory Statistics GAMES", writer.ToString());
            Assert.Contains("Click NetworkCategory Statistics Wi-Fi", writer.ToString());
        }

        [Fact]
        public void ConnectionType_IsUnknownUnlessWirelessOrWired()
        {
            // 4 has neither the wired (1) nor the wireless (2) bit, so it gives UNKNOWN. 3 has
            // both and is expected to be WIFI, so wireless wins.
            Assert.Equal(NetworkInterface_ConnectionType.UNKNOWN, AccessPoint.GetNetworkConnectionType((int)NetworkInterfaceType_Type.NETWORKINTERFACETYPE_TYPE_UNKNOWN));
            Assert.Equal(NetworkInterface_ConnectionType.UNKNOWN, AccessPoint.GetNetworkConnectionType(4));
            Assert.Equal(NetworkInterface_ConnectionType.ETHERNET, AccessPoint.GetNetworkConnectionType(1));
            Assert.Equal(NetworkInterface_ConnectionType.WIFI, AccessPoint.GetNetworkConnectionType(3));
        }
    }
}
