/*
 * Feeds device lines to a main window's ReceiveLine and checks what lands in history.ldb and
 * sett_program.xml, as well as the settings message that txmsg builds. xUnit makes a new instance
 * for each test, so every test gets a fresh form with its own rxmsg and a rebuilt history.ldb.
 */
using System;
using System.Data;
using System.IO;
using System.Linq;
using System.Xml.Linq;
using Energe_Demand_PC_Software;
using Xunit;

// The tests share history.ldb, sett_program.xml and report_real.xml in the output folder.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Tests
{
    static class Device
    {
        /// <summary>A device message: its length + 4 in three digits, then the body.</summary>
        public static string Line(string body)
        {
            // Worked example: the body MH01NONE has 8 characters, and 8 + 7 = 15, giving
            // 015MH01NONE, the literal the hourly test sends.
            return (body.Length + 7).ToString("000") + body;
        }

        /// <summary>6-character channels counting up from first.</summary>
        public static string Channels(double first, int count = 10)
        {
            // Each value takes six characters: Channels(1.5) gives 001.50, 002.50 and so on up to
            // 010.50, 60 characters in all.
            return string.Concat(Enumerable.Range(0, count).Select(i => (first + i).ToString("000.00")));
        }

        public static void FreshHistory()
        {
            // With the file gone, CheckFile fails and CheckHistory rebuilds the schema from
            // history.sql; File.Delete does not throw when the file is already missing.
            File.Delete("history.ldb");
            Program.CheckHistory();
        }

        public static DataTable Rows(string sql)
        {
            return new Class_DbRuns().Db_data_Reader(sql);
        }
    }

    public class DeviceLinkTests
    {
        private Form_computer_rp.Form_computer_rp form = new Form_computer_rp.Form_computer_rp();

        public DeviceLinkTests()
        {
            Device.FreshHistory();
        }

        [Fact]
        public void HourlyLineIsStoredAndNoneMeansNoHourlyData()
        {
            // The ten digits after MH01 become dt_date, and channel n holds 1.5 + n - 1, so ch10
            // is 10.5.
            form.ReceiveLine(Device.Line("MH012026121208" + Device.Channels(1.5)));

            DataRow row = Device.Rows("SELECT * FROM history1").AsEnumerable().Single();
            Assert.Equal("2026121208", row["dt_date"]);
            Assert.Equal(1.5, row["ch1"]);
            Assert.Equal(10.5, row["ch10"]);
            Assert.True(form.wizardconnt);
            Assert.True(form.nonedone);

            form.ReceiveLine("015MH01NONE");
            Assert.False(form.nonedone);
        }

        [Theory]
        [InlineData("080MH012026121208", 10, false)]   // length digits that don't match
        [InlineData("081MH012026131208", 10, true)]    // month 13
        [InlineData("075MH012026121208", 9, true)]     // too short for ten channels
        public void BadHourlyLineStoresNothing(string head, int channels, bool isMessage)
        {
            // The 14-character body head plus ten 6-character channels makes 74, and 74 + 7 = 81,
            // so 081 matches and 080 does not. Nine channels make 68, which matches 075. Only the
            // mismatched count leaves wizardconnt false.
            form.ReceiveLine(head + Device.Channels(1, channels));

            Assert.Empty(Device.Rows("SELECT * FROM history1").Rows);
            Assert.Equal(isMessage, form.wizardconnt);
        }

        [Fact]
        public void RealTimeLineIsStoredAndItsRepeatSkipped()
        {
            string line = Device.Line("MS062532026121312" + "05" + Device.Channels(20));
            form.ReceiveLine(line);

            DataRow row = Device.Rows("SELECT * FROM history2").AsEnumerable().Single();
            Assert.Equal("202612131205", row["dt_date"]);
            Assert.Equal("253", row["tmpr"]);
            Assert.Equal(29.0, row["ch10"]);

            // The row is gone before the repeat is sent, so the skip rests on what rxmsg
            // remembers, not on the table; a new minute, 06, is stored again.
            new Class_DbRuns().Db_data_Query("DELETE FROM history2");
            form.ReceiveLine(line);
            Assert.Empty(Device.Rows("SELECT * FROM history2").Rows);

            form.ReceiveLine(Device.Line("MS062532026121312" + "06" + Device.Channels(20)));
            Assert.Single(Device.Rows("SELECT * FROM history2").Rows);
        }

        [Fact]
        public void EquipmentIdIsKept()
        {
            // A 57-character id, expected under the key equiment in sett_program.xml.
            string id = "EQUIPMENT-".PadRight(57, '7');
            form.ReceiveLine(Device.Line("IPRQ" + id));

            DataSet ds = new DataSet();
            ds.ReadXml("sett_program.xml");
            Assert.Equal(id, ds.Tables[0].AsEnumerable().Single(dr => dr.Field<string>("_key") == "equiment").Field<string>("_value"));
        }

        [Fact]
        public void SettingMessageCarriesTypeKeyValueAndDay()
        {
            XElement msg = XElement.Parse(new Class_Xml_txmsg().Message_settings_Str(2, "ch3", "120"));

            Assert.Equal("setdata_w", (string)msg.Element("P_type"));
            Assert.Equal("ch3", (string)msg.Element("data").Element("key"));
            Assert.Equal("120", (string)msg.Element("data").Element("val"));
            // The day is today's day of the month without padding.
            Assert.Equal(DateTime.Now.Day.ToString(), (string)msg.Element("day"));
        }
    }
}
