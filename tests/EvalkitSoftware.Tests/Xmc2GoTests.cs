/*
 * Tests the evaluation kit software with xUnit. One test feeds hand-built stream frames into a
 * CommunicationProtocol buffer and checks which samples its fast handler keeps. The others drive
 * the shared main window through the Gui helpers. Clicks that open modal boxes are posted with
 * BeginInvoke, so the test thread stays free to answer them. Window state is set or read on the
 * window's thread through Gui.Do and Gui.On.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using EvalkitSoftware.View;
using ProgrammerModule;
using SensorModule.TLI2GoKIT;
using SensorModule.TLI2GoKIT.Views;
using Xunit;

namespace EvalkitSoftware.Tests
{
    public class CommunicationProtocolTests
    {
        /// <summary>A stream frame: header 0xCA, 15 samples low byte first, and the CRC-8 (polynomial 0xD8) of the 31 bytes before it.</summary>
        private static List<byte> Frame(ushort firstSample)
        {
            // The frame is 32 bytes: index 0 is the header, 1 to 30 are samples and 31 is the CRC.
            // For 0x1050 the first sample bytes are 0x50, 0x10.
            var frame = new List<byte> { 0xCA };
            for (int i = 0; i < 15; i++)
                frame.AddRange(new[] { (byte)(firstSample + i), (byte)((firstSample + i) >> 8) });
            byte crc = 0;
            foreach (byte b in frame)
            {
                crc ^= b;
                for (int bit = 0; bit < 8; bit++)
                    crc = (byte)((crc & 0x80) != 0 ? (crc << 1) ^ 0xD8 : crc << 1);
            }
            frame.Add(crc);
            return frame;
        }

        [Fact]
        public void TheFastHandlerTurnsFramesIntoSamplesAndDropsBadOnes()
        {
            var com = new CommunicationProtocol();
            var bad = Frame(0x1100);
            // Flipping every bit of the CRC byte makes its check always fail.
            bad[31] ^= 0xFF;
            // The buffer holds a stray byte, a corrupt frame, one good frame and a lone header
            // with no body. Exactly 15 samples can only come from the good frame.
            com.buffer.Add(0x55);
            com.buffer.AddRange(bad);
            com.buffer.AddRange(Frame(0x1050));
            com.buffer.Add(0xCA);
            com.enableFastDataReceivedHandler();
            // The handler fills the list asynchronously, so the test polls for up to five seconds
            // before reading it.
            DateTime end = DateTime.Now.AddSeconds(5);
            while (com.getFrameList().Count < 15 && DateTime.Now < end)
                Thread.Sleep(10);
            com.disableFastDataReceivedHandler();

            List<SPIFrameFast> samples = com.getFrameList();
            Assert.Equal(15, samples.Count);
            Assert.Equal(0x1050, samples[0].getCurrentValue());
            Assert.Equal(1.0f, samples[0].getCurrentValueInAmps());
            // The last sample is 0x1050 + 14 = 0x105E.
            Assert.Equal(0x105E, samples[14].getCurrentValue());
        }
    }

    /// <summary>
    /// Tests in this collection are not run in parallel with each other, and they share the window
    /// in ProgramFixture.
    /// </summary>
    [Collection("Program")]
    public class FlashXmcTests
    {
        private readonly ProgramFixture mProgram;

        public FlashXmcTests(ProgramFixture program)
        {
            mProgram = program;
        }

        [Fact]
        public void FlashXmcWritesTheFirmwareThroughTheFlasherAndReportsItsFailure()
        {
            string stubs = Path.GetFullPath(AppDomain.CurrentDomain.BaseDirectory + "/../../../../../stubs");
            // Prepends the stubs folder, five levels above the test binaries, so programs started
            // by name are looked up there before the rest of PATH.
            Environment.SetEnvironmentVariable("PATH", stubs + Path.PathSeparator + Environment.GetEnvironmentVariable("PATH"));
            MainWindow main = mProgram.Main;
            var flash = Gui.Field<ToolStripMenuItem>(main, "flashXMCToolStripMenuItem");
            Gui.Do(main, () => flash.Visible = true);
            main.BeginInvoke(new Action(flash.PerformClick));
            Assert.Equal("The XMC2Go was flashed successfully.", Gui.AnswerMessageBox());
            Assert.False(Gui.On(main, () => flash.Visible));

            string firmware = mProgram.Folder + "/DaughterBoardConfigs/XMC2GoFirmware.hex";
            string good = File.ReadAllText(firmware);
            // Altering the checksum byte of the Intel HEX end-of-file record must make the flash
            // report a checksum error.
            File.WriteAllText(firmware, good.Replace(":00000001FF", ":00000001FE"));
            try
            {
                Gui.Do(main, () => flash.Visible = true);
                main.BeginInvoke(new Action(flash.PerformClick));
                Assert.Contains("Checksum error", Gui.AnswerMessageBox());
            }
            finally
            {
                // The firmware file is shared by the fixture, so it is restored even when an
                // assertion fails.
                File.WriteAllText(firmware, good);
            }
        }
    }

    [Collection("Program")]
    public class Xmc2GoKitTests
    {
        private readonly ProgramFixture mProgram;

        public Xmc2GoKitTests(ProgramFixture program)
        {
            mProgram = program;
        }

        private static void Reply(CommunicationProtocol com, string field, ushort value)
        {
            // The field is found by name. A missing field makes GetField return null and the call
            // throw, and the field must accept a boxed ushort.
            typeof(CommunicationProtocol).GetField(field, BindingFlags.NonPublic | BindingFlags.Instance).SetValue(com, value);
        }

        [Fact]
        public void TheBurnResultDialogAnswersWhileTheProgrammingVoltageIsOnAndClosesWhenItDrops()
        {
            MainWindow main = mProgram.Main;
            var dialogs = new Dictionary<string, Func<CommunicationProtocol, Form>>
            {
                { "EepProcessFinished2GoKIT", com => new EepProcessFinished2GoKIT("Burn succesfull!", com) },
                { "EepProcessFinished", com => new EepProcessFinished("Burn succesfull!", com) }
            };
            foreach (var dialog in dialogs)
            {
                var com = new CommunicationProtocol();
                Reply(com, "UARTCommand", (ushort)CommandsEnum.command.checkProgrammingVoltage);
                Reply(com, "res16", 1);
                // ShowDialog blocks the UI thread, so it is posted and the dialog is found by its
                // type name.
                main.BeginInvoke(new Action(() => dialog.Value(com).ShowDialog(main)));
                Form shown = Gui.Shown(dialog.Key);
                try
                {
                    // Invoking on the dialog within three seconds shows that its thread still
                    // handles messages while res16 is 1.
                    IAsyncResult answer = shown.BeginInvoke(new Func<string>(() => shown.Text));
                    Assert.True(answer.AsyncWaitHandle.WaitOne(3000), "the dialog answers");
                    Assert.Equal("Burn succesfull!", shown.EndInvoke(answer));
                }
                finally
                {
                    // Clearing res16 in finally lets the dialog close even on failure, so no modal
                    // dialog is left over the shared window.
                    Reply(com, "res16", 0);
                }
                Gui.WaitFor(() => !shown.Visible, "the dialog to close");
            }
        }

        [Fact]
        public void DisconnectingAKitBeforeASensorIsChosenResetsTheWindow()
        {
            MainWindow main = mProgram.Main;
            Programmer kit = new XMC2GO("COM7");
            Gui.Do(main, () => main.ConnectToProgrammer(ref kit));
            Assert.Equal("XMC2Go on: COM7", Gui.On(main, () => main.Text));
            Gui.Do(main, () => main.DisconnectProgrammer(false, false));
            // Disconnecting before any sensor is chosen is expected to clear the programmer field
            // and restore the default title.
            Assert.Null(Gui.Field<Programmer>(main, "mProgrammer"));
            Assert.Equal("EvalkitSoftware", Gui.On(main, () => main.Text));
        }
    }
}
