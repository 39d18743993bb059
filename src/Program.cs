/*
 * Makes sure history.ldb exists through CheckHistory, then runs the main window until it closes.
 */
using System;
using System.IO;
using System.Windows.Forms;

namespace Energe_Demand_PC_Software
{
    static class Program
    {
        [STAThread]
        static void Main()
        {
            CheckHistory();
            Application.EnableVisualStyles();
            Application.Run(new Form_computer_rp.Form_computer_rp());
        }

        /// <summary>
        /// Creates history.ldb from history.sql when it is missing.
        /// </summary>
        internal static void CheckHistory()
        {
            Class_DbRuns db = new Class_DbRuns();
            if (!db.CheckFile())
            {
                // The whole of history.sql goes to the database in one call; nothing runs when
                // CheckFile succeeds.
                db.Db_data_Query(File.ReadAllText(System.Environment.CurrentDirectory + @"\history.sql"));
            }
        }
    }
}
