namespace EvalkitSoftware.View.DevicePanels
{
    /// <summary>
    /// What MainWindow asks of the sensor panel of a PGSISI2.
    /// </summary>
    internal interface IMainPanelPGSISI
    {
        /// <summary>Powers the sensor up, configures SPI and the sample rate and shows the sensor's settings.</summary>
        void ConfigForDevices();

        void StartContRead();

        void StopContRead();

        /// <summary>Reads the sensor's settings again and shows them.</summary>
        void RefreshRamEEPSettings();
    }

    /// <summary>
    /// The sensor panel of an XMC2Go kit; MainWindow reaches its members through MainPanel_XMC2GO.
    /// </summary>
    internal interface IMainPanel_XMC2GO
    {
    }
}
