using System;
using System.Collections.Generic;
using FTDIDeviceModule;
using HelperLibrary;
using ProgrammerModule;
using Xunit;

// The device stand-in is listed through one environment variable, so tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace EvalkitSoftware.Tests
{
    /// <summary>Chips and programmers on the device stand-in, each test with boxes of its own serial numbers.</summary>
    internal static class Bench
    {
        public static readonly string Configs = AppDomain.CurrentDomain.BaseDirectory + "/DaughterBoardConfigs/";

        public static void Devices(string list)
        {
            Environment.SetEnvironmentVariable("FTD2XX_DEVICES", list);
        }

        public static List<FTDIDevice> Search(List<string> open = null)
        {
            var devices = new List<FTDIDevice>();
            open = open ?? new List<string>();
            Singleton<FTDIDeviceManager>.Instance.SearchForFTDIDevices(ref devices, ref open, "VID_058b VID_0403");
            return devices;
        }

        public static PGSISI2 Pgsisi2(string serial, string configs = null)
        {
            Devices("6001:" + serial);
            FTDIDevice spd = Search()[0];
            var config = new Pgsisi2Config();
            config.SetToDefaultValues();
            var pgsisi2 = new PGSISI2(ref spd, config);
            pgsisi2.OpenConnection();
            if (configs != "")
                pgsisi2.ConfigureProgrammerForDevice(configs ?? Configs);
            return pgsisi2;
        }
    }
}
