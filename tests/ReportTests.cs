/*
 * Drives the power report through ChangeReport, starting from a deleted report_real.xml, and
 * checks the listed lines. A second window reads the file back to show that each change was saved.
 */
using System.IO;
using System.Linq;
using Energe_Demand_PC_Software;
using Xunit;

namespace Tests
{
    public class ReportTests
    {
        private string[] Listed(Form_computer_rp.Form_computer_rp form)
        {
            return form.lstReport.Items.Cast<string>().ToArray();
        }

        [Fact]
        public void ReportAddFindEditDeleteAndClear()
        {
            File.Delete("report_real.xml");
            var form = new Form_computer_rp.Form_computer_rp();
            form.OpenReport();
            form.ChangeReport(() => Class_XmlToLinq.AddPerson("2026-12-12", "100", "W"));
            form.ChangeReport(() => Class_XmlToLinq.AddPerson("2026-12-13", "200", "W"));
            form.ChangeReport(() => Class_XmlToLinq.AddPerson("2026-12-13", "300", "W"));
            Assert.Equal(3, Listed(form).Length);

            // SearchPerson returns a text of its own, while SearchPerson1 leaves both entries of
            // that day in person1.
            Assert.Equal("watt :200", Class_XmlToLinq.SearchPerson("200"));
            Class_XmlToLinq.SearchPerson1("2026-12-13");
            Assert.Equal(new[] { "200", "300" }, Class_XmlToLinq.person1.Select(el => (string)el.Element("watt")));

            form.ChangeReport(() => Class_XmlToLinq.DelPerson("200"));
            Assert.Equal(new[] { "2026-12-12  100  W", "2026-12-13  300  W" }, Listed(form));

            // Both remaining entries are expected to take the new date, watt and unit.
            form.ChangeReport(() => Class_XmlToLinq.EditPerson("2026-12-14", "50", "KW"));
            var reopened = new Form_computer_rp.Form_computer_rp();
            reopened.OpenReport();
            Assert.Equal(new[] { "2026-12-14  50  KW", "2026-12-14  50  KW" }, Listed(reopened));

            // Clearing through the same path empties both the list and the saved file.
            form.ChangeReport(() => Class_XmlToLinq.delete_day(System.Environment.CurrentDirectory + @"\report_real.xml"));
            Assert.Empty(Listed(form));
            reopened.OpenReport();
            Assert.Empty(Listed(reopened));
        }
    }
}
