/*
 * Tests ReadingDetails, the view model for one reading. Initialize without an id prepares a new
 * reading, and with a ReadingId it loads that reading. SaveCommand creates or updates the reading
 * and raises a message on success or refusal. The time is a 12-hour AnalogueTime with AM or PM,
 * added to ReadingDate as local time. Default units and monitor go to the config file and are
 * picked up by the next Initialize. AddMonitor is tested at the end.
 */
using System;
using System.IO;
using System.Linq;
using AlteNex.Model;
using AlteNex.PrineviaGlobal;
using AlteNex.ViewModel;
using AlteNex.ViewModel.EventArgs;
using RoyT.TimePicker;
using Xunit;

namespace Prinevia.Tests
{
    public class ReadingDetailsTests : TestDatabase
    {
        /// <summary>
        /// Day is midnight, so the times set in the window add straight onto it.
        /// </summary>
        private static readonly DateTime Day = new DateTime(2026, 3, 10);

        [Fact]
        public void NewReadingIsSavedAtItsLocalTimeInItsUnitsWithANewMonitorAndStatistics()
        {
            var details = new ReadingDetails();
            var messages = Messages(details);
            details.Initialize();

            details.ReadingDate = Day;
            // 2:30 PM is 14:30, hence Day.AddHours(14.5) below.
            details.ReadingTime = new AnalogueTime(2, 30, Meridiem.PM);
            details.ReadingValue = "5.5";
            details.SelectedUnits = "mmol/L";
            // The fresh database has no Pocket monitor, since AddMonitorTests can save that name
            // as new. Saving still stores the reading with it.
            details.SelectedMonitor = "Pocket";
            // With statistics on and no other readings, the average is the reading itself.
            details.HasAverage = true;
            details.SaveCommand.Execute(null);

            Assert.Equal(MessageAction.DetailsWindowSaveSuccess, messages.Last().Action);
            DatabaseEntry reading = Assert.Single(AllReadings());
            Assert.Equal(Day.AddHours(14.5), reading.Timestamp);
            Assert.Equal("mmol/L", reading.Units);
            Assert.Equal(5.5, reading.Value);
            Assert.Equal("Pocket", reading.Monitor);
            Assert.Equal(5.5, reading.Average);
        }

        [Fact]
        public void EditLoadsTheReadingAndSaveStoresTheChange()
        {
            Add(Day.AddHours(14.5), 5.5, "mmol/L", "Pocket", true);
            var details = new ReadingDetails();
            var messages = Messages(details);
            details.Initialize(AllReadings()[0].ReadingId);

            Assert.Equal(Day, details.ReadingDate);
            // The time reads back in 12-hour form: hour 2 with ReadingIsPM set, not 14.
            Assert.Equal(2, details.ReadingTime.Hour);
            Assert.Equal(30, details.ReadingTime.Minute);
            Assert.True(details.ReadingIsPM);
            Assert.Equal("5.5", details.ReadingValue);
            Assert.Equal("mmol/L", details.SelectedUnits);
            Assert.Equal("Pocket", details.SelectedMonitor);
            Assert.True(details.HasAverage);

            // 12:05 AM is five minutes after midnight, not after noon, so the timestamp becomes
            // Day.AddMinutes(5).
            details.ReadingTime = new AnalogueTime(12, 5, Meridiem.AM);
            details.ReadingValue = "6";
            // Clearing HasAverage removes the stored statistics when saving.
            details.HasAverage = false;
            details.SaveCommand.Execute(null);

            Assert.Equal(MessageAction.DetailsWindowSaveSuccess, messages.Last().Action);
            DatabaseEntry reading = Assert.Single(AllReadings());
            Assert.Equal(Day.AddMinutes(5), reading.Timestamp);
            Assert.Equal(6, reading.Value);
            Assert.Null(reading.Average);
        }

        [Fact]
        public void ReloadingTheListsAfterAddingAMonitorKeepsTheEditedReading()
        {
            using (IPrineviaDatabase database = Database())
            {
                database.CreateMonitor("Desk");
            }
            Add(Day, 5.3, "mmol/L", "Contour");
            var details = new ReadingDetails();
            details.Initialize(AllReadings()[0].ReadingId);
            using (IPrineviaDatabase database = Database())
            {
                database.CreateMonitor("Pocket");
            }

            // The reload adds the new monitor to the list but must keep the units, monitor and
            // value already loaded.
            details.UpdateLists();

            Assert.Equal("mmol/L", details.SelectedUnits);
            Assert.Equal("Contour", details.SelectedMonitor);
            Assert.Equal("5.3", details.ReadingValue);
            Assert.Contains("Pocket", details.PossibleMonitors);
        }

        [Fact]
        public void DeleteRemovesAnExistingReadingAndDoesNothingOnANewOne()
        {
            var newReading = new ReadingDetails();
            var newMessages = Messages(newReading);
            newReading.Initialize();
            // A new reading has nothing to delete, so the command raises no message at all.
            newReading.DeleteCommand.Execute(null);
            Assert.Empty(newMessages);

            Add(Day, 100);
            var details = new ReadingDetails();
            var messages = Messages(details);
            details.Initialize(AllReadings()[0].ReadingId);
            details.DeleteCommand.Execute(null);

            Assert.Equal(MessageAction.DetailsWindowDeleteSuccess, Assert.Single(messages).Action);
            Assert.Empty(AllReadings());
        }

        [Fact]
        public void DateOutsideTheEntryBoundsIsRefused()
        {
            var details = new ReadingDetails();
            var messages = Messages(details);
            details.Initialize();
            // A date before the entry bounds is refused when saving. Only the invalid date message
            // is raised and nothing is stored.
            details.ReadingDate = new DateTime(1969, 12, 31);
            details.ReadingValue = "100";
            details.SaveCommand.Execute(null);

            Assert.Equal(MessageAction.DetailsWindowInvalidDateTime, Assert.Single(messages).Action);
            Assert.Empty(AllReadings());
        }

        [Fact]
        public void DefaultUnitsAndMonitorAreKeptForTheNextNewReadingUntilRemoved()
        {
            using (IPrineviaDatabase database = Database())
            {
                database.CreateMonitor("Desk");
                database.CreateMonitor("Pocket");
            }

            var details = new ReadingDetails();
            details.Initialize();
            details.SelectedUnits = "mmol/L";
            details.SelectedMonitor = "Pocket";
            // The defaults are written to the config file that TestDatabase placed in the test
            // folder, where the next instance reads them.
            details.SetUnitAsDefaultCommand.Execute(null);
            details.SetMonitorAsDefaultCommand.Execute(null);
            Assert.Contains("Pocket", File.ReadAllText(Directories.ExpectedConfigFileName));

            var next = new ReadingDetails();
            next.Initialize();
            Assert.Equal("mmol/L", next.SelectedUnits);
            Assert.Equal("Pocket", next.SelectedMonitor);

            // Removing both defaults brings back mg/dL and no monitor for the next new reading.
            next.RemoveUnitAsDefaultCommand.Execute(null);
            next.RemoveMonitorAsDefaultCommand.Execute(null);
            var last = new ReadingDetails();
            last.Initialize();
            Assert.Equal("mg/dL", last.SelectedUnits);
            Assert.Equal(string.Empty, last.SelectedMonitor);
        }
    }

    /// <summary>
    /// Saving a valid name creates the monitor and raises AddMonitorClose. Each invalid name raises
    /// its own message instead.
    /// </summary>
    public class AddMonitorTests : TestDatabase
    {
        [Fact]
        public void SavesANewMonitorAndCloses()
        {
            var addMonitor = new AddMonitor();
            var messages = Messages(addMonitor);
            addMonitor.ProposedName = "Pocket";
            addMonitor.SaveCommand.Execute(null);

            Assert.Equal(MessageAction.AddMonitorClose, Assert.Single(messages).Action);
            Assert.Equal(25, addMonitor.MaxFieldLength);
            using (IPrineviaDatabase database = Database())
            {
                Assert.NotEmpty(database.ReadMonitorId("Pocket"));
            }
        }

        [Fact]
        public void RefusesEmptyQuotedAndDuplicateNames()
        {
            using (IPrineviaDatabase database = Database())
            {
                database.CreateMonitor("Pocket");
            }

            var addMonitor = new AddMonitor();
            var messages = Messages(addMonitor);
            // There is one refusal each: an empty name, a name with an apostrophe, and a name that
            // already exists.
            foreach (string name in new[] { string.Empty, "Joe's", "Pocket" })
            {
                addMonitor.ProposedName = name;
                addMonitor.SaveCommand.Execute(null);
            }

            Assert.Equal(
                new[] { MessageAction.AddMonitorEmptyString, MessageAction.AddMonitorInvalidValues, MessageAction.AddMonitorDuplicate },
                messages.Select(m => m.Action).ToArray());
            // The name was "Pocket" before the last save, so refusing the duplicate clears the
            // field.
            Assert.Equal(string.Empty, addMonitor.ProposedName);
        }
    }
}
