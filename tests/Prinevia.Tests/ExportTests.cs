/*
 * Drives ExportValidator the way the export window would: set its options, execute ExportCommand,
 * then check the written file or the last message raised. Readings come out oldest first, one per
 * line. Each time is written as yyyy-MM-dd HH:mm, a delimiter follows every field, and comma is
 * the default delimiter. A last class checks the close command of About.
 */
using System;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Threading;
using AlteNex.ViewModel;
using AlteNex.ViewModel.EventArgs;
using Xunit;

namespace Prinevia.Tests
{
    public class ExportTests : TestDatabase
    {
        private static readonly DateTime Day = new DateTime(2026, 3, 10, 8, 0, 0);

        private string FileName
        {
            get { return Path.Combine(Folder, "export.txt"); }
        }

        [Fact]
        public void WritesTheHeaderAndOneLinePerReadingWithTheChosenDelimiter()
        {
            Add(Day, 100, monitor: "Pocket", statistics: true);
            Add(Day.AddDays(1).AddMinutes(30), 5.5, "mmol/L", "Desk");
            // Turning off the number and the monitor empties those fields but keeps their columns
            // and header titles, so every line has the same field count.
            var export = new ExportValidator { FileName = FileName, IncludeNumber = false, IncludeMonitor = false };
            // Index 1 is the tab, as the expected lines show.
            export.SelectedDelimiter = export.PossibleDelimiters[1];
            var messages = Messages(export);

            export.ExportCommand.Execute(null);

            Assert.Equal(MessageAction.ExportComplete, messages.Last().Action);
            // The first reading has an average of 100 but no standard deviation, being alone in
            // its window. The second has no statistics at all, yet every units column is still
            // filled.
            Assert.Equal(
                new[]
                {
                    "Time\tValue\tUnits\tNumber of Readings\tAverage\tAverage Units\tStandard Deviation\tStandard Deviation Units\tMonitor\t",
                    "2026-03-10 08:00\t100\tmg/dL\t\t100\tmg/dL\t\tmg/dL\t\t",
                    "2026-03-11 08:30\t5.5\tmmol/L\t\t\tmmol/L\t\tmmol/L\t\t"
                },
                File.ReadAllLines(FileName));
        }

        [Fact]
        public void DateRangeLeavesOutTheReadingsOutsideIt()
        {
            for (int i = -1; i < 3; i++)
            {
                Add(Day.AddDays(i), 100 + i);
            }

            var export = new ExportValidator { FileName = FileName, IncludeHeader = false, IncludePartialData = true };
            // The end date counts as a whole day: the 08:00 reading on it is kept, while the
            // readings of the day before the start and the day after the end are not.
            export.StartDate = Day.Date;
            export.EndDate = Day.Date.AddDays(1);
            export.ExportCommand.Execute(null);

            Assert.Equal(new[] { "100", "101" }, File.ReadAllLines(FileName).Select(line => line.Split(',')[1]));
        }

        [Fact]
        public void CommaExportOnACommaDecimalSystemKeepsItsColumnsAndImportsBack()
        {
            CultureInfo culture = Thread.CurrentThread.CurrentCulture;
            // German culture would write 95,5 and split the value into an extra field. The
            // expected dot and ten columns rule that out. The culture is put back in finally so
            // that later tests on this thread are not affected.
            Thread.CurrentThread.CurrentCulture = new CultureInfo("de-DE");
            try
            {
                Add(Day, 95.5, statistics: true);
                new ExportValidator { FileName = FileName, IncludeHeader = false }.ExportCommand.Execute(null);

                string[] columns = File.ReadAllLines(FileName)[0].Split(',');
                Assert.Equal(10, columns.Length);
                Assert.Equal("95.5", columns[1]);
                Assert.Equal("95.5", columns[4]);

                var import = new ImportEngine();
                import.SetInitialData(new ImportDataPacket { FileName = FileName, FirstDataRow = 1, DateTimeColumn = 1, ValueColumn = 2, Separator = "," });
                import.StartReadingFile();
                Assert.Equal("95.5", import.CurrentValue);
            }
            finally
            {
                Thread.CurrentThread.CurrentCulture = culture;
            }
        }

        [Fact]
        public void StartAfterEndAndAFileThatCannotBeWrittenAreReported()
        {
            // The dates are checked only when partial data is on, and a start after the end is
            // then refused before any file is made. With partial data off, the same dates go on to
            // the write, which fails on the missing folder and reports the exception with the end
            // of the long-running operation.
            var export = new ExportValidator { FileName = FileName, IncludePartialData = true };
            var messages = Messages(export);
            export.StartDate = Day.Date.AddDays(1);
            export.EndDate = Day.Date;
            export.ExportCommand.Execute(null);

            Assert.Equal(MessageAction.ExportDateError, messages.Last().Action);
            Assert.False(File.Exists(FileName));

            export.FileName = Path.Combine(Folder, "missing", "export.txt");
            export.IncludePartialData = false;
            export.ExportCommand.Execute(null);

            Assert.Equal(MessageAction.AllWindowsLongRunningOperationEnd, messages.Last().Action);
            Assert.IsType<DirectoryNotFoundException>(messages.Last().Ex);
        }
    }

    public class AboutTests
    {
        [Fact]
        public void CloseCommandClosesTheWindow()
        {
            var about = new About();
            MessageAction? received = null;
            about.VMMessage += (sender, e) => received = e.Action;

            about.CloseCommand.Execute(null);

            Assert.Equal(MessageAction.AboutWindowClose, received);
        }
    }
}
