/*
 * Tests the PGSISI2 main panel shown for a chosen sensor: its settings fields, start, power and
 * sample rate controls, and the graph's context menu. It then tests GraphControlWithTrigger,
 * OutputBar and GraphSize on their own. Controls are read and changed through Gui.On and Gui.Do on
 * the window's thread, and controls the tests create are made on that thread too. Each expected
 * number is worked out from the settings given: a Y range is split into ten intervals, and the
 * output bar maps its value range onto its pixel height.
 */
using System;
using System.Windows.Forms;
using EvalkitSoftware.View;
using EvalkitSoftware.View.DevicePanels;
using EvalkitSoftware.View.Dialogs;
using ProgrammerModule;
using SensorModule;
using Xunit;

namespace EvalkitSoftware.Tests
{
    [Collection("Program")]
    public class SensorPanelTests
    {
        private readonly ProgramFixture mProgram;

        public SensorPanelTests(ProgramFixture program)
        {
            mProgram = program;
        }

        /// <summary>
        /// Connects the box, chooses the sensor, and returns the panel the main window holds in its
        /// MainPanel field.
        /// </summary>
        private MainPanel_PGSISI2 ChooseSensor(string serial, string sensor)
        {
            mProgram.ChooseSensor(serial, sensor);
            return (MainPanel_PGSISI2)Gui.Field<IMainPanelPGSISI>(mProgram.Main, "MainPanel");
        }

        private static TLI4970 Device(MainWindow window)
        {
            return Gui.Field<TLI4970>(window, "mDevice");
        }

        [Fact]
        public void ChoosingASensorShowsItsSettingsAndNoneRemovesThePanel()
        {
            MainPanel_PGSISI2 panel = ChooseSensor("PGPAN001", "TLx4970-D025Tx");
            MainWindow main = mProgram.Main;
            Assert.Equal("16 SPI", Gui.On(main, () => Gui.Find<TextBox>(main, "tbProtocol").Text));
            Assert.True(Gui.On(main, () => panel.Parent != null && panel.Visible));
            Assert.Equal("18 kHz", panel.tbLpSetting.Text);
            Assert.Equal("30", panel.tbOvcl.Text);
            Assert.Equal("350", panel.tbOvcf.Text);
            Assert.Equal("Unlocked", panel.tbLock.Text);
            Assert.Equal("Productive", panel.tbIcStat.Text);
            // The chip ID is shown as the three words 0x0001, 0A12 and 4970 joined into one hex
            // number.
            Assert.Equal("0x00010A124970", panel.tbChipId.Text);

            // The combo box is enabled before None is selected. Choosing None takes the panel off
            // the window and drops the device object.
            Gui.Do(main, () => Gui.Find<ComboBox>(main, "cbSensors").Enabled = true);
            Gui.Do(main, () => Gui.Find<ComboBox>(main, "cbSensors").SelectedItem = "None");
            Assert.Null(panel.Parent);
            Assert.Null(Device(main));
            mProgram.Disconnect("PGPAN001");
        }

        [Fact]
        public void TheSampleRateChoiceSetsTheSensorsSampleRate()
        {
            MainPanel_PGSISI2 panel = ChooseSensor("PGPAN002", "TLx4970-D050Tx");
            MainWindow main = mProgram.Main;
            // Index 3 of the panel's choice selects the same index of the device's svSampleRates.
            Gui.Do(main, () => panel.cbSampleRate.SelectedIndex = 3);
            Assert.Equal(Device(main).svSampleRates[3], Device(main).SampleRate);
            mProgram.Disconnect("PGPAN002");
        }

        [Fact]
        public void StartShowsTheLiveCurrentAndStopEndsIt()
        {
            MainPanel_PGSISI2 panel = ChooseSensor("PGPAN003", "TLx4970-D050Tx");
            MainWindow main = mProgram.Main;
            // While the sensor is running, the button reads Stop and power switching is disabled.
            // The wait ends once the graph holds as many values as its capacity.
            mProgram.Click(main, "bStart");
            Assert.Equal("Stop", Gui.On(main, () => Gui.Find<Button>(main, "bStart").Text));
            Assert.False(Gui.On(main, () => Gui.Find<Button>(main, "bPowerOn").Enabled));
            Gui.WaitFor(() => Gui.On(main, () => panel.gcCurrent.Count) == panel.gcCurrent.Capacity, "the graph to fill");
            Assert.InRange(Gui.On(main, () => panel.obCurrent.OutputValue), 0, 20.1);

            // Stopping re-enables power and leaves the sensor answering single reads with value
            // words.
            mProgram.Click(main, "bStart");
            Assert.Equal("Start", Gui.On(main, () => Gui.Find<Button>(main, "bStart").Text));
            Assert.True(Gui.On(main, () => Gui.Find<Button>(main, "bPowerOn").Enabled));
            Assert.Equal(SpiFrame.eStatus.ValueWord, Device(main).ReadCurrent().Status);
            mProgram.Disconnect("PGPAN003");
        }

        [Fact]
        public void ThePowerButtonSwitchesTheSensorOffAndOn()
        {
            ChooseSensor("PGPAN004", "TLx4970-D050Tx");
            MainWindow main = mProgram.Main;
            // Power off makes a read return a status word; power on brings value words back.
            mProgram.Click(main, "bPowerOn");
            Assert.Equal("Power is Off", Gui.On(main, () => Gui.Find<Button>(main, "bPowerOn").Text));
            Assert.Equal(SpiFrame.eStatus.StatusWord, Device(main).ReadCurrent().Status);

            mProgram.Click(main, "bPowerOn");
            Assert.Equal("Power is On", Gui.On(main, () => Gui.Find<Button>(main, "bPowerOn").Text));
            Assert.Equal(SpiFrame.eStatus.ValueWord, Device(main).ReadCurrent().Status);
            mProgram.Disconnect("PGPAN004");
        }

        [Fact]
        public void TheGraphMenuSetsTheAxesAndCancelKeepsThem()
        {
            MainPanel_PGSISI2 panel = ChooseSensor("PGPAN005", "TLx4970-D050Tx");
            GraphControlWithTrigger graph = panel.gcCurrent;
            ToolStripItemCollection menu = graph.ContextMenuStrip.Items;

            // Menu item 1 opens the Y axis dialog, where Medium with OK sets ±20. Item 3 is the X
            // axis: Big followed by Cancel leaves the maximum at 200, and Small with OK sets the
            // capacity to 100.
            graph.BeginInvoke(new Action(() => menu[1].PerformClick()));
            SetAxis axis = AxisDialog();
            Gui.Do(axis, () => { axis.bMedium.PerformClick(); axis.bOk.PerformClick(); });
            Gui.WaitFor(() => !axis.Visible, "the axis dialog to close");
            Assert.Equal(20f, Gui.On(graph, () => graph.YAxisMaximum));
            Assert.Equal(-20f, Gui.On(graph, () => graph.YAxisMinimum));

            graph.BeginInvoke(new Action(() => menu[3].PerformClick()));
            axis = AxisDialog();
            Gui.Do(axis, () => { axis.bBig.PerformClick(); axis.bCancel.PerformClick(); });
            Gui.WaitFor(() => !axis.Visible, "the axis dialog to close");
            Assert.Equal(200f, Gui.On(graph, () => graph.XAxisMaximum));

            graph.BeginInvoke(new Action(() => menu[3].PerformClick()));
            axis = AxisDialog();
            Gui.Do(axis, () => { axis.bSmall.PerformClick(); axis.bOk.PerformClick(); });
            Gui.WaitFor(() => !axis.Visible, "the axis dialog to close");
            Assert.Equal(100, Gui.On(graph, () => graph.Capacity));

            // Item 0 autoscales. With 3 and -1 appended, the test expects 4 and -2, one beyond
            // each value.
            Gui.Do(graph, () => { graph.AppendValue(3); graph.AppendValue(-1); menu[0].PerformClick(); });
            Assert.Equal(4f, Gui.On(graph, () => graph.YAxisMaximum));
            Assert.Equal(-2f, Gui.On(graph, () => graph.YAxisMinimum));
            mProgram.Disconnect("PGPAN005");
        }

        /// <summary>
        /// Waits for a visible SetAxis and returns it, passing over any earlier one that is still
        /// open but no longer visible.
        /// </summary>
        private static SetAxis AxisDialog()
        {
            Gui.WaitFor(() => Gui.OpenForms("SetAxis").Exists(f => f.Visible), "the axis dialog");
            return (SetAxis)Gui.OpenForms("SetAxis").Find(f => f.Visible);
        }
    }

    /// <summary>
    /// Checks the graph, the output bar and the graph size dialog apart from any connected box.
    /// </summary>
    [Collection("Program")]
    public class GraphTests
    {
        private readonly ProgramFixture mProgram;

        public GraphTests(ProgramFixture program)
        {
            mProgram = program;
        }

        [Fact]
        public void AppendValueKeepsTheNewestCapacityValuesAndAutoscaleSpansThem()
        {
            // Controls are made on a window's thread: under Mono a control made elsewhere upsets the windows.
            GraphControlWithTrigger graph = Gui.On(mProgram.Main, () => new GraphControlWithTrigger { Capacity = 3 });
            Gui.Do(mProgram.Main, () =>
            {
                // With a capacity of 3, only 5, 2 and 4 remain after the appends. Autoscale spans
                // 2 to 5 and widens each end by the 0.5 tolerance, to 1.5 and 5.5. That range of
                // 4, split into ten, gives an interval of 0.4.
                foreach (float value in new float[] { -9, 1, 5, 2, 4 })
                    graph.AppendValue(value);
                graph.AutoscaleTolerance = 0.5f;
                graph.Autoscale();
            });
            Assert.Equal(3, graph.Count);
            Assert.Equal(5.5f, graph.YAxisMaximum);
            Assert.Equal(1.5f, graph.YAxisMinimum);
            Assert.Equal(0.4, graph.YAxisInterval, 5);
            // A negative tolerance is refused.
            Assert.Throws<ArgumentException>(() => graph.AutoscaleTolerance = -1);
        }

        [Fact]
        public void ASmallYRangeKeepsTenSteps()
        {
            GraphControlWithTrigger graph = Gui.On(mProgram.Main, () => new GraphControlWithTrigger());
            // A range of 0 to 3 is likewise split into ten steps of 0.3.
            Gui.Do(mProgram.Main, () => { graph.YAxisMinimum = 0; graph.YAxisMaximum = 3; });
            Assert.Equal(0.3, graph.YAxisInterval, 5);
        }

        [Fact]
        public void TheOutputBarPlacesValuesWithinItsWholeRange()
        {
            OutputBar bar = Gui.On(mProgram.Main, () => new OutputBar { Size = new System.Drawing.Size(20, 200) });
            Gui.Do(mProgram.Main, () =>
            {
                // On a 200 pixel bar running from -10 to 10, -5 lies three quarters of the way
                // down: (10 - -5) / 20 * 200 = 150. The low clamping area therefore runs from 150
                // to the bottom, 50 pixels high, and the value 0 is drawn near the middle, at 98.
                bar.MinimumOutput = -10;
                bar.MaximumOutput = 10;
                bar.ClampingLow = -5;
                bar.OutputValue = 0;
            });
            Assert.Equal(98, Gui.Field<System.Drawing.Rectangle>(bar, "rCurrentOutput").Y);
            Assert.Equal(150, Gui.Field<System.Drawing.Rectangle>(bar, "rClampingLow").Y);
            Assert.Equal(50, Gui.Field<System.Drawing.Rectangle>(bar, "rClampingLow").Height);
        }

        [Fact]
        public void TheGraphSizeDialogRefusesAWidthThatIsNoNumber()
        {
            MainWindow main = mProgram.Main;
            bool closed = false;
            // ShowDialog is queued on the main window's thread so the test thread stays free to
            // fill in the dialog and click it; closed is set once ShowDialog returns.
            main.BeginInvoke(new Action(() =>
            {
                new GraphSize(new System.Drawing.Size(310, 400)).ShowDialog(main);
                // Mono leaves the owner disabled when a modal dialog ends by hiding itself, as this one does on OK.
                main.Enabled = true;
                closed = true;
            }));
            var dialog = (GraphSize)Gui.Shown("GraphSize");
            // A width that is not a number is refused with a message, and the dialog stays open. A
            // valid 300 closes it and is kept in mGraphWidth.
            Gui.Do(dialog, () => Gui.Field<TextBox>(dialog, "tbGraphWidth").Text = "wide");
            dialog.BeginInvoke(new Action(() => Gui.Field<Button>(dialog, "btOkGraphSize").PerformClick()));
            Assert.Equal("The width and the height must be whole numbers.", Gui.AnswerMessageBox());
            Assert.True(Gui.On(dialog, () => dialog.Visible));

            Gui.Do(dialog, () => Gui.Field<TextBox>(dialog, "tbGraphWidth").Text = "300");
            dialog.BeginInvoke(new Action(() => Gui.Field<Button>(dialog, "btOkGraphSize").PerformClick()));
            Gui.WaitFor(() => closed, "the size dialog to close");
            Assert.Equal(300, dialog.mGraphWidth);
        }
    }
}
