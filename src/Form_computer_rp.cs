/*
 * Runs the main window's two halves. On Load it opens or creates report_real.xml and starts a
 * background thread. That thread connects by TCP to the ip and port in sett_program.xml and passes
 * each ASCII line the device sends to ReceiveLine, which hands it to rxmsg under
 * Class_lock.lockObject and shows the resulting link state. Send builds a settings message with
 * txmsg and writes it on the same connection. The report entries live in Class_XmlToLinq's static
 * xmlPowerDay, and every change goes through ChangeReport, which applies it, saves the file and
 * refills the list.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Linq;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using System.Windows.Forms;
using System.Xml.Linq;
using Energe_Demand_PC_Software;

namespace Form_computer_rp
{
    /// <summary>
    /// The main window: the device link (stores what the device sends, sends settings to it) and
    /// the power report file.
    /// </summary>
    class Form_computer_rp : Form
    {
        /// <summary>
        /// Both files are looked up in the process's current directory, which need not be the
        /// executable's folder.
        /// </summary>
        private string url_settxml = System.Environment.CurrentDirectory + @"\sett_program.xml";
        private string url_realxml = System.Environment.CurrentDirectory + @"\report_real.xml";

        private Class_Xml_rxmsg rxmsg = new Class_Xml_rxmsg();
        private Class_Xml_txmsg txmsg = new Class_Xml_txmsg();
        /// <summary>
        /// Set by the listener thread once it connects and read by SendSetting on the UI thread; it
        /// stays null before that or when connecting fails.
        /// </summary>
        private TcpClient client;
        /// <summary>
        /// Both flags are passed by ref to rxmsg.dataReceived for every line. In the tests,
        /// wizardconnt turns true when a line's three length digits match and false when they
        /// don't, and nonedone turns false on a NONE hourly reply.
        /// </summary>
        internal bool wizardconnt = false;
        internal bool nonedone = true;

        private Label lblStatus = new Label();
        private ComboBox cmbType = new ComboBox();
        private TextBox txtKey = new TextBox();
        private TextBox txtValue = new TextBox();
        private TextBox txtDate = new TextBox();
        private TextBox txtWatt = new TextBox();
        private TextBox txtUnit = new TextBox();
        internal ListBox lstReport = new ListBox();
        private Label lblFound = new Label();

        public Form_computer_rp()
        {
            Text = "Energy demand";
            ClientSize = new System.Drawing.Size(560, 420);
            //-----device link--------------------------
            Place(lblStatus, 10, 10, 540);
            cmbType.DropDownStyle = ComboBoxStyle.DropDownList;
            // Index + 1 is the type number sent, so setdata_w, at index 1, goes out as type 2.
            cmbType.Items.AddRange(new object[] { "setdata", "setdata_w", "hour" });
            cmbType.SelectedIndex = 0;
            Place("Type", cmbType, 10, 55, 100);
            Place("Key", txtKey, 120, 55, 120);
            Place("Value", txtValue, 250, 55, 120);
            Place(MakeButton("Send", SendSetting), 380, 55, 80);
            Place(MakeButton("History", delegate { new Form_DatePicker.Form_DatePicker().Show(); }), 470, 55, 80);
            //-----power report--------------------------
            Place("Date", txtDate, 10, 115, 120);
            Place("Watt", txtWatt, 140, 115, 120);
            Place("Unit", txtUnit, 270, 115, 120);
            Place(MakeButton("Add", delegate { ChangeReport(() => Class_XmlToLinq.AddPerson(txtDate.Text, txtWatt.Text, txtUnit.Text)); }), 10, 145, 60);
            Place(MakeButton("Edit", delegate { ChangeReport(() => Class_XmlToLinq.EditPerson(txtDate.Text, txtWatt.Text, txtUnit.Text)); }), 75, 145, 60);
            // Removes by the watt box only; the date and unit boxes are not read.
            Place(MakeButton("Delete", delegate { ChangeReport(() => Class_XmlToLinq.DelPerson(txtWatt.Text)); }), 140, 145, 60);
            Place(MakeButton("Clear", delegate { ChangeReport(() => Class_XmlToLinq.delete_day(url_realxml)); }), 205, 145, 60);
            Place(MakeButton("Find watt", delegate { lblFound.Text = Class_XmlToLinq.SearchPerson(txtWatt.Text); }), 270, 145, 90);
            // Lists only the matches that SearchPerson1 leaves in person1 and saves nothing; the
            // next change or OpenReport lists all entries again.
            Place(MakeButton("Find date", delegate { Class_XmlToLinq.SearchPerson1(txtDate.Text); ShowReport(Class_XmlToLinq.person1); }), 365, 145, 90);
            Place(lblFound, 10, 175, 540);
            Place(lstReport, 10, 200, 540);
            lstReport.Height = 210;
            // The report is loaded on the UI thread before the listener starts.
            Load += delegate { OpenReport(); new Thread(Listen) { IsBackground = true }.Start(); };
        }

        private void Place(Control control, int x, int y, int width)
        {
            control.SetBounds(x, y, width, control.Height);
            Controls.Add(control);
        }

        /// <summary>
        /// Places a control with its caption above it.
        /// </summary>
        private void Place(string caption, Control control, int x, int y, int width)
        {
            Place(new Label { Text = caption }, x, y - 20, width);
            Place(control, x, y, width);
        }

        private Button MakeButton(string text, EventHandler click)
        {
            Button button = new Button();
            button.Text = text;
            button.Click += click;
            return button;
        }

        private void ShowStatus(string text)
        {
            // Listen, and so ReceiveLine, runs on a background thread, and a control must be
            // changed on the thread that created it. BeginInvoke queues the change without waiting
            // for it.
            if (InvokeRequired)
                BeginInvoke((Action)(() => lblStatus.Text = text));
            else
                lblStatus.Text = text;
        }

        private string Setting(DataSet ds, string key)
        {
            // Reads the first table of the settings file; First throws InvalidOperationException
            // when no row has that key.
            return ds.Tables[0].AsEnumerable().First(dr => dr.Field<string>("_key") == key).Field<string>("_value");
        }

        //-----device link--------------------------
        /// <summary>
        /// Connects to the device named by sett_program.xml and hands it each line it sends.
        /// </summary>
        private void Listen()
        {
            DataSet ds = new DataSet();
            ds.ReadXml(url_settxml);
            string ip = Setting(ds, "ip"), port = Setting(ds, "port");
            try
            {
                // A refused or unreachable connection only shows a status and ends the thread,
                // with no retry.
                client = new TcpClient(ip, int.Parse(port));
            }
            catch (SocketException)
            {
                ShowStatus("Cannot connect to the device at " + ip + ":" + port);
                return;
            }
            ShowStatus("Connected to " + ip + ":" + port);
            StreamReader reader = new StreamReader(client.GetStream(), Encoding.ASCII);
            string line;
            // ReadLine returns null when the device closes the connection, which ends the loop and
            // the thread and leaves the last status shown.
            while ((line = reader.ReadLine()) != null)
            {
                ReceiveLine(line);
            }
        }

        /// <summary>
        /// Stores one message of the device, while the history window waits, and shows the link's state.
        /// </summary>
        internal void ReceiveLine(string line)
        {
            // The lock is held only while the message is stored, not while the status is queued,
            // so the history window waits no longer than the store.
            lock (Class_lock.lockObject)
            {
                rxmsg.dataReceived(ref wizardconnt, line, ref nonedone);
            }
            ShowStatus((wizardconnt ? "Device connected" : "Device not connected") + (nonedone ? "" : "; the device has no hourly data"));
        }

        private void SendSetting(object sender, EventArgs e)
        {
            if (client == null || !client.Connected)
            {
                ShowStatus("Not connected to the device");
                return;
            }
            byte[] message = Encoding.ASCII.GetBytes(txmsg.Message_settings_Str(cmbType.SelectedIndex + 1, txtKey.Text, txtValue.Text) + "\n");
            client.GetStream().Write(message, 0, message.Length);
        }

        //-----power report--------------------------
        internal void OpenReport()
        {
            // After this the file exists: a missing one is built by CreateXE and saved at once.
            if (File.Exists(url_realxml))
            {
                Class_XmlToLinq.ReadXml_RP(url_realxml);
            }
            else
            {
                Class_XmlToLinq.CreateXE();
                Class_XmlToLinq.SaveXml_RP(url_realxml);
            }
            ShowReport(Class_XmlToLinq.xmlPowerDay.Elements("data"));
        }

        /// <summary>
        /// Makes one change to the report, saves the file and draws the list again.
        /// </summary>
        internal void ChangeReport(Action change)
        {
            // The file is written after the change and before the list is drawn, so the list shows
            // the saved state.
            change();
            Class_XmlToLinq.SaveXml_RP(url_realxml);
            ShowReport(Class_XmlToLinq.xmlPowerDay.Elements("data"));
        }

        private void ShowReport(IEnumerable<XElement> nodes)
        {
            lstReport.Items.Clear();
            foreach (XElement el in nodes)
            {
                // A missing date, watt or unit element casts to a null string and adds nothing, so
                // such an entry still gets a line.
                lstReport.Items.Add((string)el.Element("date") + "  " + (string)el.Element("watt") + "  " + (string)el.Element("unit"));
            }
        }
    }
}
