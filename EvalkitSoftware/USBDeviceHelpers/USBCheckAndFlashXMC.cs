using System;
using System.Diagnostics;
using System.IO;
using System.Windows.Forms;

namespace USBDeviceHelpers
{
    /// <summary>
    /// Writes the XMC2Go kit's firmware to the board through SEGGER's J-Link command-line flasher.
    /// </summary>
    public class USBCheckAndFlashXMC
    {
        private const string cFirmwareFileName = "XMC2GoFirmware.hex";
        private const string cDevice = "XMC1100-0064";

        /// <summary>
        /// The flasher's name: JLink.exe on Windows, JLinkExe elsewhere.
        /// </summary>
        private static string Flasher
        {
            get { return Environment.OSVersion.Platform == PlatformID.Win32NT ? "JLink.exe" : "JLinkExe"; }
        }

        /// <summary>
        /// Runs the flasher with a command file that loads the firmware and starts it, and reports success or the
        /// flasher's failure in a message box.
        /// </summary>
        public void flash()
        {
            string hexFile = Path.GetFullPath(EvalkitSoftware.Properties.Settings.Default.DaughterBoardConfigPath + cFirmwareFileName);
            string commandFile = Path.GetTempFileName();
            string output;
            bool success;
            try
            {
                File.WriteAllText(commandFile, "r\nh\nloadfile \"" + hexFile + "\"\nr\ng\nexit\n");
                var info = new ProcessStartInfo(Flasher, "-device " + cDevice + " -if SWD -speed 4000 -autoconnect 1 -ExitOnError 1 -CommanderScript \"" + commandFile + "\"")
                {
                    UseShellExecute = false,
                    RedirectStandardOutput = true,
                    RedirectStandardError = true,
                    CreateNoWindow = true
                };
                using (Process process = Process.Start(info))
                {
                    output = process.StandardOutput.ReadToEnd() + process.StandardError.ReadToEnd();
                    process.WaitForExit();
                    success = process.ExitCode == 0;
                }
            }
            catch (Exception ex)
            {
                output = ex.Message;
                success = false;
            }
            finally
            {
                File.Delete(commandFile);
            }

            if (success)
                MessageBox.Show("The XMC2Go was flashed successfully.", "Flash XMC", MessageBoxButtons.OK, MessageBoxIcon.Information);
            else
                MessageBox.Show("Flashing the XMC2Go failed:\n" + output, "Flash XMC", MessageBoxButtons.OK, MessageBoxIcon.Error);
        }
    }
}
