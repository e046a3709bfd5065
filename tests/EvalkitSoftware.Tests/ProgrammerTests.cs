/*
 * Exercises the device layer without windows, against boxes set up through Bench. It covers FTDI
 * device search, opening a PGSISI2 and configuring its firmware, and a TLI4970 sensor's EEPROM and
 * continuous current reading. Each test closes the connections it opens. Where a configure is
 * tried a second time, the tests first close the connection and then reopen it.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Threading;
using FTDIDeviceModule;
using HelperLibrary;
using MemoryModule;
using ProgrammerModule;
using SensorModule;
using Xunit;

namespace EvalkitSoftware.Tests
{
    public class ProgrammerTests
    {
        [Fact]
        public void DeviceManagerFindsTheBoxAndListsOpenedChipsApart()
        {
            // The search names the chip with an empty serial "No SN" followed by its place in the
            // list, 2 here.
            Bench.Devices("6001:PGFIND01,6001:");
            var devices = Bench.Search();
            Assert.Equal(new[] { "PGFIND01", "No SN 2" }, devices.ConvertAll(d => d.SerialNumber).ToArray());
            Assert.Equal("6001", devices[0].ProductId);
            Assert.True(devices[1].IsUnprogrammed);

            // With PGFIND01 open, a search given a list returns one device and records PGFIND01's
            // serial in that list.
            devices[0].Open();
            var open = new List<string>();
            Assert.Single(Bench.Search(open));
            Assert.Equal(new[] { "PGFIND01" }, open.ToArray());
            devices[0].Close();
        }

        [Fact]
        public void TheFirstConfigureFlashesTheFirmwareAndTheSecondFindsIt()
        {
            var progress = new List<FirmwareProgressEventArgs>();
            PGSISI2 pgsisi2 = Bench.Pgsisi2("PGFLASH1", "");
            pgsisi2.ProgressEventHandler += (s, e) => progress.Add(e);
            // The first configure on a fresh box must flash the firmware. Progress passes through
            // "Flashing programmer" between 50 and 100 percent, ends at 100, and the error
            // register then reads 0.
            pgsisi2.ConfigureProgrammerForDevice(Bench.Configs);

            Assert.True(pgsisi2.FirmwareStarted);
            Assert.Contains(progress, e => e.Status == "Flashing programmer" && e.Percent > 50 && e.Percent < 100);
            Assert.Equal(100, progress[progress.Count - 1].Percent);
            Assert.Equal((ushort)0, pgsisi2.GetError());
            pgsisi2.CloseConnection();

            progress.Clear();
            // On reopening, the box already holds the firmware, so configure reports only 0, 50
            // and 100, with no flashing step.
            pgsisi2.OpenConnection();
            pgsisi2.ConfigureProgrammerForDevice(Bench.Configs);
            Assert.Equal(new double[] { 0, 50, 100 }, progress.ConvertAll(e => e.Percent).ToArray());
            pgsisi2.CloseConnection();
        }

        [Fact]
        public void ConfigureFailsWithoutTheFirmwareOrTheErrorCommandInTheDefineFile()
        {
            // Copying the config folder into a temp directory with a unique name lets the test
            // change files without touching Bench.Configs.
            string dir = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString()) + "/";
            Directory.CreateDirectory(dir);
            foreach (string file in Directory.GetFiles(Bench.Configs))
                File.Copy(file, dir + Path.GetFileName(file));
            // Renaming CMD_GET_ERROR in the defines header takes away a command the configure step
            // looks for, and the step reports missing programmer specific functions.
            File.WriteAllText(dir + "PGSISI2Defines.h", File.ReadAllText(dir + "PGSISI2Defines.h").Replace("CMD_GET_ERROR", "CMD_UNUSED"));

            PGSISI2 pgsisi2 = Bench.Pgsisi2("PGDEFS01", "");
            var ex = Assert.Throws<LoggedException>(() => pgsisi2.ConfigureProgrammerForDevice(dir));
            Assert.Contains("programmer specific functions", ex.Message);
            pgsisi2.CloseConnection();

            // With the firmware file gone, configure fails with the exact path it looked for. The
            // connection is reopened first because the previous failure was followed by
            // CloseConnection.
            File.Delete(dir + "PGSISI2Firmware.txt");
            pgsisi2.OpenConnection();
            ex = Assert.Throws<LoggedException>(() => pgsisi2.ConfigureProgrammerForDevice(dir));
            Assert.Equal("Can not find " + dir + "PGSISI2Firmware.txt", ex.Message);
            pgsisi2.CloseConnection();
        }

        [Fact]
        public void AWrongBootAnswerFailsTheOpen()
        {
            Bench.Devices("6001:PGBOOT01");
            FTDIDevice spd = Bench.Search()[0];
            var config = new Pgsisi2Config();
            config.SetToDefaultValues();
            // A boot ID the bench box does not answer with makes OpenConnection throw instead of
            // returning.
            config.BlBootID = 0x55;
            var ex = Assert.Throws<LoggedException>(() => new PGSISI2(ref spd, config).OpenConnection());
            Assert.Contains("Wrong Boot ID", ex.Message);
            spd.Close();
        }

        [Fact]
        public void TheSensorEepromIsReadIntoTheMapAndABurnedBlockReadsBack()
        {
            Programmer pgsisi2 = Bench.Pgsisi2("PGEEP001");
            var sensor = new TLI4970(ref pgsisi2, Bench.Configs);
            sensor.ReadEEPROM();
            // The chip ID comes back as one hex string made of three words.
            Assert.Equal("0x0001" + "0A12" + "4970", sensor.getChipID());
            Assert.Equal(8, sensor.getLP_Setting());
            Assert.Equal((short)30, sensor.getOVCL());

            // The copy is edited rather than the sensor's own map, so EEPROMChanged can find the
            // two different before the burn and equal after it.
            var changed = new Memory(sensor.EEPROM);
            changed.WriteValue("OVCL", 12);
            Assert.True(sensor.EEPROMChanged(changed));
            sensor.BurnEEPROM(changed);
            Assert.True(sensor.iterations);

            // The expected read-back is three times the raw value written: 12 gives 36.
            sensor.Powerup();
            sensor.ReadEEPROM();
            Assert.Equal((short)36, sensor.getOVCL());
            Assert.False(sensor.EEPROMChanged(changed));
            pgsisi2.CloseConnection();
        }

        [Fact]
        public void TheContinuousReadDeliversCurrentWordsThroughTheReceiveThread()
        {
            Programmer pgsisi2 = Bench.Pgsisi2("PGCONT01");
            var sensor = new TLI4970(ref pgsisi2, Bench.Configs);
            sensor.Powerup();
            sensor.ConfigSpi();
            var bytes = new List<byte>();
            // The callback may be called on another thread, hence the lock around the shared list.
            sensor.StartContRead(true, data => { lock (bytes) bytes.AddRange(data); });
            Thread.Sleep(300);
            sensor.StartContRead(false, null);

            Assert.True(bytes.Count > 100);
            // Bytes are joined two at a time into 16-bit words, and the i + 1 bound skips an odd
            // trailing byte. Every word must be a value word with good parity and a current within
            // ±20.1 A.
            for (int i = 0; i + 1 < bytes.Count; i += 2)
            {
                var frame = new SpiFrame(ByteConversions.ToUint16(bytes[i], bytes[i + 1]));
                Assert.Equal(SpiFrame.eStatus.ValueWord, frame.Status);
                Assert.Equal("ok", frame.ParityOk());
                Assert.InRange(frame.CurrentAmpere, -20.1, 20.1);
            }
            // After StartContRead(false), a single ReadCurrent works again.
            Assert.Equal("ok", sensor.ReadCurrent().ParityOk());
            pgsisi2.CloseConnection();
        }
    }
}
