/*
 * Each Start wipes the log and rebuilds it from the schema file ActivityLog.sql beside the test
 * assembly. It then creates, initialises and runs the add-in in the host's order and never closes
 * it. The static constructor must run before anything touches the registry or programdata. Find
 * and Rows read the screen's controls by their Name.
 */
using System;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using KillerAddIn;
using KillerNetworkManager_Statistics;
using KillerService;
using Microsoft.Data.Sqlite;
using Xunit;

// The tests share the environment, the registry, the activity log and AnalyticsHelper's state.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Statistics.Tests
{
    /// <summary>
    /// Makes an activity log in a temporary programdata folder and runs the add-in over it the way
    /// the host does.
    /// </summary>
    static class TestLog
    {
        /// <summary>
        /// A GUID-named folder for each run keeps the log and the redirected registry apart from
        /// other runs.
        /// </summary>
        public static readonly string Folder = Path.Combine(Path.GetTempPath(), "StatisticsTests" + Guid.NewGuid().ToString("N"));

        // Mono reads MONO_REGISTRY_PATH once, so it is set before anything opens the registry.
        static TestLog()
        {
            Environment.SetEnvironmentVariable("MONO_REGISTRY_PATH", Path.Combine(Folder, "registry"));
            // Create writes the log under this folder at
            // CalviVel\Killer\ActivityLog\ActivityLog.db, the place the tests expect the add-in to
            // open.
            Environment.SetEnvironmentVariable("programdata", Folder);
        }

        public static object[] Row(string name, string category, int duration, long up, long down, string network, int score, int type, DateTime start, DateTime end)
        {
            // Description is always the name plus " app". Times use the 'yyyy-MM-dd HH:mm:ss'
            // format that the reader parses exactly, so any other format fails on read.
            return new object[] { name, name + " app", category, duration, up, down, network, score, type, start.ToString("yyyy-MM-dd HH:mm:ss"), end.ToString("yyyy-MM-dd HH:mm:ss") };
        }

        public static object[] App(string name, string category, int duration, long down)
        {
            // Defaults are no upstream, network Home, score 50, type 2 (wireless) and today 01:00
            // to 02:00, so every App row is Wi-Fi traffic on today's line.
            return Row(name, category, duration, 0, down, "Home", 50, 2, DateTime.Today.AddHours(1), DateTime.Today.AddHours(2));
        }

        public static void Create(params object[][] rows)
        {
            string dir = Path.Combine(Folder, "CalviVel", "Killer", "ActivityLog");
            Directory.CreateDirectory(dir);
            string file = Path.Combine(dir, "ActivityLog.db");
            // File.Delete does nothing for a missing file, so each call starts from an empty log.
            File.Delete(file);
            // Pooling is off so disposing closes the file and the next Create can delete it.
            using (SqliteConnection connection = new SqliteConnection("Data Source=" + file + ";Pooling=False"))
            {
                connection.Open();
                SqliteCommand command = connection.CreateCommand();
                command.CommandText = File.ReadAllText(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "ActivityLog.sql"));
                command.ExecuteNonQuery();
                foreach (object[] row in rows)
                {
                    command = connection.CreateCommand();
                    // VALUES has no column list, so each row's 11 values must follow the table's
                    // column order. The parameters $p0, $p1 and so on keep values out of the SQL
                    // text.
                    command.CommandText = "INSERT INTO AppDomainStatistics VALUES (" + string.Join(", ", row.Select((value, i) => "$p" + i)) + ")";
                    for (int i = 0; i < row.Length; i++)
                    {
                        // null becomes DBNull.Value so the column is stored as NULL, which the
                        // Networks case uses for a missing network name.
                        command.Parameters.AddWithValue("$p" + i, row[i] ?? DBNull.Value);
                    }
                    command.ExecuteNonQuery();
                }
            }
        }

        public static IKillerAddIn Start(params object[][] rows)
        {
            Create(rows);
            KillerAddInFactory factory = new KillerAddInFactory();
            // Only the part after the separator has to be "Statistics".
            IKillerAddIn addIn = factory.CreateInstance(factory.Name + KillerAddInConstants.NameSeparator + "Statistics");
            addIn.Initialize(new KillerNetworkService());
            addIn.Run(true);
            return addIn;
        }

        public static T Find<T>(IKillerAddIn addIn, string name) where T : Control
        {
            // Searches every nested control; Single throws if the name is missing or repeated.
            return (T)addIn.View.Controls.Find(name, true).Single();
        }

        /// <summary>
        /// The rows of a list, each as its cells joined by '|'.
        /// </summary>
        public static string[] Rows(IKillerAddIn addIn, string name)
        {
            // SubItems holds the item text as its first entry, so every column appears, as in
            // "a.exe|a.exe app|2".
            return Find<ListView>(addIn, name).Items.Cast<ListViewItem>().Select(item => string.Join("|", item.SubItems.Cast<ListViewItem.ListViewSubItem>().Select(cell => cell.Text))).ToArray();
        }
    }
}
