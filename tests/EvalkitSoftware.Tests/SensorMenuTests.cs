/*
 * Tests the dialogs reached from the main window's menus once a PGSISI2 box is connected and a
 * TLI4970 sensor chosen: the EEPROM map, the SICI and SPI interface dialog, the EMC test, About,
 * and the timing dialog. Dialogs are opened and buttons pressed by queuing clicks with
 * BeginInvoke, because many of them end in a modal message box that the test thread answers with
 * Gui.AnswerMessageBox. File dialogs are answered through FileDialogs. Each test disconnects its
 * box at the end and resets any setting it changed.
 */
using System;
using System.IO;
using System.Reflection;
using System.Threading;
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
    public class SensorMenuTests
    {
        private readonly ProgramFixture mProgram;
        /// <summary>
        /// Set by ChooseSensor and read by Open, so ChooseSensor must run before any dialog is
        /// opened.
        /// </summary>
        private MainWindow mMain;

        public SensorMenuTests(ProgramFixture program)
        {
            mProgram = program;
        }

        /// <summary>
        /// Connects the given box through the fixture, chooses the TLx4970-D050Tx sensor, and
        /// returns the window's mDevice.
        /// </summary>
        private TLI4970 ChooseSensor(string serial)
        {
            mProgram.ChooseSensor(serial, "TLx4970-D050Tx");
            mMain = mProgram.Main;
            return Gui.Field<TLI4970>(mMain, "mDevice");
        }

        /// <summary>Opens a dialog from a menu item of the main window and returns it once shown.</summary>
        private T Open<T>(string menuItem) where T : Form
        {
            var item = Gui.Field<ToolStripMenuItem>(mMain, menuItem);
            // The click is queued so the test thread can go on to wait for the dialog, which is
            // found by its type's name.
            mMain.BeginInvoke(new Action(() => item.PerformClick()));
            return (T)Gui.Shown(typeof(T).Name);
        }

        private static void Press(Form dialog, string button)
        {
            // Queued rather than run through Gui.Do, so a message box opened by the button does
            // not hold the test thread.
            dialog.BeginInvoke(new Action(() => Gui.Field<Button>(dialog, button).PerformClick()));
        }

        /// <summary>Selects a node of the map's tree and types a value into a value box, ended with Enter.</summary>
        private static string Type(EEPROMMap map, string node, string box, string text)
        {
            var tree = Gui.Field<TreeView>(map, "tvEEPROM");
            var textBox = Gui.Field<TextBox>(map, box);
            Gui.Do(map, () =>
            {
                // Selecting expands the line; inside an update the tree repaints instead of scrolling, which
                // can hang a window under Mono while another window's thread reads the display's events.
                tree.BeginUpdate();
                foreach (TreeNode line in tree.Nodes[0].Nodes)
                    foreach (TreeNode block in line.Nodes)
                        if (block.Text == node)
                            tree.SelectedNode = block;
                tree.EndUpdate();
                // Setting Text from code leaves Modified false, so it is set by hand the way a
                // user edit would set it.
                textBox.Text = text;
                textBox.Modified = true;
            });
            // The private <box>_KeyPress handler is called with a carriage return to commit the
            // value, as the Enter key would. The sleep gives the queued call time to run before
            // the box is read back.
            MethodInfo keyPress = typeof(EEPROMMap).GetMethod(box + "_KeyPress", BindingFlags.NonPublic | BindingFlags.Instance);
            map.BeginInvoke(new Action(() => keyPress.Invoke(map, new object[] { textBox, new KeyPressEventArgs('\r') })));
            Thread.Sleep(300);
            return Gui.On(map, () => textBox.Text);
        }

        [Fact]
        public void TheEepromMapEditsBurnsSavesLoadsAndLocks()
        {
            TLI4970 device = ChooseSensor("PGMEN001");
            EEPROMMap map = Open<EEPROMMap>("eEPROMRegisterToolStripMenuItem");

            // The test expects 100 typed as OVCL to come back as 63, and a hex value to be padded
            // to four digits. A write to CHIP_ID_0 is refused.
            Assert.Equal("63", Type(map, "OVCL", "tbDec", "100"));
            Assert.Equal("0x0002", Type(map, "LP_SETTING", "tbHex", "0x2"));
            Type(map, "CHIP_ID_0", "tbDec", "1");
            Assert.Equal("Cannot write precal area!", Gui.AnswerMessageBox());

            // A second burn with no edit in between is reported as unchanged.
            Press(map, "bBurn");
            Assert.Equal("Burning of EEPPROM was successful", Gui.AnswerMessageBox());
            Press(map, "bBurn");
            Assert.Equal("The EEPROM is unchanged.", Gui.AnswerMessageBox());

            // The map is saved, then a sample memory of another size is saved as wrong.xml;
            // loading it must fail with a dimension error.
            string saved = Path.Combine(mProgram.Folder, "map.xml");
            Press(map, "bSave");
            FileDialogs.Answer(saved);
            Gui.WaitFor(() => File.Exists(saved), "the saved map");
            string wrong = Path.Combine(mProgram.Folder, "wrong.xml");
            MemoryModuleTests.SampleMemory().SaveMemoryConfig(wrong);
            Press(map, "bLoad");
            FileDialogs.Answer(wrong);
            Assert.StartsWith("Cannot load file:\nLoaded EEPROM has different dimension", Gui.AnswerMessageBox());

            // Editing OVCL and then loading the saved map brings back the burned content, so the
            // burn that follows finds nothing to change.
            Type(map, "OVCL", "tbDec", "5");
            Press(map, "bLoad");
            FileDialogs.Answer(saved);
            Thread.Sleep(300);
            Press(map, "bBurn");
            Assert.Equal("The EEPROM is unchanged.", Gui.AnswerMessageBox());

            // Set in RAM puts OVCL 7 into register 5, where the test expects it in bits 10 to 15:
            // 7 << 10 is 7168, kept by the 0xFC00 mask. Read then fetches the EEPROM again, which
            // still holds 63, and Type with empty text just returns the box's contents after the
            // commit.
            Type(map, "OVCL", "tbDec", "7");
            Press(map, "bSetInRam");
            Thread.Sleep(300);
            Assert.Equal(7 << 10, ReadRegister(device, 5) & 0xFC00);
            Press(map, "bRead");
            Thread.Sleep(300);
            Assert.Equal("63", Type(map, "OVCL", "tbDec", ""));

            // The designer hides the Lock button, so its handler is called directly.
            MethodInfo lockClick = typeof(EEPROMMap).GetMethod("bLock_Click", BindingFlags.NonPublic | BindingFlags.Instance);
            map.BeginInvoke(new Action(() => lockClick.Invoke(map, new object[] { null, EventArgs.Empty })));
            // Locking asks for confirmation, which is answered Yes. A second lock is refused as
            // already locked.
            Assert.Equal("Do you really want to lock the EEPROM?", Gui.AnswerMessageBox(DialogResult.Yes));
            Assert.Equal("EEPROM was locked successfully.", Gui.AnswerMessageBox());
            map.BeginInvoke(new Action(() => lockClick.Invoke(map, new object[] { null, EventArgs.Empty })));
            Assert.Equal("EEPROM is already locked.", Gui.AnswerMessageBox());

            Press(map, "bClose");
            Gui.WaitFor(() => !map.Visible, "the map to close");
            // Closing the map makes the panel read the settings again. It shows Locked and OVCL
            // 189, which is three times the raw 63.
            var panel = (MainPanel_PGSISI2)Gui.Field<IMainPanelPGSISI>(mMain, "MainPanel");
            Gui.WaitFor(() => Gui.On(mMain, () => panel.tbLock.Text) == "Locked", "the panel to read the settings again");
            Assert.Equal("189", Gui.On(mMain, () => panel.tbOvcl.Text));
            mProgram.Disconnect("PGMEN001");
        }

        /// <summary>
        /// Sends three SICI words and returns the reply to the last one. The second word carries
        /// the address above bit 8, with bit 15 set: address 5 gives 0x8500. The shift binds
        /// tighter than |, so no brackets are needed.
        /// </summary>
        private static ushort ReadRegister(TLI4970 device, int address)
        {
            device.SiciWrite(0xAABF);
            device.SiciWrite((ushort)(0x8000 | address << 8));
            return device.SiciWrite(0);
        }

        [Fact]
        public void InterfacesSendASiciWordAndReadASpiWord()
        {
            ChooseSensor("PGMEN002");
            SensorInterfaces dialog = Open<SensorInterfaces>("sICIInterfaceToolStripMenuItem");
            // Sends the same kind of three-word sequence through the dialog; the reply box shows
            // the answer to the last word.
            foreach (string word in new[] { "0xAABF", "0x8400", "0x0000" })
                Gui.Do(dialog, () => { dialog.tbSiciWord.Text = word; dialog.bSici.PerformClick(); });
            Assert.Equal("0x44A3", Gui.On(dialog, () => dialog.tbSiciReply.Text));

            Gui.Do(dialog, () => dialog.bSpi.PerformClick());
            string spi = Gui.On(dialog, () => dialog.tbSpi.Text);
            Assert.Contains("Value word", spi);
            Assert.Contains("Parity: ok", spi);
            Gui.Do(dialog, () => dialog.Close());
            mProgram.Disconnect("PGMEN002");
        }

        [Fact]
        public void TheEmcTestCountsReadingsOutOfRangeAndStatusWords()
        {
            // The setting is turned on before the sensor is chosen, and the test expects the EMC
            // menu item to be visible. It is turned off again at the end.
            Properties.Settings.Default.EnableEmcTest = true;
            TLI4970 device = ChooseSensor("PGMEN003");
            Assert.True(Gui.On(mMain, () => Gui.Field<ToolStripMenuItem>(mMain, "tsmiEmcTest").Visible));
            EMCTest dialog = Open<EMCTest>("eMCTestToolStripMenuItem");
            // The band of ±0.01 A is narrow enough that the test expects readings outside it. The
            // second bStart click stops the run before the counts are read.
            Gui.Do(dialog, () => { dialog.tbMinimum.Text = "-0.01"; dialog.tbMaximum.Text = "0.01"; dialog.bStart.PerformClick(); });
            Thread.Sleep(500);
            Gui.Do(dialog, () => dialog.bStart.PerformClick());
            Assert.True(int.Parse(Gui.On(dialog, () => dialog.tbReadings.Text)) > 0);
            Assert.True(int.Parse(Gui.On(dialog, () => dialog.tbOutOfRange.Text)) > 0);
            Assert.Equal("0", Gui.On(dialog, () => dialog.tbStatusWords.Text));

            // With the sensor off, every reading is a status word, so the readings count and the
            // status word count must match.
            device.PowerOff();
            Gui.Do(dialog, () => dialog.bStart.PerformClick());
            Thread.Sleep(300);
            Gui.Do(dialog, () => dialog.bStart.PerformClick());
            Assert.Equal(Gui.On(dialog, () => dialog.tbReadings.Text), Gui.On(dialog, () => dialog.tbStatusWords.Text));
            Gui.Do(dialog, () => dialog.Close());
            Properties.Settings.Default.EnableEmcTest = false;
            mProgram.Disconnect("PGMEN003");
        }

        [Fact]
        public void AboutShowsTheFirmwareVersionAndTimingFailsOnAPgsisi2()
        {
            ChooseSensor("PGMEN004");
            About about = Open<About>("aboutToolStripMenuItem");
            Assert.Contains("Firmware: PGSISI2 firmware 2.0 (stand-in)", Gui.On(about, () => about.lText.Text));
            Gui.Do(about, () => about.Close());

            // Setting the EEPROM timing is expected to fail on a PGSISI2 and to report this in a
            // message box.
            timingDialog timing = Open<timingDialog>("setEEPROMTimingToolStripMenuItem");
            timing.BeginInvoke(new Action(() => timing.bSet.PerformClick()));
            Assert.StartsWith("Cannot set the EEPROM timing", Gui.AnswerMessageBox());
            Gui.Do(timing, () => timing.Close());
            mProgram.Disconnect("PGMEN004");
        }
    }
}
