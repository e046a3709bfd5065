/*
 * Drives the whole application through its windows against a simulated device bench. Each test
 * sets the attached boxes with Bench.Devices or the fixture's Refresh, clicks buttons by control
 * name, and reads the results back from controls, private fields and message boxes. Tests in the
 * "Program" collection run one at a time against the same fixture, so its main window and folder
 * carry over from test to test. For that reason each test that connects a box disconnects it
 * again, and puts back any file or setting it changes.
 */
using System.IO;
using System.Windows.Forms;
using EvalkitSoftware.View;
using ProgrammerModule;
using Xunit;

namespace EvalkitSoftware.Tests
{
    /// <summary>
    /// Being in one collection keeps these tests from running alongside the other GUI test classes
    /// that use the fixture's windows.
    /// </summary>
    [Collection("Program")]
    public class ProgramTests
    {
        private readonly ProgramFixture mProgram;

        public ProgramTests(ProgramFixture program)
        {
            mProgram = program;
        }

        [Fact]
        public void StartOpensTheWindowsWritesTheLogAndListsTheBox()
        {
            // Checks what start-up leaves behind: the log window shown, the one bench box listed
            // at start, a log file written, and no old.tmp left in the folder.
            Assert.True(mProgram.LogWindowShown);
            Assert.Equal(new[] { "PGSISI2: PGAPP001" }, mProgram.StartList);
            Assert.True(File.Exists(mProgram.Folder + "/Log.txt"));
            Assert.False(File.Exists(mProgram.Folder + "/old.tmp"));
        }

        [Fact]
        public void RefreshShowsAddedAndRemovedBoxes()
        {
            MainWindow main = mProgram.Main;
            // Each bench entry is product ID:serial. A change only shows in the list after
            // bRefresh is clicked, so adding PGAPP002 and then removing PGAPP001 each need their
            // own refresh.
            Bench.Devices("6001:PGAPP001,6001:PGAPP002");
            mProgram.Click(main, "bRefresh");
            Assert.Equal(new[] { "PGSISI2: PGAPP001", "PGSISI2: PGAPP002" }, mProgram.Programmers(main));
            Bench.Devices("6001:PGAPP002");
            mProgram.Click(main, "bRefresh");
            Assert.Equal(new[] { "PGSISI2: PGAPP002" }, mProgram.Programmers(main));
        }

        [Fact]
        public void ConnectStartsTheFirmwareAndASecondBoxGetsASecondWindow()
        {
            mProgram.Refresh("6001:PGAPP001,6001:PGAPP002");
            MainWindow main = mProgram.Main;
            // Connecting starts the firmware in this window. Its title becomes the box's name, the
            // list marks the connected box with a leading "->", and the sensor choice appears.
            mProgram.Connect(main, "PGSISI2: PGAPP001");
            Assert.Equal("PGSISI2: PGAPP001", Gui.On(main, () => main.Text));
            Assert.Contains("->PGSISI2: PGAPP001", mProgram.Programmers(main));
            Assert.True(Gui.On(main, () => Gui.Find<ComboBox>(main, "cbSensors").Visible));

            // Choosing a second box in a window that already holds one opens a new MainWindow,
            // second in mProgram.Windows. Its handle may not exist yet, hence the wait before its
            // title is read.
            mProgram.Connect(main, "PGSISI2: PGAPP002");
            Assert.Equal(2, mProgram.Windows.Count);
            MainWindow second = mProgram.Windows[1];
            Gui.WaitFor(() => second.IsHandleCreated && Gui.On(second, () => second.Text) == "PGSISI2: PGAPP002", "the second window");

            // Disconnecting in the second window closes it. The main window is then disconnected
            // too, so the next test starts without a programmer.
            mProgram.Click(second, "bDiscProgrammer", "->PGSISI2: PGAPP002");
            Gui.WaitFor(() => mProgram.Windows.Count == 1, "the second window to close");
            mProgram.Click(main, "bDiscProgrammer", "->PGSISI2: PGAPP001");
            Gui.WaitFor(() => Gui.Field<Programmer>(main, "mProgrammer") == null, "the disconnect");
        }

        [Fact]
        public void DisconnectResetsTheWindowAndALostBoxIsDisconnected()
        {
            mProgram.Refresh("6001:PGAPP001");
            MainWindow main = mProgram.Main;
            mProgram.Connect(main, "PGSISI2: PGAPP001");
            // After a disconnect, the window goes back to its default title, hides the sensor
            // choice, and lists the box without the "->" mark.
            mProgram.Click(main, "bDiscProgrammer", "->PGSISI2: PGAPP001");
            Gui.WaitFor(() => Gui.On(main, () => main.Text) == "EvalkitSoftware", "the reset window");
            Assert.False(Gui.On(main, () => Gui.Find<ComboBox>(main, "cbSensors").Visible));
            Assert.Equal(new[] { "PGSISI2: PGAPP001" }, mProgram.Programmers(main));

            mProgram.Connect(main, "PGSISI2: PGAPP001");
            // Refreshing with a bench that no longer holds the connected PGAPP001 makes the window
            // report the lost connection, drop its programmer, and list only PGAPP002.
            mProgram.Refresh("6001:PGAPP002");
            Assert.Equal("Connection lost to PGSISI2: PGAPP001", Gui.AnswerMessageBox());
            Assert.Null(Gui.Field<Programmer>(main, "mProgrammer"));
            Gui.WaitFor(() => string.Join(",", mProgram.Programmers(main)) == "PGSISI2: PGAPP002", "the list without the lost box");
        }

        [Fact]
        public void ClosingASecondWindowDisconnectsItsBoxFirst()
        {
            mProgram.Refresh("6001:PGAPP001,6001:PGAPP002");
            MainWindow main = mProgram.Main;
            mProgram.Connect(main, "PGSISI2: PGAPP001");
            mProgram.Connect(main, "PGSISI2: PGAPP002");
            MainWindow second = mProgram.Windows[1];
            // Closing the second window itself, rather than pressing its disconnect button, must
            // still release PGAPP002, which then appears unmarked in the main window's list.
            Gui.Do(second, () => second.Close());
            Gui.WaitFor(() => mProgram.Windows.Count == 1 && !second.Visible, "the second window to close");
            Assert.Contains("PGSISI2: PGAPP002", mProgram.Programmers(main));

            mProgram.Click(main, "bDiscProgrammer", "->PGSISI2: PGAPP001");
            Gui.WaitFor(() => Gui.Field<Programmer>(main, "mProgrammer") == null, "the disconnect");
        }

        [Fact]
        public void AFailedFirmwareConfigurationDisconnectsAndResetsTheWindow()
        {
            mProgram.Refresh("6001:PGAPP003");
            string firmware = mProgram.Folder + "/DaughterBoardConfigs/PGSISI2Firmware.txt";
            // With the firmware file moved away, configuring PGAPP003 fails. The finally block
            // puts the file back because the other tests read the same folder.
            File.Move(firmware, firmware + ".away");
            try
            {
                MainWindow main = mProgram.Main;
                mProgram.Click(main, "bConnectProg", "PGSISI2: PGAPP003");
                Assert.StartsWith("Can't configure device", Gui.AnswerMessageBox());
                Gui.WaitFor(() => Gui.Field<Programmer>(main, "mProgrammer") == null, "the disconnect");
                Gui.WaitFor(() => !Gui.On(main, () => Gui.Find<ComboBox>(main, "cbSensors").Visible), "the reset window");
                // The refresh is repeated on every poll until the list shows PGAPP003 alone again.
                Gui.WaitFor(() =>
                {
                    mProgram.Refresh("6001:PGAPP003");
                    return string.Join(",", mProgram.Programmers(main)) == "PGSISI2: PGAPP003";
                }, "the closed box in the list after a search");
            }
            finally
            {
                File.Move(firmware + ".away", firmware);
            }
        }

        [Fact]
        public void AnUnprogrammedChipGetsItsSerialNumberAndIsThenListed()
        {
            // An entry with no serial is an unprogrammed chip. Refreshing opens the
            // ProgramFtdiChipPgsisi form for it instead of listing it.
            mProgram.Refresh("6001:");
            Form form = Gui.Shown("ProgramFtdiChipPgsisi");
            var program = Gui.Field<Button>(form, "bProgram");
            // The click is queued with BeginInvoke because it opens a message box; a blocking call
            // would hold the test thread until that box was answered.
            form.BeginInvoke(new System.Action(program.PerformClick));
            Assert.Equal("Please enter a serial number.", Gui.AnswerMessageBox());
            Gui.Do(form, () => Gui.Field<TextBox>(form, "tbSerialNumber").Text = "PGNEW001");
            form.BeginInvoke(new System.Action(program.PerformClick));
            Gui.WaitFor(() => !form.Visible, "the chip programming form to close");

            // The same bench entry, refreshed again, is now listed under the serial just written.
            mProgram.Refresh("6001:");
            Assert.Equal(new[] { "PGSISI2: PGNEW001" }, mProgram.Programmers(mProgram.Main));
        }

        [Fact]
        public void AUwlinkIsListedWithItsProductIdAndStartsItsFirmware()
        {
            mProgram.Refresh("6010:UW0001A,6010:UW0001B");
            // While the UWLink product ID setting is empty, UWLink entries are not listed at all.
            Assert.Empty(mProgram.Programmers(mProgram.Main));
            Properties.Settings.Default["ProduktIDUWLink"] = "PID_6010";
            try
            {
                mProgram.Refresh("6010:UW0001A,6010:UW0001B");
                // Once the setting is made, only UW0001A of the two entries is listed, and
                // connecting it writes the UWLink firmware line to Log.txt.
                Assert.Equal(new[] { "UWLink: UW0001A" }, mProgram.Programmers(mProgram.Main));
                MainWindow main = mProgram.Main;
                mProgram.Connect(main, "UWLink: UW0001A");
                Assert.Contains("UWLink Firmware: UWLink firmware 1.0 (stand-in)", File.ReadAllText(mProgram.Folder + "/Log.txt"));
                mProgram.Click(main, "bDiscProgrammer", "->UWLink: UW0001A");
                Gui.WaitFor(() => Gui.Field<Programmer>(main, "mProgrammer") == null, "the disconnect");
            }
            finally
            {
                // The setting is put back to empty so that later tests see no UWLink boxes.
                Properties.Settings.Default["ProduktIDUWLink"] = "";
            }
        }
    }
}
