/*
 * Shows the stored readings of one table over a day range. Query reads history1 or history2 from
 * history.ldb through Class_DbRuns into table, binds it to the grid and redraws the chart. Delete
 * removes the same range and then queries again, and Export hands the last rows read to
 * Class_ExcelExport. The table and dates are taken from the combo boxes and pickers at each click,
 * through TableName, InRange and Range(). Each database call is preceded by
 * Class_lock.reciveFlag(); the history tests expect a query to wait there while the main window
 * holds Class_lock.lockObject to store a device message.
 */
using System;
using System.Data;
using System.Data.SQLite;
using System.Linq;
using System.Windows.Forms;
using System.Windows.Forms.DataVisualization.Charting;
using Energe_Demand_PC_Software;

namespace Form_DatePicker
{
    /// <summary>
    /// The history window: reads, charts, deletes and exports the readings stored in history.ldb.
    /// </summary>
    class Form_DatePicker : Form
    {
        internal DateTimePicker dtpFrom = new DateTimePicker();
        internal DateTimePicker dtpTo = new DateTimePicker();
        internal ComboBox cmbTable = new ComboBox();
        internal ComboBox cmbKind = new ComboBox();
        internal Chart chart = new Chart();
        internal DataGridView grid = new DataGridView();
        internal Label lblStatus = new Label();
        internal DataTable table = new DataTable();

        private Class_DbRuns db = new Class_DbRuns();

        public Form_DatePicker()
        {
            Text = "History";
            ClientSize = new System.Drawing.Size(900, 620);
            dtpFrom.Format = dtpTo.Format = DateTimePickerFormat.Short;
            dtpFrom.SetBounds(10, 10, 130, 20);
            dtpTo.SetBounds(150, 10, 130, 20);
            cmbTable.DropDownStyle = cmbKind.DropDownStyle = ComboBoxStyle.DropDownList;
            // Item order matters: index 0 selects history1 and index 1 selects history2 in
            // TableName.
            cmbTable.Items.AddRange(new object[] { "hourly", "real-time" });
            cmbTable.SelectedIndex = 0;
            cmbTable.SetBounds(290, 10, 100, 20);
            // The index of each kind is the case number in DrawChart's switch, so reordering these
            // items changes which Class_Chart method draws them.
            cmbKind.Items.AddRange(new object[] { "line", "column", "rate", "stacked" });
            cmbKind.SelectedIndex = 0;
            cmbKind.SetBounds(400, 10, 100, 20);
            lblStatus.SetBounds(10, 40, 880, 20);
            chart.SetBounds(10, 65, 880, 320);
            grid.SetBounds(10, 395, 880, 215);
            grid.ReadOnly = true;
            grid.AllowUserToAddRows = false;
            Controls.AddRange(new Control[] { dtpFrom, dtpTo, cmbTable, cmbKind, lblStatus, chart, grid,
                MakeButton("Query", 510, delegate { Query(); }),
                MakeButton("Delete", 600, delegate { Delete(); }),
                MakeButton("Export", 690, delegate { new Class_ExcelExport().SendDataToExcel(table, TableName); }) });
        }

        private Button MakeButton(string text, int x, EventHandler click)
        {
            Button button = new Button();
            button.Text = text;
            button.SetBounds(x, 8, 80, 24);
            button.Click += click;
            return button;
        }

        private string TableName
        {
            get { return cmbTable.SelectedIndex == 0 ? "history1" : "history2"; }
        }

        /// <summary>
        /// dt_date from the from-day up to, not including, the day after the to-day: InRange with the values of Range().
        /// </summary>
        private const string InRange = " WHERE dt_date >= @from AND dt_date < @to";

        private SQLiteParameter[] Range()
        {
            return new SQLiteParameter[] {
                new SQLiteParameter("@from", dtpFrom.Value.ToString("yyyyMMdd")),
                new SQLiteParameter("@to", dtpTo.Value.Date.AddDays(1).ToString("yyyyMMdd")) };
        }

        internal void Query()
        {
            Class_lock.reciveFlag();
            // Only the table name is joined into the SQL text, and it is always one of TableName's
            // two fixed names; the dates go as parameters. ORDER BY gives the chart its X order.
            table = db.Db_data_Reader("SELECT * FROM " + TableName + InRange + " ORDER BY dt_date", Range());
            grid.DataSource = table;
            DrawChart();
        }

        internal void Delete()
        {
            Class_lock.reciveFlag();
            bool done = db.Db_data_Query("DELETE FROM " + TableName + InRange, Range());
            // Queries again so the grid and chart show what is left. The status is set afterwards
            // from the delete's own result, which Query does not touch.
            Query();
            lblStatus.Text = done ? "Deleted" : "Delete failed";
        }

        private void DrawChart()
        {
            Class_Chart chartc = new Class_Chart();
            chartc.kwlabel = TableName == "history1";
            string title = chartc.kwlabel ? "Energy (KWh)" : "Power (KW)";
            chartc.InitialChart(ref chart, title, 1);
            chartc.MakeLegend(ref chart, title, "right", 0);
            // The X labels are the stored dt_date strings, one per row, in the same row order as
            // every Column() array, so label i and value i come from the same row.
            string[] x = table.AsEnumerable().Select(dr => dr["dt_date"].ToString()).ToArray();
            for (int ch = 1; ch <= 10; ch++)
            {
                double[] y = Column("ch" + ch, 1);
                switch (cmbKind.SelectedIndex)
                {
                    case 0: chartc.AddChartSpine(ref chart, 0, 0, "ch" + ch, ref x, ref y, false);
                        break;
                    case 1: chartc.AddChartColumn1(ref chart, 0, 0, "ch" + ch, ref x, ref y, false);
                        break;
                    case 2: chartc.AddChartColumnRate(ref chart, 0, 0, "ch" + ch, ref x, ref y);
                        break;
                    case 3: chartc.AddChartPie(ref chart, 0, 0, "ch" + ch, ref x, ref y);
                        break;
                }
            }
            if (!chartc.kwlabel)
            {
                // tmpr is divided by 10, so a stored 253 is drawn as 25.3; history1 gets no
                // temperature series.
                double[] tmpr = Column("tmpr", 10);
                chartc.AddChartLine(ref chart, 0, 0, "tmpr", ref x, ref tmpr, false);
            }
            chart.Invalidate();
        }

        private double[] Column(string name, double divisor)
        {
            return table.AsEnumerable().Select(dr => Convert.ToDouble(dr[name]) / divisor).ToArray();
        }
    }
}
