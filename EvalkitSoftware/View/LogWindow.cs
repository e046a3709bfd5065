using System;
using System.Windows.Forms;
using EvalkitSoftware.View.Controls;
using HelperLibrary;

namespace EvalkitSoftware.View
{
    /// <summary>
    /// Shows every message the Logger logs while the window is open.
    /// </summary>
    internal class LogWindow : Form
    {
        private readonly DoubleBufferedListView lvLog;
        private delegate void dAddEntry(LoggerEventArgs e);

        public LogWindow()
        {
            lvLog = new DoubleBufferedListView { Dock = DockStyle.Fill, View = System.Windows.Forms.View.Details, FullRowSelect = true };
            lvLog.Columns.Add("Time", 80);
            lvLog.Columns.Add("Level", 110);
            lvLog.Columns.Add("Message", 600);
            Controls.Add(lvLog);
            Text = "Log";
            ClientSize = new System.Drawing.Size(800, 300);
            Icon = Properties.Resources.EvalkitIcon;
        }

        protected override void OnHandleCreated(EventArgs e)
        {
            base.OnHandleCreated(e);
            Singleton<Logger>.Instance.logEventHandler += Logger_logEventHandler;
        }

        protected override void OnFormClosed(FormClosedEventArgs e)
        {
            Singleton<Logger>.Instance.logEventHandler -= Logger_logEventHandler;
            base.OnFormClosed(e);
        }

        /// <summary>
        /// Called with the logger's lock held, so the entry is only queued for the window's thread.
        /// </summary>
        private void Logger_logEventHandler(object sender, LoggerEventArgs e)
        {
            if (IsHandleCreated)
                BeginInvoke(new dAddEntry(AddEntry), e);
        }

        /// <summary>
        /// The newest entry goes on top, where it is seen without scrolling the list.
        /// </summary>
        private void AddEntry(LoggerEventArgs e)
        {
            lvLog.Items.Insert(0, new ListViewItem(new[] { DateTime.Now.ToLongTimeString(), e.LogLvl, e.LogText }));
        }
    }
}
