/*
 * Exercises the history window against a history.ldb filled the way the device fills it. The
 * constructor recreates the database, stores two days of readings in both tables through a main
 * window, and sets both pickers to the later day, so every test starts from the same eight rows.
 */
using System;
using System.Data;
using System.Linq;
using System.Threading;
using System.Windows.Forms.DataVisualization.Charting;
using Energe_Demand_PC_Software;
using Xunit;

namespace Tests
{
    public class HistoryTests
    {
        private Form_DatePicker.Form_DatePicker history = new Form_DatePicker.Form_DatePicker();

        /// <summary>history.ldb made by the start, holding readings of two days in both tables, stored by the main window.</summary>
        public HistoryTests()
        {
            Device.FreshHistory();
            var main = new Form_computer_rp.Form_computer_rp();
            foreach (string day in new[] { "20261212", "20261213" })
            {
                for (int hour = 8; hour <= 9; hour++)
                {
                    // Hourly channels start at the hour, so ch10 is hour + 9. Real-time lines add
                    // minute 30, channels starting at hour + 0.5, and a tmpr of 240 + hour, which
                    // the chart shows divided by 10.
                    main.ReceiveLine(Device.Line("MH01" + day + hour.ToString("00") + Device.Channels(hour)));
                    main.ReceiveLine(Device.Line("MS06" + (240 + hour) + day + hour.ToString("00") + "30" + Device.Channels(hour + 0.5)));
                }
            }
            history.dtpFrom.Value = history.dtpTo.Value = new DateTime(2026, 12, 13);
        }

        [Theory]
        [InlineData(0, 0, SeriesChartType.Line)]
        [InlineData(0, 1, SeriesChartType.Column)]
        [InlineData(0, 2, SeriesChartType.Column)]
        [InlineData(1, 3, SeriesChartType.StackedColumn)]
        public void QueryShowsOneDayInGridAndChart(int tableIndex, int kind, SeriesChartType chartType)
        {
            history.cmbTable.SelectedIndex = tableIndex;
            history.cmbKind.SelectedIndex = kind;
            history.Query();

            string[] dates = tableIndex == 0 ? new[] { "2026121308", "2026121309" } : new[] { "202612130830", "202612130930" };
            Assert.Equal(dates, history.table.AsEnumerable().Select(dr => dr.Field<string>("dt_date")));
            Assert.Same(history.table, history.grid.DataSource);
            var series = history.chart.Series;
            // Ten channel series, plus the temperature series for history2.
            Assert.Equal(tableIndex == 0 ? 10 : 11, series.Count);
            Assert.Equal(chartType, series["ch1"].ChartType);
            // Only the rate and stacked kinds are expected to carry the percent label.
            Assert.Equal(kind >= 2, series["ch1"].Label == "#PERCENT{P1}");
            Assert.Equal(dates, series["ch10"].Points.Select(p => p.AxisLabel));
            double first = tableIndex == 0 ? 8 : 8.5;
            Assert.Equal(new[] { first + 9, first + 10 }, series["ch10"].Points.Select(p => p.YValues[0]));
            if (tableIndex == 1)
                Assert.Equal(new[] { 24.8, 24.9 }, series["tmpr"].Points.Select(p => p.YValues[0]));
        }

        [Fact]
        public void DeleteRemovesThatDayOnly()
        {
            // Deletes the later day from history1 only, since the table box is still at its first
            // item.
            history.Delete();
            Assert.Equal("Deleted", history.lblStatus.Text);
            Assert.Empty(history.table.Rows);

            history.dtpFrom.Value = new DateTime(2026, 12, 1);
            history.Query();
            Assert.Equal(new[] { "2026121208", "2026121209" }, history.table.AsEnumerable().Select(dr => dr.Field<string>("dt_date")));
            // history2 keeps all four rows, because Delete touches only the selected table.
            Assert.Equal(4, Device.Rows("SELECT * FROM history2").Rows.Count);
        }

        [Fact]
        public void QueryWaitsForAStoreInProgress()
        {
            var query = new Thread(history.Query);
            // The test thread holds the lock as ReceiveLine does. The query thread must still be
            // running after 300 ms and end once the lock is released, having read the later day's
            // two hourly rows.
            lock (Class_lock.lockObject)
            {
                query.Start();
                Assert.False(query.Join(300));
            }
            Assert.True(query.Join(10000));
            Assert.Equal(2, history.table.Rows.Count);
        }

        [Fact]
        public void StartMakesTheSchemaAndAFailingStatementAnswersFalse()
        {
            Assert.True(new Class_DbRuns().CheckFile());
            // Statements that run, even two SELECTs in one call, answer true; a statement against
            // a table that does not exist answers false.
            Assert.True(new Class_DbRuns().Db_data_Query("SELECT ch10 FROM history1; SELECT tmpr, int_hour FROM history2"));
            Assert.False(new Class_DbRuns().Db_data_Query("DELETE FROM no_such_table"));
        }
    }
}
