/*
 * Tests the import path. ImportValidator checks the settings typed in the window and turns them
 * into an ImportDataPacket, and ImportEngine reads the file with them and saves readings.
 * StartReadingFile comes first and reads the first data row. After it, Continue saves the current
 * row and moves on, SaveAll saves the rest, and AbortCommand is followed by
 * ProcessAbortConfirmation. Rows and columns count from 1.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading;
using AlteNex.Model;
using AlteNex.ViewModel;
using AlteNex.ViewModel.EventArgs;
using Xunit;

namespace Prinevia.Tests
{
    public class ImportTests : TestDatabase
    {
        private string WriteFile(params string[] lines)
        {
            // Every call writes the same name, so a later call within a test overwrites the
            // earlier file.
            string fileName = Path.Combine(Folder, "import.csv");
            File.WriteAllLines(fileName, lines);
            return fileName;
        }

        /// <summary>
        /// The settings window as the import window joins it: its settings handed to a new engine before it starts
        /// </summary>
        private static ImportValidator Settings(string fileName)
        {
            // Row 1 is the header, so data starts at row 2. The columns are time, value, units and
            // monitor.
            return new ImportValidator
            {
                FileName = fileName,
                FirstDataRow = "2",
                DateTimeColumn = "1",
                ValueColumn = "2",
                UnitsColumn = "3",
                MonitorColumn = "4"
            };
        }

        private static ImportEngine Engine(ImportValidator settings)
        {
            var engine = new ImportEngine();
            engine.SetInitialData(settings.ImportSettings);
            return engine;
        }

        [Fact]
        public void ContinueSavesEachRowAndSkipsAPossibleDuplicate()
        {
            // This reading has the same time as the second data row, which makes that row a
            // possible duplicate.
            Add(new DateTime(2026, 1, 2, 8, 0, 0), 100);
            ImportValidator settings = Settings(WriteFile(
                "Time,Value,Units,Monitor",
                "2026-01-01 08:00,90,mg/dL,Pocket",
                "2026-01-02 08:00,110,MG/DL,Pocket",
                "2026-01-03 08:00,5.5,mmol/L,Desk"));
            Assert.True(settings.FieldsAreValid);
            ImportEngine engine = Engine(settings);
            var messages = Messages(engine);

            engine.StartReadingFile();
            // The first Continue saves 90 and moves to the 110 row, which is flagged as a possible
            // duplicate. The next Continue skips that row without saving it. The last one saves
            // 5.5 and reaches the end of the file.
            engine.ContinueCommand.Execute(null);
            Assert.True(engine.PossibleDuplicate);
            engine.ContinueCommand.Execute(null);
            engine.ContinueCommand.Execute(null);

            Assert.Equal(MessageAction.ImportEngineEndOfFileReached, Assert.Single(messages).Action);
            DatabaseEntryCollection readings = AllReadings();
            Assert.Equal(new[] { 5.5, 100, 90 }, readings.Select(r => Math.Round(r.Value, 9)));
            Assert.Equal(new[] { "mmol/L", "mg/dL", "mg/dL" }, readings.Select(r => r.Units));
            // The existing reading was added with no monitor and reads back with an empty string.
            Assert.Equal(new[] { "Desk", string.Empty, "Pocket" }, readings.Select(r => r.Monitor));
        }

        /// <summary>
        /// A started engine over three readings; finished is set when it reaches the end of the file
        /// </summary>
        private ImportEngine StartedEngine(ManualResetEventSlim finished)
        {
            ImportEngine engine = Engine(Settings(WriteFile(
                "Time,Value,Units,Monitor",
                "2026-01-01 08:00,90,mg/dL,Pocket",
                "2026-01-02 08:00,110,mg/dL,Pocket",
                "2026-01-03 08:00,120,mg/dL,Pocket")));
            // The handler is subscribed before StartReadingFile, so the end-of-file message cannot
            // be missed.
            engine.VMMessage += (sender, e) =>
            {
                if (e.Action == MessageAction.ImportEngineEndOfFileReached)
                    finished.Set();
            };
            engine.StartReadingFile();
            return engine;
        }

        [Fact]
        public void SaveAllSavesTheRestOfTheFile()
        {
            var finished = new ManualResetEventSlim();
            StartedEngine(finished).SaveAllCommand.Execute(null);

            // The test waits on the event instead of assuming that SaveAll has finished when
            // Execute returns.
            Assert.True(finished.Wait(TimeSpan.FromSeconds(10)));
            Assert.Equal(3, AllReadings().Count);
        }

        [Fact]
        public void AbortDuringSaveAllStopsTheImport()
        {
            var finished = new ManualResetEventSlim();
            ImportEngine engine = StartedEngine(finished);
            engine.SaveAllCommand.Execute(null);
            // Confirming the abort straight after SaveAll stops it before any row is saved. Two
            // seconds without reaching the end of the file stands for never.
            engine.ProcessAbortConfirmation(true);

            Assert.False(finished.Wait(TimeSpan.FromSeconds(2)));
            Assert.Empty(AllReadings());
        }

        [Fact]
        public void MalformedRowMissingFileAndAbortAreReported()
        {
            // "high" is not a number, so reading this first data row raises
            // ImportEngineMalformedFile, carrying an ArgumentOutOfRangeException.
            ImportEngine engine = Engine(Settings(WriteFile("Time,Value,Units,Monitor", "2026-01-01 08:00,high,mg/dL,Pocket")));
            var messages = Messages(engine);
            engine.StartReadingFile();
            engine.AbortCommand.Execute(null);
            engine.ProcessAbortConfirmation(true);

            ImportEngine missing = Engine(Settings(Path.Combine(Folder, "missing.csv")));
            var missingMessages = Messages(missing);
            missing.StartReadingFile();

            Assert.Equal(
                new[] { MessageAction.ImportEngineMalformedFile, MessageAction.ImportEngineAbort, MessageAction.ImportEngineClose },
                messages.Select(m => m.Action).ToArray());
            Assert.IsType<ArgumentOutOfRangeException>(messages[0].Ex);
            Assert.Equal(MessageAction.ImportEngineCannotOpenFile, Assert.Single(missingMessages).Action);
            Assert.Empty(AllReadings());
        }

        [Fact]
        public void SettingsAreValidatedAndHandedOn()
        {
            // A file of one row with no header still passes although the first data row is 2. The
            // empty units column becomes null in the packet.
            ImportValidator settings = Settings(WriteFile("2026-01-01 08:00,90"));
            settings.UnitsColumn = string.Empty;
            Assert.True(settings.FieldsAreValid);
            ImportDataPacket packet = settings.ImportSettings;
            Assert.Equal(",", packet.Separator);
            Assert.Null(packet.UnitsColumn);
            Assert.Equal(4, packet.MonitorColumn);

            settings.SelectedDelimeter = settings.PossibleDelimiters[1];
            Assert.Equal("\t", settings.ImportSettings.Separator);

            // Index 2 is the custom delimiter, which stays invalid until text is typed for it.
            settings.SelectedDelimeter = settings.PossibleDelimiters[2];
            Assert.False(settings.FieldsAreValid);
            Assert.False(Settings(Path.Combine(Folder, "missing.csv")).FieldsAreValid);
            // Each change is made to a fresh copy of the valid settings, so each case fails on one
            // field alone. The cases are row 0, column 1001, a column that is not a number, and a
            // value column equal to the time column.
            foreach (Action<ImportValidator> change in new Action<ImportValidator>[]
            {
                s => s.FirstDataRow = "0",
                s => s.DateTimeColumn = "1001",
                s => s.ValueColumn = "x",
                s => s.ValueColumn = "1"
            })
            {
                ImportValidator invalid = Settings(settings.FileName);
                change(invalid);
                Assert.False(invalid.FieldsAreValid);
            }
        }

        [Fact]
        public void TypingTheCustomDelimiterEnablesImport()
        {
            ImportValidator settings = Settings(WriteFile("2026-01-01 08:00;90"));
            var changed = new List<string>();
            settings.PropertyChanged += (sender, e) => changed.Add(e.PropertyName);
            settings.SelectedDelimeter = settings.PossibleDelimiters[2];
            // Choosing the custom delimiter raises exactly these two notifications, in this order.
            Assert.Equal(new[] { nameof(ImportValidator.UseCustomDelimiter), nameof(ImportValidator.FieldsAreValid) }, changed);
            changed.Clear();

            // Typing the delimiter raises FieldsAreValid again, and this time it holds.
            settings.CustomDelimiter = ";";

            Assert.Contains(nameof(ImportValidator.FieldsAreValid), changed);
            Assert.True(settings.FieldsAreValid);
            Assert.Equal(";", settings.ImportSettings.Separator);
        }
    }
}
