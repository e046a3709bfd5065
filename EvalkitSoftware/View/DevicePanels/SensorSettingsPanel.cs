using System;
using System.Windows.Forms;
using HelperLibrary;

namespace EvalkitSoftware.View.DevicePanels
{
    /// <summary>
    /// The part both sensor panels share: the sensor's settings as named values, the current graph and the output
    /// bar of the current.
    /// </summary>
    internal class SensorSettingsPanel : UserControl
    {
        internal readonly TableLayoutPanel tlpSettings;
        internal readonly GraphControlWithTrigger gcCurrent;
        internal readonly OutputBar obCurrent;
        internal readonly Label tbLpSetting, tbOcdPP, tbOcdOff, tbSrOcd, tbSrDio, tbOvcl, tbOvcf, tbLock, tbIcStat, tbChipId;

        public SensorSettingsPanel()
        {
            tlpSettings = new TableLayoutPanel { ColumnCount = 2, Dock = DockStyle.Left, AutoSize = true, AutoSizeMode = AutoSizeMode.GrowAndShrink };
            tbLpSetting = AddSetting("Low-pass filter");
            tbOcdPP = AddSetting("OCD push-pull");
            tbOcdOff = AddSetting("OCD");
            tbSrOcd = AddSetting("Slew rate OCD");
            tbSrDio = AddSetting("Slew rate DIO");
            tbOvcl = AddSetting("OVCL [A]");
            tbOvcf = AddSetting("OVCF [ns]");
            tbLock = AddSetting("EEPROM");
            tbIcStat = AddSetting("IC status");
            tbChipId = AddSetting("Chip ID");

            gcCurrent = new GraphControlWithTrigger { Dock = DockStyle.Fill, Caption = "Current", YAxisDescription = "I [A]", XAxisDescription = "Samples" };
            gcCurrent.Capacity = 200;
            gcCurrent.YAxisMaximum = 60;
            gcCurrent.YAxisMinimum = -60;
            gcCurrent.YAxisInterval = 10;
            obCurrent = new OutputBar { Dock = DockStyle.Right, Width = 60, Unit = "A", MaximumOutput = 51.2, ClampingHigh = 51.2 };

            Controls.Add(gcCurrent);
            Controls.Add(obCurrent);
            Controls.Add(tlpSettings);
            Dock = DockStyle.Fill;
        }

        internal Label AddSetting(string name)
        {
            var value = new Label { BorderStyle = BorderStyle.Fixed3D, Width = 140 };
            AddSetting(name, value);
            return value;
        }

        internal void AddSetting(string name, Control value)
        {
            int row = tlpSettings.Controls.Count / 2;
            tlpSettings.Controls.Add(new Label { Text = name, AutoSize = true, Anchor = AnchorStyles.Left | AnchorStyles.Top }, 0, row);
            tlpSettings.Controls.Add(value, 1, row);
        }

        /// <summary>
        /// The name that a value list of the sensor gives a value, or the number where the list has none.
        /// </summary>
        internal static string NameOf(StringValuePair[] list, int value)
        {
            StringValuePair pair = Array.Find(list, p => p.Value == value);
            return pair != null ? pair.Name : value.ToString();
        }

        /// <summary>
        /// Shows a block of currents in the graph and the newest one in the output bar (|I| against OVCL).
        /// </summary>
        internal void ShowCurrents(float[] amperes)
        {
            foreach (float a in amperes)
                gcCurrent.AppendValue(a);
            if (amperes.Length > 0)
                obCurrent.OutputValue = Math.Min(Math.Abs(amperes[amperes.Length - 1]), obCurrent.MaximumOutput);
            gcCurrent.Invalidate();
        }
    }
}
