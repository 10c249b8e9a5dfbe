/*
 * Base of the database tests. Before each test, the static paths in Directories and the shared
 * SQLite connection are pointed at a new folder of that test's own, and afterwards they are
 * released and the folder removed. Helpers open the database, read all readings, add one reading,
 * collect view model messages and switch the local time zone.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Runtime.InteropServices;
using AlteNex.DataService;
using AlteNex.Model;
using AlteNex.PrineviaGlobal;
using AlteNex.ViewModel;
using AlteNex.ViewModel.EventArgs;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Prinevia.Tests
{
    /// <summary>
    /// Points the program's folder at a new temporary one, so that each test starts from a fresh copy of the template database
    /// and an empty per-user config file.
    /// </summary>
    public abstract class TestDatabase : IDisposable
    {
        protected readonly string Folder = Path.Combine(Path.GetTempPath(), "prinevia-tests-" + Guid.NewGuid().ToString("N"));

        protected TestDatabase()
        {
            // This drops the connection left by an earlier test, which points at that test's file.
            PrineviaSQLiteConnectionManager.ReleaseConnection();
            Directory.CreateDirectory(Folder);
            Directories.ExpectedUserPath = Folder;
            Directories.ExpectedDatabaseFileName = Path.Combine(Folder, "Prinevia.db");
            Directories.ExpectedConfigFileName = Path.Combine(Folder, "Prinevia.exe.config");
            Directories.TemplateDatabaseName = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "prinevia.db");
        }

        public void Dispose()
        {
            // The connection is released before the delete so that none is left on a file in the
            // folder.
            PrineviaSQLiteConnectionManager.ReleaseConnection();
            Directory.Delete(Folder, true);
        }

        /// <summary>
        /// Readings come back newest first, which the tests rely on when they take index 0.
        /// </summary>
        protected static DatabaseEntryCollection AllReadings()
        {
            using (IPrineviaDatabase database = Database())
            {
                return database.ReadDatabaseEntries();
            }
        }

        protected static IPrineviaDatabase Database()
        {
            return PrineviaDatabaseFactory.CreateDatabaseModel();
        }

        /// <summary>
        /// Every message the view model raises from now on
        /// </summary>
        protected static List<MessageEventArgs> Messages(ViewModelBase viewModel)
        {
            var messages = new List<MessageEventArgs>();
            viewModel.VMMessage += (sender, e) => messages.Add(e);
            return messages;
        }

        /// <summary>
        /// Sets the local time zone of .NET and of SQLite's 'localtime' until disposed
        /// </summary>
        protected sealed class LocalTimeZone : IDisposable
        {
            /// <summary>
            /// This is read when the object is made, before the constructor sets the new zone.
            /// </summary>
            private readonly string previous = Environment.GetEnvironmentVariable("TZ");

            public LocalTimeZone(string zone)
            {
                Set(zone);
            }

            public void Dispose()
            {
                Set(previous);
            }

            [DllImport("libc")]
            private static extern void tzset();

            private static void Set(string zone)
            {
                // Disposing with no earlier value sets null, which removes TZ. ClearCachedData
                // makes TimeZoneInfo.Local read the zone again, and tzset does the same for the C
                // library. tzset is imported from libc, so this needs a system that has it.
                Environment.SetEnvironmentVariable("TZ", zone);
                TimeZoneInfo.ClearCachedData();
                tzset();
            }
        }

        protected static void Add(DateTime time, double value, string units = "mg/dL", string monitor = null, bool statistics = false)
        {
            using (IPrineviaDatabase database = Database())
            {
                // With statistics the window is 30, the value the expected numbers are worked out
                // for. null stores the reading without statistics.
                Assert.True(database.CreateDatabaseEntry(time, value, units, monitor, statistics ? 30 : (int?)null));
            }
        }
    }
}
