/*
 * Builds the Statistics screen from controls at fixed positions and fills its five lists from the
 * data helper handed in through SetCollectionHelper. UpdateStatUI redraws every list and needs
 * that helper set first. Each picker redraws only the lists it governs, and writes a
 * user-experience event on every change even before a helper exists. All lists go through
 * FillListView, which replaces every row with string arrays, and bandwidth figures are cut to
 * whole megabits by integer division.
 */
using KillerUX;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;

namespace KillerNetworkManager_Statistics
{
    /// <summary>
    /// The Statistics screen: top apps for a picked category, time per category, networks and the
    /// last 7 days' bandwidth for a picked network category.
    /// </summary>
    public class KillerStatisticsAddIn_UX : UserControl, IKillerStatisticsAddIn_UX
    {
        /// <summary>
        /// Null until SetCollectionHelper; the picker handlers check for that, UpdateStatUI does
        /// not.
        /// </summary>
        private IKillerStatisticsAddIn_DataSourceHelper _IKillerStatisticsAddIn_CollectionHelper;
        private Label labelConsent = new Label { Name = "labelConsent", Location = new Point(10, 10), AutoSize = true };
        private ComboBox comboBoxAppCategory = new ComboBox { Name = "comboBoxAppCategory", Location = new Point(10, 35), DropDownStyle = ComboBoxStyle.DropDownList };
        /// <summary>
        /// Lists sit in two columns at x 10 and 420 and in bands at y 65, 275 and 515. Each is 400
        /// by 200 from NewListView, inside the 830 by 730 control.
        /// </summary>
        private ListView listViewTopBandwidth = NewListView("listViewTopBandwidth", 10, 65, "App", "Description", "MB");
        private ListView listViewTopTime = NewListView("listViewTopTime", 420, 65, "App", "Description", "Hours");
        private ListView listViewCategoryTime = NewListView("listViewCategoryTime", 10, 275, "Category", "Hours");
        private ListView listViewNetworks = NewListView("listViewNetworks", 420, 275, "Network", "Connections", "Hours", "GB", "Avg Wi-Fi score");
        private ComboBox comboBoxNetworkCategory = new ComboBox { Name = "comboBoxNetworkCategory", Location = new Point(10, 485), DropDownStyle = ComboBoxStyle.DropDownList };
        private ListView listViewBandwidth7Days = NewListView("listViewBandwidth7Days", 10, 515, "Day", "Up MB", "Down MB");

        public KillerStatisticsAddIn_UX()
        {
            Name = "KillerStatisticsAddIn_UX";
            Size = new Size(830, 730);
            // The items are boxed CategoryID values, so UpdateAppLists can cast SelectedItem back
            // and ToString gives the enum name, such as GAMES, for the event.
            comboBoxAppCategory.Items.AddRange(Enum.GetValues(typeof(CategoryID)).Cast<object>().ToArray());
            // The first value is chosen before the handler is attached, so construction writes no
            // event and needs no helper.
            comboBoxAppCategory.SelectedIndex = 0;
            comboBoxAppCategory.SelectedIndexChanged += comboBoxAppCategory_SelectedIndexChanged;
            // UpdateBandwidthList maps the index of these three strings to the total, Wi-Fi or
            // Ethernet arrays, so their order matters.
            comboBoxNetworkCategory.Items.AddRange(new object[] { "All", "Wi-Fi", "Ethernet" });
            comboBoxNetworkCategory.SelectedIndex = 0;
            comboBoxNetworkCategory.SelectedIndexChanged += comboBoxNetworkCategory_SelectedIndexChanged;
            Controls.AddRange(new Control[] { labelConsent, comboBoxAppCategory, listViewTopBandwidth, listViewTopTime, listViewCategoryTime, listViewNetworks, comboBoxNetworkCategory, listViewBandwidth7Days });
        }

        public static long BitsToMegaBits(long Bits)
        {
            // Integer division truncates: 2,500,000 gives 2, and anything under 1,000,000 gives 0.
            return Bits / 1000000;
        }

        public void SetConsentUI(DCAConsentRegistryValue ConsentVal)
        {
            // Any value other than CONSENT_YES, an undefined one included, reads as not given.
            labelConsent.Text = ConsentVal == DCAConsentRegistryValue.CONSENT_YES ? "Consent given" : "Consent not given";
        }

        public void SetCollectionHelper(IKillerStatisticsAddIn_DataSourceHelper CollectionHelper)
        {
            _IKillerStatisticsAddIn_CollectionHelper = CollectionHelper;
        }

        /// <summary>
        /// Redraws all five lists from the helper's current collections; nothing in this class asks
        /// the helper to Update first.
        /// </summary>
        public void UpdateStatUI()
        {
            UpdateAppLists();
            // Hours per category with one decimal: 5400 seconds gives TotalHours 1.5, shown as
            // "1.5". Keys are shown as they stand.
            FillListView(listViewCategoryTime, _IKillerStatisticsAddIn_CollectionHelper.CategoriesTimeSpanDict.Select(x => new[] { x.Key, x.Value.TotalHours.ToString("0.0") }));
            // One row per AccessPoint in the dictionary's enumeration order; the dictionary key
            // itself is not shown.
            FillListView(listViewNetworks, _IKillerStatisticsAddIn_CollectionHelper.AccessPointDict.Values.Select(x => new[] { x.NetworkName, x.ConnectionsTotal.ToString(), x.HoursTotal.ToString(), x.BandwidthTotalGB.ToString(), x.AvgWifiScore.ToString() }));
            UpdateBandwidthList();
        }

        private void UpdateAppLists()
        {
            // The cast relies on every item being a CategoryID; both app lists use the same pick.
            CategoryID catID = (CategoryID)comboBoxAppCategory.SelectedItem;
            FillListView(listViewTopBandwidth, _IKillerStatisticsAddIn_CollectionHelper.GetTopBandwidthByCategoryID(catID).Select(x => new[] { x.Name, x.Description, x.BandwidthTotalMB.ToString() }));
            FillListView(listViewTopTime, _IKillerStatisticsAddIn_CollectionHelper.GetTopTimeByCategoryID(catID).Select(x => new[] { x.Name, x.Description, x.HoursTotal.ToString() }));
        }

        /// <summary>
        /// Today first; the picked network category chooses the total, Wi-Fi or Ethernet arrays.
        /// </summary>
        private void UpdateBandwidthList()
        {
            BandwidthPast7Days bandwidth = _IKillerStatisticsAddIn_CollectionHelper.BandwidthPast7Days;
            int networkIndex = comboBoxNetworkCategory.SelectedIndex;
            // Index 1 is Wi-Fi and 2 is Ethernet; any other index, 0 for All, picks the totals.
            long[] up = networkIndex == 1 ? bandwidth.WifiUp : networkIndex == 2 ? bandwidth.EthernetUp : bandwidth.TotalUp;
            long[] down = networkIndex == 1 ? bandwidth.WifiDown : networkIndex == 2 ? bandwidth.EthernetDown : bandwidth.TotalDown;
            // Row i is i days before today and reads element i of each array, so each array needs
            // at least 7 entries. For example, up[0] of 4,000,000 shows as 4 on today's row.
            // ToShortDateString follows the current culture.
            FillListView(listViewBandwidth7Days, Enumerable.Range(0, 7).Select(i => new[] { DateTime.Today.AddDays(-i).ToShortDateString(), BitsToMegaBits(up[i]).ToString(), BitsToMegaBits(down[i]).ToString() }));
        }

        private void comboBoxAppCategory_SelectedIndexChanged(object sender, EventArgs e)
        {
            // The event is written before the null check, so every pick is logged even without a
            // helper.
            ETW_EventSourceUserExperienceData_Statistics.Default.WriteUserExperienceEvent(UserExperienceData_Statistics.Event.Click, UserExperienceData_Statistics.EventQualifier.TopAppCategory, UserExperienceData_Statistics.SourceLocation.Statistics, comboBoxAppCategory.SelectedItem.ToString());
            // Only the two app lists are redrawn; no other list depends on this pick.
            if (_IKillerStatisticsAddIn_CollectionHelper != null)
            {
                UpdateAppLists();
            }
        }

        private void comboBoxNetworkCategory_SelectedIndexChanged(object sender, EventArgs e)
        {
            // The value logged is the picked string, such as "Wi-Fi".
            ETW_EventSourceUserExperienceData_Statistics.Default.WriteUserExperienceEvent(UserExperienceData_Statistics.Event.Click, UserExperienceData_Statistics.EventQualifier.NetworkCategory, UserExperienceData_Statistics.SourceLocation.Statistics, comboBoxNetworkCategory.SelectedItem.ToString());
            if (_IKillerStatisticsAddIn_CollectionHelper != null)
            {
                UpdateBandwidthList();
            }
        }

        private static ListView NewListView(string name, int x, int y, params string[] columns)
        {
            ListView listView = new ListView { Name = name, Location = new Point(x, y), Size = new Size(400, 200), View = View.Details, FullRowSelect = true };
            foreach (string column in columns)
            {
                // Description gets 160 pixels, every other column 76.
                listView.Columns.Add(column, column == "Description" ? 160 : 76);
            }
            return listView;
        }

        private static void FillListView(ListView listView, IEnumerable<string[]> rows)
        {
            // BeginUpdate and EndUpdate hold painting until every row is in, so the list repaints
            // once.
            listView.BeginUpdate();
            listView.Items.Clear();
            // rows is enumerated here, so the caller's Select projections run inside the update.
            foreach (string[] row in rows)
            {
                // The first string becomes the item text and the rest its sub-items, one per
                // column in order.
                listView.Items.Add(new ListViewItem(row));
            }
            listView.EndUpdate();
        }
    }
}
